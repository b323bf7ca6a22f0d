/*
 * Event broadcast when Facebook login or the profile fetch fails.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.SocialPlatforms.Facebook.Event
{
	public class EventFacebookLoginFail : DispatchedEvent
	{
		public string ErrorMessage;
	}
}
