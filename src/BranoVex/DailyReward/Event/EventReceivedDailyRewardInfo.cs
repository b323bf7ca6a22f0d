/*
 * Dispatched event carrying DailyRewardInfo, settable only within its assembly.
 */
namespace BranoVex.DailyReward.Event
{
    using BranoVex.EventDispatcher;

    public class EventReceivedDailyRewardInfo : DispatchedEvent
    {
        public DailyRewardInfo DailyRewardInfo { get; internal set; }
    }
}
