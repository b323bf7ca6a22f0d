/*
 * Event carrying a single newly received game request.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace Rummy.PopupGameRequest.Event
{
    public class EventReceivedGameRequest : DispatchedEvent
    {
        public GameRequest Request { get; internal set; }
    }
}
