// Stand-in for NGUI's UIScrollView: no dragging headless; ResetPosition brings the scrolled content back
// to where it was at Start, the other calls only recompute bounds and scroll bars, which nothing shows.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	private Vector3 mStartPosition;
	private bool mStarted;

	private void Start()
	{
		mStartPosition = transform.localPosition;
		mStarted = true;
	}

	public void ResetPosition()
	{
		if (mStarted)
		{
			transform.localPosition = mStartPosition;
		}
	}

	public void UpdatePosition()
	{
	}

	public void UpdateScrollbars(bool recalculateBounds)
	{
	}
}
