/*
 * Event broadcast once the logged-in user's Facebook profile has loaded.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.SocialPlatforms.Facebook.Event
{
	public class EventFacebookLoginSuccess : DispatchedEvent
	{
		public IFacebookUserInfo LoggedInUserInfo;
	}
}
