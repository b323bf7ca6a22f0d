/*
 * Internal event holding the card that was dragged, given through its constructor.
 */
using BranoVex.CardGame.Model;
using BranoVex.EventDispatcher;

namespace Rummy.GameState.Event {
    internal class EventGameFinishAfterDrag : DispatchedEvent {
        public ICard cardDragged;
        
        public EventGameFinishAfterDrag( ICard card ) {
            cardDragged = card;
        }
    }
}
