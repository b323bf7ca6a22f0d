using BranoVex.EventDispatcher;
namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
	/// <summary>
	/// Broadcast by the UnityInjector from its Update message; it carries no data.
	/// </summary>
	public struct UnityUpdateEvent : DispatchedEvent
	{
	}
}
