/*
 * Carries an updated card group to listeners of the event dispatcher.
 */
using Calleza.Packets;
using BranoVex.EventDispatcher;

namespace Rummy.GameTable.Interface.PlayingCard.Event
{
	public class EventUpdatedCardGroup : DispatchedEvent
	{
		public readonly CardGroup CardGroup;

		public EventUpdatedCardGroup(CardGroup cardGroup)
		{
			CardGroup = cardGroup;
		}
	}

}
