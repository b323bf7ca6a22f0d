using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

namespace Rummy.Tests.Core
{
	[Collection("Engine")]
	public class TaskManagerTests : IDisposable
	{
		public TaskManagerTests()
		{
			Engine.Reset();
		}

		public void Dispose()
		{
			Engine.Reset();
		}

		[Fact]
		public void DelayedAndRepeatingTasksRunOnTheLoopInOrderOfDueTime()
		{
			UnityTaskManager taskManager = new GameObject("TaskManager").AddComponent<UnityTaskManager>();
			List<string> log = new List<string>();
			int loopThread = Environment.CurrentManagedThreadId;
			int repeats = 0;

			taskManager.AddRepetableTask(() => { log.Add("repeat " + Time.frameCount); return ++repeats < 3; }, 100);
			taskManager.AddTask(() => log.Add("delayed " + Time.frameCount), 250);
			Task.Run(() => taskManager.AddTask(() => log.Add("from socket " + (Environment.CurrentManagedThreadId == loopThread)))).Wait();
			taskManager.AddTask(() => log.Add("now " + Time.frameCount));
			Assert.Empty(log);

			for (int frame = 0; frame < 6; frame++)
			{
				Engine.Tick(0.1f);
			}

			Assert.Equal(new[] { "from socket True", "now 1", "repeat 2", "repeat 3", "delayed 4", "repeat 4" }, log);
		}
	}
}
