/*
 * Event broadcast when a Facebook action is tried without a valid session.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.SocialPlatforms.Facebook.Event
{
	public class EventFacebookRequestLogin : DispatchedEvent
	{
	}
}
