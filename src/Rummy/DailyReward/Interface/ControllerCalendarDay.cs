/*
 * Supplies rummy-specific views for the shared daily-reward calendar day. The day controller
 * builds a reward controller for its enabled and disabled sub-views. Each reward controller finds
 * its day and bonus labels among the view's mapped elements. The base classes decide when these
 * overrides are read.
 */
using BranoVex.Interface;
using BranoVex.Interface.Common.DailyReward;
using BranoVex.Interface.Element;

namespace Rummy.DailyReward.Interface
{
    public class ControllerCalendarDay : ControllerCommonCalendarDay
    {
        private ControllerCommonCalendarDayReward enabledGroup;
        private ControllerCommonCalendarDayReward disabledGroup;

        public ControllerCalendarDay(IGuiService guiService, GuiView guiView)
            : base(guiService, guiView)
        { }

        /// <summary>
        /// Each read builds a new ControllerCalendarDayReward over the sub-view, so a caller that
        /// needs the same controller again must keep the returned one.
        /// </summary>
        protected override ControllerCommonCalendarDayReward EnableGroup
        {
            get { return CreateCalendarDay(View.GetSubView(Rummy.Interface.Views.ElementsDynamicDay.DynamicDayEnabled)); }
        }

        protected override ControllerCommonCalendarDayReward DisabledGroup
        {
            get { return CreateCalendarDay(View.GetSubView(Rummy.Interface.Views.ElementsDynamicDay.DynamicDayDisabled)); }
        }

        private ControllerCommonCalendarDayReward CreateCalendarDay(GuiView guiView)
        {
            return new ControllerCalendarDayReward(GuiService, guiView);
        }
    }

    public class ControllerCalendarDayReward : ControllerCommonCalendarDayReward
    {
        public ControllerCalendarDayReward(IGuiService guiService, GuiView guiView)
            : base(guiService, guiView)
        { }

        /// <summary>
        /// The label is looked up in the view on every access rather than cached.
        /// </summary>
        protected override IElementLabel DayLabel
        {
            get { return View.GetElement<IElementLabel>(Rummy.Interface.Views.ElementsDynamicDayInfo.MappedLabelDay); }
        }

        protected override IElementLabel RewardLabel
        {
            get { return View.GetElement<IElementLabel>(Rummy.Interface.Views.ElementsDynamicDayInfo.MappedLabelBonus); }
        }
    }
}
