// Stand-in for NGUI's UIButton: runs its onClick delegates when it receives the NGUI message OnClick
// (GameObject.SendMessage("OnClick")), unless disabled. As in NGUI it is enabled while its collider is;
// its state sprite (normal/disabled) is written to the UISprite on the same object.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	private string mNormalSprite;
	private UISprite mSprite;
	private bool mInitDone;

	public string normalSprite
	{
		get
		{
			Init();
			return mNormalSprite;
		}
		set
		{
			Init();
			mNormalSprite = value;
			if (isEnabled)
			{
				SetSprite(value);
			}
		}
	}

	public override bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			if (isEnabled == value)
			{
				return;
			}
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
				Init();
				SetSprite(value ? mNormalSprite : disabledSprite);
			}
			else
			{
				enabled = value;
			}
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}

	private void Init()
	{
		if (!mInitDone)
		{
			mInitDone = true;
			mSprite = GetComponent<UISprite>();
			if (mSprite != null)
			{
				mNormalSprite = mSprite.spriteName;
			}
		}
	}

	private void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp))
		{
			mSprite.spriteName = sp;
		}
	}
}
