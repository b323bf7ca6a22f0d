/*
 * Event carrying an answered request and whether it was accepted; it is raised after the request
 * is removed locally.
 */
using BranoVex.EventDispatcher;
using Calleza.Packets;

namespace BranoVex.Friend.Event
{
    public class EventRespondedFriendRequest : DispatchedEvent
    {
        public FriendDataBasePacketData RequestedFriend { get; internal set; }
        public bool Accepted { get; internal set; }
    }
}
