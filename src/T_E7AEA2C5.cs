/*
 * Runs the pause window. OnOpen caches the settings window, shows the menu (which pauses the game
 * and picks buttons by game mode), starts pause music and pauses the major-choice voice. While a
 * save is running, the reload, main-menu and exit labels are dimmed and those actions are refused.
 * A coroutine clears that state when the save ends or after 10 seconds. Settings open as a
 * separate window, and Back forwards to it while it is active. _Close reverses the pause, stops
 * the music and resumes the major-choice voice.
 */
using System.Collections;
using UnityEngine;

public class T_E7AEA2C5 : T_7D0B406F
{
	/// <summary>
	/// Values match the indices used on m_buttons.m_buttons: 1 settings, 2 reload, 3 main menu, 4
	/// exit game.
	/// </summary>
	private enum ePauseButtons
	{
		kResume,
		kSettings,
		kReload,
		kMainMenu,
		kExitGame
	}

	/// <summary>
	/// Static flag that ReloadCheckpoint checks alongside _saveInProgress.
	/// </summary>
	public static bool s_blockReloading = false;

	private bool _saveInProgress;

	/// <summary>
	/// The coroutine runs on T_A6E913D1.Instance rather than on this component, so it must be
	/// stopped through that same object.
	/// </summary>
	private Coroutine _saveWaitRoutine;

	public T_51AF6A60 m_buttons;

	public MenuButtonBar m_options;

	private T_CCEFA2EA _settingsWindow;

	/// <summary>
	/// These static music fields are shared across instances. The token ID returned by PlaySound is
	/// stored and passed back on the next call.
	/// </summary>
	public static CriAudioManager.CriPlayParams s_pauseMenuMusic;

	public static CriAudioManager.PlayToken m_pauseMenuToken;

	public static uint s_pauseMenuTokenID;

	public override void Awake()
	{
		base.Awake();
		UICamera.onSchemeChange += SetControlType;
		SetControlType();
		s_pauseMenuMusic = new CriAudioManager.CriPlayParams("PauseMusic", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
		m_buttons.m_buttons[4].gameObject.SetActive(value: true);
	}

	public void Init()
	{
		// The lookup runs only once. Back dereferences _settingsWindow, so Init must have run
		// first, which OnOpen does.
		if (_settingsWindow == null)
		{
			_settingsWindow = T_E7B3064D.Singleton.GetWindow<T_CCEFA2EA>("DarkSettingsWindow");
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		Init();
		ShowMenu();
		// Defaults to episode 1 when no data manager exists. Episode 4 plays the "FPauseMusic" cue
		// and every other episode plays "PauseMusic".
		int num = 1;
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
		{
			num = T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber;
		}
		if (num == 4)
		{
			if ((bool)CriAudioManager.Singleton)
			{
				s_pauseMenuMusic = new CriAudioManager.CriPlayParams("FPauseMusic", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
				s_pauseMenuTokenID = CriAudioManager.Singleton.PlaySound(s_pauseMenuMusic, ref m_pauseMenuToken, s_pauseMenuTokenID, 0L, 0.3f, false);
			}
		}
		else if ((bool)CriAudioManager.Singleton)
		{
			s_pauseMenuMusic = new CriAudioManager.CriPlayParams("PauseMusic", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
			s_pauseMenuTokenID = CriAudioManager.Singleton.PlaySound(s_pauseMenuMusic, ref m_pauseMenuToken, s_pauseMenuTokenID, 0L, 0.3f, false);
		}
		CriAudioManager.PlayToken majorChoiceToken = UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoicetoken;
		// Pauses the voice only when both the token and its voice exist; _Close unpauses it.
		if (majorChoiceToken != null && majorChoiceToken.GetVoice(UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoiceTokenID) != null)
		{
			majorChoiceToken.GetVoice(UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoiceTokenID).Pause(UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoiceTokenID);
		}
	}

	public void ShowMenu()
	{
		UpdateAcceptingInput();
		m_buttons.gameObject.SetActive(value: true);
		// Video mode hides settings, reload and main menu. Zen jukebox mode hides settings and
		// reload but keeps main menu. Any other mode shows all three.
		if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kVideo)
		{
			m_buttons.m_buttons[2].gameObject.SetActive(value: false);
			m_buttons.m_buttons[1].gameObject.SetActive(value: false);
			m_buttons.m_buttons[3].gameObject.SetActive(value: false);
		}
		else if (T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode)
		{
			m_buttons.m_buttons[2].gameObject.SetActive(value: false);
			m_buttons.m_buttons[1].gameObject.SetActive(value: false);
			m_buttons.m_buttons[3].gameObject.SetActive(value: true);
		}
		else
		{
			m_buttons.m_buttons[2].gameObject.SetActive(value: true);
			m_buttons.m_buttons[1].gameObject.SetActive(value: true);
			m_buttons.m_buttons[3].gameObject.SetActive(value: true);
		}
		if (T_A6E913D1.Instance.m_saveManager.IsProcessingSaveOperation())
		{
			_saveInProgress = true;
			m_buttons.m_buttons[2].m_label.alpha = 0.5f;
			m_buttons.m_buttons[3].m_label.alpha = 0.5f;
			m_buttons.m_buttons[4].m_label.alpha = 0.5f;
			// Stops any earlier wait before starting a new one, so at most one waiting coroutine
			// is tracked.
			if (_saveWaitRoutine != null)
			{
				T_A6E913D1.Instance.StopCoroutine(_saveWaitRoutine);
			}
			_saveWaitRoutine = T_A6E913D1.Instance.StartCoroutine(WaitForSaveToFinish());
		}
		m_buttons.RefreshButtons();
		m_buttons.enabled = true;
		// Showing the menu always closes an open settings window.
		if (T_E7B3064D.Singleton.IsWindowOpen(_settingsWindow))
		{
			T_E7B3064D.Singleton.CloseWindow(_settingsWindow);
		}
		int num = 1;
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
		{
			num = T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber;
		}
		// Episode 4 pauses all sounds and then unpauses the pause music if that left it paused.
		// Other episodes pass true as the third PauseGame argument instead.
		if (num == 4)
		{
			T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kPauseWindow, false);
			CriAudioManager.Singleton.PauseAllSounds(true, false);
			if (m_pauseMenuToken != null && m_pauseMenuToken.GetVoice(s_pauseMenuTokenID) != null && m_pauseMenuToken.GetVoice(s_pauseMenuTokenID).isPaused())
			{
				m_pauseMenuToken.GetVoice(s_pauseMenuTokenID).Unpause(s_pauseMenuTokenID);
			}
		}
		else
		{
			T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kPauseWindow, true);
		}
		m_panel.alpha = 1f;
		m_options.ShouldShow = true;
	}

	private IEnumerator WaitForSaveToFinish()
	{
		// realtimeSinceStartup is not affected by Time.timeScale, so the timeout keeps counting
		// while the game is paused.
		float timeAtStart = Time.realtimeSinceStartup;
		while (T_A6E913D1.Instance.m_saveManager.IsProcessingSaveOperation())
		{
			yield return null;
			// Once the save finishes, it waits two more frames before the loop condition ends the
			// wait.
			if (!T_A6E913D1.Instance.m_saveManager.IsProcessingSaveOperation())
			{
				yield return null;
				yield return null;
			}
			// Gives up 10 seconds after the start; e.g. a start at 5.0 breaks on the first frame
			// after 15.0.
			if (timeAtStart + 10f < Time.realtimeSinceStartup)
			{
				break;
			}
		}
		// The handle is cleared first, so ClearSaveInProgress does not call StopCoroutine on the
		// routine that is still running.
		_saveWaitRoutine = null;
		ClearSaveInProgress();
	}

	private void ClearSaveInProgress()
	{
		if (_saveWaitRoutine != null)
		{
			T_A6E913D1.Instance.StopCoroutine(_saveWaitRoutine);
			_saveWaitRoutine = null;
		}
		_saveInProgress = false;
		m_buttons.m_buttons[2].m_label.alpha = 1f;
		m_buttons.m_buttons[3].m_label.alpha = 1f;
		m_buttons.m_buttons[4].m_label.alpha = 1f;
	}

	public void SetControlType()
	{
	}

	public override void UpdateAcceptingInput()
	{
		base.UpdateAcceptingInput();
		m_buttons.UpdateAcceptingInput(_113C1A8F5);
		m_options.UpdateAcceptingInput(_113C1A8F5);
	}

	public void ExitPressed()
	{
		// Exit is ignored while T_55D727DD.IsKeybinding() is true. Otherwise settings close before
		// this window.
		if (!T_55D727DD.IsKeybinding())
		{
			T_E7B3064D.Singleton.CloseWindow("DarkSettingsWindow");
			CloseWindow();
		}
	}

	public void BackPressed()
	{
		Back();
	}

	public void Resume()
	{
		CloseWindow();
	}

	public void ShowHowTo()
	{
		T_E7B3064D.Singleton.OpenWindow("HowToPlayWindow", false);
	}

	public void OpenSettings()
	{
		m_buttons.gameObject.SetActive(value: false);
		m_options.ShouldShow = false;
		T_E7B3064D.Singleton.OpenWindow("DarkSettingsWindow", false);
	}

	public void ReloadCheckpoint()
	{
		// Reloading is refused while a save is in progress or s_blockReloading is set.
		if (!_saveInProgress && !s_blockReloading)
		{
			T_A6E913D1.Instance.Restart();
			CloseWindow();
		}
	}

	public void OpenMainMenu()
	{
		if (_saveInProgress)
		{
			return;
		}
		// Zen jukebox mode quits with no confirmation. Otherwise a popup asks first, localized
		// when s_useLocalization is set, with no cancel callback.
		if (T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode)
		{
			ConfirmQuit();
		}
		else if (T_A7F32A9D.s_useLocalization)
		{
			T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_QUIT", "GLOBAL_CODE_QUITMAINMENU", "GLOBAL_CODE_CONFIRM", "GLOBAL_CODE_CANCEL", ConfirmQuit, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
		else
		{
			T_7240AD8F.Singleton.EnablePopup("Quit?", "Quit to main menu? All unsaved progress will be lost.", "Confirm", "Cancel", ConfirmQuit, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
	}

	public void ConfirmQuit()
	{
		T_A6E913D1.Instance.ReturnToSpecificMenu(T_A6E913D1.eReturnToMenuOptions.kNone, true);
	}

	public void ExitGamePressed()
	{
		if (_saveInProgress)
		{
			return;
		}
		// Exiting always asks for confirmation; zen jukebox mode shows a shorter message.
		if (T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode)
		{
			if (T_A7F32A9D.s_useLocalization)
			{
				T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_QUIT", "GLOBAL_CODE_QUITMSG", "GLOBAL_CODE_CONFIRM", "GLOBAL_CODE_CANCEL", ConfirmExitGame, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
			}
			else
			{
				T_7240AD8F.Singleton.EnablePopup("Quit?", "Quit Game?", "Confirm", "Cancel", ConfirmExitGame, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
			}
		}
		else if (T_A7F32A9D.s_useLocalization)
		{
			T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_QUIT", "PAUSE_CODE_EXITGAMEMSG", "GLOBAL_CODE_CONFIRM", "GLOBAL_CODE_CANCEL", ConfirmExitGame, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
		else
		{
			T_7240AD8F.Singleton.EnablePopup("Quit?", "Quit Game? All unsaved progress will be lost.", "Confirm", "Cancel", ConfirmExitGame, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
	}

	public void ConfirmExitGame()
	{
		Application.Quit();
	}

	public override void Back()
	{
		// If the forwarded Back left the settings window inactive, the pause buttons and option
		// bar are restored.
		if (_settingsWindow.gameObject.activeInHierarchy)
		{
			_settingsWindow.Back();
			if (!_settingsWindow.gameObject.activeInHierarchy)
			{
				m_buttons.gameObject.SetActive(value: true);
				m_options.ShouldShow = true;
			}
		}
		else
		{
			base.Back();
		}
	}

	public override void _Close()
	{
		base._Close();
		// Stops any save wait and restores full label alpha so the next open starts clean.
		ClearSaveInProgress();
		bool movieWindowOpen = T_E7B3064D.Singleton.IsWindowOpen("MovieWindow");
		// Unpauses, passing whether MovieWindow is open.
		T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kPauseWindow, movieWindowOpen);
		if (m_pauseMenuToken != null && m_pauseMenuToken.GetVoice(s_pauseMenuTokenID) != null)
		{
			// Stops the pause music started in OnOpen using the stored token ID.
			m_pauseMenuToken.GetVoice(s_pauseMenuTokenID).Stop(s_pauseMenuTokenID, 0.3f);
		}
		CriAudioManager.PlayToken majorChoiceToken = UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoicetoken;
		uint majorChoiceTokenID = UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoiceTokenID;
		if (majorChoiceToken != null && majorChoiceToken.GetVoice(majorChoiceTokenID) != null)
		{
			majorChoiceToken.GetVoice(majorChoiceTokenID).Unpause(majorChoiceTokenID);
		}
	}

	public override void HandleControllerUnpause()
	{
		// A controller unpause closes the window, which runs _Close.
		CloseWindow();
	}

	private void OnDestroy()
	{
		// Matches the subscription in Awake.
		UICamera.onSchemeChange -= SetControlType;
	}
}
