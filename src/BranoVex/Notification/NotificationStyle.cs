/*
 * Lists notification styles: NORMAL is 0 and ADMIN is 1, and RESERVED_1 through RESERVED_27 take
 * values 2 to 28, so inserting or reordering a member changes every number after it.
 */
namespace BranoVex.Notification
{
    public enum NotificationStyle
    {
        NORMAL,
        ADMIN,
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
        RESERVED_6,
        RESERVED_7,
        RESERVED_8,
        RESERVED_9,
        RESERVED_10,
        RESERVED_11,
        RESERVED_12,
        RESERVED_13,
        RESERVED_14,
        RESERVED_15,
        RESERVED_16,
        RESERVED_17,
        RESERVED_18,
        RESERVED_19,
        RESERVED_20,
        RESERVED_21,
        RESERVED_22,
        RESERVED_23,
        RESERVED_24,
        RESERVED_25,
        RESERVED_26,
        RESERVED_27
    }
}
