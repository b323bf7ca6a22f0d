using BranoVex.EventDispatcher;

namespace Rummy.GameTable.Interface.PlayingCard.Event
{
	/// <summary>
	/// A card of the hand was selected or unselected.
	/// </summary>
	public class EventHandSelectionUpdated : DispatchedEvent
	{
	}

}
