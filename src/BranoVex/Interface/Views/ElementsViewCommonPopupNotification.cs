/*
 * Two element identifiers for the notification popup: a confirm button and a background sprite.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupNotification
    {
        ElementButtonConfirm,
        ElementSpriteBackground
    }
}
