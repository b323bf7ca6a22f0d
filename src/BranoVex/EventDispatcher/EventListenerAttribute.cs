using System;

namespace BranoVex.EventDispatcher
{
	/// <summary>
	/// Marks a method for GlobalEventDispatcher.AddListener; the method must take exactly one event
	/// parameter, and it is called for events of that exact type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class EventListenerAttribute : Attribute
	{
		public EventListenerAttribute() { }
	}
}
