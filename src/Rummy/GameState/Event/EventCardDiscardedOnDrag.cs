/*
 * Event carrying the card that a drag chose to discard, given once through the constructor.
 */
using BranoVex.CardGame.Model;
using BranoVex.EventDispatcher;

namespace Rummy.GameState.Event {
    public class EventCardDiscardedOnDrag : DispatchedEvent {
        public ICard cardToDiscard;
        
        public EventCardDiscardedOnDrag( ICard card ) {
            cardToDiscard = card;
        }
    }
}
