// Stand-in for NGUI's UIGrid: Reposition lays the children out in cells (row by row, maxPerLine per line,
// optionally sorted by name), skipping inactive ones when hideInactive, then calls onReposition.
// As in NGUI, a reposition asked before Start waits for Start, and repositionNow waits for the next Update.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public enum Sorting
	{
		None,
		Alphabetic
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public OnReposition onReposition;

	private bool mReposition;
	private bool mInitDone;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	protected virtual void Start()
	{
		mInitDone = true;
		Reposition();
	}

	protected virtual void Update()
	{
		if (mReposition)
		{
			Reposition();
		}
	}

	public virtual void Reposition()
	{
		if (!mInitDone && gameObject.activeInHierarchy)
		{
			mReposition = true;
			return;
		}
		mReposition = false;

		var list = new List<Transform>();
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf)
			{
				list.Add(t);
			}
		}
		if (sorting == Sorting.Alphabetic)
		{
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}

		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		if (onReposition != null)
		{
			onReposition();
		}
	}
}
