/*
 * Starts buying a product named by a string id and returns nothing.
 */
namespace BranoVex.Purchase
{
    public interface IMobilePurchaseService
    {
        void PurchaseProduct(string productId);
    }
}
