/*
 * Event struct giving the length of the declare phase in milliseconds.
 */
using BranoVex.EventDispatcher;

namespace Rummy.GameState.Event
{
    public struct EventStartDeclarePhase: DispatchedEvent
    {
        public long TimeToDeclareMs;
    }
}
