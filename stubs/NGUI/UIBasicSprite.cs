// Stand-in for NGUI's UIBasicSprite: the fill settings shared by sprites and textures.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360
	}

	private float mFillAmount = 1f;

	public FillDirection fillDirection { get; set; }

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
