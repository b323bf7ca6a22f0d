namespace BranoVex.EventDispatcher
{
	/// <summary>
	/// Marks a type that can be broadcast through the GlobalEventDispatcher; structs box when
	/// broadcast.
	/// </summary>
	public interface DispatchedEvent
	{
	}
}
