/*
 * Carries the sorted card groups that ControllerRummyHand.SortCards rebuilds the hand from.
 */
using Calleza.Packets;
using BranoVex.CardGame.Model;
using BranoVex.EventDispatcher;

namespace Rummy.GameTable.Interface.PlayingCard.Event
{
	public class EventSortHand : DispatchedEvent
	{
		public CardGroup[] cardGroups;

		public EventSortHand (CardGroup[] cg)
		{
			this.cardGroups = cg;
		}
	}

}
