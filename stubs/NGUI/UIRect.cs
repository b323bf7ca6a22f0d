// Stand-in for NGUI's UIRect: the base of widgets and panels (alpha, anchors). No rendering, no layout.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	/// <summary>Anchors only move rectangles on screen, which a headless run has not; nothing to do.</summary>
	public void SetAnchor(GameObject go)
	{
	}

	protected virtual void Awake()
	{
	}

	public virtual void Update()
	{
	}
}
