/*
 * Element identifiers for the settings popup: seven buttons, five switches, a bonus-chip label and
 * ten mapped labels. Each switch entry has a mapped label with the same suffix, so
 * ElementSwitchSound pairs with MappedLabelSound.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupSetting
    {
        ElementButtonBack,
        ElementButtonFacebookLogin,
        ElementButtonFriend,
        ElementButtonHelp,
        ElementButtonLogout,
        ElementButtonSupport,
        ElementButtonTint,
        ElementSwitchActivityNotification,
        ElementSwitchChat,
        ElementSwitchPushNotification,
        ElementSwitchSound,
        ElementSwitchVibrate,
        LabelBonusChip,
        MappedLabelActivityNotification,
        MappedLabelBack,
        MappedLabelChat,
        MappedLabelFriend,
        MappedLabelHelp,
        MappedLabelLogout,
        MappedLabelPushNotification,
        MappedLabelSound,
        MappedLabelSupport,
        MappedLabelVibrate
    }
}
