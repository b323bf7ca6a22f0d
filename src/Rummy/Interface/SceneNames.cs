/*
 * Names the game's screens and popups without explicit values, so ViewGameTable is 0 and
 * ViewPopupSale, the last, is 29. Inserting a member shifts every later value, and since ToString
 * on an enum returns the member name, renaming a member also changes that text.
 */
using UnityEngine;

namespace Rummy.Interface
{
    public enum SceneNames
    {
        ViewGameTable,
        ViewPopupGameInfo,
        ViewPopupChangeTheme,
        ViewPopupDiscardedCards,
        ViewCommonLogin,
        ViewCommonLobby,
        ViewCommonLoading,
        ViewCommonSpinner,
        ViewCommonNotification,
        ViewCommonPopupIAP,
        ViewCommonPopupChat,
        ViewCommonPopupMenu,
        ViewCommonPopupBigWin,
        ViewCommonPopupRating,
        ViewCommonPopupLevelUp,
        ViewCommonPopupProfile,
        ViewCommonPopupMessage,
        ViewCommonPopupSetting,
        ViewCommonPopupHowToPlay,
        ViewCommonPopupGameResult,
        ViewCommonPopupDailyReward,
        ViewCommonPopupLeaderboard,
        ViewCommonPopupRequest,
        ViewCommonPopupGeneric,
        ViewCommonPopupConfirmation,
        ViewCommonPopupInviteFriend,
        ViewCommonPopupPlayWithFriend,
        ViewCommonPopupThreeHandsInARow,
        ViewCommonPopupFacebookConnect,
        ViewPopupSale
    }
}
