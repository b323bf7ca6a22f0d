/*
 * Parts of the user's seat, valued 0 to 12, with a chips label and an avatar border that no other
 * seat enum has; ElementTimerFilledRing, for example, is 11 here but 10 in
 * ElementsDynamicPlayerGame.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsPlayerUser
    {
        ElementButtonPlayer = 0,
        ElementChat = 1,
        ElementLabelChat = 2,
        ElementLabelChips = 3,
        ElementLabelName = 4,
        ElementLabelPoints = 5,
        ElementSpriteStatus = 6,
        ElementTextureAvatar = 7,
        ElementTextureAvatarBoarder = 8,
        ElementTextureGift = 9,
        ElementPlayerPoints = 10,
        ElementTimerFilledRing = 11,
        PlayerStatus = 12
    }
}
