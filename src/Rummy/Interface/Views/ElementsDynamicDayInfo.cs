/*
 * Three mapped labels for bonus, day and number, valued 0 to 2.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicDayInfo
    {
        MappedLabelBonus = 0,
        MappedLabelDay = 1,
        MappedLabelNumber = 2
    }
}
