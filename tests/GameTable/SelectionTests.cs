/*
 * Checks the card selection manager's rules in isolation, with no server or game running. xUnit
 * builds a new instance of this class for each test, so each test gets its own injector,
 * dispatcher, selection manager and updates list. The dispatcher learns of this class, so every
 * EventHandSelectionUpdated the manager broadcasts lands in the updates list. The tests then
 * select and unselect cards made by Table.Cards and check the thrown exceptions, the selected
 * list, the broadcast count, and the hand service's single selected card.
 */
using System;
using System.Collections.Generic;
using BranoVex.EventDispatcher;
using CmnTools.Suice;
using Rummy.GameTable.Interface.PlayingCard;
using Rummy.GameTable.Interface.PlayingCard.Event;
using Xunit;

namespace Rummy.Tests.GameTable
{
    /// <summary>
    /// Rule: a card (by its id) is selected at most once and only a selected card can be
    /// unselected; every change of the selection is broadcast; discarding or finishing takes
    /// exactly one selected card.
    /// </summary>
    public class SelectionTests
    {
        readonly Injector injector = new Injector();
        readonly List<EventHandSelectionUpdated> updates = new List<EventHandSelectionUpdated>();
        readonly ManagerSelectPlayingCard selection;

        public SelectionTests()
        {
            GlobalEventDispatcher dispatcher = injector.GetInstance<GlobalEventDispatcher>();
            // The dispatcher's AddListener is handed to the injector before the manager is
            // fetched; fetching the manager first would break that order.
            injector.AddInstanceListener(dispatcher.AddListener);
            dispatcher.AddListener(this);
            selection = injector.GetInstance<ManagerSelectPlayingCard>();
        }

        [EventListener]
        private void OnUpdated(EventHandSelectionUpdated updated)
        {
            updates.Add(updated);
        }

        [Fact]
        public void ACardIsSelectedOnceAndOnlyASelectedCardIsUnselected()
        {
            var cards = Table.Cards("5S 6S");
            // A separate object with the same id, suit and rank; the test treats it as the same
            // card as cards[0].
            var sameIdAsFirst = new Calleza.Packets.Card { id = cards[0].id, suit = cards[0].suit, rank = cards[0].rank };
            selection.Select(cards[0]);

            Assert.ThrowsAny<Exception>(() => selection.Select(sameIdAsFirst));
            // cards[1] was never selected, so unselecting it throws.
            Assert.ThrowsAny<Exception>(() => selection.Unselect(cards[1]));
            // Both failed calls must leave the selection holding only the first card.
            Assert.Equal(new[] { cards[0] }, selection.GetSelectedCards());

            selection.Unselect(sameIdAsFirst);
            Assert.Empty(selection.GetSelectedCards());
        }

        [Fact]
        public void EachChangeOfTheSelectionIsBroadcastOnce()
        {
            var cards = Table.Cards("5S 6S");
            selection.Select(cards[0]);
            selection.Select(cards[1]);
            selection.Unselect(cards[0]);
            // The duplicate select throws and must broadcast nothing, so only two selects and one
            // unselect are counted (3, not 4).
            Assert.ThrowsAny<Exception>(() => selection.Select(cards[1]));

            Assert.Equal(3, updates.Count);
        }

        [Fact]
        public void DiscardingTakesExactlyOneSelectedCard()
        {
            var hand = injector.GetInstance<ServiceGameTableHand>();
            var cards = Table.Cards("5S 6S");
            // No card is selected yet, so there is no single card to discard.
            Assert.ThrowsAny<Exception>(() => hand.GetSelectedCard());

            selection.Select(cards[1]);
            Assert.Same(cards[1], hand.GetSelectedCard());

            selection.Select(cards[0]);
            // With two cards selected the hand service has no single card to give and throws.
            Assert.ThrowsAny<Exception>(() => hand.GetSelectedCard());
        }
    }
}
