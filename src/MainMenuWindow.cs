/*
 * Runs two views in one window, the title screen and the main menu, with m_continued choosing
 * between them. OnOpen shows the title until ContinueFromTitle sets m_continued, and ResetWindow
 * later rebuilds whichever view that flag selects. ContinueFromTitle then takes one of three
 * paths: warn about a missing profile, run a pending save, or check the GPU and load the last
 * checkpoint from the first episode. The static label text and key are copied into both profile
 * labels by UpdateProfileName.
 */
using UnityEngine;

public class MainMenuWindow : T_D25B278
{
	// SerializeField Variables /////////////////////////////////////////
	public GameObject m_titleImage;							// Background Character Graffiti image
	public GameObject m_title;								// Covers Logo
	public GameObject m_titleProfileSwitcher;				// Covers Profile Switcher
	public T_A243E23D m_profileLabel;							// Profile Label
	public T_9E2FDFCF m_titleContinue;						// Continue button
	public T_9E2FDFCF m_titleProfileSwitcherButton;			// Profile switcher button
	public MainMenu m_mainMenu;								// Main Menu Controller
	
	// Locals //////////////////////////////////////////////	
	public static string s_profileLabelText = "Profile";
	public static string s_profileLabelKey = string.Empty;
								
	public bool m_continued = false;						// Used to skip Title and go directly to main menu
	
	// Events ////////////////////////////////////////////////////////////
	public override void Awake()
	{
		base.Awake();
		
		UICamera.onSchemeChange += SetControlType;
		SetControlType();
		
		UpdateProfileName();
		
		m_titleContinue.m_label.textKey = "MAINMENU_UI_PRESSANYBUTTON";
	}
	
	public bool IsOnEngagementScreen()
	{
		return !m_continued;
	}
	
	
	public override void OnOpen()
    {		
        base.OnOpen();
		
		UpdateAcceptingInput();
		UpdateProfileName();
		
		DawnWelsalor.GetScrollText(false);
		
		// Once the title has been passed, reopening skips it. If this window is already the
		// current one, the full continue path runs; otherwise the existing menu is only reopened.
		if(m_continued == false)
			OpenTitle();
		else
		{
			if(T_E7B3064D.Singleton.CurrentWindow == this)
				ContinueFromTitle();
			else
				m_mainMenu.Reopen();
		}
		
		m_mainMenu.m_buttons.SetCurrentToFirst();
    }
	
	public void OpenTitle()
	{
		m_continued = false;
		
		ResetWindow();
		
		UpdateProfileName();	// Initial profile names (for platforms that don't switch in-game mid boot)
	}
	
	public void OpenAccountSwitcher()
	{
	}
	
	public void ContinueFromTitle()
	{
		// Does nothing while a modal popup or a sign-in request is pending, so it can safely be
		// called again later.
		if(T_7240AD8F.Singleton.IsModalActive() == true || T_745393DF.s_requestingSignIn == true)
			return;
		
		m_continued = true;
		
		OpenMainMenu();
		
		// Without a valid user, a popup warns that progress will not be saved, and the last
		// checkpoint is loaded anyway.
		if(T_745393DF.HasValidUser() == false &&  T_745393DF.UserPromptNeeded())
		{
			if(T_A7F32A9D.s_useLocalization == true)
            {
				T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_NOPROFILE", "GLOBAL_CODE_NOACTIVEUSERPROMPT", "GLOBAL_CODE_OKAY", delegate
                {
                }, eGameInput.kMenuSelect);
            }
			else
            {
				T_7240AD8F.Singleton.EnablePopup("Profile Unavailable", "No profile was selected. You will be unable to save your progress or settings until you select a profile. ", "Okay", delegate
                {
                }, eGameInput.kMenuSelect);
            }
            T_A6E913D1.Instance.m_gameStateManager.LoadLastCheckpoint(true);
		}
		else if(T_A6E913D1.Instance.m_saveManager.m_needsSaveOnTitleScreen == true)
		{
			// The header setup and the prefs callback are attached around the save. The flag is
			// cleared so this save runs only once.
			T_4374D5FF.onPrefsInitialized += RST_MainMenuSavesMenu.SetupInitialSaveHeaders;
			T_4374D5FF.Save();
			T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete += T_4374D5FF.PrefsInitializedOnSave;
			T_A6E913D1.Instance.m_saveManager.m_needsSaveOnTitleScreen = false;
		}
		else
		{
			// If a popup is already open, the GPU warning waits for it to close rather than
			// stacking a second popup.
			if(T_E7B3064D.Singleton.IsWindowOpen("ModalPopup"))
			{
				T_7240AD8F.Singleton.m_popup.AddOnCloseCallback(CheckGPU);
			}
			else
				CheckGPU();
			
			T_A6E913D1.Instance.m_gameDataManager.currentEpisode = T_A6E913D1.Instance.m_gameDataManager.episodes[0];
			T_A6E913D1.Instance.m_gameStateManager.LoadLastCheckpoint(true);
		}
		
		UpdateProfileName();
	}

	public void OpenMainMenu()
	{
		ResetWindow();
		
		m_mainMenu.Setup();
	}

	public void CheckGPU()
	{
		// Unity reports shader model 5.0 as 50, so any lower level brings up the low-GPU warning.
		if (SystemInfo.graphicsShaderLevel < 50)
		{
			if(T_A7F32A9D.s_useLocalization == true)
				T_7240AD8F.Singleton.EnableLocalizedPopup("", "GLOBAL_CODE_LOWGPU", "GLOBAL_CODE_OKAY", "", null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false);
			else
				T_7240AD8F.Singleton.EnablePopup("Low GPU", "Warning: Graphics card does not support Shader Model 5. You may see some strange artifacts on some objects in the game when using this unsupported graphics card.", "Okay", "", null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false);
		}
	}

	public void SetControlType()
	{
		m_mainMenu.SetControlType();
	}
	
	public override void UpdateAcceptingInput ()
	{
		base.UpdateAcceptingInput ();
		
		m_titleProfileSwitcherButton.AcceptingInput = m_acceptingInput;
		m_titleContinue.AcceptingInput = m_acceptingInput;
		
		m_mainMenu.UpdateAcceptingInput(m_acceptingInput);
	}
	
	public override void ResetWindow ()
	{
		base.ResetWindow ();
		
		// Restart Title
		m_titleImage.SetActive(false);
		m_title.gameObject.SetActive(false);
		m_titleProfileSwitcher.gameObject.SetActive(false);
		
		m_profileLabel.gameObject.SetActive(false);
		
		m_mainMenu.gameObject.SetActive(false);
		
		// Both views start hidden. Only the one that m_continued selects is shown again, by
		// resetting the menu view or by showing the title and its image.
		if(m_continued)
			m_mainMenu.ResetView();
		else
		{
			m_title.gameObject.SetActive(true);
			m_titleImage.SetActive(true);
		}
	}
	
	public override void HandleControllerUnpause()
	{
		m_titleContinue.gameObject.SetActive(true);
	}
	
	public void UpdateProfileName()
	{
		// Each label is null-checked because this also runs from Awake.
		if(m_profileLabel != null)
		{
			m_profileLabel.text = s_profileLabelText;
            m_profileLabel.textKey = string.Empty;
            m_profileLabel.textKey = s_profileLabelKey;
		}
		
		if(m_mainMenu != null && m_mainMenu.m_profileLabel != null)
		{
			m_mainMenu.m_profileLabel.text = s_profileLabelText;
            m_mainMenu.m_profileLabel.textKey = string.Empty;
            m_mainMenu.m_profileLabel.textKey = s_profileLabelKey;
		}
	}

	void OnDestroy()
	{
		UICamera.onSchemeChange -= SetControlType;
	}
}
