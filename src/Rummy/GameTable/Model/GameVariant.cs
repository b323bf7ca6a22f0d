/*
 * Only THIRTEEN_CARD exists, fixed at 0.
 */
using UnityEngine;

namespace Rummy.GameTable.Model
{
    public enum GameVariant
    {
        THIRTEEN_CARD = 0
    }
}
