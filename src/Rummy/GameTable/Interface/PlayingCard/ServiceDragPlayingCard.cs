/*
 * Tracks one card drag at a time and decides what the drop means. `SetActiveDraggingObject`
 * records the card and view and lifts the view to widget layer 200. The drag-over methods keep
 * exactly one target: the open deck, the finish deck, or another card. Each call replaces the
 * previous target. `DraggingFinished` acts on the last target. A drop on the finish deck, on a
 * card, or elsewhere resolves at once and clears state. A drop on the open deck only broadcasts a
 * discard event and keeps the state until `CardDiscardedStatus` reports the outcome, or a turn-end
 * signal-lost event resets the card.
 */
using System;
using CmnTools.Suice;
using BranoVex.CardGame.Model;
using BranoVex.EventDispatcher;
using BranoVex.Interface;
using Rummy.GameState;
using Rummy.GameState.Event;
using UnityEngine;
using Rummy.GameTable.Event;

namespace Rummy.GameTable.Interface.PlayingCard
{
    [Singleton]
    public class ServiceDragPlayingCard : IServiceDragPlayingCard {
        
        [Inject]
        public ServiceDragPlayingCard(IGlobalEventDispatcher eventDispatcher, WidgetDepthTool widgetDepthTool, IServiceGame serviceGame, ServiceGameTableHand serviceGameTableHand) {
            this.eventDispatcher = eventDispatcher;
            this.widgetDepthTool = widgetDepthTool;
            this.serviceGame = serviceGame;
            this.serviceGameTableHand = serviceGameTableHand;
        }
        
        /// <summary>
        /// The card and view must be set here before any drag-over or finish call.
        /// `DragOverElement` ignores targets while no card is recorded.
        /// </summary>
        public void SetActiveDraggingObject(GuiView cardView, ICard card) {
            currentDraggingCard = card;
            currentDraggingCardView = cardView;
            
            // Raising the layer and refreshing depth draws the dragged card above the other
            // widgets.
            currentDraggingCardView.GetWidgetLayer().Layers = DRAGGED_CARD_LAYER;
            widgetDepthTool.Refresh();
        }

        /// <summary>
        /// Clearing does not change the widget layer set on the view.
        /// </summary>
        public void ClearActiveDraggingObject() {
            currentDraggingCard = null;
            currentDraggingCardView = null;
            lastCardDraggedOver = null;
            draggedOverOpenDeck = false;
            draggedOverFinishedDeck = false;
        }
        
        public void DragOverOpenDeck() {
            draggedOverOpenDeck = true;
            draggedOverFinishedDeck = false;
            lastCardDraggedOver = null;
        }

        public void DragOverFinishDeck() {
            draggedOverFinishedDeck = true;
            draggedOverOpenDeck = false;
            lastCardDraggedOver = null;
        }

        public void DragOverElement(GuiView view, ICard card) {
            // Ignored when there is no active drag, the hovered card is null, or the hovered card
            // equals the dragged one. Passing over the dragged card's own view therefore never
            // makes it a target.
            if (card == null || currentDraggingCard == null || card.Equals(currentDraggingCard)) return;
             lastCardDraggedOver = card;
             draggedOverOpenDeck = false;
             draggedOverFinishedDeck = false;
        }

        public void DraggingFinished() {
            // State is deliberately kept here. The outcome arrives through `CardDiscardedStatus`,
            // or through `ResetOnTurnEnd`, which needs `draggedOverOpenDeck` still set.
            if (draggedOverOpenDeck) {
                eventDispatcher.BroadcastEvent(new EventCardDiscardedOnDrag(currentDraggingCard));
            } else if (draggedOverFinishedDeck) {
                eventDispatcher.BroadcastEvent(new EventGameFinishAfterDrag(currentDraggingCard));
                // After the finish event, the card's group is rebroadcast unchanged so its view
                // returns to place.
                serviceGameTableHand.ResetCard(currentDraggingCard);
                ClearActiveDraggingObject();
            } else if (lastCardDraggedOver != null) {
                // Moves the card into the hovered card's group at that card's position, then sends
                // the whole regrouped hand to the game service.
                serviceGameTableHand.MoveCardToCardGroup(currentDraggingCard, lastCardDraggedOver);
                serviceGame.SendUpdatedGroups(serviceGameTableHand.GetCardGroups());
                ClearActiveDraggingObject();
            } else {
                // Dropped on no target: the card's group is rebroadcast so the card snaps back.
                serviceGameTableHand.ResetCard(currentDraggingCard);
                ClearActiveDraggingObject();
            }
        }

        /// <summary>
        /// `false` means the discard failed, so the card is restored to its group. Either way the
        /// drag ends.
        /// </summary>
        public void CardDiscardedStatus(bool status) {
            if (!status) {
                serviceGameTableHand.ResetCard(currentDraggingCard);
            }
            ClearActiveDraggingObject();
        }
        
        [EventListener]
        void ResetOnTurnEnd(EventMyPlayerTurnEndSignalLost evt){
            // Acts only while a discard onto the open deck is still waiting for its result. Other
            // drags are left alone.
            if (currentDraggingCard != null && draggedOverOpenDeck){
                Debug.Log("#dragging player turn ended but server hasn't responded for discarded card: "
                          + currentDraggingCard);
                serviceGameTableHand.ResetCard(currentDraggingCard);
                ClearActiveDraggingObject();
            }
        }
        
        private readonly IGlobalEventDispatcher eventDispatcher;
        private readonly WidgetDepthTool widgetDepthTool;
        private readonly IServiceGame serviceGame;
        private readonly ServiceGameTableHand serviceGameTableHand;
        
        private ICard currentDraggingCard;
        private GuiView currentDraggingCardView;
        private ICard lastCardDraggedOver;
        private bool draggedOverOpenDeck;
        private bool draggedOverFinishedDeck;

        private readonly int DRAGGED_CARD_LAYER = 200;
        
    }
}
