// Stand-in for NGUI's UITexture: keeps its texture and material. Scene placeholders carry no material,
// so one is made on first use for the code that writes textures into it.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	private Material mMat;

	public override Texture mainTexture { get; set; }

	public override Material material
	{
		get { return mMat ?? (mMat = new Material()); }
		set { mMat = value; }
	}
}
