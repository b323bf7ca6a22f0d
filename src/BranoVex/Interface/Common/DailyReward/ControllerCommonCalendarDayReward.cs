/*
 * Shows one day's number and its reward, prefixed with a plus sign, in two labels.
 */
using BranoVex.DailyReward;
using BranoVex.Interface.Element;
using UnityEngine;

namespace BranoVex.Interface.Common.DailyReward
{
    public abstract class ControllerCommonCalendarDayReward : GuiDynamicController
    {

        public CalendarDayReward CalendarDayReward { get; private set; }
        protected abstract IElementLabel DayLabel { get; }
        protected abstract IElementLabel RewardLabel { get; }

        protected ControllerCommonCalendarDayReward(IGuiService guiService, GuiView guiView) : base(guiService, guiView)
        {

        }

        /// <summary>
        /// The labels refresh at once, so the abstract label properties must be ready when this is
        /// called.
        /// </summary>
        internal void SetCalendarDayReward(CalendarDayReward calendarDayReward)
        {
            this.CalendarDayReward = calendarDayReward;
            UpdateView();
        }

        private void UpdateView()
        {
            this.DayLabel.SetText(CalendarDayReward.Day);
            // A reward of 500 shows as "+500".
            this.RewardLabel.SetText("+" + CalendarDayReward.Reward);
        }
    }
}
