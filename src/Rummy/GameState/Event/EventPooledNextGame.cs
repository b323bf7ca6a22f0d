/*
 * Event holding the next pooled game's start time in milliseconds; only code in its assembly can
 * set it.
 */
using BranoVex.EventDispatcher;

namespace Rummy.GameState.Event {
    public class EventPooledNextGame : DispatchedEvent 
    {
        public long GameTimeStartMs { get; internal set; }
    }
}
