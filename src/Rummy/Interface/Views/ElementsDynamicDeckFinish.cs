/*
 * A single member, TransparentBlackCard, at value 0.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicDeckFinish
    {
        TransparentBlackCard = 0
    }
}
