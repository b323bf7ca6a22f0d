using BranoVex.EventDispatcher;
namespace BranoVex.EventDispatcher.Unity.UnityEventListeners
{
	/// <summary>
	/// Broadcast by the UnityInjector from its FixedUpdate message; it carries no data.
	/// </summary>
	public struct UnityFixedUpdateEvent : DispatchedEvent
	{
	}
}
