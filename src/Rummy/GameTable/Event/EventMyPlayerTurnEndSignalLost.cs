/*
 * Carries no data; it is dispatched as a bare signal.
 */
using BranoVex.EventDispatcher;
using Rummy.GameState.Model;

namespace Rummy.GameTable.Event
{
    public class EventMyPlayerTurnEndSignalLost : DispatchedEvent
    {
    }
}
