/*
 * Friend row parts valued 0 to 6: info and remove buttons, a select checkbox, a name label, an
 * online toggle, a tick sprite and an image.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicPlayWithFriend
    {
        ElementButtonInfo = 0,
        ElementButtonRemove = 1,
        ElementCheckboxSelect = 2,
        ElementLabelPlayerName = 3,
        ElementToggleOnline = 4,
        ElementSpriteTick = 5,
        ElementTextureImage = 6
    }
}
