/*
 * Event describing one game state transition, with helpers that classify the transition from its
 * previous and current values.
 */
using BranoVex.EventDispatcher;
using BranoVex.State;
using UnityEngine;

namespace BranoVex.GameState.Event
{
    public class EventGameStateUpdated : DispatchedEvent
    {

        /// <summary>
        /// Previous game state
        /// </summary>
        public EnumGameState PreviousGameState;

        /// <summary>
        /// Current game state
        /// </summary>
        public EnumGameState GameState;

        public bool IsGameStarted()
        {
            return PreviousGameState == EnumGameState.OFFLINE && GameState == EnumGameState.LOBBY;
        }

        public bool IsFromGameToLobby()
        {
            return PreviousGameState == EnumGameState.TABLE && GameState == EnumGameState.LOBBY;
        }

        /// <summary>
        /// Returns Unity's real seconds since app launch for the offline-to-lobby transition only,
        /// and 0 for any other transition.
        /// </summary>
        public float TimeSinceGameStartup()
        {
            return IsGameStarted() ? UnityEngine.Time.realtimeSinceStartup : 0;
        }
    }
}
