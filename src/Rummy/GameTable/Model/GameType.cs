/*
 * Explicit values: POINT is 0, the two pool games are 1 and 2, and TEST is 3.
 */
using UnityEngine;

namespace Rummy.GameTable.Model
{
    public enum GameType
    {
        POINT = 0,
        POOL_101 = 1,
        POOL_201 = 2,
        TEST = 3
    }
}
