/*
 * Coordinates the open, closed and finished decks of one table: it creates them, fills the anchor
 * dictionary they all read target positions from, and routes game start, draw, discard, declare
 * and end events to the right deck. It also tracks the card shown in front of each playing seat,
 * keyed by seat index, and the cards still in flight during the opening deal. Tweens returned by
 * draws and animated discards are kept so callers can ask whether those animations are still
 * running. Initialize must run before the other deck calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BranoVex.Interface;
using Calleza.Packets;
using Rummy.Interface;
using Rummy.Player.Model;
using Rummy.GameTable.Model;
using BranoVex.Data;
using Rummy.GameTable.Interface.Player;
using BranoVex.Animation.Tween;
using BranoVex.CardGame.Model;
using Rummy.GameTable.Interface.PlayingCard;
using BranoVex.Util.Precondition;
using BranoVex.Audio;

namespace Rummy.GameTable.Interface.PlayingDeck
{
    /// <summary>
    /// Controller for all rummy decks on game table.  This interfaces with the backend and with the view.
    /// </summary>
    public class ControllerRummyDeck
    {
        private readonly IGuiService guiService;
        private readonly WidgetDepthTool depthTool;
        private readonly RummyPlayers rummyPlayers;
        private readonly IServiceAudio serviceAudio;
        private readonly PoolManagerPlayingCard poolCard;

        private ControllerDeck[] decks;
        private ControllerDeckOpen deckOpen;
        private ControllerDeckClosed deckClosed;
        private ControllerDeckFinish deckFinished;

        /// <summary>
        /// Hold the most recent draw tween and animated discard tween; each new one replaces the
        /// old and neither is ever cleared.
        /// </summary>
        private IActiveTween activeMyCardDrawnAnimation;
        private IActiveTween activeCardDiscardAnimation;

        /// <summary>
        /// Open card from the latest game start, kept so a cancelled deal can show it at once.
        /// </summary>
        private Calleza.Packets.Card openCard;

        /// <summary>
        /// Cards of the opening deal still in flight; each leaves the list when its deal completes.
        /// </summary>
        private readonly List<ControllerRummyPlayingCard> dealCards = new List<ControllerRummyPlayingCard>();
        private readonly Dictionary<int, IGuiElement> targetAnchors = new Dictionary<int, IGuiElement>();
        /// <summary>
        /// One card per seat index shown in front of that player; entries are removed by each
        /// card's destroyed handler as well as by the reset methods.
        /// </summary>
        private readonly Dictionary<int, ControllerRummyPlayingCard> cardsInfrontOfPlayers = new Dictionary<int, ControllerRummyPlayingCard>();

        public ControllerRummyDeck(IGuiService guiService, WidgetDepthTool depthTool, PoolManagerPlayingCard poolCard, RummyPlayers rummyPlayers, IServiceAudio serviceAudio)
        {
            this.poolCard = poolCard;
            this.depthTool = depthTool;
            this.guiService = guiService;
            this.rummyPlayers = rummyPlayers;
            this.serviceAudio = serviceAudio;
        }

        public bool IsCancelDealingCards { get; private set; }
        /// <summary>
        /// False when no draw tween was started yet or the last one finished; the seconds-left
        /// getter below returns 0 only in the first case.
        /// </summary>
        public bool IsDrawCardAnimationActive
        {
            get
            {
                return activeMyCardDrawnAnimation != null && !activeMyCardDrawnAnimation.IsFinished;
            }
        }
        public float DrawCardAnimationTimeLeftSeconds
        {
            get
            {
                return activeMyCardDrawnAnimation == null ? 0 : activeMyCardDrawnAnimation.TweenSecondsLeft;
            }
        }
        /// <summary>
        /// Only animated discards set this tween; a discard by drag leaves the previous tween in
        /// place.
        /// </summary>
        public bool IsDiscardCardAnimationActive
        {
            get
            {
                return activeCardDiscardAnimation != null && !activeCardDiscardAnimation.IsFinished;
            }
        }

        /// <summary>
        /// All three decks share this targetAnchors instance, so anchors added later by
        /// SetupAnchors are visible to them.
        /// </summary>
        public void Initialize(GuiView closedView, GuiView openView, GuiView finishedView)
        {
            this.deckClosed = new ControllerDeckClosed(guiService, closedView, depthTool, poolCard, targetAnchors);
            this.deckFinished = new ControllerDeckFinish(guiService, finishedView, depthTool, poolCard, targetAnchors);
            this.deckOpen = new ControllerDeckOpen(guiService, openView, depthTool, poolCard, targetAnchors);

            decks = new ControllerDeck[] {
                deckOpen,
                deckClosed,
                deckFinished
            };

            foreach (ControllerDeck controller in decks)
            {
                controller.Initialize();
            }

            rummyPlayers.OnPlayerDeclaredEvent += DiscardFinishedDeck;
        }

        /// <summary>
        /// AnchorReference and AnchorId values key the same dictionary; players needs at least four
        /// elements, or indexing throws.
        /// </summary>
        public void SetupAnchors(IGuiElement openDeck, IGuiElement playerUserDraw, IGuiElement[] players)
        {
            this.targetAnchors[(int)AnchorReference.OPEN_DECK] = openDeck;
            this.targetAnchors[(int)AnchorReference.PLAYER] = playerUserDraw;

            this.targetAnchors[(int)AnchorId.RUMMY_DECK_ONE] = players[0];
            this.targetAnchors[(int)AnchorId.RUMMY_DECK_TWO] = players[1];
            this.targetAnchors[(int)AnchorId.RUMMY_DECK_THREE] = players[2];
            this.targetAnchors[(int)AnchorId.RUMMY_DECK_FOUR] = players[3];
        }

        /// <summary>
        /// Requires Initialize first, since decks is null until then.
        /// </summary>
        public void ClearAllDecks()
        {
            foreach (ControllerDeck controller in decks)
            {
                controller.OnGameFinished();
            }

            ResetCardsInfrontOfPlayers();
        }

        /// <summary>
        /// A card dropped by drag is shown on the pile at once without a tween; otherwise it is
        /// animated from the seat to the pile and that tween is kept.
        /// </summary>
        public void HandleDiscardCard(int seatIndex, Calleza.Packets.Card discardedCard, bool discardedWithDrag)
        {
            if (discardedWithDrag)
            {
                deckOpen.UpdateOpenCard(discardedCard);
            }
            else
            {
                activeCardDiscardAnimation = deckOpen.DiscardCard(seatIndex, discardedCard);
            }
        }

        /// <summary>
        /// Both draw paths store their tween in the same field, so IsDrawCardAnimationActive covers
        /// draws from either deck.
        /// </summary>
        public void HandleDrawCard(int seatIndex, bool destroy)
        {
            activeMyCardDrawnAnimation = deckClosed.DrawCard(seatIndex, destroy).ActiveTween;
        }

        public void HandleDrawnFromOpenDeck(int seatIndex, ICard lastCard)
        {
            activeMyCardDrawnAnimation = deckOpen.DrawCard(seatIndex, lastCard).ActiveTween;
        }

        /// <summary>
        /// Reuses the card already in front of the seat if there is one, else spawns one at the
        /// seat's anchor, and hands it to the finished deck.
        /// </summary>
        public void DiscardFinishedDeck(int seatIndex)
        {
            if (cardsInfrontOfPlayers.ContainsKey(seatIndex))
            {
                deckFinished.DiscardFinishedDeck(cardsInfrontOfPlayers[seatIndex]);
            }
            else
            {
                deckFinished.DiscardFinishedDeck(SpawnDiscardCard(seatIndex));
            }
        }

        /// <summary>
        /// This changes the animation deal of the cards from individual into around the table.
        /// This is only called by the player if they hit one of the cards.
        /// </summary>
        public void CancelDealingCards()
        {
            // Does nothing after the deal has finished or once it has already been cancelled,
            // since dealCards is emptied as the cards land and here.
            if (dealCards.Count > 0)
            {
                IsCancelDealingCards = true;

                // Destroys a snapshot of the in-flight cards and empties the list, then finishes
                // the deal instantly: one card goes in front of each playing seat and the open
                // card stored at game start is shown.
                dealCards.ToList().ForEach(controller => {
                    controller.Destroy();
                });
                dealCards.Clear();

                ResetCardsInfrontOfPlayers();

                UpdateCardsInfrontOfPlayers();
                deckOpen.UpdateOpenCard(openCard);
            }
        }

        private void ScheduleShowWildCard(DataContainer<Calleza.Packets.Card> wildCardData)
        {
            // A new game passes a delay of 4000 here; rejoining a running game passes 0.
            deckClosed.DisplayWildCard(wildCardData, 4000L);
        }

        /// <summary>
        /// The open card first appears through the closed deck; the open pile shows it through
        /// SetOpenCard only once that controller is disabled.
        /// </summary>
        private void ScheduleShowOpenCard(Calleza.Packets.Card openCardData)
        {
            ControllerRummyPlayingCard controller = deckClosed.ShowOpenCard(openCardData);
            Action onComplete = () => {
                deckOpen.SetOpenCard(openCardData);
            };
            controller.RegisterDisabledEvent(onComplete, false);
        }

        /// <summary>
        /// Spawn a card that's in-front of the player.
        /// This will call Destroy() when the player declares for they can be finished or dropped.
        /// </summary>
        private ControllerRummyPlayingCard SpawnDiscardCard(int seatIndex)
        {
            // Dictionary.Add throws if seatIndex already has a card, so callers check ContainsKey
            // or reset the dictionary first; the destroyed handler keeps the dictionary in step
            // when the card is destroyed elsewhere.
            Transform targetTransform = targetAnchors[seatIndex].transform;
            ControllerRummyPlayingCard controller = poolCard.Spawn(null, targetTransform, targetTransform.position);
            controller.RegisterDestroyedEvent(() => cardsInfrontOfPlayers.Remove(seatIndex), true);
            cardsInfrontOfPlayers.Add(seatIndex, controller);
            return controller;
        }

        /// <summary>
        /// Deals 13 cards per filled seat, round by round, each card starting a fixed step later
        /// than the one before. With 4 seats: 52 cards, step 3000 / 52 = 57 by integer division,
        /// delays 57, 114, up to 2964.
        /// </summary>
        private void DealAllPlayers(IEnumerable<DataContainer<TableSeatData>> filledSeats)
        {
            long deltaTime;
            int totalCards = 13 * filledSeats.Count();
            long currentDelayTimeIncrement = deltaTime = 3000L / totalCards;
            IsCancelDealingCards = false;
            for (int cardIndex = 0; cardIndex < 13; cardIndex++)
            {
                foreach (DataContainer<TableSeatData> seatData in filledSeats)
                {
                    // Only round 0 keeps its card; cards from later rounds are destroyed when they
                    // land, so each seat ends up with one card in front of it.
                    DealPlayer(rummyPlayers.GetSeatIndexById(seatData.Data.SeatId), currentDelayTimeIncrement, cardIndex > 0);
                    currentDelayTimeIncrement += deltaTime;
                }
            }
        }

        private void DealPlayer(int seatIndex, long currentDelayTimeIncrement, bool isDestroy)
        {
            // A kept card is registered in cardsInfrontOfPlayers unless the seat already has one.
            Action<ControllerRummyPlayingCard> dealCompleteCarController = controller => {
                dealCards.Remove(controller);
                if (!isDestroy)
                {
                    controller.RegisterDestroyedEvent(() => cardsInfrontOfPlayers.Remove(seatIndex), true);

                    if (!cardsInfrontOfPlayers.ContainsKey(seatIndex))
                    {
                        cardsInfrontOfPlayers.Add(seatIndex, controller);
                    }
                }
                else
                {
                    controller.Destroy();
                }
            };

            dealCards.Add(deckClosed.DealCard(seatIndex, currentDelayTimeIncrement, serviceAudio.PlayDealCardSound, dealCompleteCarController));
        }

        /// <summary>
        /// A new game animates the deal, wild card and open card; rejoining a running game rebuilds
        /// the seat cards and the pile at once without a deal.
        /// </summary>
        public void OnGameStartEvent(Calleza.Packets.Card openCard, DataContainer<Calleza.Packets.Card> wildCard, IEnumerable<DataContainer<TableSeatData>> filledSeats, bool isNewGame)
        {
            this.openCard = openCard;
            if (isNewGame)
            {
                DealAllPlayers(filledSeats);
                ScheduleShowWildCard(wildCard);
                ScheduleShowOpenCard(openCard);
            }
            else
            {
                ResetCardsInfrontOfPlayers();
                UpdateCardsInfrontOfPlayers();
                deckOpen.UpdateOpenCard(openCard);
                deckClosed.DisplayWildCard(wildCard, 0);
            }
        }

        private void UpdateCardsInfrontOfPlayers()
        {
            // Callers clear the dictionary first, since SpawnDiscardCard adds entries with Add.
            for (int seatIndex = 0; seatIndex < rummyPlayers.Count; seatIndex++)
            {
                if (rummyPlayers.IsPlayingGame(seatIndex))
                {
                    SpawnDiscardCard(seatIndex);
                }
            }
        }

        /// <summary>
        /// If a player declares their cards, the discarded card in infront of them
        /// will be removed bypassing a Destroy() call to the controller.
        /// </summary>
        public void RemoveCardInfrontOfPlayer(int seatId)
        {
            // Takes a seat id and converts it to an index; the second Remove just returns false if
            // the destroyed handler already removed the key.
            int seatIndex = rummyPlayers.GetSeatIndexById(seatId);
            if (cardsInfrontOfPlayers.ContainsKey(seatIndex))
            {
                cardsInfrontOfPlayers[seatIndex].Destroy();
                cardsInfrontOfPlayers.Remove(seatIndex);
            }
        }

        /// <summary>
        /// Since we store the controllers, we need to manually 
        /// remove them from the cardsInfrontOfPlayers collection.
        /// </summary>
        private void ResetCardsInfrontOfPlayers()
        {
            // ToList snapshots the values because the destroyed handlers remove entries from this
            // same dictionary; Clear then drops any that remain.
            cardsInfrontOfPlayers.Values.ToList().ForEach(c => c.Destroy());
            cardsInfrontOfPlayers.Clear();
        }
    }
}
