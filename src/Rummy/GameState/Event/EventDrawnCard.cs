/*
 * Two draw event structs. The open-deck one holds the seat and the newly shown open card; the
 * closed-deck one holds only the seat.
 */
using BranoVex.EventDispatcher;
using Calleza.Packets;

namespace Rummy.GameState.Event
{
    public struct EventDrawnCardFromOpenDeck : DispatchedEvent
    {
        public byte SeatIndex { get; set; }

        public Card NewShownOpenCard { get; internal set; }
    }

    public struct EventDrawnCardFromClosedDeck : DispatchedEvent
    {
        public byte SeatIndex { get; internal set; }
    }
}
