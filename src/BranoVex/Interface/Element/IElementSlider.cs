/*
 * Declares a slider element whose value is set as a float.
 */
namespace BranoVex.Interface.Element
{
    public interface IElementSlider : IGuiElement
    {
        void SetValue(float value);
    }
}
