using System;
using System.Collections;
using System.Collections.Generic;
using BranoVex.Util;
using UnityEngine;

/// <summary>
/// Runs tasks on the main loop. Tasks may be added from any thread (socket callbacks); each Update
/// runs the ones that are due, in order of due time, then of adding.
/// </summary>
public class UnityTaskManager : MonoBehaviour
{
	private class Task
	{
		internal Func<bool> Run;
		internal long DelayMs;
		internal long IntervalMs;
		internal bool RealTime;
		internal long DueTimeMs;
		internal long Order;
	}

	private readonly List<Task> addedTasks = new List<Task>();
	private readonly List<Task> scheduledTasks = new List<Task>();
	private long addedCount;

	/// <summary>
	/// Runs the task once, delayMs after the next Update. With realTime the delay is counted on the
	/// real clock, which runs on while the game is paused; otherwise on the game clock.
	/// </summary>
	public void AddTask(Action task, long delayMs = 0, bool realTime = false)
	{
		Add(new Task { Run = () => { task(); return false; }, DelayMs = delayMs, RealTime = realTime });
	}

	/// <summary>
	/// Runs the task every intervalMs for as long as it returns true. With executeImmediately the
	/// first run is on the next Update; otherwise after the first interval.
	/// </summary>
	public void AddRepetableTask(Func<bool> task, long intervalMs, bool executeImmediately = false)
	{
		Add(new Task { Run = task, DelayMs = executeImmediately ? 0 : intervalMs, IntervalMs = intervalMs });
	}

	private void Add(Task task)
	{
		lock (addedTasks)
		{
			task.Order = addedCount++;
			addedTasks.Add(task);
		}
	}

	/// <summary>
	/// Calls onDone on a later Update with the finished request; a failed one carries its error.
	/// </summary>
	public void LoadWWW(string url, Action<WWW> onDone)
	{
		StartCoroutine(WaitForWWW(new WWW(url), onDone));
	}

	private IEnumerator WaitForWWW(WWW www, Action<WWW> onDone)
	{
		do
		{
			yield return null;
		}
		while (!www.isDone);
		onDone(www);
	}

	/// <summary>
	/// The status follows the operation's progress, and completes after onDone has run on a later
	/// Update.
	/// </summary>
	public LoadingStatus ExecuteAsyncOperation(string name, AsyncOperation operation, Action onDone)
	{
		LoadingStatus status = new LoadingStatus(name);
		StartCoroutine(WaitForAsyncOperation(operation, status, onDone));
		return status;
	}

	private IEnumerator WaitForAsyncOperation(AsyncOperation operation, LoadingStatus status, Action onDone)
	{
		do
		{
			status.Progress = operation.progress;
			yield return null;
		}
		while (!operation.isDone);
		onDone();
		status.Progress = LoadingStatus.COMPLETED_PROGRESS;
	}

	private void Update()
	{
		lock (addedTasks)
		{
			foreach (Task task in addedTasks)
			{
				task.DueTimeMs = NowMs(task) + task.DelayMs;
				scheduledTasks.Add(task);
			}
			addedTasks.Clear();
		}

		List<Task> dueTasks = scheduledTasks.FindAll(task => task.DueTimeMs <= NowMs(task));
		dueTasks.Sort((a, b) => a.DueTimeMs != b.DueTimeMs ? a.DueTimeMs.CompareTo(b.DueTimeMs) : a.Order.CompareTo(b.Order));

		foreach (Task task in dueTasks)
		{
			scheduledTasks.Remove(task);
			bool repeat;
			try
			{
				repeat = task.Run();
			}
			catch (Exception e)
			{
				Debug.LogError("An error occured executing task: " + e);
				repeat = false;
			}

			if (repeat)
			{
				task.DueTimeMs = NowMs(task) + task.IntervalMs;
				scheduledTasks.Add(task);
			}
		}
	}

	/// <summary>
	/// The clock in whole milliseconds, so that steps such as 0.1 s add up exactly.
	/// </summary>
	private static long NowMs(Task task)
	{
		return (long)Math.Round((task.RealTime ? Time.realtimeSinceStartup : Time.time) * 1000.0);
	}
}
