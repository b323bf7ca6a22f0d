/*
 * Declares a grid element that can reposition at once and tune its centering spring strength and
 * next-page threshold.
 */
namespace BranoVex.Interface.Element
{
    public interface IElementGrid : IGuiElement
    {
        void RepositionNow();
        void CenterSpringStrength(float springStrength);
        void CenterNextPageThreshold(float nextPageThreshold);
    }
}
