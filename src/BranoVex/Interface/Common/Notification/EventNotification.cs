/*
 * Dispatched event that carries one TaskNotification to HandleAddNotificationEvent in the
 * notification controller.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Interface.Common.Notification {
  public class EventNotification : DispatchedEvent {
    public TaskNotification taskNotification;

    public EventNotification(TaskNotification notification) {
      taskNotification = notification;
    }
  }
}
