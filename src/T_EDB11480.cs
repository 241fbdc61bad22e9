/*
 * Plays a one-shot sequence of splash widgets after save data loads, then hands over to the main
 * menu. StartSplash queues the widgets, and Update moves each one through a start delay, a fade
 * in, a timed hold run by the WaitForSplash coroutine, and a fade out. The shared static s_alpha
 * carries the fade level between Update and Fade. When the queue runs out, GetNextSplash calls
 * ContinueToMainMenu. The static pause flag freezes the fades and the hold count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class T_EDB11480 : T_7D0B406F
{
	private enum FadeDirection
	{
		up,
		down
	}

	public UIWidget[] m_splashObjects;

	public Queue<UIWidget> m_splashList;

	private UIWidget m_currentSplash;

	private bool m_isFadingOut;

	private bool m_isWaiting;

	private float m_startDelayTimer;

	private float m_fadeTimer;

	/// <summary>
	/// Time the fade in ran past its duration in the frame alpha hit 1. It is taken off the hold
	/// time so the fade plus the hold stays close to the transition time plus the splash time.
	/// </summary>
	private float m_fadeOvershoot;

	private static bool s_isPaused;

	private bool m_isStarted;

	private static float s_alpha = 0f;

	public float m_splashScreenTime = 5f;

	public float m_transitionTime = 2f;

	[SerializeField]
	private float m_startSplashDelay = 1f;

	private float m_waitStep = 0.5f;

	public override void Awake()
	{
		base.Awake();
		for (int i = 0; i < m_splashObjects.Length; i++)
		{
			m_splashObjects[i].alpha = 0f;
		}
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_saveManager != null)
		{
			GameDataManager.OnSaveDataLoaded += StartSplash;
		}
	}

	public void StartSplash()
	{
		// Unsubscribing makes the start run once, even if save data loads again.
		GameDataManager.OnSaveDataLoaded -= StartSplash;
		if (CriAudioManager.Singleton != null)
		{
			T_408CFC35.s_menuMusicTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentMenuMusic(), ref T_408CFC35.s_menuMusicToken, T_408CFC35.s_menuMusicTokenID, 0L, 0.3f, false);
		}
		m_splashList = new Queue<UIWidget>(m_splashObjects);
		m_currentSplash = GetNextSplash();
		// When user functions are blocked, the load notification is raised from here instead.
		if (T_745393DF.UserFunctionsBlocked())
		{
			T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
		}
		m_isStarted = true;
	}

	private void Update()
	{
		if (s_isPaused || !m_isStarted)
		{
			return;
		}
		if (!(m_startDelayTimer > m_startSplashDelay))
		{
			m_startDelayTimer += Time.deltaTime;
			return;
		}
		// Reset every frame, so only the Fade call in this frame can set it.
		m_fadeOvershoot = 0f;
		if (!m_isFadingOut)
		{
			Fade(FadeDirection.up, m_transitionTime);
			if (s_alpha == 1f && !m_isWaiting)
			{
				// Starts on the frame alpha reaches 1. Example: transition time 2 and fade timer
				// 2.03 give an overshoot of 0.03, so the hold is 4.97. m_isWaiting stops a second
				// coroutine from starting on later frames.
				StartCoroutine(WaitForSplash(Mathf.Max(0f, m_splashScreenTime - m_fadeOvershoot)));
			}
		}
		if (m_isFadingOut)
		{
			Fade(FadeDirection.down, m_transitionTime);
			// Fade down starts from m_fadeTimer 0, because Fade reset it while alpha stayed at 1.
			if (s_alpha == 0f)
			{
				m_isFadingOut = false;
				m_currentSplash = GetNextSplash();
				s_alpha = 0f;
				// A null splash means the queue was empty and GetNextSplash has already left for
				// the main menu.
				if (m_currentSplash != null)
				{
					m_fadeTimer = 0f;
					UITable component = m_currentSplash.GetComponent<UITable>();
					if (component != null)
					{
						component.Reposition();
					}
				}
			}
		}
	}

	private IEnumerator WaitForSplash(float duration)
	{
		float currentTime = 0f;
		m_isWaiting = true;
		// Counts in 0.5 s steps and skips counting while paused. For 4.97 this takes nine steps to
		// 4.5, then waits the 0.47 remainder, which does not check pause.
		while (currentTime + m_waitStep < duration)
		{
			yield return new WaitForSeconds(m_waitStep);
			if (!s_isPaused)
			{
				currentTime += m_waitStep;
			}
		}
		if (currentTime < duration)
		{
			yield return new WaitForSeconds(duration - currentTime);
		}
		m_isFadingOut = true;
		m_isWaiting = false;
	}

	private void Fade(FadeDirection direction, float duration)
	{
		if (direction == FadeDirection.up)
		{
			if (s_alpha >= 1f)
			{
				m_fadeTimer = 0f;
			}
			else
			{
				m_fadeTimer += Time.deltaTime;
				// Lerp clamps, so alpha reaches exactly 1 only once m_fadeTimer reaches the
				// duration.
				s_alpha = Mathf.Lerp(0f, 1f, m_fadeTimer / duration);
				if ((bool)m_currentSplash)
				{
					m_currentSplash.alpha = s_alpha;
				}
			}
		}
		else if (s_alpha <= 0f)
		{
			m_fadeTimer = 0f;
		}
		else
		{
			m_fadeTimer += Time.deltaTime;
			s_alpha = Mathf.Lerp(1f, 0f, m_fadeTimer / duration);
			if ((bool)m_currentSplash)
			{
				m_currentSplash.alpha = s_alpha;
			}
		}
		if (s_alpha > 0.5f)
		{
			// At alpha 0 this only fires on fade in, since fade out ends near zero.
			m_fadeOvershoot = Mathf.Max(0f, m_fadeTimer - duration);
		}
	}

	private UIWidget GetNextSplash()
	{
		if (m_splashList.Count == 0)
		{
			ContinueToMainMenu();
			return null;
		}
		return m_splashList.Dequeue();
	}

	public static void PauseSplash(bool paused)
	{
		s_isPaused = paused;
	}

	public void ContinueToMainMenu()
	{
		CloseWindow();
		MainMenuWindow window = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
		if (window != null)
		{
			window.UpdateProfileName();
		}
		T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kMainMenu);
		T_1A8A2194.Instance.UnloadBundle("splashui");
	}
}
