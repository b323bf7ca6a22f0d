/*
 * One calendar day tile in the daily reward popup. It holds its reward and switches between an
 * enabled and a disabled visual group, which both show the same reward.
 */
using BranoVex.DailyReward;
using BranoVex.Interface.Element;
using UnityEngine;

namespace BranoVex.Interface.Common.DailyReward
{
    public abstract class ControllerCommonCalendarDay : GuiDynamicController
    {
        public CalendarDayReward CalendarDayReward { get; private set; }

        protected abstract ControllerCommonCalendarDayReward EnableGroup { get; }
        protected abstract ControllerCommonCalendarDayReward DisabledGroup { get; }

        protected ControllerCommonCalendarDay(IGuiService guiService, GuiView guiView) : base(guiService, guiView)
        {

        }

        /// <summary>
        /// Both groups receive the reward, so whichever one is shown is current. The popup reads
        /// CalendarDayReward.Day afterwards to match tiles to days.
        /// </summary>
        internal void SetCalendarDayReward(CalendarDayReward calendarDayReward)
        {
            CalendarDayReward = calendarDayReward;
            this.EnableGroup.SetCalendarDayReward(calendarDayReward);
            this.DisabledGroup.SetCalendarDayReward(calendarDayReward);
        }

        public void EnableCalendar(bool active)
        {
            var enableActive = true;
            this.EnableGroup.SetActive(active == enableActive);
            this.DisabledGroup.SetActive(!active);
        }
    }
}
