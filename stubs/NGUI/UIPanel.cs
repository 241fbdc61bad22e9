// Stand-in for NGUI (Tasharen's UI plugin): UIPanel keeps its alpha and clip region (size and offset); nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] private float mAlpha = 1f;
	// Centre x, y and size z, w of the clipped area; a zero size means the panel is not clipped
	// and covers the screen.
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	public int depth;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public bool hasClipping { get { return baseClipRegion.z > 0f && baseClipRegion.w > 0f; } }

	public float width { get { return hasClipping ? baseClipRegion.z : Screen.width; } }

	public float height { get { return hasClipping ? baseClipRegion.w : Screen.height; } }

	// The visible area in the panel's space: centre x, y and size z, w.
	public Vector4 finalClipRegion
	{
		get
		{
			if (!hasClipping) return new Vector4(0f, 0f, Screen.width, Screen.height);
			return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
		}
	}
}
