/*
 * A PDM item has a button at 0 and a label at 1.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicItemPDM
    {
        ElementButtonPDM = 0,
        ElementLabelPDM = 1
    }
}
