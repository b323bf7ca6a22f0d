/*
 * Dispatched event carrying a single flag that turns connection notifications on or off.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Interface.Common.Notifications {
  class EventShowConnectionNotificationStatus : DispatchedEvent {
    public bool showConnectionNotifications;

    public EventShowConnectionNotificationStatus(bool status) {
      showConnectionNotifications = status;
    }
  }
}
