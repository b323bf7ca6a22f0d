/*
 * Dispatched event carrying a chip reward, settable only within its assembly.
 */
namespace BranoVex.DailyReward.Event
{
    using BranoVex.EventDispatcher;
    public class EventTreasureCollected : DispatchedEvent
    {
        public int ChipsReward { get; internal set; }
    }
}
