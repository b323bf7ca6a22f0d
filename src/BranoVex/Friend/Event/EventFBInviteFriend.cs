/*
 * Event carrying an invite count; ServiceFriend shows its popup only when the count is positive.
 */
using System;
using BranoVex.EventDispatcher;

namespace BranoVex.Friend.Event
{
    public class EventFBInviteFriend : DispatchedEvent
    {
        public Int32 CountInviteFriend { get; internal set; }
    }
}
