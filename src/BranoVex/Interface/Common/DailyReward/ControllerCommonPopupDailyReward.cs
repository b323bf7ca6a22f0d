/*
 * Base class for the daily reward popup. Each time it opens, it fills the calendar tiles from the
 * latest reward info, resets the labels and tiles, and runs two animations. A day counter climbs
 * to the consecutive login count and lights each tile as it passes that day. Meanwhile the chips
 * label appears after a delay, counts up to the reward and then pulses until the popup closes.
 * Subclasses supply the labels, buttons and tiles, and handle the end of the day count.
 */
using System;
using System.Linq;
using BranoVex.DailyReward.Event;
using BranoVex.EventDispatcher;
using BranoVex.Interface.Common.DailyReward;
using BranoVex.Interface.Element;
using BranoVex.Interface.Views;
using Rummy.Interface;
using UnityEngine;

namespace BranoVex.Interface.Common.DailyReward
{
    public abstract class ControllerCommonPopupDailyReward : GuiPopupController
    {
        private const float ANIMATION_TIME_SECONDS = 1.5f;
        private const float CHIP_REWARD_ANIMATION_TIME_SECONDS = 3f;
        private const float CHIP_REWARD_ANIMATION_DELAY_SECONDS = 0.75f;

        private static Vector2 GROW_LOGIN_DAYS_ANIMATION_TARGET = new Vector2(1.3f, 1.3f);

        /// <summary>
        /// Tiles indexed by each reward's CalendarIndex, created once in SetupInterface.
        /// </summary>
        private ControllerCommonCalendarDay[] calendarDayRewards;

        protected abstract IElementLabel ConsecutiveLoginDayLabel { get; }
        protected abstract IElementLabel ChipsRewardedLabel { get; }
        protected abstract IElementLabel NextRewardLabel { get; }

        protected abstract IElementButton CloseButton { get; }
        protected abstract IElementButton CloseButtonTint { get; }

        /// <summary>
        /// Set by the reward info event and read on each enable, so that event must arrive before
        /// the popup is shown.
        /// </summary>
        protected DailyRewardInfo DailyRewardInfo;

        protected ControllerCommonPopupDailyReward(IGuiService guiService) : base(guiService)
        {
        }

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonPopupDailyReward;
        }
        
        protected override void SetupInterface()
        {
            this.calendarDayRewards = CreateCalendarDayRewards();
            this.CloseButton.Register(guiElement => this.Disable(), false);
            this.CloseButtonTint.Register(guiElement => this.Disable(), false);
        }

        protected override void OnEnabled()
        {
            // Update the calendar day rewards
            foreach (var calendarDayReward in this.DailyRewardInfo.CalendarDayRewards)
            {
                // Each CalendarIndex must be a valid index into the tile array returned by
                // CreateCalendarDayRewards.
                this.calendarDayRewards[calendarDayReward.CalendarIndex].SetCalendarDayReward(calendarDayReward);
            }

            ResetAnimationState();
            StartAnimatingText();
        }

        private void ResetAnimationState()
        {
            ConsecutiveLoginDayLabel.SetText(0);
            this.ChipsRewardedLabel.UpdateGameDataParams(0);
            ChipsRewardedLabel.SetActive(false);
            ChipsRewardedLabel.SetLocalScale(Vector3.zero);
            // The next reward is shown divided by 1000, so 25000 appears as 25.
            NextRewardLabel.UpdateGameDataParams(DailyRewardInfo.NextCalendarReward.Day, DailyRewardInfo.NextCalendarReward.Reward / 1000);

            foreach (var calendarDayReward in this.calendarDayRewards)
            {
                // Tiles start dimmed so the counter can light them one by one.
                calendarDayReward.EnableCalendar(false);
            }
        }

        /// <summary>
        /// The day counter runs for 1.5 seconds and grows to 1.3 scale. The chips label waits 0.75
        /// seconds, is enabled, then counts up and grows from zero to full size over 3 seconds.
        /// After a further delay, a child tween pulses it towards 1.3 scale in a loop.
        /// </summary>
        private void StartAnimatingText()
        {
            // Consecutive login day animation
            this.ConsecutiveLoginDayLabel.Tween(ANIMATION_TIME_SECONDS).
                TweenValue(0, DailyRewardInfo.ConsecutiveLoginDays, OnUpdateDayConsecutiveLoginDays).
                TweenScale(GROW_LOGIN_DAYS_ANIMATION_TARGET).
                AddCompletionHandlerAction(OnCompletedTextAnimation).Start();

            // Chips rewarded animation + pulsing amount
            var chipsRewardedAnimation = ChipsRewardedLabel.Tween(CHIP_REWARD_ANIMATION_TIME_SECONDS)
                .TweenValue(0, DailyRewardInfo.ChipsRewarded, newValue => {
                    // Tweened values are floats, so they are rounded before display.
                    this.ChipsRewardedLabel.UpdateGameDataParams(Mathf.RoundToInt(newValue));
                })
                .TweenScale(Vector3.one)
                .SetStartDelay(CHIP_REWARD_ANIMATION_DELAY_SECONDS)
                .SetEnableOnStart()
                .CreateChildTween(CHIP_REWARD_ANIMATION_TIME_SECONDS)
                .TweenScale(GROW_LOGIN_DAYS_ANIMATION_TARGET)
                .SetLoopPingLong()
                .SetStartDelay(4.5f)
                .Start();

            // Make sure we destroy the pulsing animation when disabled (Since it is not a child of this view)
            this.RegisterDisabledEvent(chipsRewardedAnimation.Destroy, true);
        }

        /// <summary>
        /// Example: a tween value of 2.6 rounds to 3 and lights the tile whose Day is 3. Tiles
        /// already lit stay lit, and a day with no matching tile is skipped.
        /// </summary>
        private void OnUpdateDayConsecutiveLoginDays(float newValue)
        {
            var day = Mathf.RoundToInt(newValue);
            this.ConsecutiveLoginDayLabel.SetText(day);

            var calendarReward = this.calendarDayRewards.FirstOrDefault(calendarDay => calendarDay.CalendarDayReward.Day == day);
            if (calendarReward != null)
            {
                calendarReward.EnableCalendar(true);
            }
        }

        [EventListener]
        protected void OnReceivedDailyRewardInfo(EventReceivedDailyRewardInfo dailyRewardInfoEvent)
        {
            this.DailyRewardInfo = dailyRewardInfoEvent.DailyRewardInfo;          
        }

        protected abstract ControllerCommonCalendarDay[] CreateCalendarDayRewards();
        protected abstract void OnCompletedTextAnimation();
    }
}
