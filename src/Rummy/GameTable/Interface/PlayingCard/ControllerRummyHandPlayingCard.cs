/*
 * Adds selection and drag behaviour to a card shown in the hand. Clicking toggles the card in the
 * shared selection manager and lifts and enlarges it, while drag start, drag end and hover are
 * forwarded to the drag service with this view and card. Selection state is read from the manager
 * rather than stored on the card, and a selected card is unselected when destroyed.
 */
using UnityEngine;

namespace Rummy.GameTable.Interface.PlayingCard
{
	public class ControllerRummyHandPlayingCard : ControllerRummyPlayingCard
	{
        /// <summary>
        /// Raised Y offset of a selected card within its group.
        /// </summary>
        private const float CARD_SELECTED_Y = 53;
        private const float CARD_UNSELECTED_Y = 0.0f;

		private readonly IManagerSelectPlayingCard selectCard;
		private readonly GuiView view;
		private readonly IServiceDragPlayingCard serviceDragPlayingCard;

        public ControllerRummyHandPlayingCard (BranoVex.Interface.IGuiService guiService, GuiView view, IManagerSelectPlayingCard selectCard, IServiceDragPlayingCard serivceDragPlayingCard)
			: base(guiService, view)
		{
			this.view = view;
			this.selectCard = selectCard;
			this.serviceDragPlayingCard = serivceDragPlayingCard;
		}

        private static readonly Vector2 CARD_UNSELECTED_SCALE = Vector2.one;
        private static readonly Vector2 CARD_SELECTED_SCALE = new Vector2(1.06f, 1.06f);
        
		/// <summary>
		/// Reads from the shared selection manager rather than from local state.
		/// </summary>
		public bool IsSelected { 
        	get {
				return selectCard.IsSelected (Card);
			}
        }

		protected override void OnSetupInterface ()
		{
			base.OnSetupInterface ();

			this.RegisterDragHandler ();
			this.RegisterDragOverHandler ();
		}

		protected override void OnClickCard (GuiElement el)
		{
			// Toggles against the manager's state; selecting a card that is already selected would
			// throw in the manager.
			this.UpdateSelectionState (!this.selectCard.IsSelected (Card));
		}

		#region Drag Card
		protected override void OnDragCard (bool status)
		{
			if ( status ){
				this.serviceDragPlayingCard.SetActiveDraggingObject(view, Card);
			}else{
				this.serviceDragPlayingCard.DraggingFinished();
			}
		}

		protected override void OnDragOverCard (GameObject obj)
		{
			this.serviceDragPlayingCard.DragOverElement(view, Card);
		}

		private void UnselectCardOnDrag ()
        {
			TweenCardHeight (CARD_UNSELECTED_Y);
			TweenCardScale (CARD_UNSELECTED_SCALE);
        }

		private void SelectCardOnDragFinish ()
        {
			TweenCardHeight (CARD_SELECTED_Y);
			TweenCardScale (CARD_SELECTED_SCALE);
        }

		#endregion

		/// <summary>
		/// Releases the card from the selection so it does not stay selected after this view is
		/// gone.
		/// </summary>
		protected override void OnDestroyed ()
		{
			if ( IsSelected ){
				this.selectCard.Unselect (Card);
			}
		}

		public void UnselectCard ()
		{
			this.UpdateSelectionState (false);
		}

		/// <summary>
		/// Moves the view before updating the manager, whose change broadcasts a selection-updated
		/// event.
		/// </summary>
		private void UpdateSelectionState (bool isSelected)
		{
            if (isSelected)
            {
				TweenCardHeight (CARD_SELECTED_Y);
				TweenCardScale (CARD_SELECTED_SCALE);
				selectCard.Select (Card);
            }
            else
            {
				TweenCardHeight (CARD_UNSELECTED_Y);
				TweenCardScale (CARD_UNSELECTED_SCALE);
				selectCard.Unselect (Card);
            }
			
		}

		/// <summary>
		/// HideCard and ShowCard change only the height; scale and selection stay as they are.
		/// </summary>
		public void HideCard ()
		{
			TweenCardHeight(CARD_UNSELECTED_Y);
		}

		public void ShowCard ()
		{
			TweenCardHeight(CARD_SELECTED_Y);
		}

		/// <summary>
		/// Sets the position directly despite the name; no tween is created.
		/// </summary>
		private void TweenCardHeight (float targetHeight)
		{	
			var pos = View.transform.localPosition;
			View.transform.localPosition = new Vector3(pos.x, targetHeight, pos.z);
		}

		private void TweenCardScale (Vector2 targetScale)
		{
			View.transform.localScale = targetScale;
		}
	}

}
