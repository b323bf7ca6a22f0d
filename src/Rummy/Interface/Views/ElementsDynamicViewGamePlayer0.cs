/*
 * Player row parts valued 0 to 4, with the same names and values as
 * ElementsDynamicViewGameResultPlayer0.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicViewGamePlayer0
    {
        ElementLabelPlayer = 0,
        ElementLabelPoint = 1,
        ElementLabelRank = 2,
        ElementLabelTotalPoints = 3,
        GroupHand = 4
    }
}
