/*
 * Carries the server's authentication result to listeners of the global dispatcher.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Auth.Event
{
    public class EventAuthResponse : DispatchedEvent
    {
        public AuthResponse Response { get; internal set; }    
    }
}
