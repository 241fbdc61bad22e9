// Stand-in for NGUI (Tasharen's UI plugin): UITweener, the base of the tweens, moves its factor over its duration in Update and fires onFinished when a one-shot play ends.
using System.Collections.Generic;
using UnityEngine;
using Direction = _1595BE3.Direction;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public static UITweener current;

	private bool mStarted;
	private float mStartTime;
	private float mFactor;
	private float mSign = 1f;

	public float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mSign; } }

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	public Direction direction { get { return mSign < 0f ? Direction.Reverse : Direction.Forward; } }

	protected virtual void Start() { Update(); }

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
			delta = 0f;
		}
		if (now < mStartTime) return;

		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mSign = -1f; }
			else if (mFactor < 0f) { mFactor = -mFactor; mSign = 1f; }
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener before = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = before;
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }

	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
	public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }
	public void RemoveOnFinished(EventDelegate.Callback del) { EventDelegate.Remove(onFinished, del); }

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		if (!enabled) { enabled = true; mStarted = false; }
		// Play only re-samples the current factor here. NGUI's Play calls Update instead, which
		// also starts the delay clock on the spot.
		Sample(mFactor, false);
	}

	// Chooses the direction of the next play without starting it.
	public void SetDirection(bool forward) { mSign = forward ? 1f : -1f; }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}
}

namespace _1595BE3
{
	// NGUI's AnimationOrTween.Direction, in the namespace the game's code names it by.
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
