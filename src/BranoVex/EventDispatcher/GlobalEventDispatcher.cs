using System;
using System.Collections.Generic;
using System.Reflection;
using CmnTools.Suice;
using UnityEngine;

namespace BranoVex.EventDispatcher
{
	/// <summary>
	/// Calls the [EventListener] methods of the registered objects, keyed by the exact type of
	/// their one parameter, in the order they were added. Used from the main loop only.
	/// </summary>
	[Singleton]
	public class GlobalEventDispatcher : IGlobalEventDispatcher
	{
		private class EventListenerMethod
		{
			internal readonly object Listener;
			readonly MethodInfo method;

			public EventListenerMethod(object listener, MethodInfo method)
			{
				this.Listener = listener;
				this.method = method;
			}

			internal void Invoke(DispatchedEvent ev)
			{
				method.Invoke(Listener, new object[] { ev });
			}
		}

		private readonly Dictionary<Type, List<EventListenerMethod>> eventListeners = new Dictionary<Type, List<EventListenerMethod>>();

		/// <summary>
		/// A listener that throws is logged and does not stop the others. The list is copied first,
		/// so listeners added or removed meanwhile take effect from the next broadcast.
		/// </summary>
		public void BroadcastEvent(DispatchedEvent ev)
		{
			List<EventListenerMethod> methods;
			if (!eventListeners.TryGetValue(ev.GetType(), out methods))
			{
				return;
			}

			foreach (EventListenerMethod method in methods.ToArray())
			{
				try
				{
					method.Invoke(ev);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError("An error occured executing event: " + ev.GetType().FullName + " exception : " + e.InnerException);
				}
			}
		}

		/// <summary>
		/// Walks the class hierarchy, so private listeners of base classes are found too.
		/// </summary>
		public void AddListener(object listener)
		{
			for (Type type = listener.GetType(); type != null; type = type.BaseType)
			{
				const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
				foreach (MethodInfo method in type.GetMethods(flags))
				{
					if (method.IsDefined(typeof(EventListenerAttribute), false))
					{
						AddListenerMethod(listener, method);
					}
				}
			}
		}

		private void AddListenerMethod(object listener, MethodInfo method)
		{
			ParameterInfo[] parameters = method.GetParameters();
			if (parameters.Length != 1)
			{
				Debug.LogError(string.Format("EventListener Method: {0}#{1} Does not have 1 parameter!", method.DeclaringType.FullName, method.Name));
				return;
			}

			Type eventType = parameters[0].ParameterType;
			List<EventListenerMethod> methods;
			if (!eventListeners.TryGetValue(eventType, out methods))
			{
				methods = eventListeners[eventType] = new List<EventListenerMethod>();
			}
			methods.Add(new EventListenerMethod(listener, method));
		}

		/// <summary>
		/// Removal is by reference equality on the instance.
		/// </summary>
		public void RemoveListener(object listener)
		{
			foreach (List<EventListenerMethod> methods in eventListeners.Values)
			{
				methods.RemoveAll(m => m.Listener == listener);
			}
		}
	}
}
