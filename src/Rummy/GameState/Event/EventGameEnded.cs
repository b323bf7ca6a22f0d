/*
 * Event struct carrying each gamer's end result and, in milliseconds, how long the result popup
 * stays up.
 */
using BranoVex.EventDispatcher;
using Rummy.GameTable.Model;

namespace Rummy.GameState.Event
{
    public struct EventGameEnded : DispatchedEvent
    {
        public GamerEndGameResult[] GamerEndGameResults;
        public long ResultPopupDisplayTimeMs;
    }
}
