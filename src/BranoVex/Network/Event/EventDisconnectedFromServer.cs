using BranoVex.EventDispatcher;

namespace BranoVex.Network.Event
{
    /// <summary>
    /// Broadcast by ServiceConnection when the connection is lost, closed or could not be made.
    /// </summary>
    public class EventDisconnectedFromServer : DispatchedEvent
    {
    }
}
