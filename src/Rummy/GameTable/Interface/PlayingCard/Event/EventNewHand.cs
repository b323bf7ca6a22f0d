/*
 * Carries the card groups of a new hand; as a struct it is copied when passed.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace Rummy.GameTable.Interface.PlayingCard.Event
{
	public struct EventNewHand : DispatchedEvent
	{
		public readonly CardGroup[] CardGroups;

		public EventNewHand(CardGroup[] cardGroups)
		{
			CardGroups = cardGroups;
		}
	}

}
