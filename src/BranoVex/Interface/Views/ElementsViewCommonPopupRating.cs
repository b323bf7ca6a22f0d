/*
 * Element identifiers for the rating popup: cancel, later, love-now and tint buttons.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupRating
    {
        ElementButtonCancel,
        ElementButtonLater,
        ElementButtonLoveNow,
        ElementButtonTint
    }
}
