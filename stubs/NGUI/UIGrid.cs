// Stand-in for NGUI's UIGrid: Reposition lays the children out in one row of cells
// (optionally sorted by name), skipping inactive ones when hideInactive, then calls onReposition.
// As in NGUI, a reposition asked before Start waits for Start, and repositionNow waits for the next Update.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Sorting
	{
		None,
		Alphabetic
	}

	public Sorting sorting = Sorting.None;
	public float cellWidth = 200f;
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
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = new Vector3(cellWidth * x++, 0f, z);
		}

		if (onReposition != null)
		{
			onReposition();
		}
	}
}
