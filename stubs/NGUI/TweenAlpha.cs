// Stand-in for NGUI (Tasharen's UI plugin): TweenAlpha moves the alpha of its widget or panel (or its renderer's material colour) from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;

	private bool mCached;
	private UIRect mRect;
	private Renderer mRenderer;

	private void Cache()
	{
		mCached = true;
		mRect = GetComponent<UIRect>();
		if (mRect == null) mRenderer = GetComponent<Renderer>();
		if (mRect == null && mRenderer == null) mRect = GetComponentInChildren<UIRect>();
	}

	public float value
	{
		get
		{
			if (!mCached) Cache();
			if (mRect != null) return mRect.alpha;
			if (mRenderer != null && mRenderer.material != null) return mRenderer.material.color.a;
			return 1f;
		}
		set
		{
			if (!mCached) Cache();
			if (mRect != null) mRect.alpha = value;
			else if (mRenderer != null && mRenderer.material != null)
			{
				Color c = mRenderer.material.color;
				c.a = value;
				mRenderer.material.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}
