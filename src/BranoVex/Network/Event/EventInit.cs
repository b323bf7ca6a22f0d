using BranoVex.EventDispatcher;

namespace BranoVex.Network.Event
{
    /// <summary>
    /// Broadcast by UpdateService after each SM_INIT, once the client version has been checked.
    /// </summary>
    public class EventInit : DispatchedEvent
    {
    }
}
