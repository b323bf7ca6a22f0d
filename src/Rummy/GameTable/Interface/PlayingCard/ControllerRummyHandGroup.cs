/*
 * Shows one card group as a pooled view whose cards sit in a grid, keeping one card controller per
 * card in the group's order. updateCards diffs the incoming group against the cards already shown:
 * it removes cards that are gone and spawns controllers for new ones from the pool. It then
 * reorders controllers to match the group, restacks widget depths and asks the grid to reposition.
 * Whenever the grid repositions, selected cards are raised again, and Width reports the span the
 * hand uses to lay groups side by side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calleza.Packets;
using BranoVex.CardGame.Model;
using BranoVex.Interface;
using Rummy.GameTable.Interface.PlayingCard;

namespace Rummy.GameTable.Interface.PlayingCard
{
	public class ControllerRummyHandGroup : GuiPooledDynamicController
	{
		/// <summary>
		/// Full card width; SetXPos and Width both build on it.
		/// </summary>
		public static readonly float CARD_WIDTH = 220f;

		private readonly WidgetDepthTool depthTool;

		private readonly PoolManagerGroupedPlayingCard poolCard;

		/// <summary>
		/// Compared by ControllerRummyHand to order groups from left to right.
		/// </summary>
		public long Created{ get; internal set; }

		private UIGrid grid;


		private ControllerRummyPlayingCardList rummyPlayingCardList;

		public ControllerRummyHandGroup (BranoVex.Interface.IGuiService guiService, GuiView guiView, PoolManagerGroupedPlayingCard poolCard, WidgetDepthTool depthTool) : base(guiService, guiView)
		{
			this.poolCard = poolCard;
			this.depthTool = depthTool;
		}

		public byte GroupId{ 
			get { 
				// Fails the precondition check instead of dereferencing a null group.
				BranoVex.Util.Precondition.Preconditions.CheckNotNullCondition (CardGroup, "Cannot get group id when Card Group is null");
				return CardGroup.groupId; 
			}
		}

		public CardGroup CardGroup {
			get;
			private set;
		}

		public int CardCount{ get { return CardGroup.cards.Length; } }

		protected override void OnDestroyed ()
		{
			base.OnDestroyed ();
			rummyPlayingCardList.Clear ();
		}

		protected override void OnSetupInterface ()
		{
			// Must run before any list, reposition or width call, since those use the list and
			// grid created here.
			rummyPlayingCardList = new ControllerRummyPlayingCardList (this.View.gameObject.transform, this.View.GetComponent<UIGrid>());
			this.grid = this.View.GetComponent<UIGrid>();
			// Keeps selected cards at the raised height once the grid has placed them.
			this.grid.onReposition += OnGridReposition;
		}

		void OnGridReposition ()
		{
			foreach( ControllerRummyHandPlayingCard item in rummyPlayingCardList){
				if ( item.IsSelected ){
					item.ShowCard();
				}
			}
		}

		/// <summary>
		/// Builds the group from an empty list and leaves every card at the lowered height.
		/// </summary>
		public void CreateList (CardGroup cardGroup)
		{
			clearList ();
			// Adiciona as novas Cartas
			updateCards (cardGroup);

			hideCards ();
		}

		public void UpdateList (CardGroup cardGroup)
		{
			updateCards (cardGroup);
		}

		private void hideCards ()
		{
			foreach (ControllerRummyHandPlayingCard card in rummyPlayingCardList) {
				card.HideCard ();
			}
		}

		private void clearList ()
		{
			this.rummyPlayingCardList.Clear ();
		}

		private void updateCards (CardGroup cardGroup)
		{
			CardGroup = cardGroup;
			
			var oldCards = rummyPlayingCardList.Select (c => c.Card);
			// Cards are matched with Except, which uses equality and drops duplicates; shown {A,
			// B, C} against incoming [C, D, A] removes B and adds D.
			removeCards (oldCards.Except(cardGroup.cards));
			addCards (cardGroup.cards.Except(oldCards).ToList());
			// Continuing the example, the controllers are then rearranged to C, D, A.
			validateControllers (cardGroup);

			this.updateCardsView ();
		}

		private void validateControllers (CardGroup cardGroup)
		{
			
			for (int i = 0; i < cardGroup.cards.Length; i++) {
				var card = cardGroup.cards [i];
				
				// For each position i, this finds the controller showing the card at i and moves
				// it to index i, so after the loop the list matches the group order.
				var correctController = rummyPlayingCardList.ToList ().Find (c => card.Equals (c.Card));
				var originalInd = rummyPlayingCardList.ToList ().FindIndex (c => c == correctController);
				
				rummyPlayingCardList.RemoveItem (correctController, false);
				rummyPlayingCardList.AddItemAtIndex (i, correctController);
				if (i != originalInd) {
					Toolbox.Util.Debug.Log ("[validate] Moving card: " + card + "from: " + originalInd + "to: " + i, Toolbox.Util.Debug.Tag.NONE);	
				}
			}
		}

		private void removeCards (IEnumerable<ICard> removeCards)
		{
			var removeControllers = rummyPlayingCardList.Where (c => removeCards.Contains (c.Card)).ToArray();
			rummyPlayingCardList.RemoveItems (removeControllers, true);
		}

		private void addCards (List<ICard> addCards)
		{
			var controllers = new ControllerRummyHandPlayingCard[addCards.Count()];
			for (int i = 0; i < addCards.Count(); i++) {
				var card = addCards [i];
				var controller = poolCard.SpawnGroupedPlayingCard (card, View.transform);
				
				controllers [i] = controller;
			}
			
			rummyPlayingCardList.AddItems (controllers);
		}

		public void updateCardsView ()
		{
			// Restacks widget layers in the new card order with a step of 10, then flags the NGUI
			// grid to reposition on its next update.
			this.depthTool.SetWidgetsLayerWithStep (10, rummyPlayingCardList.Select (c => c.WidgetLayer).ToArray ());
			
			this.grid.repositionNow = true;
		}

		public void ClearSelection ()
		{
			foreach (ControllerRummyHandPlayingCard card in rummyPlayingCardList) {
				if (card.IsSelected) {
					card.UnselectCard();
				}
			}
		}

		public void SetXPos (float posX)
		{
			var pos = this.View.transform.localPosition;
			// Adds half a card width, so that posX marks the group's left edge as the hand
			// computes it.
			this.View.transform.localPosition = new UnityEngine.Vector3(posX + CARD_WIDTH/2, pos.y, pos.z);
		}

		public void ResetLocalPosition ()
		{
			this.View.transform.localPosition = UnityEngine.Vector3.zero;
		}

		public void ResetLocalScale ()
		{
			this.View.transform.localScale = UnityEngine.Vector3.one;
		}

		public float Width {
			// The first card takes CARD_WIDTH and each further card adds one grid cell; with a
			// cell width of 80 and 4 cards this gives 4*80 + (220-80) = 460.
			get { return rummyPlayingCardList.Count * rummyPlayingCardList.Spacing + (CARD_WIDTH - rummyPlayingCardList.Spacing); }
		}

		/// <summary>
		/// Destroys the group view and then each card controller in its list.
		/// </summary>
		public override void Destroy ()
		{
			base.Destroy ();

			foreach (ControllerRummyHandPlayingCard item in rummyPlayingCardList) {
				item.Destroy ();
			}
		}
	}

}
