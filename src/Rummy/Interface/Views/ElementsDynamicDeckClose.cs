/*
 * Closed deck parts: ClosedDeckWild is 0 and ElementAnchorJokerCard is 1.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicDeckClose
    {
        ClosedDeckWild = 0,
        ElementAnchorJokerCard = 1
    }
}
