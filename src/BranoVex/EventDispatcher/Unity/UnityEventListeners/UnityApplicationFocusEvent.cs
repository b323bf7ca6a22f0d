/*
 * Event struct carrying one flag, IsFocused, which defaults to false.
 */
using BranoVex.EventDispatcher;
namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
	public struct UnityApplicationFocusEvent : DispatchedEvent
	{
		public bool IsFocused;
	}
}
