/*
 * Plays turn audio for the local player. On joining a table, it subscribes to that player's
 * active-turn and state-change events. A new turn plays the start sound and schedules the
 * countdown timer sound for ten seconds before the turn ends. A state other than ACTIVE_TURN
 * clears the turn flag and stops the timer sound. The shared isMyPlayersTurn flag lets a scheduled
 * task skip playing when the turn has already ended.
 */
using CmnTools.Suice;
using BranoVex.Audio;
using BranoVex.EventDispatcher;
using Rummy.GameState.Model;
using Rummy.GameTable.Event;
using System;

namespace Rummy.Scripts.Audio
{
    [Singleton]
    public class ServiceGameTableAudio : IServiceGameTableAudio, InitializeDependency
    {
        private readonly IServiceAudio serviceAudio;
        private readonly UnityTaskManager taskManager;

        private long gameTableTimeConfig;

        private bool isMyPlayersTurn;

        [Inject]
        public ServiceGameTableAudio(IServiceAudio serviceAudio, UnityTaskManager taskManager)
        {
            this.serviceAudio = serviceAudio;
            this.taskManager = taskManager;
        }

        public void Initialize()
        {
        }

        [EventListener]
        private void OnJoinedTable(EventTableJoined evt)
        {
            // The handlers are attached to the seat data of the table carried by this event.
            evt.TableData.MyPlayerSeatData.Data.OnActiveTurn += OnMyPlayerActiveTurn;
            evt.TableData.MyPlayerSeatData.Data.GameData.State.OnUpdatedEvent += OnMyPlayerStateUpdated;
        }

        private void OnMyPlayerActiveTurn(ActiveTurnInfoData turnInfo)
        {
            serviceAudio.PlayTurnStartSound();
            // Set before scheduling so that the delayed task sees the turn as active unless a
            // state update clears it first.
            isMyPlayersTurn = true;

            // The delay is the time left in milliseconds minus 10000: a turn ending in 25 s gives
            // 15000, and with under 10 s left the value is negative and the timer sound plays at
            // once.
            long timerSoundDelay = (long)(turnInfo.EndTurnLocalTime - DateTime.Now).TotalMilliseconds - 10000;
            if (timerSoundDelay < 0)
            {
                serviceAudio.PlayTimerSound();
            }
            else
            {
                taskManager.AddTask(() =>
                {
                    // Rechecked when the task runs, because the turn may have ended during the
                    // wait.
                    if (isMyPlayersTurn)
                    {
                        serviceAudio.PlayTimerSound();
                    }
                }, timerSoundDelay);
            }
        }

        private void OnMyPlayerStateUpdated(RummyGamerState gamerState)
        {
            // Any state other than ACTIVE_TURN ends the turn and stops the countdown sound.
            if (gamerState != RummyGamerState.ACTIVE_TURN)
            {
                isMyPlayersTurn = false;
                serviceAudio.StopTimerSound();
            }
        }
    }
}
