/*
 * Controller for the daily reward popup. It maps the base popup's abstract labels, buttons and
 * calendar days onto named elements of its view. Two labels are looked up once and kept in fields,
 * while the other elements are looked up again on each access. Six calendar-day controllers are
 * built, one per dynamic day sub-view, and each is initialized before the base class receives it.
 */
using CmnTools.Suice;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using BranoVex.Interface.Common.DailyReward;
using BranoVex.Interface.Views;

namespace Rummy.Scripts.DailyReward.Interface
{
    [Singleton]
    public class ControllerPopupDailyReward : ControllerCommonPopupDailyReward
    {
        [Inject]
        public ControllerPopupDailyReward(IGuiService guiService) : base(guiService)
        {

        }

        private IElementLabel consecutiveLoginDayLabel;
        protected override IElementLabel ConsecutiveLoginDayLabel
        {
            // The ?? stores the element on first read. If the lookup returns null, nothing is
            // stored and the next read looks again.
            get { return consecutiveLoginDayLabel ?? (consecutiveLoginDayLabel = View.GetElement<IElementLabel>(ElementsViewCommonPopupDailyReward.ElementLabelDays)); }
        }

        private IElementLabel chipsRewardedLabel;
        protected override IElementLabel ChipsRewardedLabel
        {
            get { return chipsRewardedLabel ?? (chipsRewardedLabel = View.GetElement<IElementLabel>(ElementsViewCommonPopupDailyReward.ElementLabelChipsAwarded)); }
        }


        protected override IElementLabel NextRewardLabel
        {
            // Not stored in a field, so each get asks the view again.
            get { return View.GetElement<IElementLabel>(ElementsViewCommonPopupDailyReward.ElementLabelTomorrowReward); }
        }

        protected override IElementButton CloseButton
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupDailyReward.ElementButtonCancel); }
        }

        protected override IElementButton CloseButtonTint
        {
            get { return View.GetElement<IElementButton>(ElementsViewCommonPopupDailyReward.ElementButtonTint); }
        }

        protected override ControllerCommonCalendarDay[] CreateCalendarDayRewards()
        {
            // Array order sets each day's index, from DynamicDay0 at index 0 to DynamicDay5 at
            // index 5.
            return new[]
            {
                CreateCalendarDayController(ElementsViewCommonPopupDailyReward.DynamicDay0),
                CreateCalendarDayController(ElementsViewCommonPopupDailyReward.DynamicDay1),
                CreateCalendarDayController(ElementsViewCommonPopupDailyReward.DynamicDay2),
                CreateCalendarDayController(ElementsViewCommonPopupDailyReward.DynamicDay3),
                CreateCalendarDayController(ElementsViewCommonPopupDailyReward.DynamicDay4),
                CreateCalendarDayController(ElementsViewCommonPopupDailyReward.DynamicDay5)
            };
        }

        /// <summary>
        /// Left empty, so nothing extra runs when the text animation completes.
        /// </summary>
        protected override void OnCompletedTextAnimation()
        {
        }

        private ControllerCommonCalendarDay CreateCalendarDayController(ElementsViewCommonPopupDailyReward elementName)
        {
            // Each day controller wraps the sub-view named by elementName and shares this popup's
            // GuiService. It is initialized before it is returned.
            ControllerCommonCalendarDay controllerCalendarDay = new Rummy.DailyReward.Interface.ControllerCalendarDay(GuiService, View.GetSubView(elementName));
            controllerCalendarDay.Initialize();
            return controllerCalendarDay;
        }

    }
}
