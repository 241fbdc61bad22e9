/*
 * An interact-menu option built on T_9E2FDFCF that shows a label and a button sprite, and reports
 * through m_tweenFinished when its "chosen" animation ends. Setup fills the label and key sprite
 * and enables the component. Chosen plays m_chosenTween and starts a wait coroutine on
 * T_E7B3064D.Singleton. ChosenTweenFinished can then run either from the first tween's finish
 * event or from that coroutine, and m_waitingForChoice lets only the first of the two take effect.
 * Clear, ResetTweens and FullClear stop the coroutine and rewind the tweens. SetControlType reads
 * enabled and m_fullyCleared to choose the key sprite's alpha.
 */
using System;
using UnityEngine;
using System.Collections;

#pragma warning disable 0109

public class T_B611E532 : T_9E2FDFCF
{
	public UISpriteAnimation m_controllerBtnAnim;

	public T_46F34931 m_jitter;

	public eInteractMenu m_joyButton;

	public T_4609CBAE m_chosenTween;

	public T_2C4BC087 m_fadeOutTween;

	public float m_disabledAlpha;

	public Action<eInteractMenu> m_tweenFinished;

	public UISprite m_underline;

	private bool m_fullyCleared;

	private bool m_showKeyOnlyWhenHeld;

	private IEnumerator m_waitRoutine;

	private bool m_waitingForChoice;

	/// <summary>
	/// -1 works as a floor, so Awake replaces it with any tween duration of zero or more; with no
	/// tweens it stays -1.
	/// </summary>
	private float m_chosenTweenDuration = -1f;

	public override void Awake()
	{
		base.Awake();
		// Only the first chosen tween reports its finish to ChosenTweenFinished; the Length check
		// keeps index 0 from being read on an empty array.
		m_chosenTween.EnableTweens(false);
		if (m_chosenTween.m_tweens.Length > 0)
		{
			m_chosenTween.m_tweens[0].AddOnFinished(ChosenTweenFinished);
		}
		m_fadeOutTween.EnableTween(false);
		// Keeps the longest duration among the chosen tweens, e.g. tweens of 0.3 s and 0.5 s give
		// 0.5 s, so the wait coroutine outlasts all of them.
		for (int i = 0; i < m_chosenTween.m_tweens.Length; i++)
		{
			if (m_chosenTween.m_tweens[i].duration > m_chosenTweenDuration)
			{
				m_chosenTweenDuration = m_chosenTween.m_tweens[i].duration;
			}
		}
		m_controllerBtnAnim.enabled = false;
	}

	public void Setup(string text, string textKey, string textSheet, bool showKeyOnlyWhenHeld, bool showUnderline)
	{
		// The underline is optional; when it is missing, the showUnderline argument is ignored.
		if (m_underline != null)
		{
			m_underline.gameObject.SetActive(showUnderline);
		}
		Setup(text, textKey, textSheet, showKeyOnlyWhenHeld);
	}

	public void Setup(string text, string textKey, string textSheet, bool showKeyOnlyWhenHeld)
	{
		// Enabling the component here is what makes SetControlType set the key sprite to full
		// alpha.
		enabled = true;
		m_label.text = text;
		m_label.textSheet = textSheet;
		m_label.textKey = textKey;
		m_controllerBtn.alpha = 1f;
		m_controllerBtnAnim.enabled = false;
		m_showKeyOnlyWhenHeld = showKeyOnlyWhenHeld;
		ShowKey(true);
		Highlight(false, true);
		SetControlType();
		if (m_jitter != null)
		{
			m_jitter.enabled = true;
		}
	}

	public override void OnDisable()
	{
		m_chosenTween.ResetTweens(false);
		m_fadeOutTween.ResetTween(false);
		m_chosenTween.transform.localScale = Vector3.one;
		base.Clear();
	}

	public override void SetControlType()
	{
		bool flag = false;
		// A nonzero m_button with m_updateSprite set is needed before any sprite is changed;
		// otherwise the animation is just switched off.
		if (m_button != 0 && m_updateSprite)
		{
			if (UICamera.currentScheme == UICamera.ControlScheme.Mouse)
			{
				// Under the mouse scheme the sprite is animated only when T_408CFC35.CanAnimate
				// allows it; otherwise a static sprite is set and the animation stays off.
				if (T_408CFC35.CanAnimate(m_button))
				{
					m_controllerBtn.spriteName = T_408CFC35.GetSpriteName(m_button);
					if (m_resizeSprite)
					{
						m_controllerBtn.MakePixelPerfect();
					}
					m_controllerBtnAnim.namePrefix = T_408CFC35.GetSpritePrefix(m_button);
					flag = true;
				}
				else
				{
					flag = false;
					m_controllerBtn.spriteName = T_408CFC35.GetSpriteName(m_button);
				}
			}
			else
			{
				T_408CFC35.SetAnimatedSprite(m_controllerBtn, m_controllerBtnAnim, m_button, m_resizeSprite);
				flag = true;
			}
		}
		m_controllerBtnAnim.enabled = flag;
		// A disabled but not fully cleared option is dimmed to m_disabledAlpha, while a fully
		// cleared one keeps the 0 alpha that FullClear set.
		if (enabled)
		{
			m_controllerBtn.alpha = 1f;
		}
		else if (!m_fullyCleared)
		{
			m_controllerBtn.alpha = m_disabledAlpha;
		}
	}

	public void ShowKey(bool show, bool checkInput = true)
	{
		// Only the mouse scheme changes the key's visibility; under other schemes the key object
		// is left as it is.
		if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Mouse)
		{
			if (checkInput && m_showKeyOnlyWhenHeld)
			{
				// With showKeyOnlyWhenHeld, the key shows only while the interact input is held or
				// was just pressed.
				eInputState inputState = T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteract, true, true, true);
				bool flag = inputState == eInputState.kHeld || inputState == eInputState.kDown;
				m_controllerBtn.gameObject.SetActive(show && flag);
			}
			else
			{
				m_controllerBtn.gameObject.SetActive(show);
			}
		}
	}

	public override void Highlight(bool highlight, bool immediate = false, bool force = false)
	{
		// The base highlight is skipped while the first chosen tween is enabled, so it cannot
		// change the option while the chosen animation is playing.
		if (!m_chosenTween.m_tweens[0].enabled)
		{
			base.Highlight(highlight, immediate, force);
		}
		if (highlight && m_jitter != null)
		{
			m_jitter.enabled = false;
		}
	}

	public override void ResizeFinished()
	{
		base.ResizeFinished();
		if (m_jitter != null)
		{
			// The jitter runs only on an enabled option that either uses no tweens or whose select
			// tween is not playing forward.
			m_jitter.enabled = (enabled && (!UseTweens || !m_selectTween.m_playForward));
		}
	}

	public void FadeOut()
	{
		if (m_jitter != null)
		{
			m_jitter.enabled = false;
		}
		m_fadeOutTween.ResetTween(true);
	}

	public override void Chosen()
	{
		base.Chosen();
		if (m_jitter != null)
		{
			m_jitter.enabled = false;
		}
		m_chosenTween.ResetTweens(true);
		// Setting this before the coroutine starts arms the guard in ChosenTweenFinished, so the
		// finish event and the coroutine together invoke the callback once.
		m_waitingForChoice = true;
		m_waitRoutine = CR_WaitForChoiceTween();
		// Because the coroutine runs on another object, disabling this option does not stop it;
		// that is why it checks activeSelf before finishing.
		T_E7B3064D.Singleton.StartCoroutine(m_waitRoutine);
	}

	public IEnumerator CR_WaitForChoiceTween()
	{
		// After the longest chosen tween has had time to end, the choice is finished here if the
		// first tween's finish event has not already done so.
		yield return T_DAEEFD72.Seconds(m_chosenTweenDuration);
		if (m_waitingForChoice)
		{
			while (T_E7B3064D.Singleton.IsWindowOpen("PauseWindow") || T_E7B3064D.Singleton.IsWindowOpen("JournalWindow") || T_E7B3064D.Singleton.IsWindowOpen("TreasureMapWindow"))
			{
				yield return null;
			}
			if (gameObject.activeSelf)
			{
				ChosenTweenFinished();
			}
		}
	}

	public void ChosenTweenFinished()
	{
		if (m_waitingForChoice)
		{
			m_waitingForChoice = false;
			// Current is non-null only after the coroutine has yielded a non-null value, so
			// StopCoroutine is skipped before its first yield and while it yields null on a
			// window-wait frame.
			if (m_waitRoutine != null && m_waitRoutine.Current != null)
			{
				T_E7B3064D.Singleton.StopCoroutine(m_waitRoutine);
			}
			// Calls the base method directly, which bypasses the override's check on whether the
			// chosen tween is still enabled.
			base.Highlight(false, true, false);
			if (m_jitter != null)
			{
				m_jitter.enabled = true;
			}
			if (m_tweenFinished != null)
			{
				m_tweenFinished(m_joyButton);
			}
		}
	}

	public override void Clear()
	{
		enabled = false;
		// The flag is reset here so that FullClear can set it again after calling Clear.
		m_fullyCleared = false;
		m_label.text = string.Empty;
		m_label.textKey = string.Empty;
		m_label.textSheet = string.Empty;
		m_controllerBtn.alpha = m_disabledAlpha;
		m_controllerBtnAnim.enabled = false;
		if (m_underline != null)
		{
			m_underline.gameObject.SetActive(false);
		}
		ResetTweens();
		base.Clear();
	}

	public override void ResetTweens()
	{
		m_waitingForChoice = false;
		if (m_waitRoutine != null && m_waitRoutine.Current != null)
		{
			T_E7B3064D.Singleton.StopCoroutine(m_waitRoutine);
			m_waitRoutine = null;
		}
		m_chosenTween.ResetTweens(false);
		m_chosenTween.transform.localScale = Vector3.one;
		m_fadeOutTween.ResetTween(false);
		if (m_jitter != null)
		{
			m_jitter.enabled = false;
		}
		base.ResetTweens();
	}

	public void FullClear()
	{
		Clear();
		// Set after Clear so that SetControlType leaves the key sprite at the 0 alpha set on the
		// next line.
		m_fullyCleared = true;
		m_controllerBtn.alpha = 0f;
	}
}
