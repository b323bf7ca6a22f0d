/*
 * Event listing every stored friend once a friend-list packet has been merged.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Friend.Event
{
    public class EventLoadedFriends : DispatchedEvent
    {
        public FriendData[] Friends { get; internal set; }
    }
}
