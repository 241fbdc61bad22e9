// Stand-in for NGUI (Tasharen's UI plugin): UITexture keeps its texture and takes the texture's size when made pixel-perfect; nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] private Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null) SetSizeFromSource(mTexture.width, mTexture.height);
	}
}
