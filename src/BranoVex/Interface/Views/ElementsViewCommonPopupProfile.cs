/*
 * Element identifiers for the player profile popup. They cover friend, block and report buttons, a
 * currency group, statistics labels, a progress slider, a spinner, a friend switch, a player image
 * and mapped labels. Values follow position, so ElementButtonAddFriend is 0 and MappedLabelUnblock
 * is 26.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupProfile
    {
        ElementButtonAddFriend,
        ElementButtonBlock,
        ElementButtonCancel,
        ElementButtonRemoveFriend,
        ElementButtonReportAbuse,
        ElementButtonTint,
        ElementButtonUnblock,
        ElementGroupCurrency,
        ElementLabelBiggestWin,
        ElementLabelChip,
        ElementLabelChipLevel,
        ElementLabelCoin,
        ElementLabelHandsWon,
        ElementLabelLevel,
        ElementLabelPlayerName,
        ElementLabelPlayerSince,
        ElementLabelStatus,
        ElementSliderProgress,
        ElementSpriteSpinner,
        ElementStatistics,
        ElementSwitchButtonFriend,
        ElementTexturePlayerImage,
        MappedLabelAddFriend,
        MappedLabelBlock,
        MappedLabelRemoveFriend,
        MappedLabelReportAbuse,
        MappedLabelUnblock
    }
}
