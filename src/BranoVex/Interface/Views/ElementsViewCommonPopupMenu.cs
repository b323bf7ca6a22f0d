/*
 * Element identifiers for the menu popup: seven buttons, including cancel and tint, and six mapped
 * labels, each valued by position.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupMenu
    {
        ElementButtonBackToLobby,
        ElementButtonBuyChips,
        ElementButtonCancel,
        ElementButtonEarnChips,
        ElementButtonHowToPlay,
        ElementButtonSettings,
        ElementButtonTint,
        MappedLabelBackToLobby,
        MappedLabelBuyChips,
        MappedLabelEarnChips,
        MappedLabelHowToPlay,
        MappedLabelLeaderboard,
        MappedLabelSettings
    }
}
