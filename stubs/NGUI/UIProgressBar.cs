// Stand-in for NGUI's UIProgressBar and UISlider: keep their value (0..1).
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	private float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}
