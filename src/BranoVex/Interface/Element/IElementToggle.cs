/*
 * Declares a toggle element that a bool switches on or off.
 */
namespace BranoVex.Interface.Element
{
    public interface IElementToggle : IGuiElement
    {
        void SetToggle(bool on);
    }
}
