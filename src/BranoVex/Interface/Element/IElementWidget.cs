/*
 * Declares a widget element with a readable depth, setters for alpha, width and height, and a
 * relative AddDepth adjustment.
 */
namespace BranoVex.Interface.Element
{
    public interface IElementWidget : IGuiElement
    {
        int Depth { get; }

        void SetAlpha(float value);

        void SetDimension(int width, int height);

        void SetDimensionWidth(int width);

        void SetDimensionHeight(int height);

        void AddDepth(int value);
    }
}
