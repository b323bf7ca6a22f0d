/*
 * Element identifiers for the confirmation popup: confirm and deny buttons and labels, a message,
 * a title and a background texture.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupConfirmation
    {
        ButtonConfirm,
        ButtonDeny,
        LabelConfirm,
        LabelDeny,
        LabelMessage,
        LabelTitle,
        TextureBackground,
    }
}
