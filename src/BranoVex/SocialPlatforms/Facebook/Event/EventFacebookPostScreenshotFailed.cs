/*
 * Event broadcast when a screenshot upload to Facebook returns an error.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.SocialPlatforms.Facebook.Event
{
	public class EventFacebookPostScreenshotFailed : DispatchedEvent
	{
		public string Error;
		
	}
}
