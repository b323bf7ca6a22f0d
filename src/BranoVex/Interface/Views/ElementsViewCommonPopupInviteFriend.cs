/*
 * Element identifiers for the invite friend popup: five buttons, two labels and four mapped
 * labels, each valued by position.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupInviteFriend
    {
        ElementButtonCancel,
        ElementButtonFacebook,
        ElementButtonSMS,
        ElementButtonTint,
        ElementButtonWhatsapp,
        ElementLabelDescription,
        ElementLabelFreeChips,
        MappedLabelDisclosure,
        MappedLabelFacebook,
        MappedLabelSMS,
        MappedLabelTitle
    }
}
