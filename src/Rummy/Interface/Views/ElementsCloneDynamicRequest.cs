/*
 * Request row parts numbered 0 to 4; the accept and cancel buttons take the first two values.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsCloneDynamicRequest
    {
        ElementButtonRequestAccept = 0,
        ElementButtonRequestCancel = 1,
        ElementLabelRequestName = 2,
        ElementLabelRequestType = 3,
        ElementTextureProfileImage = 4
    }
}
