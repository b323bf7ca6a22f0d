/*
 * Element identifiers for the how-to-play popup: back, go-to-top and tint buttons, a scroll view
 * and two mapped labels.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupHowToPlay
    {
        ElementButtonBack,
        ElementButtonGoToTop,
        ElementButtonTint,
        ElementScrollView,
        MappedLabelBack,
        MappedLabelGoToTop
    }
}
