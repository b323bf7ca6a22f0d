/*
 * Carries a removed card group to listeners of the event dispatcher.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace Rummy.GameTable.Interface.PlayingCard.Event
{
	public class EventRemovedCardGroup : DispatchedEvent
	{
		public readonly CardGroup CardGroup;

		public EventRemovedCardGroup(CardGroup cardGroup)
		{
			CardGroup = cardGroup;
		}
	}

}
