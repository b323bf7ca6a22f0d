/*
 * Binds a generic playing-card controller to the elements of the Rummy card view and chooses
 * sprite names for the card's suit and face. Each element property looks its element up in the
 * view on every access. Printed jokers get the joker face, jack, queen and king get their own face
 * sprites, and any other rank shows its suit sprite as the face. An unknown suit throws.
 */
using BranoVex.CardGame.Interface;
using BranoVex.CardGame.Model;
using BranoVex.Animation.Tween;
using BranoVex.Interface;
using BranoVex.Interface.Element;
using UnityEngine;
using Rummy.Interface.Views;
using BranoVex.Interface.Element.NGUI;
using System;

namespace Rummy.GameTable.Interface.PlayingCard
{
	public class ControllerRummyPlayingCard : ControllerCommonPlayingCard
	{
		/// <summary>
		/// Settable by callers; nothing in this class reads it.
		/// </summary>
		public long CreatedTime { get; set; }

		#region Face Name

		private const string SUIT_HEARTS_SPRITE_NAME = "Heart";
		private const string SUIT_SPADE_SPRITE_NAME = "Spade";
		private const string SUIT_DIAMOND_SPRITE_NAME = "Diamond";
		private const string SUIT_CLUB_SPRITE_NAME = "Club";

		private const string FACE_JACK_SPRITE_NAME = "Jack";
		private const string FACE_QUEEN_SPRITE_NAME = "Queen";
		private const string FACE_KING_SPRITE_NAME = "King";
		private const string FACE_JOKER_SPRITE_NAME = "Joker_Face";

		#endregion

		public ControllerRummyPlayingCard(BranoVex.Interface.IGuiService guiService, GuiView view) : base(guiService, view)
		{
		}

		public Transform Transform
		{
			get { return View.transform; }
		}

		protected override IElementButton ButtonCard
		{
			get
			{
				return View.GetElement<IElementButton>(ElementsDynamicPlayingCard.ButtonPlayingCard);
			}
		}

		protected override IElementLabel LabelRank
		{
			get
			{
				return View.GetElement<IElementLabel>(ElementsDynamicPlayingCard.MappedLabelRank);
			}
		}

		protected override IElementSprite SpriteSuit
		{
			get
			{
				return View.GetElement<IElementSprite>(ElementsDynamicPlayingCard.FrontCardSuit);
			}
		}

		protected override IElementDraggableItem DraggableItem
		{
			get
			{
				return View.GetElement<IElementDraggableItem>(ElementsDynamicPlayingCard.DragDropItem);
			}
		}

		protected override IElementDraggedItemListener DraggedItemListener
		{
			get
			{
				return View.GetElement<IElementDraggedItemListener>(ElementsDynamicPlayingCard.DragDropListener);
			}
		}

		protected override IElementSprite SpriteFace
		{
			get
			{
				return View.GetElement<IElementSprite>(ElementsDynamicPlayingCard.FrontCardFace);
			}
		}

		protected override IElementSprite SpriteJokerBackground
		{
			get
			{
				return View.GetElement<IElementSprite>(ElementsDynamicPlayingCard.FrontCardJoker);
			}
		}

		protected override IGuiElement GroupFaceUp
		{
			get
			{
				return View.GetElement(ElementsDynamicPlayingCard.GroupFaceUp);
			}
		}
		
		protected override IGuiElement GroupFaceDown
		{
			get
			{
				return View.GetElement(ElementsDynamicPlayingCard.GroupFaceDown);
			}
		}

		#region Protected Methods

		/// <summary>
		/// Maps the four suits to sprite names; any other suit value throws
		/// UnhandledSuitSpriteNameException instead of returning a name.
		/// </summary>
		protected override string GetSuitSpriteName()
		{
			string suitName;
			switch (Card.Suit)
			{
				case CardSuit.CLUBS:
					suitName = SUIT_CLUB_SPRITE_NAME;
					break;
				case CardSuit.DIAMONDS:
					suitName = SUIT_DIAMOND_SPRITE_NAME;
					break;
				case CardSuit.SPADES:
					suitName = SUIT_SPADE_SPRITE_NAME;
					break;
				case CardSuit.HEARTS:
					suitName = SUIT_HEARTS_SPRITE_NAME;
					break;
				default:
					throw new UnhandledSuitSpriteNameException();
			}
			return suitName;
		}

		protected override string GetFaceSpriteName()
		{
			string faceName;
			// Checked before the rank, so a printed joker gets the joker face whatever its rank.
			if (Card.IsPrintedJoker)
			{
				faceName = FACE_JOKER_SPRITE_NAME;
			}
			else if (CardRankUtil.IsFaceCard(Card.Rank))
			{
				// Reached only when CardRankUtil calls the rank a face card; a face rank other
				// than the three listed falls back to the jack sprite.
				switch (Card.Rank)
				{
					case CardRank.JACK:
						faceName = FACE_JACK_SPRITE_NAME;
						break;
					case CardRank.QUEEN:
						faceName = FACE_QUEEN_SPRITE_NAME;
						break;
					case CardRank.KING:
						faceName = FACE_KING_SPRITE_NAME;
						break;
					default:
						faceName = FACE_JACK_SPRITE_NAME;
						break;
				}
			}
			else
			{
				// Number cards reuse the suit sprite as their face, so a seven of spades shows
				// "Spade"; an unknown suit throws here too.
				faceName = GetSuitSpriteName();
			}
			return faceName;
		}
		
		#endregion

		#region Exceptions

		/// <summary>
		/// Private, so callers outside this class can catch it only as a plain Exception.
		/// </summary>
		private class UnhandledSuitSpriteNameException : Exception
		{
			public UnhandledSuitSpriteNameException()
			{
			}
		}

		#endregion
	}
}
