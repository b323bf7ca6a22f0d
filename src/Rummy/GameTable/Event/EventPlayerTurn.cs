/*
 * Tells listeners whose turn began, its deadline, and whether it is the local player's.
 */
using BranoVex.EventDispatcher;
using Rummy.GameState.Model;

namespace Rummy.GameTable.Event
{
    public class EventPlayerTurn : DispatchedEvent
    {
        public bool IsMyPlayer { get; internal set; }
        public ActiveTurnInfoData ActiveTurnInfo { get; internal set; }
    }
}
