/*
 * Immutable value pairing a calendar index and day number with a reward amount; only the
 * constructor sets the fields.
 */
namespace BranoVex.DailyReward
{
    public struct CalendarDayReward
    {
        public readonly int CalendarIndex;
        public readonly int Day;
        public readonly int Reward;

        public CalendarDayReward(int calendarIndex, int day, int reward)
        {
            CalendarIndex = calendarIndex;
            Day = day;
            Reward = reward;
        }
    }
}
