using BranoVex.EventDispatcher;
namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
	/// <summary>
	/// Broadcast by the UnityInjector from its Start message; it carries no data.
	/// </summary>
	public struct UnityStartEvent : DispatchedEvent
	{
	}
}
