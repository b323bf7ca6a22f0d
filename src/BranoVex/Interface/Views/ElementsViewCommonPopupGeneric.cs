/*
 * Element identifiers for the generic popup: a body, cancel and tint buttons, and an image
 * texture.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupGeneric
    {
        Body,
        ElementButtonCancel,
        ElementButtonTint,
        ElementTextureImage
    }
}
