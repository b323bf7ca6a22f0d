/*
 * Event with a Facebook id, a name and a chip reward, each settable only within its assembly.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Friend.Event
{
    public class EventInvitedFriendJoinedReward : DispatchedEvent
    {
        public long FacebookId { get; internal set; }
        public string Name { get; internal set; }
        public int RewardChips { get; internal set; }
    }
}
