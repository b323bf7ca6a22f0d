// Stand-in for NGUI's EventDelegate: a callback held in the delegate lists of buttons and inputs, run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback mCachedCallback;

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
	}

	public bool Execute()
	{
		if (mCachedCallback == null)
		{
			return false;
		}
		mCachedCallback();
		return true;
	}

	/// <summary>Runs every delegate of the list; a callback may change the list while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
			}
		}
	}
}
