/*
 * Extends the view controller contract with a permanence flag and a setter for its GuiView.
 */
namespace BranoVex.Interface
{
    public interface IGuiSubViewController : IGuiViewController
    {
        bool IsPermanent { get; }
        void SetView(GuiView view);
    }
}
