/*
 * Signals that the auth service has logged out; it carries no data.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Auth.Event
{
    public class EventLoggedOut : DispatchedEvent
    {
        
    }
}
