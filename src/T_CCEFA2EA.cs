/*
 * Runs a settings window with a base button list and one sub-panel at a time for video, audio and
 * language, controls, eye tracking and saves. Each *Pressed method hides the base list and calls
 * Setup on its panel. Back then finds the open panel by checking activeInHierarchy in a fixed
 * order. When that panel's own Back returns true, it restores the base list. After the audio,
 * controls or eye-tracking panels it also calls T_4374D5FF.Save. The bottom option bar is driven
 * by numbered slots whose numbers match eSettingsOptions.
 */
using Tobii.Gaming.Internal;
using UnityEngine;

public class T_CCEFA2EA : T_A67E7A0
{
	/// <summary>
	/// Values run from kDelete = 0 to kApply = 5, and the slot numbers passed to
	/// m_options.SetVisible match them: 0 delete, 1 select, 2 reset, 4 exit, 5 apply.
	/// </summary>
	public enum eSettingsOptions
	{
		kDelete,
		kSelect,
		kResetChanges,
		kBack,
		kExit,
		kApply
	}

	public T_51AF6A60 m_buttons;

	public T_9E2FDFCF m_saveButton;

	public T_9E2FDFCF m_helpButton;

	public T_9E2FDFCF m_tobiiButton;

	public T_9E2FDFCF m_accountSwitchButton;

	public MenuButtonBar m_options;

	public T_A243E23D m_versionLabel;

	public T_B690063F m_videoSettings;

	public MainMenuAudio m_audioSettings;

	public SubtitleSettings m_languageSettings;

	public ControlSettingsMenu m_controlsSettings;

	public EyetrackingSettings m_tobiiSettings;

	public RST_MainMenuSavesMenu m_saveSelection;

	public override void Awake()
	{
		base.Awake();
		// The handler is removed in OnDestroy. It is also called once right away, so the child
		// panels match the current scheme before any change event fires.
		UICamera.onSchemeChange += SetControlScheme;
		SetControlScheme();
		TobiiHost.MakeSureInitialized();
		m_helpButton.gameObject.SetActive(false);
		m_accountSwitchButton.gameObject.SetActive(false);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// ResetWindow deactivates m_buttons along with every panel, so ShowBaseMenu must run after
		// it to bring the list back.
		ResetWindow();
		ShowBaseMenu();
		if (m_versionLabel != null)
		{
			m_versionLabel.text = T_A6E913D1.GAME_VERSION;
		}
		// The save button appears only in main-menu mode and only while save functions are not
		// blocked.
		m_saveButton.gameObject.SetActive(T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kMainMenu && !GameDataSaveManager.s_SaveFunctionsBlocked);
		// The exit slot (4, kExit) is visible only outside main-menu mode.
		m_options.SetVisible(4, T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kMainMenu, true);
		m_buttons.RepositionTable();
	}

	public void ShowBaseMenu()
	{
		m_buttons.gameObject.SetActive(value: true);
		for (int i = 0; i < m_buttons.m_buttons.Count; i++)
		{
			// Puts every button back to scale (1,1,1) before the table is laid out again.
			m_buttons.m_buttons[i].transform.localScale = Vector3.one;
		}
		m_buttons.RepositionTable();
		ShowBasicButtons();
	}

	public void ShowBasicButtons()
	{
		// SetOptions sets slots 0, 1, 2 and 5 from its arguments, so this shows only Select, while
		// ShowSpecialButtons hides all four.
		SetOptions(showSelect: true);
	}

	public void ShowSpecialButtons()
	{
		SetOptions();
	}

	public override void UpdateAcceptingInput()
	{
		base.UpdateAcceptingInput();
		// Hands the inherited _113C1A8F5 flag down, so each child takes input only when this
		// window does.
		m_buttons.UpdateAcceptingInput(_113C1A8F5);
		m_videoSettings.UpdateAcceptingInput(_113C1A8F5);
		m_saveSelection.UpdateAcceptingInput(_113C1A8F5);
		m_options.UpdateAcceptingInput(_113C1A8F5);
	}

	public void SetControlScheme()
	{
		m_controlsSettings.SetControlType();
		m_videoSettings.SetControlType();
		m_saveSelection.SetControlType();
	}

	public void VideoPressed()
	{
		// Hiding the base list is what later lets Back tell that a panel, not the base menu, is
		// showing.
		m_buttons.gameObject.SetActive(value: false);
		m_videoSettings.Setup();
	}

	public void AudioPressed()
	{
		m_buttons.gameObject.SetActive(value: false);
		m_audioSettings.Setup();
		m_languageSettings.Setup();
	}

	public void ResetAudioLanguage()
	{
		m_audioSettings.ResetToDefaultPressed();
		m_languageSettings.ResetToDefaults();
	}

	public void ControlsPressed()
	{
		m_buttons.gameObject.SetActive(value: false);
		m_controlsSettings.Setup();
	}

	public void TobiiEyetrackingPressed()
	{
		m_buttons.gameObject.SetActive(value: false);
		m_tobiiSettings.Setup();
	}

	public void SavesPressed()
	{
		m_buttons.gameObject.SetActive(value: false);
		m_saveSelection.Setup();
		// The saves panel is the only caller here that shows both Select and Delete.
		SetOptions(showSelect: true, showDelete: true);
		m_saveSelection.m_savesMenu.SetCurrentToFirst();
	}

	public void AccountSwitchPressed()
	{
		// Does nothing in video mode, or when no MainMenuWindow is found.
		if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kVideo)
		{
			MainMenuWindow mainMenuWindow = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
			if (mainMenuWindow != null)
			{
				mainMenuWindow.OpenAccountSwitcher();
			}
		}
	}

	public void SaveSelected()
	{
		m_saveSelection.gameObject.SetActive(value: false);
		ShowBaseMenu();
		// Runs after the panel is hidden and the base menu is restored.
		T_A6E913D1.Instance.m_dawnUI.ResetWindowsForUserDataChange();
	}

	public void HowToPlayPressed()
	{
		T_E7B3064D.Singleton.OpenWindow("HowToPlayWindow", false);
	}

	public void HelpPressed()
	{
	}

	public void ShowOptions()
	{
		m_options.Show();
	}

	/// <summary>
	/// Slot 1's label key is rewritten on every call, so a custom key lasts only until the next
	/// call; e.g. SetOptions(showSelect: true, showDelete: true) shows slots 1 and 0, hides 2 and
	/// 5, and resets the label to "GLOBAL_UI_SELECT".
	/// </summary>
	public void SetOptions(bool reserved1 = false, bool reserved2 = false, bool showSelect = false, bool showDelete = false, bool showResetChanges = false, string selectLabelKey = "GLOBAL_UI_SELECT", bool showApply = false)
	{
		m_options.SetVisible(1, showSelect, false);
		m_options.m_buttons[1].m_label.textKey = selectLabelKey;
		m_options.SetVisible(2, showResetChanges, false);
		m_options.SetVisible(0, showDelete, true);
		m_options.SetVisible(5, showApply, true);
	}

	public void HideOptions()
	{
		m_options.Hide();
	}

	public void ExitPressed()
	{
		// Calls Save before closing, but only when the audio or controls panel is active.
		if (m_audioSettings.gameObject.activeInHierarchy || m_controlsSettings.gameObject.activeInHierarchy)
		{
			T_4374D5FF.Save();
		}
		CloseWindow();
		T_E7B3064D.Singleton.CloseWindow("PauseWindow");
	}

	public override void Back()
	{
		// Back is ignored entirely while the inherited _113C1A8F5 flag is false.
		if (!_113C1A8F5)
		{
			return;
		}
		// The first active panel wins. A false return from its Back means the panel handled the
		// step itself and stays open.
		if (m_saveSelection.gameObject.activeInHierarchy)
		{
			if (m_saveSelection.Back())
			{
				ShowBaseMenu();
			}
		}
		else if (m_videoSettings.gameObject.activeInHierarchy)
		{
			if (m_videoSettings.Back())
			{
				ShowBaseMenu();
			}
		}
		else if (m_audioSettings.gameObject.activeInHierarchy)
		{
			if (m_audioSettings.Back())
			{
				ShowBaseMenu();
				T_4374D5FF.Save();
			}
		}
		else if (m_controlsSettings.gameObject.activeInHierarchy)
		{
			if (m_controlsSettings.Back())
			{
				ShowBaseMenu();
				T_4374D5FF.Save();
			}
		}
		else if (m_tobiiSettings.gameObject.activeInHierarchy)
		{
			if (m_tobiiSettings.Back())
			{
				ShowBaseMenu();
				T_4374D5FF.Save();
			}
		}
		else
		{
			// With no panel open, the window goes back itself and then resets whichever parent is
			// open, checking the pause window before the main menu.
			base.Back();
			if (T_E7B3064D.Singleton.IsWindowOpen("PauseWindow"))
			{
				T_E7B3064D.Singleton.GetWindow<T_E7AEA2C5>("PauseWindow").ShowMenu();
				return;
			}
			if (T_E7B3064D.Singleton.IsWindowOpen("MainMenuWindow"))
			{
				MainMenuWindow mainMenuWindow = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
				mainMenuWindow.m_mainMenu.Setup();
			}
		}
	}

	public override void _Close()
	{
		base._Close();
		if (T_E7B3064D.Singleton.IsWindowOpen("MainMenuWindow"))
		{
			DawnWelsalor.GetScrollText(false);
		}
	}

	public override void ResetWindow()
	{
		base.ResetWindow();
		m_buttons.gameObject.SetActive(value: false);
		m_videoSettings.gameObject.SetActive(value: false);
		m_audioSettings.gameObject.SetActive(value: false);
		m_controlsSettings.gameObject.SetActive(value: false);
		m_tobiiSettings.gameObject.SetActive(value: false);
		m_saveSelection.gameObject.SetActive(value: false);
	}

	public override void HandleControllerUnpause()
	{
		// A controller unpause only calls DenyTrash on the saves panel.
		m_saveSelection.DenyTrash();
	}

	private void OnDestroy()
	{
		// Matches the subscription in Awake, so the scheme event no longer reaches this destroyed
		// window.
		UICamera.onSchemeChange -= SetControlScheme;
	}
}
