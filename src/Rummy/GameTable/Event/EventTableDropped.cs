/*
 * Names the seat that dropped; only this assembly can set it.
 */
using BranoVex.EventDispatcher;

namespace Rummy.GameTable.Event
{
    public class EventTableDropped : DispatchedEvent
    {
        public byte SeatId { get; internal set; }
    }
}
