/*
 * Event carrying the new friend record; ServiceFriend raises it on SM_NEW_FRIEND_DATA.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Friend.Event
{
    public class EventFriendInvitationAccepted : DispatchedEvent
    {
        public FriendData NewFriend { get; internal set; }
    }
}
