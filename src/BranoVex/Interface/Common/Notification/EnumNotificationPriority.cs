/*
 * Three notification priorities, valued 0 to 2 in declaration order, from OPTIONAL up to URGENT.
 */
namespace BranoVex.Interface.Common.Notification
{
    public enum EnumNotificationPriority
    {
        OPTIONAL,
        NORMAL,
        URGENT
    }
}
