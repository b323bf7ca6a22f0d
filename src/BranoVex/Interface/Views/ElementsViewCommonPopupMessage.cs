/*
 * Element identifiers for the common message popup: a confirm button and label, a message, a
 * title, a loading sprite and a background texture.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupMessage
    {
        ButtonConfirm,
        LabelConfirm,
        LabelMessage,
        LabelTitle,
        SpriteLoading,
        TextureBackground,
    }
}
