// Stand-in for NGUI's UIWidget: keeps the widget's state (colour, alpha, depth, size); no rendering.
using UnityEngine;

public class UIWidget : UIRect
{
	private Color mColor = Color.white;
	private int mDepth;
	private int mWidth = 100;
	private int mHeight = 100;
	private UIPanel mPanel;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
	}

	public int height
	{
		get { return mHeight; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public virtual Material material { get; set; }

	public virtual Texture mainTexture { get; set; }

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	/// <summary>Finds the panel that draws this widget: the nearest UIPanel up the tree.</summary>
	public UIPanel CreatePanel()
	{
		if (mPanel == null)
		{
			mPanel = GetComponentInParent<UIPanel>();
		}
		return mPanel;
	}

	/// <summary>Would schedule a redraw; the state is already kept, there is nothing to draw.</summary>
	public virtual void MarkAsChanged()
	{
	}

	/// <summary>Would size the widget to its art; no art is loaded headless, so the size stays.</summary>
	public virtual void MakePixelPerfect()
	{
	}
}
