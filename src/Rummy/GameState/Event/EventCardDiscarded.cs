/*
 * Event naming the seat index of the player who discarded and the discarded card.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace Rummy.GameState.Event
{
    public class EventCardDiscarded : DispatchedEvent
    {
        public byte DiscarderSeatIndex;
        public Card CardDiscarded;
    }
}
