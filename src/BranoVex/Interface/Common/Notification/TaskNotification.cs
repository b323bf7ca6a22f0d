/*
 * Describes one banner: its text container, game state, priority, style, optional link and
 * duration. The notification controller stamps a finish time on it when it is shown and later asks
 * whether that time has passed to decide whether an interrupted banner is re-queued. OnStartEvent
 * lets other code react when the banner is actually shown.
 */
using System;
using BranoVex.Data;
using BranoVex.Localization;
using BranoVex.Notification;
using BranoVex.State;
using Calleza.Packets;

namespace BranoVex.Interface.Common.Notification {
    public class TaskNotification {
        public event Action OnStartEvent;

        public readonly EnumGameState GameState;
        public readonly NotificationStyle Style;
        public readonly ClientActionLinkInfo Link;

        public readonly EnumNotificationPriority Priority;
        /// <summary>
        /// Defaults to 3000 ms through the constructor; the controller uses it both for the finish
        /// time and for the hide-task delay.
        /// </summary>
        public long DurationMs { get; internal set; }
        public DataContainer<LocalizationText> LocalizationText { get; internal set; }

        /// <summary>
        /// Stays at the default DateTime.MinValue until UpdateFinishTime is called, so before that
        /// any time counts as past it.
        /// </summary>
        private DateTime finishTime;

        public TaskNotification(DataContainer<LocalizationText> localizationText,
        EnumGameState gameState, EnumNotificationPriority priority,
        long durationMs = 3000, NotificationStyle style = NotificationStyle.NORMAL, ClientActionLinkInfo link = null) {
            Link = link;
            Style = style;
            Priority = priority;
            GameState = gameState;
            DurationMs = durationMs;
            LocalizationText = localizationText;
        }

        public void StartEventCallback() {
            if (OnStartEvent != null) {
                OnStartEvent();
            }
        }

        public void UpdateFinishTime(DateTime finishTime) {
            this.finishTime = finishTime;
        }

        /// <summary>
        /// True only when endTime is strictly later than the stamped finish time; an equal time is
        /// not yet full.
        /// </summary>
        public bool IsShownFullDuration(DateTime endTime) {
            return endTime.CompareTo(finishTime) > 0;
        }
    }
}
