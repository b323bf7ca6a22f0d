using System.Collections.Generic;
using BranoVex.EventDispatcher;
using Xunit;

namespace Rummy.Tests.Core
{
	public class EventDispatcherTests
	{
		struct Ping : DispatchedEvent
		{
			public int Value;
		}

		class Pong : DispatchedEvent
		{
		}

		class Listener
		{
			public readonly List<string> Calls = new List<string>();

			[EventListener]
			private void OnPing(Ping ping)
			{
				Calls.Add("ping " + ping.Value);
			}

			[EventListener]
			protected void OnPong(Pong pong)
			{
				Calls.Add("pong");
			}
		}

		class DerivedListener : Listener
		{
		}

		[Fact]
		public void EachEventReachesTheListenersOfItsParameterType()
		{
			GlobalEventDispatcher dispatcher = new GlobalEventDispatcher();
			DerivedListener listener = new DerivedListener();
			dispatcher.AddListener(listener);

			dispatcher.BroadcastEvent(new Ping { Value = 1 });
			dispatcher.BroadcastEvent(new Pong());
			dispatcher.BroadcastEvent(new Ping { Value = 2 });

			Assert.Equal(new[] { "ping 1", "pong", "ping 2" }, listener.Calls);
		}

		[Fact]
		public void RemovedListenerIsNoLongerCalled()
		{
			GlobalEventDispatcher dispatcher = new GlobalEventDispatcher();
			Listener removed = new Listener();
			Listener kept = new Listener();
			dispatcher.AddListener(removed);
			dispatcher.AddListener(kept);

			dispatcher.RemoveListener(removed);
			dispatcher.BroadcastEvent(new Pong());

			Assert.Empty(removed.Calls);
			Assert.Equal(new[] { "pong" }, kept.Calls);
		}
	}
}
