/*
 * A day element is either disabled, at 0, or enabled, at 1.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicDay
    {
        DynamicDayDisabled = 0,
        DynamicDayEnabled = 1
    }
}
