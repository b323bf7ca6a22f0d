/*
 * Seat parts valued 0 to 15; PlayerStatus at 14 pushes SpriteBackground to 15, and every name and
 * value matches ElementsDynamicPlayerGame2.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicPlayerGame1
    {
        ElementButtonPlayer = 0,
        ElementChat = 1,
        ElementIconPlus = 2,
        ElementInviteFriend = 3,
        ElementLabelChat = 4,
        ElementLabelName = 5,
        ElementLabelPoints = 6,
        ElementSeated = 7,
        ElementSpriteStatus = 8,
        ElementTextureAvatar = 9,
        ElementTextureGift = 10,
        ElementTimerFilledRing = 11,
        ElementUnseated = 12,
        MappedLabelInviteFriend = 13,
        PlayerStatus = 14,
        SpriteBackground = 15
    }
}
