/*
 * Event carrying the stored FriendData of a friend that has just been added.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Friend.Event
{
    public class EventAddFriend : DispatchedEvent
    {
        public FriendData FriendData { get; internal set; }
    }
}
