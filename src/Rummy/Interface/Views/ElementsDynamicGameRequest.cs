/*
 * Game request parts valued 0 to 7; the left and right buttons at 2 and 3 shift later parts, so
 * ElementLabelRequestName is 4 here but 2 in the lobby request enum.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicGameRequest
    {
        ElementButtonRequestAccept = 0,
        ElementButtonRequestCancel = 1,
        ElementButtonRequestLeft = 2,
        ElementButtonRequestRight = 3,
        ElementLabelRequestName = 4,
        ElementLabelTitle = 5,
        ElementRequestImage = 6,
        ElementRequestTime = 7
    }
}
