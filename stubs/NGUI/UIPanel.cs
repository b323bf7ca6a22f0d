// Stand-in for NGUI's UIPanel: keeps depth, alpha and clipping; its size is its clip region. No drawing.
using UnityEngine;

public class UIPanel : UIRect
{
	private float mAlpha = 1f;

	public int depth { get; set; }

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Vector4 baseClipRegion { get; set; }

	public Vector2 clipSoftness { get; set; }

	public float width
	{
		get { return baseClipRegion.z; }
	}

	public float height
	{
		get { return baseClipRegion.w; }
	}

	/// <summary>Would rebuild the draw calls; nothing is drawn headless.</summary>
	public void Refresh()
	{
	}
}
