/*
 * Shows notifications for the rummy table and lobby. Fixed message tasks are built once as fields
 * and queued through CheckIfAdded. A timeout builds a fresh task per call, and the server message
 * reuses one task with new text. The countdown is special: StartCountdown sets its remaining time
 * and text, and each time the task starts, the hook from SetupInterface ticks it down every second
 * and rewrites the text until the time runs out.
 */
using System;
using Rummy.Config;
using Rummy.GameTable.Event;
using Rummy.GameTable.Model;
using CmnTools.Suice;
using Rummy.Interface;
using BranoVex.Data;
using BranoVex.Interface.Common.Notification;
using BranoVex.Util.Extension;
using BranoVex.Localization;
using BranoVex.Notification;
using BranoVex.Interface;
using Calleza.Packets;
using BranoVex.Interface.Views;
using BranoVex.State;

namespace Rummy.Notification.Interface
{
    [Singleton]
    public class ControllerNotification : ControllerCommonNotification
    {
		/// <summary>
		/// Each task carries its text container, the game state it belongs to, a priority, a 3000
		/// ms duration and a style.
		/// </summary>
		readonly TaskNotification CANNOT_DRAW_JOKER = new TaskNotification(
			new DataContainer<LocalizationText>(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_CannotDrawFromOpenDeck_Message)),
			EnumGameState.TABLE, EnumNotificationPriority.URGENT, 3000L, NotificationStyle.NORMAL, null);
		readonly TaskNotification WAITING_FOR_TURN = new TaskNotification(
            new DataContainer<LocalizationText>(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_WaitingForTurn_Message)), 
            EnumGameState.TABLE, EnumNotificationPriority.NORMAL, 3000L, NotificationStyle.NORMAL, null);
		readonly TaskNotification ACTIVE_TURN = new TaskNotification(
            new DataContainer<LocalizationText>(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_ActiveTurn_Message)), 
            EnumGameState.TABLE, EnumNotificationPriority.NORMAL, 3000L, NotificationStyle.NORMAL, null);
		readonly TaskNotification WAITING_FOR_PLAYERS = new TaskNotification(
            new DataContainer<LocalizationText>(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_WaitingForPlayers_Message)), 
            EnumGameState.TABLE, EnumNotificationPriority.URGENT, 3000L, NotificationStyle.NORMAL, null);
		readonly TaskNotification DECLARATION_PHASE = new TaskNotification(
            new DataContainer<LocalizationText>(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_DeclarationPhase_Message)), 
            EnumGameState.TABLE, EnumNotificationPriority.NORMAL, 3000L, NotificationStyle.NORMAL, null);
		readonly TaskNotification COUNTING_DOWN = new TaskNotification(
			new DataContainer<LocalizationText>(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_GameStarts_Message)), 
			EnumGameState.TABLE, EnumNotificationPriority.NORMAL, 3000L, NotificationStyle.NORMAL, null);
        /// <summary>
        /// The only task flagged for both LOBBY and TABLE (combined with bitwise OR), and the only
        /// one at OPTIONAL priority.
        /// </summary>
        readonly TaskNotification SERVER_MESSAGE = new TaskNotification(
            new DataContainer<LocalizationText>(GameDataKeyHelper.ToLocalizationText(GameDataKey.Notification_Server_Message)),
            EnumGameState.LOBBY | EnumGameState.TABLE, EnumNotificationPriority.OPTIONAL, 3000L, NotificationStyle.NORMAL, null);

        const long ONE_SECOND_MS = 1000;

		[Inject]
        public ControllerNotification (IGuiService guiService, UnityTaskManager taskManager) : base (guiService, taskManager)
        {
        }

        protected override void SetupInterface()
        {
			// Each time the countdown task starts, a one-second repeating task is registered that
			// lowers the remaining time and rebuilds the shown text.
			COUNTING_DOWN.OnStartEvent += () => {
				TaskManager.AddRepetableTask(() => 
				    {
					    COUNTING_DOWN.DurationMs -= ONE_SECOND_MS;
					    COUNTING_DOWN.LocalizationText.Data = GetNewCountdown(COUNTING_DOWN.DurationMs);
					    // Returns false once no time remains: starting at 3000 ms gives 2000
					    // (true), then 1000 (true), then 0 (false).
					    return COUNTING_DOWN.DurationMs > 0;
				    }, ONE_SECOND_MS);
			};
        }

        public void WaitingForTurn()
        {
            CheckIfAdded(WAITING_FOR_TURN);
        }

        public void ActiveTurn()
        {
            CheckIfAdded(ACTIVE_TURN);
        }

		public void WaitingForPlayers()
        {
            CheckIfAdded(WAITING_FOR_PLAYERS);
        }

		/// <summary>
		/// A new task is built per call, so each timed-out player's name gets its own notification
		/// rather than overwriting a shared one.
		/// </summary>
		public void PlayerTimedOut(string name)
		{
            AddNotification(
                new TaskNotification(
                    new DataContainer<LocalizationText>(GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_Timeout_Message, name)),
                    EnumGameState.TABLE,
                    EnumNotificationPriority.URGENT,
                    3000L,
                    NotificationStyle.NORMAL,
                    null)
            );
		}

        public void DeclarationPhase()
        {
            CheckIfAdded(DECLARATION_PHASE);
        }

		public void CannotDrawJokerFromOpenDeck () {
			CheckIfAdded (CANNOT_DRAW_JOKER);
		}

		public void StartCountdown(long gameStartTimeMs)
		{
			// Duration and text are set before queuing so the first text shown already matches the
			// start time, and the ticking counts down from this value.
			COUNTING_DOWN.DurationMs = gameStartTimeMs;
			COUNTING_DOWN.LocalizationText.Data = GetNewCountdown(gameStartTimeMs);
			CheckIfAdded(COUNTING_DOWN);
		}

        public void ServerMessage(string message, ClientActionLinkInfo link, NotificationStyle style)
        {
            // The shared task's text is replaced in place, so it always carries the latest
            // message.
            SERVER_MESSAGE.LocalizationText.Data = GameDataKeyHelper.ToLocalizationText(GameDataKey.Notification_Server_Message, message);
            AddNotification(SERVER_MESSAGE);
        }

		LocalizationText GetNewCountdown(long remainingTimeMs)
		{
			// Formats the remaining milliseconds as seconds into the game-starts message.
			return GameDataKeyHelper.ToLocalizationText(GameDataKey.GameTable_GameStarts_Message, remainingTimeMs.ConvertMsToSeconds());
		}

        public override Enum GetViewName()
        {
            return SceneNames.ViewCommonNotification;
        }
    }
}
