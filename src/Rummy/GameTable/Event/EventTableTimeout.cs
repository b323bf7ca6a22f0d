/*
 * Timeout notice; SeatId is 0 when it is not set explicitly.
 */
using BranoVex.EventDispatcher;

namespace Rummy.GameTable.Event
{
    public class EventTableTimeout : DispatchedEvent
    {
        public byte SeatId { get; internal set; }
    }
}
