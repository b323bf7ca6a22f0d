/*
 * Package parts: a sale sprite at 0, and package and price labels at 1 and 2.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicIAPPackage
    {
        ElementSpriteSale = 0,
        MappedLabelPackage = 1,
        MappedLabelPrice = 2
    }
}
