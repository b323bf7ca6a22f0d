/*
 * Lists tall and wide ratios; Wide16x10 is 7, and the four added after it, Tall3x5 to Wide5x4,
 * take values 8 to 11.
 */
using UnityEngine;

namespace BranoVex.Util.AspectRatio
{
    public enum AspectRatio
    {
        Tall2x3,
        Tall3x4,
        Tall9x16,
        Tall10x16,
        Wide3x2,
        Wide4x3,
        Wide16x9,
        Wide16x10,
        Tall3x5,
        Wide5x3,
        Tall4x5,
        Wide5x4
    }
}
