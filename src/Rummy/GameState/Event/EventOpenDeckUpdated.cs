/*
 * Event holding the open deck's cards as a sequence once the deck has changed.
 */
using System.Collections.Generic;
using BranoVex.CardGame.Model;
using BranoVex.EventDispatcher;

namespace Rummy.GameState.Event
{
    public class EventOpenDeckUpdated : DispatchedEvent
    {
        public IEnumerable<ICard> OpenDeck;
    }
}
