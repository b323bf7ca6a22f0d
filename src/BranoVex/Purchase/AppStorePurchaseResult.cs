/*
 * Lists purchase outcomes; SUCCESS is 3, between OTHER and ITEM_ALREADY_OWNED.
 */
namespace BranoVex.Purchase
{
    public enum AppStorePurchaseResult
    {
        CAN_NOT_CONNECT,
        USER_CANCELLED,
        OTHER,
        SUCCESS,
        ITEM_ALREADY_OWNED
    }
}
