/*
 * Event carrying the inviter data of a newly received friend request.
 */
using BranoVex.EventDispatcher;
using Calleza.Packets;

namespace BranoVex.Friend.Event
{
    public class EventReceivedFriendRequest : DispatchedEvent
    {
        public FriendDataBasePacketData RequestedFriend { get; internal set; }
    }
}
