/*
 * Drives the open pile using three pooled card views created once: a resting card that shows the
 * current top card, a copy that flies from the pile when a player draws, and a card that flies
 * from a seat to the pile on discard. Draw and discard each tween their own view, so the resting
 * card can already show the next state while a card is in flight. ControllerRummyDeck keeps the
 * returned tweens to learn when animations end, and OnGameFinished hides all three views.
 */
using BranoVex.Animation.Tween;
using BranoVex.CardGame.Model;
using BranoVex.Interface;
using BranoVex.Util.Precondition;
using Rummy.GameTable.Interface.Player;
using Rummy.GameTable.Interface.PlayingCard;
using Rummy.GameTable.Model;
using Rummy.Interface;
using System;
using UnityEngine;

namespace Rummy.GameTable.Interface.PlayingDeck
{
    /// <summary>
    /// Deck that hold open card which will get drawn by player.
    /// Top card on this deck is discarded by players.
    /// </summary>
    public class ControllerDeckOpen : ControllerDeck
    {
        private ControllerRummyPlayingCard openCard;
        private ControllerRummyPlayingCard animationCard;
        private ControllerRummyPlayingCard discardedCard;

        /// <summary>
        /// Spawns the three views at the pile's own position and disables them, so nothing shows
        /// until a card is set; the names only label them in the scene hierarchy.
        /// </summary>
        public ControllerDeckOpen(IGuiService guiService, GuiView view, WidgetDepthTool depthTool, PoolManagerPlayingCard poolCard, System.Collections.Generic.Dictionary<int, IGuiElement> targetAnchors)
            : base(guiService, view, depthTool, poolCard, targetAnchors)
        {
            // pre-spawn cards used for open deck.
            openCard = PoolCard.Spawn(null, View.transform, View.transform.position);
            animationCard = PoolCard.Spawn(null, View.transform, View.transform.position);
            discardedCard = PoolCard.Spawn(null, View.transform, View.transform.position);

            openCard.View.gameObject.name = "OpenCard";
            animationCard.View.gameObject.name = "AnimationCard";
            discardedCard.View.gameObject.name = "DiscardedCard";

            openCard.Disable();
            animationCard.Disable();
            discardedCard.Disable();
        }

        public void SetOpenCard(ICard openCard)
        {
            Debug.Log("#discard setting open card to: " + openCard);
            UpdateOpenCard(openCard);
        }

        /// <summary>
        /// A non-null card replaces the face and enables the resting card even if one is already
        /// shown; null only hides it, and does nothing when it is already hidden.
        /// </summary>
        public void UpdateOpenCard(ICard openCardData)
        {
            bool HasOpenCard = openCard.Enabled;
            bool HasNewOpenCard = openCardData != null;

            if (HasNewOpenCard)
            {
                Debug.Log("#discard HasNewOpenCard setting: " + openCardData);
                
                openCard.SetCard(openCardData);
                openCard.SetCardFaceUp();

                RefreshOpenDeckCard(openCard);

                openCard.Enable();
            }
            else if (HasOpenCard)
            {
                Debug.Log("#discard HasOpenCard clearing: " + openCard.Card);
                openCard.Disable();
            }
        }

        /// <summary>
        /// Puts the card back under the pile view at its origin with unit scale, toggles it
        /// inactive then active, and moves its widgets to DECK_LAYER; it is called after each
        /// SetCard, so a view that was tweened elsewhere returns to the pile.
        /// </summary>
        private void RefreshOpenDeckCard(ControllerRummyPlayingCard card)
        {
            card.View.transform.parent = View.gameObject.transform;
            card.View.transform.localScale = Vector3.one;
            card.View.transform.localPosition = Vector3.zero;
            card.View.gameObject.SetActive(true);
            card.SetActive(false);
            card.SetActive(true);

            DepthTool.SetWidgetsLayer(DECK_LAYER, card.View.GetWidgetLayer());
        }

        /// <summary>
        /// Seat index 0 maps to the PLAYER anchor, the user's draw target; other indices are used
        /// as anchor keys directly. The moving copy starts on the pile with the current top card,
        /// while the resting card switches to lastOpenCard (the card beneath) or is hidden when the
        /// pile is now empty. The copy is returned so the caller can keep its tween, and it hides
        /// itself when the tween ends.
        /// </summary>
        public ControllerRummyPlayingCard DrawCard(int anchorIndex, ICard lastOpenCard)
        {
            var targetTransform = GetTargetTransform( anchorIndex == 0 ? (int)AnchorReference.PLAYER : anchorIndex );

            animationCard.SetCard(openCard.Card);
            animationCard.SetCardFaceUp();

            RefreshOpenDeckCard(animationCard);

            DepthTool.SetWidgetsLayer(DEAL_LAYER, openCard.View.GetWidgetLayer());

            Debug.Log("#discard current open deck card before drawing: " + openCard.Card + " to: " + targetTransform.name, targetTransform);
            if (lastOpenCard != null)
            {
                Debug.Log("#discard last open card: " + lastOpenCard);
                UpdateOpenCard(lastOpenCard);
                RefreshOpenDeckCard(openCard);
            }
            else
            {
                Debug.Log("#discard nothing left on open deck, clearning");
                openCard.Disable();
            }

            Action onTweenComplete = () =>
            {
                Debug.Log("#discard ending draw card animation: " + animationCard.Card);
                animationCard.Disable();
            };

            animationCard.Tween(TWEEN_DECK_TO_PLAYER_SPEED)
                .TweenToGlobalTransform(targetTransform)
                .AddCompletionHandlerAction(onTweenComplete)
                .Start();

            return animationCard;
        }

        /// <summary>
        /// Starts the discard view at the seat's anchor and tweens it to the pile; the resting card
        /// changes to the discarded card only when the tween completes, so the old top card stays
        /// visible during the flight.
        /// </summary>
        public IActiveTween DiscardCard(int anchorId, ICard discardedCardData)
        {
            discardedCard.SetCard(discardedCardData);
            discardedCard.SetCardFaceUp();

            RefreshOpenDeckCard(discardedCard);

            discardedCard.View.transform.position = GetTargetTransform(anchorId).transform.position;

            DepthTool.SetWidgetsLayer(DEAL_LAYER, discardedCard.View.GetWidgetLayer());

            Action onTweenComplete = () =>
            {
                Debug.Log("#discard ending discard card animation open deck updated: " + discardedCard.Card);
                UpdateOpenCard(discardedCardData);
                RefreshOpenDeckCard(openCard);
                discardedCard.Disable();
            };

            Debug.Log("#discard starting discard card animation: " + discardedCard.Card);
            return discardedCard
                .Tween(TWEEN_DECK_TO_PLAYER_SPEED)
                .TweenToGlobalTransform(View.transform)
                .AddCompletionHandlerAction(onTweenComplete)
                .Start();
        }

        public override void OnGameFinished()
        {
            ClearOpenCard();
        }

        /// <summary>
        /// Only hides the views; they are not returned to the pool, so the same three are reused in
        /// the next game.
        /// </summary>
        private void ClearOpenCard() 
        {
            if (openCard != null)
            {
                openCard.Disable();
            }

            if (animationCard != null)
            {
                animationCard.Disable();
            }

            if (discardedCard != null)
            {
                discardedCard.Disable();
            }
        }
    }
}
