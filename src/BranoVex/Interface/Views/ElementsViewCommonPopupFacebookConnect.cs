/*
 * Element identifiers for this connect popup: cancel, connect and tint buttons, a free-chips
 * label, a ribbon sprite and four mapped labels.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupFacebookConnect
    {
        ElementButtonCancel,
        ElementButtonFacebookConnect,
        ElementButtonTint,
        ElementLabelFreeChips,
        ElementSpriteRibbon,
        MappedLabelConnect,
        MappedLabelFacbook,
        MappedLabelFree,
        MappedLabelFreeChips
    }
}
