/*
 * Element identifiers for the leaderboard popup. They cover all-time, daily and monthly buttons, a
 * friends-only checkbox and checkmark, a reset timer label, a title, a ranking scroll and a tab
 * button.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupLeaderboard
    {
        Checkmark,
        ElementButtonAllTime,
        ElementButtonCancel,
        ElementButtonDaily,
        ElementButtonMonthly,
        ElementButtonTint,
        ElementCheckBoxFriendsOnly,
        ElementLabelTimerReset,
        ElementLabelTitle,
        ElementScrollRanking,
        ElementTabButtonType
    }
}
