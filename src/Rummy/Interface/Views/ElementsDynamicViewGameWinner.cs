/*
 * Winner row parts valued 0 to 3; with no rank label, GroupHand is 3.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicViewGameWinner
    {
        ElementLabelPlayer = 0,
        ElementLabelPoint = 1,
        ElementLabelTotalPoints = 2,
        GroupHand = 3
    }
}
