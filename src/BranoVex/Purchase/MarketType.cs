/*
 * Lists payment markets in the lowercase namespace BranoVex.purchase, which callers must import by
 * that exact name; FACEBOOK is 4, and RESERVED_1 to RESERVED_10 are 5 to 14.
 */
namespace BranoVex.purchase
{
    public enum MarketType
    {
        GOOGLE_APP_STORE,
        APPLE_APP_STORE,
        DIRECPAY,
        BOKUPAY,
        FACEBOOK,
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
        RESERVED_6,
        RESERVED_7,
        RESERVED_8,
        RESERVED_9,
        RESERVED_10
    }
}
