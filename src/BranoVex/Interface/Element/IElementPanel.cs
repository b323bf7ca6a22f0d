/*
 * Declares a panel element whose depth is set to an integer.
 */
namespace BranoVex.Interface.Element
{
    public interface IElementPanel : IGuiElement
    {
        void SetDepth(int depth);
    }
}
