/*
 * Event carrying a game request that was answered, and whether it was accepted.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace Rummy.PopupGameRequest.Event
{
    public class EventRespondedGameRequest : DispatchedEvent
    {
        public GameRequest Request { get; internal set; }
        public bool Accept { get; internal set; }
    }
}
