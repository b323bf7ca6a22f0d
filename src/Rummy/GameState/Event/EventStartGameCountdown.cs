/*
 * Event holding a game start time in milliseconds, with a setter internal to the assembly.
 */
using BranoVex.EventDispatcher;

namespace Rummy.GameState.Event {
    public class EventStartGameCountdown: DispatchedEvent 
    {
        public long GameTimeStartMs { get; internal set; }
    }
}
