using System;
using System.Collections.Generic;
using BranoVex.Data;
using Xunit;

namespace Rummy.Tests.Core
{
	public class DataContainerTests
	{
		[Fact]
		public void ChangingDataNotifiesTheListenersWithTheNewValue()
		{
			DataContainer<int> container = new DataContainer<int>(1);
			List<string> seen = new List<string>();
			container.OnUpdatedEvent += value => seen.Add("event " + value);
			Action listener = () => seen.Add("listener " + container);
			container.AddUpdateListener(listener);

			container.Data = 5;
			container.RemoveUpdateListener(listener);
			container.ResetToDefault();

			Assert.Equal(new[] { "event 5", "listener 5", "event 1" }, seen);
		}
	}
}
