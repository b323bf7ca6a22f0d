/*
 * Winner row parts valued 0 to 5; the bar and rank sprites place GroupHand at 5, not 3 as in
 * ElementsDynamicViewGameWinner.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicViewGameResultWinner
    {
        ElementLabelPlayer = 0,
        ElementLabelPoint = 1,
        ElementLabelTotalPoints = 2,
        ElementSpriteBar = 3,
        ElementSpriteRank = 4,
        GroupHand = 5
    }
}
