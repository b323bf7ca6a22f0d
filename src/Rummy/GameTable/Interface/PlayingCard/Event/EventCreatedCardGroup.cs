/*
 * Carries a newly created card group to listeners of the event dispatcher.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace Rummy.GameTable.Interface.PlayingCard.Event
{
	public class EventCreatedCardGroup : DispatchedEvent
	{
		public readonly CardGroup CardGroup;

		public EventCreatedCardGroup(CardGroup cardGroup)
		{
			CardGroup = cardGroup;
		}
	}

}
