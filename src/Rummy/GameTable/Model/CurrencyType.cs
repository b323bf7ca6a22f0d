/*
 * Values start at 1, so the default value 0 names no member.
 */
using UnityEngine;

namespace Rummy.GameTable.Model
{
    public enum CurrencyType
    {
        CHIPS = 1,
        MONEY = 2
    }
}
