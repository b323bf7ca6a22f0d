/*
 * Leaderboard row parts valued 0 to 5: an image, labels for money won, name, rank and winning, and
 * a bar sprite.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicViewLeaderboardItem
    {
        ElementImage = 0,
        ElementLabelMoneyWon = 1,
        ElementLabelPlayerName = 2,
        ElementLabelRank = 3,
        ElementLabelWinning = 4,
        ElementSpriteBar = 5
    }
}
