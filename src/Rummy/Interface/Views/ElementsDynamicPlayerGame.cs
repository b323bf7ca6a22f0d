/*
 * Seat parts for another player, valued 0 to 13 in a non-alphabetical order unlike the numbered
 * variants; ElementIconPlus, for example, is 6 here but 2 in ElementsDynamicPlayerGame0.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicPlayerGame
    {
        ElementButtonPlayer = 0,
        ElementChat = 1,
        ElementLabelChat = 2,
        ElementLabelName = 3,
        ElementLabelPoints = 4,
        ElementSeated = 5,
        ElementIconPlus = 6,
        ElementSpriteStatus = 7,
        ElementTextureAvatar = 8,
        ElementTextureGift = 9,
        ElementTimerFilledRing = 10,
        ElementUnseated = 11,
        ElementPlayerPoints = 12,
        ElementInviteFriend = 13
    }
}
