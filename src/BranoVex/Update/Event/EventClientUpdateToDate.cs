/*
 * Event broadcast when SM_INIT handling neither forces an update nor shows the reminder.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Update.Event
{
	public class EventClientUpdateToDate : DispatchedEvent
	{

	}
}
