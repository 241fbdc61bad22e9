// Stand-in for NGUI (Tasharen's UI plugin): UISpriteAnimation steps its sprite through the atlas sprites named with namePrefix, at framesPerSecond, in Update.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] private int mFPS = 30;
	[SerializeField] private string mPrefix = "";
	[SerializeField] private bool mLoop = true;

	private UISprite mSprite;
	private float mDelta;
	private int mIndex;
	private bool mActive = true;
	private readonly List<string> mSpriteNames = new List<string>();

	public int frames { get { return mSpriteNames.Count; } }
	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
	public bool loop { get { return mLoop; } set { mLoop = value; } }
	public bool isPlaying { get { return mActive; } }

	public int frameIndex
	{
		get { return mIndex; }
		set { mIndex = value; ShowFrame(); }
	}

	protected virtual void Start() { RebuildSpriteList(); }

	protected virtual void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		while (mDelta >= rate && mActive)
		{
			mDelta -= rate;
			if (++mIndex >= mSpriteNames.Count)
			{
				mIndex = 0;
				if (!mLoop) { mActive = false; mIndex = mSpriteNames.Count - 1; }
			}
			ShowFrame();
		}
	}

	// The atlas sprites whose names start with the prefix, in name order.
	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData sp in mSprite.atlas.spriteList)
			if (sp != null && (string.IsNullOrEmpty(mPrefix) || sp.name.StartsWith(mPrefix))) mSpriteNames.Add(sp.name);
		mSpriteNames.Sort(System.StringComparer.Ordinal);
	}

	private void ShowFrame()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		if (mSprite == null || mSpriteNames.Count == 0) return;
		mIndex = Mathf.Clamp(mIndex, 0, mSpriteNames.Count - 1);
		mSprite.spriteName = mSpriteNames[mIndex];
	}

	public void Play() { mActive = true; }
	public void Pause() { mActive = false; }

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		ShowFrame();
	}
}
