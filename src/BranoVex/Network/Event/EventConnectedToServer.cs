using BranoVex.EventDispatcher;

namespace BranoVex.Network.Event
{
    /// <summary>
    /// Broadcast by ServiceConnection once the socket to the server is connected.
    /// </summary>
    public class EventConnectedToServer : DispatchedEvent
    {
    }
}
