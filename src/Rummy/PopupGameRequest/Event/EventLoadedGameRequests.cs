/*
 * Event carrying the batch of pending game requests loaded together.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace Rummy.PopupGameRequest.Event
{
    public class EventLoadedGameRequests : DispatchedEvent
    {
        public GameRequest[] Requests { get; internal set; }
    }
}
