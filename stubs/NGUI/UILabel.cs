// Stand-in for NGUI's UILabel: keeps its text and gradient.
using UnityEngine;

public class UILabel : UIWidget
{
	private string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public bool applyGradient { get; set; }

	public Color gradientTop { get; set; } = Color.white;

	public Color gradientBottom { get; set; } = new Color(0.7f, 0.7f, 0.7f);
}
