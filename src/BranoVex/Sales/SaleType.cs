/*
 * A sale targets one product id, all chip packs or all premium packs.
 */
namespace BranoVex.Sales
{
    public enum SaleType
    {
        PRODUCT_ID,
        ALL_CHIPS_PACKS,
        ALL_PREMIUM_PACKS
    }
}
