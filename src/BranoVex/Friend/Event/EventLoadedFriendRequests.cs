/*
 * Event with all stored pending requests; unlike the other events, the array is a public field.
 */
using BranoVex.EventDispatcher;
using Calleza.Packets;

namespace BranoVex.Friend.Event
{
    public class EventLoadedFriendRequests : DispatchedEvent
    {
        public FriendDataBasePacketData[] FriendRequests;
    }
}
