// Stand-in for NGUI's UIButtonColor: the button base that holds the state colours and isEnabled.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}
}
