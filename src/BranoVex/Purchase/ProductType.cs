/*
 * Two kinds of product: CHIPS is 0 and PREMIUM_CURRENCY is 1.
 */
namespace BranoVex.Purchase
{
    public enum ProductType
    {
        CHIPS,
        PREMIUM_CURRENCY,
    }
}
