using BranoVex.EventDispatcher;

namespace BranoVex.Chat.Event
{
    /// <summary>
    /// A table chat line received from the server, tagged with the sender's seat.
    /// </summary>
    public class EventMessageChatReceive : DispatchedEvent
    {
        public byte SeatId { get; private set; }
        public string Message { get; private set; }

        public EventMessageChatReceive(byte seatId, string message)
        {
            SeatId = seatId;
            Message = message;
        }
    }
}
