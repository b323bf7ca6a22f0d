/*
 * Watches turn events and acts when the local player's turn has not been followed by another turn
 * in time: it then disconnects and broadcasts EventMyPlayerTurnEndSignalLost. Each of the player's
 * own turns schedules a task for the turn's end time plus a grace period. myTurnCounter lets only
 * the newest task act, and isStillMyPlayersTurn, refreshed on every turn event, stops a task from
 * acting once another player's turn is reported.
 */
using CmnTools.Suice;
using Calleza.Packets;
using BranoVex.EventDispatcher;
using BranoVex.Network;
using Rummy.GameTable.Event;
using System;
using UnityEngine;

namespace Rummy.GameTable
{
    [Singleton]
    public class ServicePlayerTurn
    {
        /// <summary>
        /// Grace period in milliseconds added after the turn's local end time.
        /// </summary>
        private const long DELAY_BROADCAST = 3000;

        private readonly Connection connection;
        private readonly UnityTaskManager taskManager;
        private readonly GlobalEventDispatcher eventDispatcher;

        private bool isStillMyPlayersTurn;
        private int myTurnCounter;

        [Inject]
        public ServicePlayerTurn(UnityTaskManager taskManager, GlobalEventDispatcher eventDispatcher,
            Connection connection)
        {
            this.connection = connection;
            this.taskManager = taskManager;
            this.eventDispatcher = eventDispatcher;
        }

        [EventListener]
        private void HandlePlayerTurnEvent(EventPlayerTurn evt)
        {
            if(evt.IsMyPlayer)
            {
                //delay until the end of the turn plus a grace period
                long delay = (long)(evt.ActiveTurnInfo.EndTurnLocalTime - DateTime.Now).TotalMilliseconds + DELAY_BROADCAST;
                Debug.Log("Scheduling new task for end of player turn");
                // Each scheduled task captures its turn number; a newer turn of the player's own
                // bumps the counter, so the older task finds a mismatch and does nothing.
                int turn = ++myTurnCounter;
                taskManager.AddTask(() => { if(turn == myTurnCounter) BroadcastMyPlayerTurnEnd(); }, delay, true);
            }
            isStillMyPlayersTurn = evt.IsMyPlayer;
        }

        private void BroadcastMyPlayerTurnEnd()
        {
            Debug.Log("Executing task for end of player turn");
            // False as soon as any other player's turn event arrives, so a turn that ended
            // normally triggers no disconnect.
            if(isStillMyPlayersTurn)
            {
                connection.Disconnect();
                eventDispatcher.BroadcastEvent(new EventMyPlayerTurnEndSignalLost());
            }
        }
    }
}
