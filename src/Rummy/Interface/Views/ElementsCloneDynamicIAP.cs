/*
 * Numbers the parts of a cloned purchase item from 0 to 14, in alphabetical order; every name and
 * value matches ElementsDynamicIAP, and the two stay interchangeable by number only while they are
 * kept identical.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsCloneDynamicIAP
    {
        ElementBestSellerRibbon = 0,
        ElementButtonIAP = 1,
        ElementComboBestSellerAndSaleRibbon = 2,
        ElementLabelBestSeller = 3,
        ElementLabelComboBestSeller = 4,
        ElementLabelComboSale = 5,
        ElementLabelPackage = 6,
        ElementLabelPrice = 7,
        ElementLabelSale = 8,
        ElementSaleRibbon = 9,
        ElementSpriteBackground = 10,
        ElementSpriteBanner = 11,
        ElementSpriteComboDivider = 12,
        ElementSpriteCurrency = 13,
        ElementSpriteVIP = 14
    }
}
