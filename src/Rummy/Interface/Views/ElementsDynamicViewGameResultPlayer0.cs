/*
 * Result row parts valued 0 to 4; the rank label is 2 and the hand group is 4.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicViewGameResultPlayer0
    {
        ElementLabelPlayer = 0,
        ElementLabelPoint = 1,
        ElementLabelRank = 2,
        ElementLabelTotalPoints = 3,
        GroupHand = 4
    }
}
