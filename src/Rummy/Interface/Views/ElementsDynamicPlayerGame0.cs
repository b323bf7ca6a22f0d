/*
 * Seat parts valued 0 to 14 in alphabetical order; without PlayerStatus, SpriteBackground is 14
 * here but 15 in ElementsDynamicPlayerGame1 and ElementsDynamicPlayerGame2.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicPlayerGame0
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
        SpriteBackground = 14
    }
}
