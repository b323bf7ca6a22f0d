/*
 * Five interface layers valued 0 to 4 in declaration order, with PopupInterface first.
 */
namespace BranoVex.Interface
{
    public enum InterfaceLayer
    {
        PopupInterface,
        DefaultInterface,
        SystemPopupInterface,
        NotificationInterface,
        LoadingInterface
    }
}
