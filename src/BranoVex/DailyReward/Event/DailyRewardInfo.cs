/*
 * Immutable snapshot of a daily-reward result: chips granted, the login streak length, the next
 * calendar reward and the whole calendar of day rewards, all fixed by the constructor.
 */
namespace BranoVex.DailyReward.Event
{
    public class DailyRewardInfo
    {
        public readonly long ChipsRewarded;
        public readonly int ConsecutiveLoginDays;
        public readonly CalendarDayReward NextCalendarReward;
        /// <summary>
        /// The array reference is readonly, but its elements can still be replaced by whoever holds
        /// it.
        /// </summary>
        public readonly CalendarDayReward[] CalendarDayRewards;

        public DailyRewardInfo(long chipsRewarded, int consecutiveLoginDays, CalendarDayReward nextCalendarReward, CalendarDayReward[] calendarDayRewards)
        {
            this.ChipsRewarded = chipsRewarded;
            this.ConsecutiveLoginDays = consecutiveLoginDays;
            this.NextCalendarReward = nextCalendarReward;
            this.CalendarDayRewards = calendarDayRewards;
        }
    }
}
