/*
 * Event carrying a friend record that has already been removed from ServiceFriend's dictionary.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Friend.Event
{
    public class EventRemoveFriend : DispatchedEvent
    {
        public FriendData FriendData { get; internal set; }
    }
}
