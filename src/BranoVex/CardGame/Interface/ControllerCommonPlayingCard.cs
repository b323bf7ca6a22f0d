/*
 * Binds one card model to a pooled card view: SetCard stores the card and fills in the rank label,
 * the suit sprite or joker background, and the face sprite. SetCardFaceUp and SetCardFaceDown swap
 * which of two groups is visible. Subclasses supply the concrete elements and sprite names, and
 * override the click, drag and drag-over hooks. These hooks do nothing until clicks are registered
 * by the base or drags are registered by the subclass.
 */
using BranoVex.CardGame.Model;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using BranoVex.Interface.Element.NGUI;
using UnityEngine;

namespace BranoVex.CardGame.Interface
{
    /// <summary>
    /// One card view: shows a card's rank, suit and face, turns it face up or down, and hands
    /// clicks and drags on to the subclass.
    /// </summary>
    public abstract class ControllerCommonPlayingCard : GuiPooledDynamicController
    {
        /// <summary>
        /// Indexed by CardRank; a printed joker shows no rank.
        /// </summary>
        private static readonly string[] RANK_TEXTS = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A", "" };

        protected ControllerCommonPlayingCard(IGuiService guiService, GuiView view) : base(guiService, view)
        {
        }

        public ICard Card { get; private set; }

        protected abstract IElementButton ButtonCard { get; }
        protected abstract IElementLabel LabelRank { get; }
        protected abstract IElementSprite SpriteSuit { get; }
        protected abstract IElementDraggableItem DraggableItem { get; }
        protected abstract IElementDraggedItemListener DraggedItemListener { get; }
        protected abstract IElementSprite SpriteFace { get; }
        protected abstract IElementSprite SpriteJokerBackground { get; }
        protected abstract IGuiElement GroupFaceUp { get; }
        protected abstract IGuiElement GroupFaceDown { get; }

        protected abstract string GetSuitSpriteName();
        protected abstract string GetFaceSpriteName();

        protected override void RegisterClickHandler()
        {
            ButtonCard.Register(OnClickCard);
        }

        /// <summary>
        /// Card is assigned before the sprite-name getters run, so GetSuitSpriteName and
        /// GetFaceSpriteName can read it. The rank text is RANK_TEXTS at the enum's integer value,
        /// e.g. value 9 gives "J"; a value above 13 throws IndexOutOfRangeException.
        /// </summary>
        public void SetCard(ICard card)
        {
            Card = card;

            // A printed joker has no suit, so it shows the joker background instead of a suit.
            SpriteJokerBackground.SetActive(card.IsPrintedJoker);
            SpriteSuit.SetActive(!card.IsPrintedJoker);
            if (!card.IsPrintedJoker)
            {
                SpriteSuit.SetSpriteName(GetSuitSpriteName());
            }
            LabelRank.SetText(RANK_TEXTS[(int)card.Rank]);
            SpriteFace.SetSpriteName(GetFaceSpriteName());
        }

        public void SetCardFaceUp()
        {
            GroupFaceUp.SetActive(true);
            GroupFaceDown.SetActive(false);
        }

        public void SetCardFaceDown()
        {
            GroupFaceUp.SetActive(false);
            GroupFaceDown.SetActive(true);
        }

        /// <summary>
        /// Unlike clicks, drag handling is opt-in: nothing here calls RegisterDragHandler or
        /// RegisterDragOverHandler, so a subclass must call them for OnDragCard or OnDragOverCard
        /// to fire.
        /// </summary>
        protected void RegisterDragHandler()
        {
            DraggableItem.RegisterDragStateListener(OnDragCard);
        }

        protected void RegisterDragOverHandler()
        {
            DraggedItemListener.RegisterDraggedItemEnteredListener(OnDragOverCard);
        }

        /// <summary>
        /// Empty defaults, so a subclass overrides only the input it handles.
        /// </summary>
        protected virtual void OnClickCard(GuiElement el)
        {
        }

        protected virtual void OnDragCard(bool status)
        {
        }

        protected virtual void OnDragOverCard(GameObject obj)
        {
        }
    }
}
