// Stand-in for NGUI's UIDragDropItem, following NGUI's message flow: OnDragStart starts the drag
// (OnDragDropStart), OnDrag moves it (OnDragDropMove), OnDragEnd ends it and calls
// OnDragDropRelease(UICamera.hoveredObject), which sends OnDrop(this item) to that surface. While dragged
// the item's button (or collider) is disabled so that it does not catch its own drop, and on release
// the grid it sits in lays it back into its cell, as in NGUI (the item is not moved to a drag root).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans;
	protected Collider mCollider;
	protected UIButton mButton;
	protected bool mDragging;

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mButton = GetComponent<UIButton>();
	}

	protected virtual void OnDragStart()
	{
		if (enabled)
		{
			StartDragging();
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (enabled && mDragging)
		{
			OnDragDropMove(new Vector3(delta.x, delta.y, 0f));
		}
	}

	protected virtual void OnDragEnd()
	{
		if (enabled && mDragging)
		{
			StopDragging(UICamera.hoveredObject);
		}
	}

	public virtual UIDragDropItem StartDragging()
	{
		if (!mDragging)
		{
			mDragging = true;
			OnDragDropStart();
		}
		return this;
	}

	public void StopDragging(GameObject go)
	{
		if (mDragging)
		{
			mDragging = false;
			OnDragDropRelease(go);
		}
	}

	protected virtual void OnDragDropStart()
	{
		SetInteractable(false);
		Vector3 pos = mTrans.localPosition;
		pos.z = 0f;
		mTrans.localPosition = pos;
	}

	protected virtual void OnDragDropMove(Vector3 delta)
	{
		mTrans.localPosition += delta;
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		SetInteractable(true);
		if (surface != null)
		{
			surface.SendMessage("OnDrop", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		UIGrid grid = mTrans.parent != null ? mTrans.parent.GetComponentInParent<UIGrid>() : null;
		if (grid != null)
		{
			grid.repositionNow = true;
		}
	}

	private void SetInteractable(bool on)
	{
		if (mButton != null)
		{
			mButton.isEnabled = on;
		}
		else if (mCollider != null)
		{
			mCollider.enabled = on;
		}
	}
}
