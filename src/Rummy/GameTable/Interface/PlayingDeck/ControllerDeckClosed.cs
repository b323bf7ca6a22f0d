/*
 * Drives the closed deck. It shows the wild card, flies face-down cards from the deck to an anchor
 * for draws and deals, and shows a revealed open card. Each card comes from the pool, parented
 * under the target anchor but placed at the deck's world position. Tweening its local position to
 * zero then moves it from the deck onto the anchor. Delays passed in milliseconds are converted to
 * seconds.
 */
using BranoVex.Data;
using BranoVex.Interface;
using System;
using Rummy.Interface.Views;
using UnityEngine;
using Rummy.GameTable.Interface.PlayingCard;
using BranoVex.CardGame.Model;
using Calleza.Packets;
using System.Collections.Generic;
using BranoVex.Animation.Tween;

namespace Rummy.GameTable.Interface.PlayingDeck {
    public class ControllerDeckClosed: ControllerDeck {

        public const float TIME_S_DECK_TWEEN = 0.35f;

        public ControllerDeckClosed(IGuiService guiService, GuiView view, WidgetDepthTool depthTool, PoolManagerPlayingCard poolCard, Dictionary<int, IGuiElement> targetAnchors)
            : base(guiService, view, depthTool, poolCard, targetAnchors) { }
            
        
        protected override void SetupInterface() {
            // The wild card is a fixed sub-view of the deck, not a pooled card, and is always face
            // up.
            wildCard = new ControllerRummyPlayingCard(GuiService, View.GetSubView(ElementsDynamicDeckClose.ClosedDeckWild));
            wildCard.SetCardFaceUp();
            
            anchorWildCard = View.GetElement(ElementsDynamicDeckClose.ElementAnchorJokerCard);
        }

        public void DisplayWildCard(DataContainer<Calleza.Packets.Card> cardData, long startDelay = 0) {
            
            // Rebinds only for the first card or a different card. Passing the same card again
            // starts no new tween.
            if (wildCardData == null || !wildCardData.Data.Equals(cardData.Data)) {
                if (wildCardData != null) {
                    // Unsubscribes from the old container so its later updates no longer change
                    // the wild card.
                    wildCardData.OnUpdatedEvent -= OnWildCardUpdated;
                }
                
                wildCardData = cardData;
                wildCardData.OnUpdatedEvent += OnWildCardUpdated;
                
                wildCard.SetCard(cardData.Data);
                wildCard.SetActive(false);
                wildCard.SetActive(true);
                
                // Milliseconds to seconds: a `startDelay` of 1500 gives a 1.5 s delay before the
                // card moves to its anchor.
                wildCard.Tween(TIME_S_DECK_TWEEN).TweenToLocalTransform(anchorWildCard.transform).SetStartDelay(startDelay * (1/1000f)).Start();
            }
        }

        private void OnWildCardUpdated(Calleza.Packets.Card card){
             wildCard.SetCard(card);
             wildCard.SetActive(false);
             wildCard.SetActive(true);
        }

        public override void OnGameFinished() {
            // Moves the wild card back to x = 0 and keeps y and z. Dropping the data reference
            // means the next `DisplayWildCard` always rebinds and tweens.
            var localPosition = wildCard.Transform.localPosition;
            wildCard.Transform.localPosition = new Vector3(0, localPosition.y, localPosition.z);
            wildCardData = null;
        }

        
        public ControllerRummyPlayingCard DrawCard(int anchorIndex, bool destroyAfterAnimation){
            
            // Anchor index 0 uses key -2, and any other index is used as its own key. For example,
            // index 3 uses key 3.
            var transformTarget = GetTargetTransform(anchorIndex == 0 ? -2 : anchorIndex);
            
            var card = PoolCard.Spawn(null, transformTarget, View.transform.position);
            DepthTool.SetWidgetsLayer(DEAL_LAYER, card.View.GetWidgetLayer());

            // The card is destroyed only when asked to. Otherwise the caller gets the card back
            // and owns it.
            Action onFinishedDeal = () => {                 
                if (destroyAfterAnimation)
                    card.Destroy();
            };

            card.ActiveTween = card.Tween(TWEEN_DECK_TO_PLAYER_SPEED).TweenLocalPosition(Vector3.zero).AddCompletionHandlerAction(onFinishedDeal).Start();
            return card;
        }

        /// <summary>
        /// `delayStart` is in milliseconds. `onBeginDeal` runs when the tween starts, and
        /// `onFinishedDeal` receives the dealt card when it ends.
        /// </summary>
        public ControllerRummyPlayingCard DealCard(int anchorIndex, long delayStart, Action onBeginDeal, Action<ControllerRummyPlayingCard> onFinishedDeal){
            var transformTarget = GetTargetTransform(anchorIndex);
            var card = PoolCard.Spawn(null, transformTarget, View.transform.position);
            DepthTool.SetWidgetsLayer(DEAL_LAYER, card.View.GetWidgetLayer());

            card.ActiveTween = card.Tween(TIME_S_DECK_TWEEN).TweenLocalPosition(Vector3.zero).SetStartDelay(delayStart * (1/1000f)).SetActionOnStart(onBeginDeal).AddCompletionHandlerAction(() => onFinishedDeal(card)).Start();
            return card;
        }

        public ControllerRummyPlayingCard ShowOpenCard(ICard cardData){
            Debug.Log("#discard show open card: " + cardData);
            // Uses anchor key -1, unlike the keys used for draws and deals.
            var transformTarget = GetTargetTransform(-1);

            // Spawned face down, then set to the given card and flipped face up.
            var card = PoolCard.Spawn(null, transformTarget, View.transform.position);
            card.SetCard(cardData);
            card.SetCardFaceUp();
            // Layer 0 here, not `DEAL_LAYER` as for draws and deals.
            DepthTool.SetWidgetsLayer(0, card.View.GetWidgetLayer());

            // Unlike the other delays, 3.5 is already in seconds. The card is disabled when the
            // tween completes, not destroyed.
            card.ActiveTween = card.Tween(TIME_S_DECK_TWEEN).TweenLocalPosition(Vector3.zero).SetStartDelay(3.5f).AddCompletionHandlerAction(card.Disable).Start(); 
            return card;
        }

        private ControllerRummyPlayingCard wildCard;

        private IGuiElement anchorWildCard;

        private DataContainer<Calleza.Packets.Card> wildCardData;


    }
}
