/*
 * Element identifiers for the game request popup: two buttons, a scroll and a label.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupGameRequest
    {
        ElementButtonCancel,
        ElementButtonTint,
        ElementScrollRequest,
        ElementLabelRequest
    }
}
