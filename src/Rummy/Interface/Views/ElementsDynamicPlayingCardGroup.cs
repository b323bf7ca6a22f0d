/*
 * A card group has one member, its list, at value 0.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicPlayingCardGroup
    {
        ListGroupPlayingCard = 0
    }
}
