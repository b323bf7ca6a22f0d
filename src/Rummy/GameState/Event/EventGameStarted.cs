/*
 * Game-start event data: whether the game is new, the dealer seat, the open card and the wild card
 * container.
 */
using Calleza.Packets;
using BranoVex.Data;
using BranoVex.EventDispatcher;

namespace Rummy.GameState.Event {
    public class EventGameStarted : DispatchedEvent {
        public bool NewGame;
        public int DealerSeatId;
        public Card OpenCard;
        public DataContainer<Card> WildCard;
    }
}
