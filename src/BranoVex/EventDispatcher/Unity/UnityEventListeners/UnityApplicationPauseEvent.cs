/*
 * Event struct carrying one flag, IsPaused, which defaults to false.
 */
using BranoVex.EventDispatcher;
namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
	public struct UnityApplicationPauseEvent : DispatchedEvent
	{
		public bool IsPaused;
	}
}
