/*
 * Drives the main menu screen. Setup starts menu music and ambience, asks the online service
 * whether it is up, resets the view, picks the scrolling info-cast text and configures the option
 * bar. The scrolling text and its localization key are static and exclusive: setting one clears
 * the other and pushes the result to the open MainMenuWindow's menu. Server checks run
 * asynchronously, guarded by the pending and checked flags. Their response shows the LanriTix
 * account button and, on a drop, a disconnect popup. Submenus hide the menu buttons and title, and
 * BackPressed or Reopen brings them back.
 */
using System;
using UnityEngine;
using OSuite;


public class MainMenu : MonoBehaviour
{
	public UIPanel m_scrollingPanel;
	public T_2C4BC087 m_scrollingTweenReset;
	public TweenPosition m_scrollingTween;
	public T_A243E23D m_scrollingLabel;
	public UILabel m_versionLabel;
	public T_A243E23D m_profileLabel;
	public UILabel m_saveSlotLabel;
	public UITable m_topRightTable;
	public T_51AF6A60 m_buttons;
	public T_9E2FDFCF m_exitButton;
	public T_9E2FDFCF m_seAccountBtn;
	public OnlineAccountUI m_seAccountUI;
	public MenuButtonBar m_options;
	public MainMenuWindow m_window;
	/// <summary>
	/// Static, so text set while no menu window exists is kept and applied when Setup calls
	/// UpdateScrollingTextInternal.
	/// </summary>
	private static string s_scrollingTextKey = "INFOCAST_DEFAULT";
	private static string s_scrollingText = string.Empty;
	private bool m_serverStatusChecked;
	private bool m_serverCheckPending;
	/// <summary>
	/// Scroll speed: a 500 pixel label in a 1000 pixel panel takes (500 + 1000) * 0.008 = 12
	/// seconds to cross.
	/// </summary>
	private float m_scrollSecondsPerPixel = 0.008f;
	private bool m_serverOnline = true;
	/// <summary>
	/// Starts at tick zero, so the first Setup finds more than the interval elapsed and forces a
	/// fresh server check.
	/// </summary>
	private DateTime m_lastServerCheck = new DateTime(0L);
	/// <summary>
	/// Five minutes; Setup re-checks the server only after this long, unless the last result was
	/// offline.
	/// </summary>
	private TimeSpan m_serverCheckInterval = new TimeSpan(0, 5, 0);

	public static string ScrollingTextKey
	{
		get
		{
			return MainMenu.s_scrollingTextKey;
		}
		set
		{
			// Clearing the literal text makes the label go by the key alone.
			MainMenu.s_scrollingTextKey = value;
			MainMenu.s_scrollingText = string.Empty;
			MainMenu.UpdateScrollingText();
		}
	}

	public static string ScrollingText
	{
		get
		{
			return MainMenu.s_scrollingText;
		}
		set
		{
			// Clearing the key makes the label show this literal text.
			MainMenu.s_scrollingText = value;
			MainMenu.s_scrollingTextKey = string.Empty;
			MainMenu.UpdateScrollingText();
		}
	}

	public static void UpdateScrollingText()
	{
		// Does nothing when no main menu window exists; the stored values are applied on the next
		// Setup.
		MainMenuWindow window = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
		if (window != null)
		{
			window.m_mainMenu.UpdateScrollingTextInternal();
		}
	}

	public void UpdateScrollingTextInternal()
	{
		// After either static setter one of the two values is empty, so pushing both leaves the
		// label showing whichever was set last.
		this.m_scrollingLabel.text = MainMenu.ScrollingText;
		this.m_scrollingLabel.textKey = string.Empty;
		this.m_scrollingLabel.textKey = MainMenu.ScrollingTextKey;
	}

	public void Awake()
	{
		this.m_exitButton.gameObject.SetActive(true);
	}

	public void Start()
	{
		if (T_A6E913D1.Instance.m_networkManager != null)
		{
			T_A6E913D1.Instance.m_networkManager.AddConnectionStateChangedDelegate(new T_4CC5666A.ConnectionStateChanged(this.HandleConnectionStateChanged));
		}
	}

	public void Setup()
	{
		if (CriAudioManager.Singleton)
		{
			CriAudioManager.Singleton.startAllSounds();
			if (!CriAudioManager.Singleton.isSoundPlaying(T_408CFC35.GetCurrentMenuMusic()))
			{
				T_408CFC35.s_menuMusicTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentMenuMusic(), ref T_408CFC35.s_menuMusicToken, T_408CFC35.s_menuMusicTokenID, 0L, 0.3f, false);
			}
			if (!CriAudioManager.Singleton.isSoundPlaying(T_408CFC35.GetCurrentAmbientSound()))
			{
				T_408CFC35.s_menuAmbienceTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentAmbientSound(), ref T_408CFC35.s_menuAmbienceToken, T_408CFC35.s_menuAmbienceTokenID, 0L, 0.5f, false);
			}
		}
		// A stale or offline result clears the checked flag, so CheckServerOnline below sends a
		// new request instead of returning early.
		if (!this.m_serverOnline || DateTime.Now - this.m_lastServerCheck > this.m_serverCheckInterval)
		{
			this.m_serverStatusChecked = false;
		}
		this.CheckServerOnline();
		this.ResetView();
		// Without a valid user the default info-cast text is used, and no text is fetched from the
		// server.
		this.UseDefaultInfoCastText(!T_745393DF.HasValidUser());
		this.NextNews();
		this.m_versionLabel.text = T_A6E913D1.GAME_VERSION;
		// The version label is hidden only when the game instance exists and debug options are
		// off.
		if (T_A6E913D1.Instance != null && !T_A6E913D1.Instance.IsAllowDebugOptions())
		{
			this.m_versionLabel.gameObject.SetActive(false);
		}
		else
		{
			this.m_versionLabel.gameObject.SetActive(true);
		}
		// The save slot is zero-based, so slot 0 shows the text for key SETTINGS_UI_SAVEGAME_1.
		this.m_saveSlotLabel.text = T_A7F32A9D.Get("SETTINGS_UI_SAVEGAME_" + (T_A6E913D1.Instance.m_gameStateManager.currentSlot + 1));
		// SetOptions always shows button 3, so it is hidden right after. Button 2 is then marked
		// to hide on PC; LanriTixAccount undoes that.
		this.SetOptions(false, false, true, false, "GLOBAL_UI_SELECT", true);
		this.m_options.SetVisible(3, false, true);
		this.m_options.m_buttons[2].m_hideOnPC = true;
		this.m_options.m_buttons[2].SetVisible(true);
		base.gameObject.SetActive(true);
		this.m_topRightTable.Reposition();
		this.m_window.UpdateProfileName();
		this.UpdateScrollingTextInternal();
	}

	/// <summary>
	/// The menu stays hidden while another window is current or the account UI is open; only on a
	/// bare main menu is the view fully reset.
	/// </summary>
	public void Reopen()
	{
		if (T_E7B3064D.Singleton.CurrentWindow != this.m_window)
		{
			this.SetMenuVisible(false);
		}
		else if (this.m_seAccountUI.gameObject.activeInHierarchy)
		{
			this.SetMenuVisible(false);
		}
		else
		{
			this.ResetView();
		}
		this.m_buttons.RepositionTable();
		this.UpdateScrollingTextInternal();
	}

	private void SetMenuVisible(bool visible)
	{
		this.m_buttons.gameObject.SetActive(visible);
		this.m_window.m_titleImage.SetActive(visible);
	}

	public void SetupEpisodeSelect()
	{
		this.SetMenuVisible(false);
		EpisodeSelectWindow window = T_E7B3064D.Singleton.GetWindow<EpisodeSelectWindow>("SceneSelectionWindow");
		window.OpenWindow(false);
	}

	public void OpenEpisodeSelect()
	{
		EpisodeSelectWindow window = T_E7B3064D.Singleton.GetWindow<EpisodeSelectWindow>("SceneSelectionWindow");
		if (window != null)
		{
			this.SetMenuVisible(false);
			window.OpenWindow(false);
			window.OpenEpisodeSelect();
		}
	}

	public void OpenSettings()
	{
		this.SetMenuVisible(false);
		T_E7B3064D.Singleton.OpenWindow("SettingsWindow", false);
		this.HideOptions();
	}

	public void OpenExtras()
	{
		this.SetMenuVisible(false);
		T_E7B3064D.Singleton.OpenWindow("ExtrasWindow", false);
		this.SetOptions(false, false, true, false, "GLOBAL_UI_SELECT", true);
	}

	public void BuyMoreLIS()
	{
		T_7240AD8F.Singleton.EnablePopup("Unavailable", "This functionality is not ready yet.", "OK", string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
	}

	public void LanriTixAccount()
	{
		// Clearing the flag forces a fresh server check whenever the account screen is requested.
		this.m_serverStatusChecked = false;
		this.CheckServerOnline();
		// When the network manager is missing, neither the connection check nor the sign-in check
		// runs, and the account UI opens directly.
		if (T_A6E913D1.Instance.m_networkManager != null)
		{
			if (T_A6E913D1.Instance.m_networkManager.CurrentNetworkState != T_4CC5666A.NetworkState.Online)
			{
				T_7240AD8F.Singleton.EnablePopup(string.Empty, T_A7F32A9D.Get("CHOICES_CODE_DISCONNECTED").Replace("[Network]", T_408CFC35.GetNetworkString()), T_A7F32A9D.Get("GLOBAL_CODE_CONTINUE"), new Action(this.OnDisconnectPopupClosed), eGameInput.kMenuSelect);
				return;
			}
			if (AuthenticationManager.Instance.PlayerAccount == null || !AuthenticationManager.Instance.PlayerAccount.IsSignedIn())
			{
				T_7240AD8F.Singleton.EnablePopup(string.Empty, T_A7F32A9D.Get("MAINMENU_UI_SEA_ERROR").Replace("[Network]", T_408CFC35.GetNetworkString()), T_A7F32A9D.Get("GLOBAL_CODE_CONTINUE"), null, eGameInput.kMenuSelect);
				return;
			}
		}
		this.SetMenuVisible(false);
		this.m_seAccountUI.Setup();
		// On the account screen button 2 becomes the accept button, visible on PC as well.
		this.m_options.m_buttons[2].m_hideOnPC = false;
		this.m_options.m_buttons[2].m_checkButtons = true;
		this.SetOptions(false, false, true, false, "MAINMENU_CODE_ACCEPT", true);
	}

	private void OnDisconnectPopupClosed()
	{
		// After the disconnect popup the menu backs out if the connection is still down or the
		// account UI is still open.
		if (T_A6E913D1.Instance.m_networkManager != null && (T_A6E913D1.Instance.m_networkManager.CurrentNetworkState != T_4CC5666A.NetworkState.Online || this.m_seAccountUI.gameObject.activeSelf))
		{
			this.BackPressed();
		}
	}

	public void HandleConnectionStateChanged(T_4CC5666A.NetworkState state)
	{
		// Any state change invalidates the cached server status so the CheckServerOnline at the
		// end sends a new request.
		this.m_serverStatusChecked = false;
		if (state != T_4CC5666A.NetworkState.Online)
		{
			if (!T_745393DF.BlockNetworkFunctionality)
			{
				MainMenu.ScrollingText = T_A7F32A9D.Get("CHOICES_CODE_DISCONNECTED").Replace("[Network]", T_408CFC35.GetNetworkString());
			}
			else
			{
				MainMenu.ScrollingText = T_A7F32A9D.Get("INFOCAST_DEFAULT").Replace("[Network]", T_408CFC35.GetNetworkString());
			}
			T_7240AD8F.Singleton.EnablePopup(string.Empty, T_A7F32A9D.Get("CHOICES_CODE_DISCONNECTED").Replace("[Network]", T_408CFC35.GetNetworkString()), T_A7F32A9D.Get("GLOBAL_CODE_CONTINUE"), new Action(this.OnDisconnectPopupClosed), eGameInput.kMenuSelect);
		}
		else if (T_745393DF.BlockNetworkFunctionality)
		{
			MainMenu.ScrollingText = T_A7F32A9D.Get("INFOCAST_DEFAULT").Replace("[Network]", T_408CFC35.GetNetworkString());
		}
		else
		{
			// Online with network use allowed, the scroll text is fetched fresh from the service.
			DawnWelsalor.GetScrollText(true);
		}
		this.CheckServerOnline();
	}

	/// <summary>
	/// Three cases: forced default text, a disconnected message when the network manager reports
	/// offline, otherwise the text fetched online.
	/// </summary>
	public void UseDefaultInfoCastText(bool useDefault)
	{
		if (useDefault)
		{
			MainMenu.ScrollingText = T_A7F32A9D.Get("INFOCAST_DEFAULT").Replace("[Network]", T_408CFC35.GetNetworkString());
		}
		else if (T_A6E913D1.Instance.m_networkManager != null && T_A6E913D1.Instance.m_networkManager.CurrentNetworkState != T_4CC5666A.NetworkState.Online)
		{
			MainMenu.ScrollingText = T_A7F32A9D.Get("CHOICES_CODE_DISCONNECTED").Replace("[Network]", T_408CFC35.GetNetworkString());
		}
		else
		{
			DawnWelsalor.GetScrollText(true);
		}
	}

	public void SetLanriTixButtonEnable(bool enable)
	{
		if (this.m_seAccountBtn != null && this.m_buttons != null)
		{
			// The account button appears only when enabled, network use is allowed, the connection
			// is online and a valid user exists; the table is relaid out so the buttons close the
			// gap.
			this.m_seAccountBtn.gameObject.SetActive(enable && !T_745393DF.BlockNetworkFunctionality && T_A6E913D1.Instance.m_networkManager.CurrentNetworkState == T_4CC5666A.NetworkState.Online && T_745393DF.HasValidUser());
			this.m_buttons.RepositionTable();
		}
	}

	public void ExitGame()
	{
		if (T_A7F32A9D.s_useLocalization)
		{
			T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_QUIT", "GLOBAL_CODE_QUITMSG", "GLOBAL_CODE_CONFIRM", "GLOBAL_CODE_CANCEL", new Action(this.ConfirmQuit), new Action(this.CancelQuit), eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
		else
		{
			T_7240AD8F.Singleton.EnablePopup("Quit?", "Quit game?", "Confirm", "Cancel", new Action(this.ConfirmQuit), new Action(this.CancelQuit), eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
		// The option bar is hidden while the quit popup is up, and CancelQuit keeps it hidden.
		this.HideOptions();
	}

	public void CancelQuit()
	{
		this.HideOptions();
	}

	public void ConfirmQuit()
	{
		Application.Quit();
	}

	public void SelectPressed()
	{
		// Select does nothing while the network manager reports offline.
		if (T_A6E913D1.Instance.m_networkManager != null && T_A6E913D1.Instance.m_networkManager.CurrentNetworkState != T_4CC5666A.NetworkState.Online)
		{
			return;
		}
		if (this.m_seAccountUI.gameObject.activeInHierarchy)
		{
			this.m_seAccountUI.AcceptPressed();
		}
	}

	public void PreviousPressed()
	{
	}

	public void NextPressed()
	{
	}

	/// <summary>
	/// Checked in order: an open settings window, then an open extras window, then the account UI.
	/// Backing out of the account UI reruns Setup, which restores the menu and the option bar.
	/// </summary>
	public void BackPressed()
	{
		if (T_E7B3064D.Singleton.IsWindowOpen("SettingsWindow"))
		{
			T_E7B3064D.Singleton.GetWindow("SettingsWindow").Back();
		}
		else if (T_E7B3064D.Singleton.IsWindowOpen("ExtrasWindow"))
		{
			T_E7B3064D.Singleton.GetWindow("ExtrasWindow").Back();
		}
		else if (this.m_seAccountUI.gameObject.activeInHierarchy)
		{
			this.Setup();
		}
	}

	public void ExitPressed()
	{
		T_E7B3064D.Singleton.CloseAllWindows();
		T_E7B3064D.Singleton.OpenWindow("MainMenuWindow", false);
	}

	public void NextNews()
	{
		if (!string.IsNullOrEmpty(this.m_scrollingLabel.text))
		{
			this.m_scrollingPanel.gameObject.SetActive(true);
			// The label travels the panel width plus its own width plus 5 pixels, so it fully
			// leaves the panel. For example, from 0 with panel 1000 and label 500 it ends at
			// -1505.
			this.m_scrollingTween.to.x = this.m_scrollingTween.from.x - this.m_scrollingPanel.width - this.m_scrollingLabel.width - 5f;
			this.m_scrollingTween.duration = (this.m_scrollingLabel.width + this.m_scrollingPanel.width) * this.m_scrollSecondsPerPixel;
			this.m_scrollingTweenReset.ResetTween(true);
		}
		else
		{
			this.m_scrollingPanel.gameObject.SetActive(false);
		}
	}

	public void ShowOptions()
	{
		this.m_options.Show();
	}

	/// <summary>
	/// Button 3 is always shown, and button 2's label takes the given key. Only the call for button
	/// 4 passes true as the third argument.
	/// </summary>
	public void SetOptions(bool showButton0 = false, bool showButton1 = false, bool showButton2 = false, bool showButton4 = false, string selectTextKey = "GLOBAL_UI_SELECT", bool show = true)
	{
		if (show)
		{
			this.m_options.Show();
		}
		this.m_options.SetVisible(0, showButton0, false);
		this.m_options.SetVisible(1, showButton1, false);
		this.m_options.SetVisible(2, showButton2, false);
		this.m_options.m_buttons[2].m_label.textKey = selectTextKey;
		this.m_options.SetVisible(3, true, false);
		this.m_options.SetVisible(4, showButton4, true);
	}

	public void HideOptions()
	{
		this.m_options.Hide();
	}

	public void SetControlType()
	{
		this.m_seAccountUI.SetControlType();
	}

	public void UpdateAcceptingInput(bool acceptingInput)
	{
		this.m_buttons.UpdateAcceptingInput(acceptingInput);
		this.m_seAccountUI.UpdateAcceptingInput(acceptingInput);
		this.m_options.UpdateAcceptingInput(acceptingInput);
	}

	public void ResetView()
	{
		this.m_profileLabel.gameObject.SetActive(false);
		this.m_scrollingTweenReset.EnableTween(false);
		this.SetMenuVisible(true);
		this.m_seAccountUI.gameObject.SetActive(false);
		base.gameObject.SetActive(true);
	}

	private void CheckServerOnline()
	{
		// At most one request is in flight, and a result already received is reused until
		// something clears the checked flag.
		if (this.m_serverCheckPending || this.m_serverStatusChecked)
		{
			return;
		}
		this.m_serverCheckPending = true;
		OLSManager.ServerOnline(new Action<ResponseContext>(this.OnServerOnlineResponse));
	}

	private void OnServerOnlineResponse(ResponseContext response)
	{
		bool online = OLSManager.ProcessServerOnlineResponse(response);
		this.m_serverCheckPending = false;
		this.m_serverStatusChecked = true;
		this.m_lastServerCheck = DateTime.Now;
		// The popup appears only when the server goes from online to offline and no other popup is
		// open. Inside the account UI, closing it also backs out of that screen.
		if (!online)
		{
			if (this.m_serverOnline && !T_7240AD8F.Singleton.IsPopupActive())
			{
				if (this.m_seAccountUI.gameObject.activeSelf)
				{
					T_7240AD8F.Singleton.EnablePopup("Title", T_A7F32A9D.Get("GLOBAL_CODE_SE_SERVERS_DISCONNECTED"), T_A7F32A9D.Get("GLOBAL_CODE_OKAY"), new Action(this.OnDisconnectPopupClosed), eGameInput.kMenuSelect);
				}
				else
				{
					T_7240AD8F.Singleton.EnablePopup("Title", T_A7F32A9D.Get("GLOBAL_CODE_SE_SERVERS_DISCONNECTED"), T_A7F32A9D.Get("GLOBAL_CODE_OKAY"), string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
				}
			}
			this.SetLanriTixButtonEnable(false);
		}
		else
		{
			this.SetLanriTixButtonEnable(true);
		}
		// Stored last, so the next response compares against this result to detect a new drop.
		this.m_serverOnline = online;
	}
}
