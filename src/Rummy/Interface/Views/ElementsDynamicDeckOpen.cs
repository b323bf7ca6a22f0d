/*
 * A single member, OpenDeckCard, at value 0.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicDeckOpen
    {
        OpenDeckCard = 0
    }
}
