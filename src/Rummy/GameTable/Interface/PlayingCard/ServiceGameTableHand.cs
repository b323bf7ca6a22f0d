/*
 * Keeps the local player's hand as card groups in a `SortedList` keyed by byte group id, with ids
 * handed out and returned through `GroupIdManager`. On joining a table it subscribes to the
 * player's hand data. Each hand update rebuilds the collection, sorts every group, and broadcasts
 * `EventNewHand`. Local changes (grouping selected cards, drawing, discarding, drag moves and
 * sorting) first remove the cards from whichever groups hold them, then place them in a new group
 * if an id is free, or else at the end of the last group. Created, updated and removed group
 * events are broadcast so the views follow.
 */
using System;
using CmnTools.Suice;
using BranoVex.CardGame.Model;
using BranoVex.Data;
using BranoVex.EventDispatcher;
using BranoVex.Util.Precondition;
using Rummy.GameTable.Event;
using Calleza.Packets;
using System.Collections.Generic;
using System.Linq;
using Rummy.GameTable.Interface.PlayingCard.Event;
using Rummy.GameTable.Model;
using UnityEngine;

namespace Rummy.GameTable.Interface.PlayingCard
{
    [Singleton]
    public class ServiceGameTableHand : IServiceGameTableHand {

        [Inject]
        public ServiceGameTableHand(IGlobalEventDispatcher eventDispatcher, IManagerSelectPlayingCard managerSelectPlayingCard) {
            this.eventDispatcher = eventDispatcher;
            this.managerSelectPlayingCard = managerSelectPlayingCard;
        }
        
        [EventListener]
        void OnJoinedTable(EventTableJoined joinedTableEvent) {
            // Takes the first occupied seat that belongs to the local player. `First` throws if no
            // such seat exists.
            var myPlayerData = joinedTableEvent.TableData.SeatsData
                .Where(seat => !seat.Data.IsEmpty)
                .First(tableSeat => tableSeat.Data.GameData.PlayerData.IsMyPlayer)
                .Data;
            myPlayerData.GameData.HandData.OnUpdatedEvent += OnMyPlayerHandUpdated;     
        }

        private void OnMyPlayerHandUpdated(Hand hand) {
            // Collection and ids are reset before re-adding, so the server's groups fully replace
            // any local state.
            handCollection.Clear();
            groupIds.ResetIds(); 

            foreach (var group in hand.cardGroups) {
                group.SortCards();
                // The key is what `groupIds.Widthdrawal` returns for the group's own id, which
                // ties the id manager to the server's ids.
                handCollection.Add(groupIds.Widthdrawal(group.groupId), group);
            }

            eventDispatcher.BroadcastEvent(new EventNewHand(hand.cardGroups));
        }

        public void CleanUp() {
            handCollection.Clear();
            groupIds.ResetIds();
        }

        public void GroupCards() {
            var selectedCards = managerSelectPlayingCard.GetSelectedCards().ToArray();
            // Removal skips sorting so the remaining groups keep their order. The new group is
            // then built with sorting on, but if no id is free the cards are appended to the last
            // group unsorted.
            removeCards(selectedCards, false);
            addCards(selectedCards);
        }

        private void removeCards(ICard[] selectedCards, bool sortCards = true) {
            // An empty array throws. So grouping with nothing selected throws, and so does sorting
            // an empty hand.
            Preconditions.CheckArgument(selectedCards.Length > 0, "When removing cards, must have at least one selected card!");

            // Loops over a snapshot array, so groups can be removed from `handCollection` inside
            // the loop.
            Calleza.Packets.CardGroup[] groups = handCollection.Values.ToArray();

            for (int index = groups.Length - 1; index >= 0; index--) {
                Calleza.Packets.CardGroup cardGroup = groups[index];

                if (cardGroup.RemoveCards(selectedCards, sortCards)) {
                    if (groups[index].cards.Length == 0) {
                        // An emptied group is dropped and its id handed back through `Deposit`,
                        // whose result is the key removed.
                        handCollection.Remove(groupIds.Deposit(cardGroup.groupId));
                        eventDispatcher.BroadcastEvent(new EventRemovedCardGroup(cardGroup));
                    }
                    else {
                        eventDispatcher.BroadcastEvent(new EventUpdatedCardGroup(cardGroup));
                    }
                }
            }
        }

        private Calleza.Packets.CardGroup addCards(ICard[] selectedCards, bool sortCards = true) {
            Debug.Log("adding cards: " + selectedCards.Count());
            
            // With an id free, the cards always get a new group.
            if (groupIds.HasIdLeft()) {
                return createCardGroup(selectedCards, sortCards);
            }

            // `SortedList` orders by key, so this is the group with the highest id. The
            // `sortCards` argument has no effect on this path.
            var lastCardGroup = handCollection.Last().Value;
            lastCardGroup.AddCards(selectedCards, false);
            eventDispatcher.BroadcastEvent(new EventUpdatedCardGroup(lastCardGroup));

            return lastCardGroup;
        }

        private Calleza.Packets.CardGroup createCardGroup(ICard[] cards, bool sortCards = true) {
            Calleza.Packets.CardGroup cardGroup;
            cardGroup = new Calleza.Packets.CardGroup {groupId = groupIds.Widthdrawal(), createdTimeMS = new DateTime().Ticks};

            cardGroup.AddCards(cards, sortCards);
            handCollection.Add(cardGroup.groupId, cardGroup);
                
            eventDispatcher.BroadcastEvent( new EventCreatedCardGroup(cardGroup));
            return cardGroup;
        }


        public void AddDrawnCard(Calleza.Packets.Card card) {
            // A drawn card follows the same rule: it gets a new group if an id is free, or else
            // goes to the end of the last group.
            addCards(new ICard[] {card}, false);
        }

        public ICard GetSelectedCard() {
            // Throws unless exactly one card is selected.
            Preconditions.CheckArgument(managerSelectPlayingCard.Count == 1, "Must have only one selected card when discarding!");
            return managerSelectPlayingCard.GetSelectedCards().First();
        }

        public void DiscardCard(ICard selectedCard) {
            this.removeCards(new ICard[] {selectedCard}, false);
        }

        private byte GetGroupId(ICard card) {
            foreach (var cardGroup in handCollection.Values) {
                if (cardGroup.cards.Contains(card)) {
                    return cardGroup.groupId;
                }
            }
            
            // Throws when the card is in no group. `MoveCardToCardGroup` and `ResetCard` both
            // depend on this lookup.
            throw new Exception("Cannot find group Id");
        }

        public Calleza.Packets.CardGroup[] GetCardGroups() {
            return handCollection.Values.ToArray();
        }

        public void Sort() {
            // Flattens every group into one list of all the cards in the hand.
            List<ICard> fullHand = handCollection.Values.SelectMany(c => c.cards).Cast<ICard>().ToList();

            // Removes every card with sorting on. Each group ends up empty, so all groups are
            // removed and all ids deposited.
            removeCards(fullHand.ToArray());
            
            // Builds one group per suit that has cards, in the enum's order. For example, a hand
            // of hearts and spades becomes two groups, each sorted. If ids run out, the later
            // suits are appended to the last group.
            foreach (var suit in Enum.GetValues(typeof(CardSuit)).Cast<CardSuit>()) {
                var cardsOfSameSuit = fullHand.FindAll(c => c.Suit == suit);
                if (cardsOfSameSuit.Count > 0) {
                    addCards(cardsOfSameSuit.ToArray());
                }
            }           
        }

        private void DisplayCardGroup(Calleza.Packets.CardGroup cg) {
            // Null groups, null card arrays and empty groups log nothing. Otherwise the cards are
            // logged space-separated.
            if (cg != null && cg.cards != null && cg.cards.Length > 0) {
                var str = string.Empty;
                foreach (var card in cg.cards) {
                    str += card.ToString() + " ";
                }
                Debug.Log(str);
            }
        }
        
        public void MoveCardToCardGroup(ICard cardToBeMoved, ICard destinationCard) {
            byte draggedCardGrpID = GetGroupId(destinationCard);
            Calleza.Packets.CardGroup destinationCardGrp;
            if (handCollection.TryGetValue(draggedCardGrpID, out destinationCardGrp)) {
                // The destination index is read before the moved card is removed. When both cards
                // share a group and the moved card sits earlier, this index refers to the order
                // before removal.
                int draggedCardInDestinationCardGrpIdx = Array.IndexOf(destinationCardGrp.cards, destinationCard);

                // If the moved card was alone in its group, that group is removed and its id
                // deposited here.
                removeCards(new ICard[] {cardToBeMoved}, false);
                
                destinationCardGrp.AddCardAtIndex(cardToBeMoved, draggedCardInDestinationCardGrpIdx);
                eventDispatcher.BroadcastEvent(new EventUpdatedCardGroup(destinationCardGrp));
            }
        }

        public void ResetCard(ICard card) {
            if (card == null) { 
                return;
            }
            byte draggedCardGrpID = GetGroupId(card);
            Calleza.Packets.CardGroup draggedCardGr;
            if (handCollection.TryGetValue(draggedCardGrpID, out draggedCardGr)) {
                // The group is rebroadcast unchanged, only so its views redraw the card in place.
                eventDispatcher.BroadcastEvent(new EventUpdatedCardGroup(draggedCardGr));
            }
        }

        
        private readonly IGlobalEventDispatcher eventDispatcher;
        private readonly IManagerSelectPlayingCard managerSelectPlayingCard;
        private readonly GroupIdManager groupIds = new GroupIdManager();
        /// <summary>
        /// Keyed by group id, so `Values`, `ToArray` and `Last` all follow ascending id order.
        /// </summary>
        private readonly SortedList<byte, Calleza.Packets.CardGroup> handCollection = new SortedList<byte, Calleza.Packets.CardGroup>();
    }
}
