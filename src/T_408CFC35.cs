/*
 * Runs the game's UI layer. It loads UI asset bundles and opens and closes named windows through
 * T_E7B3064D.Singleton as game modes change. Each frame it polls pause, journal and skip input,
 * and it turns input bindings into sprite names, animation prefixes and inline text tokens. The
 * constructor starts bundle loads and subscribes to user changes, and Start runs a one-time Init
 * that opens the first window, registers ModeChanged and ModeReEnter, fills the static menu-sound
 * lists and loads main-menu art. Static fields hold menu audio tokens, the sound lists and the
 * selected sound set, shared by every instance, and the sound getters need SetupMenuSounds to have
 * run first. ControllerPause and ControllerUnpause share the disconnect flags, and ControllerPause
 * may defer its popup with a coroutine until loading and splash windows close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using _15C6DD6D9._14FDF87F1;
using _15C6DD6D9;
using JALVEVIA;

public class T_408CFC35
{
	/// <summary>
	/// Of these three network name constants, GetNetworkString returns only s_pcNetwork.
	/// </summary>
	public const string s_psNetwork = "PlayStation™Network";
	public const string s_xboxNetwork = "Xbox Live";
	public const string s_pcNetwork = "Steam";

	/// <summary>
	/// Game-state flag name read by TreasureMapUnlocked; in episodes after the third, the journal
	/// key opens the treasure map only when this flag is set.
	/// </summary>
	public const string c_foundMap = "journal_foundmap";

	/// <summary>
	/// Backing field for currentViewCookie, starting at kNone.
	/// </summary>
	T_A7F99C25.eCookieChoices m_viewCookie=T_A7F99C25.eCookieChoices.kNone;
	public System.Action CookieChanged;
	public T_A7F99C25.eCookieChoices currentViewCookie
	{
		get { return m_viewCookie; }
		// The setter raises CookieChanged on every assignment, even when the value is unchanged,
		// and skips the call when no handler is attached.
		set
		{
			m_viewCookie = value;
			if(CookieChanged != null)
			{
				CookieChanged();
			}
		}
	}
	/// <summary>
	/// Records whether EnableViewCookie opened OverlayCookie, so repeated Enable or Disable calls
	/// open or close it only once.
	/// </summary>
	bool m_viewCookieOpen=false;
	/// <summary>
	/// Set at the end of Init so later Start calls neither re-register callbacks nor reopen
	/// windows.
	/// </summary>
	bool m_initialized=false;
	public UIAtlas[] m_atlases = new UIAtlas[3];
	public UIFont[] m_fonts = new UIFont[6];

	/// <summary>
	/// One-shot request: Update resets T_7240AD8F.s_ui3DCamera on the first frame it sees this
	/// true, then clears it.
	/// </summary>
	public bool m_reset3DCam = false;

	/// <summary>
	/// Idle limit handed to m_autoPauseTimer.Init; CheckForPause passes the timer Time.deltaTime on
	/// frames without input and opens PauseWindow when it reports elapsed.
	/// </summary>
	private const float c_autoPauseTime = 300f;
	public T_3A129DE7 m_autoPauseTimer = new T_3A129DE7();

	/// <summary>
	/// Handles for the menu ambience and music. ActivateMainMenu passes the token by ref and the
	/// stored ID back into PlaySound and keeps the returned ID, so both values persist across menu
	/// visits and are shared by all instances.
	/// </summary>
	public static CriAudioManager.PlayToken s_menuAmbienceToken = null;
	public static uint s_menuAmbienceTokenID = 0;
	public static CriAudioManager.PlayToken s_menuMusicToken = null;
	public static uint s_menuMusicTokenID = 0;
	/// <summary>
	/// Index into the hover, select and back lists; kMenu picks entry 0 and kSMS entry 1. Only the
	/// clamped SetCurrentMenuSounds changes it.
	/// </summary>
	static T_408CFC35.eMenuSounds s_currentMenuSounds = T_408CFC35.eMenuSounds.kMenu;

	/// <summary>
	/// Filled by SetupMenuSounds during Init; each static sound getter below indexes into these
	/// lists, so calling one before Init reads a null list.
	/// </summary>
	public static List<CriAudioManager.CriPlayParams> s_menuAmbienceList;
	public static List<CriAudioManager.CriPlayParams> s_menuMusicList;
	public static List<CriAudioManager.CriPlayParams> s_menuHoverOptionList;
	public static List<CriAudioManager.CriPlayParams> s_menuSelectOptionList;
	public static List<CriAudioManager.CriPlayParams> s_menuBackOptionList;

	/// <summary>
	/// Names passed to T_1A8A2194.Instance.LoadBundle and UnloadBundle: atlas, splash and
	/// always-loaded bundles load in the constructor, the main-menu bundle in LoadMainMenuUI and
	/// the two character bundles in LoadLevelUI.
	/// </summary>
	public const string c_atlasBundle = "uiatlases";
	public const string c_alwaysLoadedBundle = "otherui";

	public const string c_chloeBundle = "chloeui";
	public const string c_maxBundle = "maxui";
	public const string c_mainMenuBundle = "mainmenuui";
	public const string c_splashBundle = "splashui";

	public static bool s_inHotspotRange=false;

	public T_408CFC35()
	{
		// A T_1A8A2194 object is created before the three LoadBundle calls, which all go through
		// T_1A8A2194.Instance.
		new T_1A8A2194();

		T_1A8A2194.Instance.LoadBundle(c_atlasBundle, string.Empty, null);
		T_1A8A2194.Instance.LoadBundle(c_splashBundle, string.Empty, null);
		// Only this load passes UISceneLoaded as its callback argument, so the UI-scene-loaded
		// hook is tied to c_alwaysLoadedBundle rather than to the atlas or splash bundle.
		T_1A8A2194.Instance.LoadBundle(c_alwaysLoadedBundle, string.Empty, UISceneLoaded);

		// Keeps the main-menu profile label in step with each change of signed-in user.
		T_745393DF.onUserChanged += SetupPlayerProfileDisplay;
	}

	/// <summary>
	/// True only when FreeRoamWindow exists, its GameObject is active and its interact UI
	/// GameObject is active too; a missing window gives false.
	/// </summary>
	public bool InteractActive
	{
		get
		{
			T_F8FE3E1C window=T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
			return window != null && window.gameObject.activeSelf && window.m_interactUI.gameObject.activeSelf;
		}
	}

	/// <summary>
	/// Pass-through to the input manager's scheme; the sprite, prefix and inline-text lookups below
	/// branch on it.
	/// </summary>
	public static UICamera.ControlScheme CurrentScheme
	{
		get { return T_A6E913D1.Instance.m_inputManager.CurrentScheme; }
	}

	/// <summary>
	/// Invokes the static T_E7B3064D.s_uiSceneLoaded delegate when one is attached; with no
	/// subscriber nothing happens.
	/// </summary>
	public void UISceneLoaded()
	{
		if(T_E7B3064D.s_uiSceneLoaded != null)
		{
			T_E7B3064D.s_uiSceneLoaded();
		}
	}

	/// <summary>
	/// Init is guarded by m_initialized, so a repeated Start does nothing.
	/// </summary>
	public void Start()
	{
		Init();
	}

	void Init()
	{
		if(!m_initialized)
		{
			OpenStartWindow();
			UICamera.onScreenResize += OnScreenResize;
			// Mode callbacks are registered before the SetMode call below, so a mode change raised
			// by that call reaches ModeChanged and opens the matching windows.
			T_A6E913D1.Instance.m_gameModeManager.RegisterOnModeChanged(ModeChanged);
			T_A6E913D1.Instance.m_gameModeManager.RegisterOnModeReEnter(ModeReEnter);

			// Must run before anything asks for the current menu music, ambience, hover, select or
			// back sound, since those getters index the lists built here.
			SetupMenuSounds();
			if(T_A6E913D1.Instance.IsUnityWalkTestWorld())
			{
				// Walk-test worlds skip the menu flow and switch straight to free roam.
				T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
			}
			// Arms the idle timer; CheckForPause restarts and advances it from then on.
			m_autoPauseTimer.Init(c_autoPauseTime);

			LoadMainMenuUI();

			m_initialized = true;
		}
	}

	/// <summary>
	/// Picks the first window. Tool-viewer builds go straight to FreeRoamWindow. Other builds show
	/// SplashScreenWindow at once when user functions are blocked or a valid user exists, and
	/// otherwise wait for a sign-in before showing it.
	/// </summary>
	void OpenStartWindow()
	{
		if(T_A6E913D1.Instance.m_buildTarget != T_A6E913D1.eBuildTarget.kToolViewer)
		{
			if(T_745393DF.UserFunctionsBlocked() || T_745393DF.HasValidUser())
			{
				T_E7B3064D.Singleton.OpenWindow("SplashScreenWindow", false);
			}
			else
			{
				// The handler is attached before RequestSignIn so a user change raised during that
				// request still reaches it.
				T_745393DF.onUserChanged += OpenSplashOnGameReady;
				T_745393DF.RequestSignIn();
			}
		}
		else
		{
			T_E7B3064D.Singleton.OpenWindow("FreeRoamWindow", false);
		}
	}

	public void OpenSplashOnGameReady()
	{
		// Unsubscribes itself first, so only the first user change after the sign-in request opens
		// the splash screen.
		T_745393DF.onUserChanged -= OpenSplashOnGameReady;
		T_E7B3064D.Singleton.OpenWindow("SplashScreenWindow", false);
	}

	/// <summary>
	/// Order inside each list matters. Hover, select and back lists are indexed by eMenuSounds (0
	/// for kMenu, 1 for kSMS), while ambience and music lists are indexed by episode number in the
	/// getters below.
	/// </summary>
	void SetupMenuSounds()
	{
		s_menuHoverOptionList = new List<CriAudioManager.CriPlayParams>();
		s_menuHoverOptionList.Add(new CriAudioManager.CriPlayParams("PC_Switch", "Global", null));
		s_menuHoverOptionList.Add(new CriAudioManager.CriPlayParams("SMS_Switch", "Global", null));

		s_menuAmbienceList = new List<CriAudioManager.CriPlayParams>();
		// With three ambience entries, GetCurrentAmbientSound clamps every computed index into
		// 0..2.
		s_menuAmbienceList.Add(new CriAudioManager.CriPlayParams("MenuAmb", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0));
		s_menuAmbienceList.Add(new CriAudioManager.CriPlayParams("E2MenuAmb", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0));
		s_menuAmbienceList.Add(new CriAudioManager.CriPlayParams("E3MenuAmb", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0));

		s_menuMusicList = new List<CriAudioManager.CriPlayParams>();
		s_menuMusicList.Add(new CriAudioManager.CriPlayParams("Ep1MenuMusic", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0));
		s_menuMusicList.Add(new CriAudioManager.CriPlayParams("Ep2MenuMusic", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0));
		s_menuMusicList.Add(new CriAudioManager.CriPlayParams("Ep1MenuMusic", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0));

		s_menuSelectOptionList = new List<CriAudioManager.CriPlayParams>();
		s_menuSelectOptionList.Add(new CriAudioManager.CriPlayParams("Select", "Global", null));
		s_menuSelectOptionList.Add(new CriAudioManager.CriPlayParams("SMS_Select", "Global", null));

		s_menuBackOptionList = new List<CriAudioManager.CriPlayParams>();
		s_menuBackOptionList.Add(new CriAudioManager.CriPlayParams("Back", "Global", null));
		s_menuBackOptionList.Add(new CriAudioManager.CriPlayParams("SMS_Back", "Global", null));
	}

	/// <summary>
	/// Replays the transition from PreviousMode to CurrentMode, so the previous mode's windows
	/// close and the current mode's windows open again.
	/// </summary>
	public void CheckMode()
	{
		ModeChanged(T_A6E913D1.Instance.m_gameModeManager.CurrentMode, T_A6E913D1.Instance.m_gameModeManager.PreviousMode);
	}

	public void Update ()
	{
		// Consumes the one-shot camera reset request.
		if(m_reset3DCam == true)
		{
			T_7240AD8F.s_ui3DCamera.Reset();
			m_reset3DCam = false;
		}

		// Only free roam, dialog, cutscene and customization poll input here. Cutscenes pass false
		// so idle auto-pause is off, but a manual pause press still works.
		switch(T_A6E913D1.Instance.m_gameModeManager.CurrentMode)
		{
		case eGameMode.kMainMenu:
		{
		}break;
		case eGameMode.kFreeRoam:
		{
			CheckForPause();
			CheckForJournal();
		}break;
		case eGameMode.kDialog:
		{
			CheckForPause();
			CheckForJournal();
			CheckForSkip();
		}break;
		case eGameMode.kCutscene:
		{
			CheckForPause(false);
			CheckForJournal();
			CheckForSkip();
		}break;
		case eGameMode.kCustomization:
		{
			CheckForPause();
			CheckForJournal();
		}break;
		case eGameMode.kPosterView:
		{
		}break;
		case eGameMode.kLoading:
		{
		}break;
		case eGameMode.kVideo:
		{
		}break;
		}

		if(T_A6E913D1.Instance)
		{
			// The save manager is created on first need, and SaveStarted is forwarded on every
			// frame in which a save is still being processed.
			if(T_A6E913D1.Instance.m_saveManager == null)
			{
				T_A6E913D1.Instance.m_saveManager = new GameDataSaveManager();
			}
			if(T_A6E913D1.Instance.m_saveManager.IsProcessingSaveOperation())
			{
				SaveStarted();
			}
		}
	}

	/// <summary>
	/// Opens PauseWindow on a kOpenPause press or after idle time. Either way, pause must not be
	/// blocked, no user prompt may be blocking, and neither JournalWindow nor PauseWindow may be
	/// open.
	/// </summary>
	public void CheckForPause(bool autoPause = true)
	{
		if(!T_E7B3064D.Singleton.PauseBlocked && !T_745393DF.BlockingUserForPrompt && !T_E7B3064D.Singleton.IsWindowOpen("JournalWindow") && !T_E7B3064D.Singleton.IsWindowOpen("PauseWindow"))
		{
			if(T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kOpenPause, true, true, true) == eInputState.kDown)
			{
				T_E7B3064D.Singleton.OpenWindow("PauseWindow");
				m_autoPauseTimer.Restart();
			}
			else if(autoPause && !T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode && !T_A6E913D1.Instance.Paused)
			{
				// Any key held or pressed, any UI axis, or any non-zero movement or camera axis
				// counts as activity and restarts the countdown; only a frame with none of these
				// advances it.
				if(Input.anyKeyDown || Input.anyKey || UICamera.AnyAxisInput()
					|| T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kMovementXNegative) != 0f
					|| T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kMovementXPositive) != 0f
					|| T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kMovementYNegative) != 0f
					|| T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kMovementYPositive) != 0f
					|| T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kCameraXJoy) != 0f
					|| T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kCameraYJoy) != 0f
					|| T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kCameraXMouse) != 0f
					|| T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kCameraYMouse) != 0f)
				{
					m_autoPauseTimer.Restart();
				}
				else
				{
					m_autoPauseTimer.Update(Time.deltaTime);
					// Once elapsed, PauseWindow opens and the timer restarts, so the next idle
					// period counts from the start.
					if(m_autoPauseTimer.IsElapsed)
					{
						T_E7B3064D.Singleton.OpenWindow("PauseWindow");
						m_autoPauseTimer.Restart();
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens the journal on a kOpenJournal press while pause and prompt blocks are off, PauseWindow
	/// is closed and zen jukebox mode is off; OpenJournal itself checks for an already-open journal
	/// on its journal path.
	/// </summary>
	public void CheckForJournal()
	{
		if(T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kOpenJournal, true, true, true) == eInputState.kDown
			&& !T_E7B3064D.Singleton.PauseBlocked && !T_745393DF.BlockingUserForPrompt
			&& !T_E7B3064D.Singleton.IsWindowOpen("PauseWindow") && !T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode)
		{
			OpenJournal();
		}
	}

	/// <summary>
	/// Forwards a kSkipCutscene press to the graph manager; Update calls this only in dialog and
	/// cutscene modes.
	/// </summary>
	public void CheckForSkip()
	{
		if(T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kSkipCutscene, true, true, true) == eInputState.kDown)
		{
			T_A6E913D1.Instance.m_graphManager.SkipPressed();
		}
	}

	/// <summary>
	/// With m_overrideBlackScreen set, the transition window gets a full black fade (1, black)
	/// whatever was requested. Otherwise, or when there is no T_A6E913D1 instance, fade and color
	/// pass through unchanged.
	/// </summary>
	public void UpdateFade(float fade, Color color)
	{
		T_9A8C5124 transitionWindow=T_E7B3064D.Singleton.GetWindow<T_9A8C5124>("TransitionWindow");

		if(T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_overrideBlackScreen)
		{
			transitionWindow.UpdateFade(1f, Color.black);
		}
		else
		{
			transitionWindow.UpdateFade(fade, color);
		}
	}

	/// <summary>
	/// Loads the main-menu bundle, then key art for every episode, then for every level of every
	/// episode; UnloadMainMenuUI releases the same set.
	/// </summary>
	public void LoadMainMenuUI()
	{
		T_1A8A2194.Instance.LoadBundle(c_mainMenuBundle, string.Empty, null);

		for(int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; i++)
		{
			T_A6E913D1.Instance.m_gameDataManager.episodes[i].LoadKeyArt();
		}

		for(int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; i++)
		{
			for(int j = 0; j < T_A6E913D1.Instance.m_gameDataManager.episodes[i].levels.Count; j++)
			{
				T_A6E913D1.Instance.m_gameDataManager.episodes[i].levels[j].LoadKeyArt();
			}
		}
	}

	/// <summary>
	/// Releases in one nested loop: each episode's art, then that episode's level art.
	/// </summary>
	public void UnloadMainMenuUI()
	{
		T_1A8A2194.Instance.UnloadBundle(c_mainMenuBundle);

		for(int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; i++)
		{
			T_A6E913D1.Instance.m_gameDataManager.episodes[i].UnloadKeyArt();
			for(int j = 0; j < T_A6E913D1.Instance.m_gameDataManager.episodes[i].levels.Count; j++)
			{
				T_A6E913D1.Instance.m_gameDataManager.episodes[i].levels[j].UnloadKeyArt();
			}
		}
	}

	/// <summary>
	/// Picks bundle order by episode. For any currentEpisodeNumber below 4, for example 2,
	/// c_chloeBundle is the first argument and c_maxBundle the second; from 4 up the two are
	/// swapped.
	/// </summary>
	public void LoadLevelUI()
	{
		if(T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber < 4)
		{
			T_1A8A2194.Instance.LoadBundle(c_chloeBundle, c_maxBundle, null);
		}
		else
		{
			T_1A8A2194.Instance.LoadBundle(c_maxBundle, c_chloeBundle, null);
		}

		// Main-menu art stays loaded in zen jukebox mode and is unloaded in every other case once
		// level UI is requested.
		if(!T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode)
		{
			UnloadMainMenuUI();
		}
	}

	/// <summary>
	/// The coroutine runs on T_A6E913D1.Instance rather than on this object. User presence is set
	/// to the playing-level entry.
	/// </summary>
	public void EpisodeStarted()
	{
		T_A6E913D1.Instance.StartCoroutine(ExplainConsequences());
		T_745393DF.SetCurrentUserPresence(T_745393DF.eUserPresenceEntries.PlayingLevelString);
	}

	/// <summary>
	/// Timed sequence: show the consequences overlay, yield T_DAEEFD72.Seconds(10f), close
	/// LoadingWindow and hide the overlay, yield 0.5, then start the level and restart ambience. If
	/// a user prompt is blocking when the coroutine begins, it ends at once and none of these
	/// steps, StartPlayingLevel included, runs from here.
	/// </summary>
	public IEnumerator ExplainConsequences()
	{
		if(T_745393DF.BlockingUserForPrompt)
		{
			yield break;
		}

		T_94BAC810 infoWindow = T_E7B3064D.Singleton.GetWindow<T_94BAC810>("ImageOverlayWindow");
		infoWindow.EnableConsequences(true, 0.5f);

		yield return T_DAEEFD72.Seconds(10f);

		// LoadingWindow stays open under the overlay and is closed only after the first wait.
		T_E7B3064D.Singleton.CloseWindow("LoadingWindow");
		infoWindow.EnableConsequences(false, 0.5f);

		yield return T_DAEEFD72.Seconds(0.5f);

		T_A6E913D1.Instance.m_levelManager.StartPlayingLevel();

		// The ambience restart is skipped when no CriAudioManager singleton exists.
		if(CriAudioManager.Singleton != null)
		{
			CriAudioManager.Singleton.RestartAmbience();
		}
	}

	public void OpenJournal(string pageDataScriptName = null)
	{
		T_F8FE3E1C window=T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");

		// Episodes up to 3 use the journal. Later episodes use the treasure map, or, until
		// c_foundMap is set, a map-not-available notice from ConsequenceWindow.
		if(T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber <= 3)
		{
			T_7F8868E journal=T_E7B3064D.Singleton.GetWindow<T_7F8868E>("JournalWindow");
			// Does nothing when the journal window cannot be found or is already open.
			if(journal != null && !T_E7B3064D.Singleton.IsWindowOpen(journal))
			{
				// Tab priority while FreeRoamWindow is open: a visible SMS notification selects
				// the SMS tab and hides the notification; otherwise a visible graffiti alert
				// selects the graffiti tab and hides the alert; otherwise the diary tab is used.
				if(T_E7B3064D.Singleton.IsWindowOpen("FreeRoamWindow") && window.m_smsNotification.gameObject.activeSelf)
				{
					journal.SetCurrentTab(eJournalTab.kSMS);
					window.HideSMSNotification();
				}
				else if(T_E7B3064D.Singleton.IsWindowOpen("FreeRoamWindow") && window.m_graffitiAlertNotification.gameObject.activeSelf)
				{
					journal.SetCurrentTab(eJournalTab.kGraffiti);
					window.HideGraffitiAlertNotification();
				}
				else
				{
					// A page name moves the diary to that page only when tab 0 is a DiaryTab; the
					// diary tab is selected either way.
					if(!string.IsNullOrEmpty(pageDataScriptName))
					{
						DiaryTab diaryTab = journal.m_tabs[0] as DiaryTab;
						if(diaryTab != null)
						{
							diaryTab.SetCurrentPageFromDataScriptName(pageDataScriptName);
						}
					}
					journal.SetCurrentTab(eJournalTab.kDiary);
				}
				T_E7B3064D.Singleton.OpenWindow("JournalWindow");
			}
		}
		else
		{
			if(TreasureMapUnlocked())
			{
				T_E7B3064D.Singleton.OpenWindow("TreasureMapWindow");
				// Opening the map also clears the graffiti alert on FreeRoamWindow.
				window.HideGraffitiAlertNotification();
			}
			else
			{
				T_B6500484 consequenceWindow=T_E7B3064D.Singleton.GetWindow<T_B6500484>("ConsequenceWindow");
				consequenceWindow.ShowMapNotAvailable();
			}
		}
	}

	public bool TreasureMapUnlocked()
	{
		// Reads the c_foundMap flag from the current game-state model.
		return T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetFlag(c_foundMap);
	}

	public void OpenLockPuzzle()
	{
		T_E7B3064D.Singleton.OpenWindow("LockWindow");
	}

	public void CloseLockPuzzle()
	{
		T_E7B3064D.Singleton.CloseWindow("LockWindow");
	}

	/// <summary>
	/// Two Enable calls open OverlayCookie once, and Disable closes it only after Enable has opened
	/// it.
	/// </summary>
	public void EnableViewCookie()
	{
		if(!m_viewCookieOpen)
		{
			T_E7B3064D.Singleton.OpenWindow("OverlayCookie");
			m_viewCookieOpen = true;
		}
	}

	public void DisableViewCookie()
	{
		if(m_viewCookieOpen)
		{
			T_E7B3064D.Singleton.CloseWindow("OverlayCookie");
			m_viewCookieOpen = false;
		}
	}

	/// <summary>
	/// Tears down the previous mode's UI, then sets up the new one; for example, kFreeRoam to
	/// kDialog runs DeactivateFreeRoamMode then ActivateDialogMode. Modes without a case, such as
	/// kLoading and kVideo, have no teardown or setup here.
	/// </summary>
	public void ModeChanged(eGameMode newMode, eGameMode previousMode)
	{
		switch(previousMode)
		{
		case eGameMode.kNone:
		{	
		}break;
		case eGameMode.kDialog:
		{
			DeactivateDialogMode();
		}break;
		case eGameMode.kCustomization:
		{
		} break;
		case eGameMode.kFreeRoam:
		{
			DeactivateFreeRoamMode();
		}break;
		case eGameMode.kCutscene:
		{	
			DeactivateSceneMode();
		}break;
		case eGameMode.kPosterView:
		{
			DeactivatePosterMode();
		}break;
		case eGameMode.kMainMenu:
		{
			DeactivateMainMenu();
		}break;
		}
		switch(newMode)
		{
		case eGameMode.kNone:
		{	
		}break;
		case eGameMode.kDialog:
		{
			ActivateDialogMode();
		}break;
		case eGameMode.kCustomization:
		{
			ActivateCustomizationMode();
		} break;
		case eGameMode.kFreeRoam:
		{
			ActivateFreeRoamMode();
		}break;
		case eGameMode.kCutscene:
		{
			ActivateSceneMode();
		}break;
		case eGameMode.kPosterView:
		{
			ActivatePosterMode();
		}break;
		case eGameMode.kMainMenu:
		{
			// Coming back from kVideo into kMainMenu leaves the menu as it is instead of
			// rebuilding it.
			if(previousMode != eGameMode.kVideo)
			{
				ActivateMainMenu();
			}
		}break;
		}
		// Every mode change restarts the idle auto-pause countdown.
		m_autoPauseTimer.Restart();
	}

	/// <summary>
	/// Re-entering a mode refreshes its UI. Customization, poster view and main menu are set up
	/// again with no teardown; free roam is torn down and set up again so the free-look or normal
	/// path is chosen anew; dialog and cutscene do nothing.
	/// </summary>
	public void ModeReEnter(eGameMode mode)
	{
		switch(mode)
		{
		case eGameMode.kNone:
		{	
		}break;
		case eGameMode.kDialog:
		{
		}break;
		case eGameMode.kCustomization:
		{
			ActivateCustomizationMode();
		} break;
		case eGameMode.kFreeRoam:
		{
			DeactivateFreeRoamMode();
			ActivateFreeRoamMode();
		}break;
		case eGameMode.kCutscene:
		{
		}break;
		case eGameMode.kPosterView:
		{
			ActivatePosterMode();
		}break;
		case eGameMode.kMainMenu:
		{
			ActivateMainMenu();
		}break;
		}
	}

	public void ActivateFreeRoamMode()
	{
		// Free look applies when the current graph mode is a T_A0855345 with isFreeLook set.
		// Otherwise the follow camera, if present, is unlocked before FreeRoamWindow opens.
		T_A0855345 freeRoamMode=T_A6E913D1.Instance.m_graphManager.GetCurrentMode<T_A0855345>();
		if(freeRoamMode != null && freeRoamMode.isFreeLook)
		{
			ActivateFreeLookMode(freeRoamMode);
		}
		else
		{
			if(T_A6E913D1.Instance.m_followCamera != null)
			{
				T_A6E913D1.Instance.m_followCamera.UnlockCamera();
			}
			T_E7B3064D.Singleton.OpenWindow("FreeRoamWindow");
		}
	}

	public void ActivateDialogMode()
	{
		// The current node is cast with as, so a node of another type reaches SetDialogChoices as
		// null.
		SetDialogChoices(T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as T_74A043F9);
	}

	public void ActivateCustomizationMode()
	{
		T_E7B3064D.Singleton.OpenWindow("CustomizationWindow");
	}

	public void ActivateSceneMode()
	{
	}

	public void ActivatePosterMode()
	{
		// PosterWindow opens only when the current graph node is a T_292E8302.
		if(T_A6E913D1.Instance.m_graphManager.CurrentGraphNode is T_292E8302)
		{
			T_E7B3064D.Singleton.OpenWindow("PosterWindow");
		}
	}

	public void ActivateMainMenu()
	{
		// Does nothing while SplashScreenWindow is open. Otherwise the window stack is cleared so
		// MainMenuWindow opens on its own. Music and ambience start only if the selected entries
		// are not already playing, so a running track carries on across menu returns.
		if(!T_E7B3064D.Singleton.IsWindowOpen("SplashScreenWindow"))
		{
			T_E7B3064D.Singleton.ClearWindowStack();
			T_E7B3064D.Singleton.OpenWindow("MainMenuWindow");

			if(!CriAudioManager.Singleton.isSoundPlaying(GetCurrentMenuMusic()))
			{
				// PlaySound updates s_menuMusicToken through ref and returns the ID stored for the
				// next call.
				s_menuMusicTokenID = CriAudioManager.Singleton.PlaySound(GetCurrentMenuMusic(), ref s_menuMusicToken, s_menuMusicTokenID, 0, 0.3f, false);
			}
			if(!CriAudioManager.Singleton.isSoundPlaying(GetCurrentAmbientSound()))
			{
				s_menuAmbienceTokenID = CriAudioManager.Singleton.PlaySound(GetCurrentAmbientSound(), ref s_menuAmbienceToken, s_menuAmbienceTokenID, 0, 0.5f, false);
			}
		}
	}

	/// <summary>
	/// Clamps the request to the hover list size. With two entries, kSMS (1) stays 1 and any larger
	/// cast value becomes 1. Nothing changes until SetupMenuSounds has given the hover list more
	/// than one entry.
	/// </summary>
	public static void SetCurrentMenuSounds(T_408CFC35.eMenuSounds sounds)
	{
		if(s_menuHoverOptionList != null && s_menuHoverOptionList.Count > 1)
		{
			s_currentMenuSounds = (T_408CFC35.eMenuSounds)Mathf.Clamp((int)sounds, 0, s_menuHoverOptionList.Count - 1);
		}
	}

	/// <summary>
	/// Picks ambience by the menu's episode: the episode number minus one, or the episode number
	/// itself on that episode's finished-episode menu, clamped to the list. With three entries,
	/// episode 2 gives index 1, its finished menu gives 2, and episode 5 clamps to 2. Without an
	/// instance, data manager or ancestor episode, entry 0 is used.
	/// </summary>
	public static CriAudioManager.CriPlayParams GetCurrentAmbientSound()
	{
		CriAudioManager.CriPlayParams result = s_menuAmbienceList[0];
		if(T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
		{
			T_224FE4D7 menu=T_A6E913D1.Instance.m_gameDataManager.GetMenu();
			T_3502BF5D episode=menu.GetAncestorOfType<T_3502BF5D>();

			if(episode != null)
			{
				int episodeNumber = episode.episodeNumber;

				if(menu == episode.finishedEpisodeMenu)
				{
					result = s_menuAmbienceList[Mathf.Clamp(episodeNumber, 0, s_menuAmbienceList.Count - 1)];
				}
				else
				{
					result = s_menuAmbienceList[Mathf.Clamp(episodeNumber - 1, 0, s_menuAmbienceList.Count - 1)];
				}
			}
		}
		return result;

	}

	/// <summary>
	/// Applies GetCurrentAmbientSound's index rule to the music list.
	/// </summary>
	public static CriAudioManager.CriPlayParams GetCurrentMenuMusic()
	{
		CriAudioManager.CriPlayParams result = s_menuMusicList[0];
		if(T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
		{
			T_224FE4D7 menu=T_A6E913D1.Instance.m_gameDataManager.GetMenu();
			T_3502BF5D episode=menu.GetAncestorOfType<T_3502BF5D>();

			if(episode != null)
			{
				int episodeNumber = episode.episodeNumber;
				
				if(menu == episode.finishedEpisodeMenu)
				{
					result = s_menuMusicList[Mathf.Clamp(episodeNumber, 0, s_menuMusicList.Count - 1)];
				}
				else
				{
					result = s_menuMusicList[Mathf.Clamp(episodeNumber - 1, 0, s_menuMusicList.Count - 1)];
				}
			}
		}
		return result;
	}


	/// <summary>
	/// These three getters read the slot for s_currentMenuSounds; each list holds two entries, so 0
	/// and 1 are valid indices.
	/// </summary>
	public static CriAudioManager.CriPlayParams GetCurrentHoverSound()
	{
		return s_menuHoverOptionList[(int)s_currentMenuSounds];
	}

	public static CriAudioManager.CriPlayParams GetCurrentSelectSound()
	{
		return s_menuSelectOptionList[(int)s_currentMenuSounds];
	}

	public static CriAudioManager.CriPlayParams GetCurrentBackSound()
	{
		return s_menuBackOptionList[(int)s_currentMenuSounds];
	}

	/// <summary>
	/// Sets the static free-look flag that DeactivateFreeRoamMode reads to choose its teardown,
	/// opens the view cookie overlay, then opens FreeRoamWindow.
	/// </summary>
	public void ActivateFreeLookMode(T_A0855345 freeRoamMode)
	{
		T_F8FE3E1C.s_isFreeLook = true;

		EnableViewCookie();
		T_E7B3064D.Singleton.OpenWindow("FreeRoamWindow");
	}

	public void SetSubtitle(CriAudioManager.PlayToken token, uint voiceId)
	{
		// Returns without touching the subtitle window when the token is null, has no voice for
		// voiceId, or that voice has no audio clip.
		if(token == null || token.GetVoice(voiceId) == null)
		{
			return;
		}

		DialogNodes.MediaAssetNode clip=token.GetVoice(voiceId).audioClip;
		
		if(clip == null)
		{
			return;
		}

		T_2F0DA2D9 subtitleWindow = T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
		subtitleWindow.SetupSubtitle(token, voiceId);
	}

	public void SetDialogChoices(T_74A043F9 dialogNode)
	{
		// The dialog window is opened before it is fetched and given the choices.
		T_E7B3064D.Singleton.OpenWindow("DialogWindow");

		DialogWindow dialogWindow = T_E7B3064D.Singleton.GetWindow<DialogWindow>("DialogWindow");
		dialogWindow.SetupChoices(dialogNode);
	}

	public void ClearSubtitles()
	{
		T_2F0DA2D9 subtitleWindow = T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
		subtitleWindow.ClearSubtitles();
	}

	public void OpenBurnerSMS()
	{
		T_E7B3064D.Singleton.OpenWindow("BurnerSMSWindow");
		// The burner notification goes to FreeRoamWindow only if that window exists.
		ShowBurnerNotification();
	}

	public void OpenJournalToSMS()
	{
		T_7F8868E journal = T_E7B3064D.Singleton.GetWindow<T_7F8868E>("JournalWindow");
		// Acts only when the journal is not already open. In episode 1 the window opens first and
		// ActivateTab follows; in other episodes SetCurrentTab runs before opening. The SMS open
		// sound plays on both paths.
		if(!T_E7B3064D.Singleton.IsWindowOpen(journal))
		{
			journal.m_forceToSMS = true;
			if(T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber != 1)
			{
				journal.SetCurrentTab(eJournalTab.kSMS);
				T_E7B3064D.Singleton.OpenWindow("JournalWindow");
			}
			else
			{
				T_E7B3064D.Singleton.OpenWindow("JournalWindow");
				journal.ActivateTab(eJournalTab.kSMS);
			}

			CriAudioManager.Singleton.Play(T_7F8868E.s_smsOpenParams, 0, -1f, false);
		}
	}

	public void ShowSMSNotification(string contact, bool silent=false)
	{
		T_F8FE3E1C freeRoamWindow = T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
		T_7F8868E journal = T_E7B3064D.Singleton.GetWindow<T_7F8868E>("JournalWindow");
		// The contact is always handed to the journal. The returned text shows as a free-roam
		// notification unless silent is set or the text is null or empty.
		string result = journal.SetSMSContact(contact);

		if(!silent && !string.IsNullOrEmpty(result))
		{
			freeRoamWindow.ShowSMSNotification(result);
		}
	}

	public void ShowmGraffitiAlertNotification()
	{
		T_F8FE3E1C window=T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
		// The object's implicit bool test skips a missing FreeRoamWindow; the burner show and hide
		// wrappers below do the same.
		if(window)
		{
			window.ShowGraffitiAlertNotification();
		}
	}

	public void ShowBurnerNotification()
	{
		T_F8FE3E1C window=T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
		if(window)
		{
			window.ShowBurnerNotification();
		}
	}

	public void HideBurnerNotification()
	{
		T_F8FE3E1C window=T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
		if(window)
		{
			window.HideBurner(true);
		}
	}

	public void ShowInteractToLeave(bool show, string text = "", string secondaryText = "", string tertiaryText = "", ST_Hotspot target = null)
	{
		T_F8FE3E1C window=T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");

		// True passes the texts and optional hotspot target to FreeRoamWindow; false hides the
		// prompt and ignores the other arguments.
		if(show)
		{
			window.ShowInteractToLeave(text, secondaryText, tertiaryText, target);
		}
		else
		{
			window.HideInteractToLeave();
		}
	}

	public void ShowBTTutorialStep(JALVEVIA._19184704F.eBTTutorialStep step)
	{
		// Each tutorial wrapper fetches BTTutorialWindow and does nothing when it is absent.
		TutorialWindow window=T_E7B3064D.Singleton.GetWindow<TutorialWindow>("BTTutorialWindow");
		if(window != null)
		{
			window.ShowStep(step);
		}
	}

	public void ShowNextBTTutorialStep()
	{
		TutorialWindow window=T_E7B3064D.Singleton.GetWindow<TutorialWindow>("BTTutorialWindow");
		if(window != null)
		{
			window.ShowNextStep();
		}
	}

	public void EndBTTutorialStep()
	{
		TutorialWindow window=T_E7B3064D.Singleton.GetWindow<TutorialWindow>("BTTutorialWindow");
		if(window != null)
		{
			window.EndStep();
		}
	}

	public void ResetBTTutorial()
	{
		TutorialWindow window=T_E7B3064D.Singleton.GetWindow<TutorialWindow>("BTTutorialWindow");
		if(window != null)
		{
			window.Restart();
		}
	}

	public void MajorChoiceStarted()
	{
		// The major, minor and new-dialog forwards expect ConsequenceWindow to exist.
		T_B6500484 window=T_E7B3064D.Singleton.GetWindow<T_B6500484>("ConsequenceWindow");
		window.MajorChoiceStarted();
	}

	public void MajorChoiceMade()
	{
		T_B6500484 window=T_E7B3064D.Singleton.GetWindow<T_B6500484>("ConsequenceWindow");
		window.MajorChoiceMade();
	}

	public void MinorChoiceMade()
	{
		T_B6500484 window=T_E7B3064D.Singleton.GetWindow<T_B6500484>("ConsequenceWindow");
		window.MinorChoiceMade();
	}

	public void NewDialogAvailable(string dialogName)
	{
		T_B6500484 window=T_E7B3064D.Singleton.GetWindow<T_B6500484>("ConsequenceWindow");
		window.NewDialogAvailable(dialogName);
	}

	public void SaveStarted()
	{
		T_B6500484 consequenceWindow=T_E7B3064D.Singleton.GetWindow<T_B6500484>("ConsequenceWindow");
		// Checked for null, since Update calls SaveStarted on every frame while a save is being
		// processed.
		if(consequenceWindow != null)
		{
			consequenceWindow.SaveStarted();
		}
	}

	public void SaveFinished()
	{
		T_B6500484 consequenceWindow=T_E7B3064D.Singleton.GetWindow<T_B6500484>("ConsequenceWindow");
		if(consequenceWindow != null)
		{
			consequenceWindow.SaveFinished();
		}
	}

	public void DeactivateFreeRoamMode()
	{
		// The static free-look flag chooses the teardown: free look also clears the flag and the
		// view cookie, while normal free roam only closes FreeRoamWindow.
		if(T_F8FE3E1C.s_isFreeLook)
		{
			DeactivateFreeLookMode();
		}
		else
		{
			T_E7B3064D.Singleton.CloseWindow("FreeRoamWindow");
		}
	}

	public void DeactivateDialogMode()
	{
		// The dialog window stays open while a backtalk is in progress.
		if(!T_A6E913D1.Instance.m_backtalkManager.InBacktalk)
		{
			DialogWindow dialogWindow = T_E7B3064D.Singleton.GetWindow<DialogWindow>("DialogWindow");
			dialogWindow.CloseWindow();
		}
	}

	public void DeactivateCustomizationMode()
	{
	}

	public void DeactivateSceneMode()
	{
	}

	public void DeactivatePosterMode()
	{
		T_E7B3064D.Singleton.CloseWindow("PosterWindow");
	}

	public void DeactivateMainMenu()
	{
		T_E7B3064D.Singleton.CloseWindow("MainMenuWindow");
	}

	public void DeactivateFreeLookMode()
	{
		T_F8FE3E1C.s_isFreeLook = false;
		DisableViewCookie();
		T_E7B3064D.Singleton.CloseWindow("FreeRoamWindow");
	}

	public void ResetUI()
	{
		T_E7B3064D.Singleton.ResetAllWindows();
		T_E7B3064D.Singleton.DEBUG_DeleteWindowStack();
		// With kNone as the previous mode no teardown case runs, so only the current mode's setup
		// reopens its windows after the reset and stack deletion.
		ModeChanged(T_A6E913D1.Instance.m_gameModeManager.CurrentMode, eGameMode.kNone);
		T_2F0DA2D9 subtitleWindow=T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
		subtitleWindow.ResetWindow();

		// Subtitles are reset and inventory textures refreshed after windows are rebuilt.
		InventorySlotWindow inventoryWindow = T_E7B3064D.Singleton.GetWindow<InventorySlotWindow>("InventoryWindow");
		inventoryWindow.UpdateTextures();
	}

	public void OnSceneUnloaded()
	{
		T_E7B3064D.Singleton.ResetAllWindows();
	}

	public static void SetAnimatedSprite(UISprite sprite, UISpriteAnimation animation, eGameInput input, bool adjustSize)
	{
		// The still sprite is set first, then the animation prefix for the same input.
		SetSprite(sprite, input, adjustSize);
		SetSpriteAnimation(animation, input);
	}

	public static void SetSprite(UISprite sprite, eGameInput input, bool adjustSize)
	{
		T_531F2DD3.SetSprite(sprite, GetSpriteName(input), adjustSize);
	}

	public static void SetSpriteAnimation(UISpriteAnimation animation, eGameInput input)
	{
		// The prefix is written even when empty, and the animation is disabled in that case; this
		// method never sets enabled back to true.
		animation.namePrefix=GetSpritePrefix(input);
		if(string.IsNullOrEmpty(animation.namePrefix))
		{
			animation.enabled=false;
		}
	}

	/// <summary>
	/// TryGetValue leaves binding null when no binding exists, which gives an empty result. With
	/// the mouse scheme, keyboard keys are tried before mouse buttons; with the controller scheme,
	/// joystick buttons are tried for the current control type. The first non-empty prefix wins,
	/// and any other scheme returns empty.
	/// </summary>
	public static string GetSpritePrefix(eGameInput input)
	{
		T_9005A419 binding;
		T_A6E913D1.Instance.m_inputManager.m_keyBindings.TryGetValue((int)input, out binding);
		if(binding != null)
		{
			switch(CurrentScheme)
			{
			case UICamera.ControlScheme.Mouse:
			{
				for(int i=0; i<binding.m_key.Count; i++)
				{
					string key = GetAnimationPrefix(binding.m_key[i]);
					if(!string.IsNullOrEmpty(key))
					{
						return key;
					}
				}

				for(int i=0; i<binding.m_mouse.Count; i++)
				{
					string key = GetAnimationPrefix(binding.m_mouse[i]);

					if(!string.IsNullOrEmpty(key))
					{
						return key;
					}
				}
			}break;
			case UICamera.ControlScheme.Controller:
			{
				eControlType controlType=T_A6E913D1.Instance.m_inputManager.GetControlType();
				for(int i=0; i<binding.m_joystick.Count; i++)
				{
					string key = GetAnimationPrefix(binding.m_joystick[i], controlType);
					if(!string.IsNullOrEmpty(key))
					{
						return key;
					}
				}
			}break;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Uses GetSpritePrefix's binding search but returns still sprite names. A key with no mapped
	/// sprite yields empty and the next binding is tried.
	/// </summary>
	public static string GetSpriteName(eGameInput input)
	{
		T_9005A419 binding;
		T_A6E913D1.Instance.m_inputManager.m_keyBindings.TryGetValue((int)input, out binding);
		if(binding != null)
		{
			switch(CurrentScheme)
			{
			case UICamera.ControlScheme.Mouse:
			{
				for(int i=0; i<binding.m_key.Count; i++)
				{
					string key = GetSpriteName(binding.m_key[i]);
					if(!string.IsNullOrEmpty(key))
					{
						return key;
					}
				}

				for(int i=0; i<binding.m_mouse.Count; i++)
				{
					string key = GetButtonSpriteName(binding.m_mouse[i]);

					if(!string.IsNullOrEmpty(key))
					{
						return key;
					}
				}
			}break;
			case UICamera.ControlScheme.Controller:
			{
				eControlType controlType=T_A6E913D1.Instance.m_inputManager.GetControlType();
				for(int i=0; i<binding.m_joystick.Count; i++)
				{
					string key = GetButtonSpriteName(binding.m_joystick[i], controlType);
					if(!string.IsNullOrEmpty(key))
					{
						return key;
					}
				}
			}break;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Only the binding's first keyboard key is checked: A, D, S, W and Mouse0 animate. For
	/// example, keys W then UpArrow give true, while UpArrow then W give false. No input manager,
	/// no binding or no keys also give false.
	/// </summary>
	public static bool CanAnimate(eGameInput input)
	{
		if(T_A6E913D1.Instance.m_inputManager != null)
		{
			T_9005A419 keyBinding = T_A6E913D1.Instance.m_inputManager.GetKeyBinding(input);
			if(keyBinding == null)
			{
				return false;
			}

			if(keyBinding.m_key == null || keyBinding.m_key.Count == 0)
			{
				return false;
			}

			switch(keyBinding.m_key[0])
			{
			case KeyCode.A:
			case KeyCode.D:
			case KeyCode.S:
			case KeyCode.W:
			case KeyCode.Mouse0:
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Alpha and Keypad variants of a digit share a sprite. Only A, D, S and W use the BTN_Icon_
	/// prefix with an 01 suffix, and GetAnimationPrefix returns that prefix without the 01 for
	/// those four keys. Unlisted keys give empty.
	/// </summary>
	public static string GetSpriteName(KeyCode key)
	{
		string prefix = "BTN_Icon_";

		switch(key)
		{
		case KeyCode.Mouse0:
			return "Mouse_Left_Click_04";
		case KeyCode.Mouse1:
			return "Mouse_Right_Click_01";
		case KeyCode.Mouse2:
			return "Button_Scroll_Wheel";
		case KeyCode.Mouse3:
			return "Mouse_Button_3";
		case KeyCode.Mouse4:
			return "Mouse_Button_4";
		case KeyCode.Mouse5:
			return "Mouse_Button_5";
		case KeyCode.Alpha0:
		case KeyCode.Keypad0:
			return "Button_0";
		case KeyCode.Alpha1:
		case KeyCode.Keypad1:
			return "Button_1";
		case KeyCode.Alpha2:
		case KeyCode.Keypad2:
			return "Button_2";
		case KeyCode.Alpha3:
		case KeyCode.Keypad3:
			return "Button_3";
		case KeyCode.Alpha4:
		case KeyCode.Keypad4:
			return "Button_4";
		case KeyCode.Alpha5:
		case KeyCode.Keypad5:
			return "Button_5";
		case KeyCode.Alpha6:
		case KeyCode.Keypad6:
			return "Button_6";
		case KeyCode.Alpha7:
		case KeyCode.Keypad7:
			return "Button_7";
		case KeyCode.Alpha8:
		case KeyCode.Keypad8:
			return "Button_8";
		case KeyCode.Alpha9:
		case KeyCode.Keypad9:
			return "Button_9";
		case KeyCode.A:
			return prefix + "A_01";
		case KeyCode.LeftAlt:
			return "Button_Alt_Left";
		case KeyCode.RightAlt:
			return "Button_Alt_Right";
		case KeyCode.B:
			return "Button_B";
		case KeyCode.BackQuote:
			return "Button_Back_Quote";
		case KeyCode.Backslash:
			return "Button_Slash";
		case KeyCode.C:
			return "Button_C";
		case KeyCode.Comma:
			return "Button_Comma";
		case KeyCode.LeftControl:
			return "Button_Ctrl_Left";
		case KeyCode.RightControl:
			return "Button_Ctrl_Right";
		case KeyCode.D:
			return prefix + "D_01";
		case KeyCode.Delete:
			return "Button_Delete";
		case KeyCode.E:
			return "Button_E";
		case KeyCode.End:
			return "Button_End";
		case KeyCode.Equals:
			return "Button_Equals";
		case KeyCode.F:
			return "Button_F";
		case KeyCode.G:
			return "Button_G";
		case KeyCode.H:
			return "Button_H";
		case KeyCode.Home:
			return "Button_Home";
		case KeyCode.I:
			return "Button_I";
		case KeyCode.Insert:
			return "Button_Insert";
		case KeyCode.J:
			return "Button_J";
		case KeyCode.K:
			return "Button_K";
		case KeyCode.L:
			return "Button_L";
		case KeyCode.M:
			return "Button_M";
		case KeyCode.KeypadMinus:
		case KeyCode.Minus:
			return "Button_Minus";
		case KeyCode.N:
			return "Button_N";
		case KeyCode.O:
			return "Button_O";
		case KeyCode.P:
			return "Button_P";
		case KeyCode.PageUp:
			return "Button_PgUp";
		case KeyCode.PageDown:
			return "Button_PgDn";
		case KeyCode.KeypadPeriod:
		case KeyCode.Period:
			return "Button_Period";
		case KeyCode.Q:
			return "Button_Q";
		case KeyCode.Quote:
			return "Button_Quote";
		case KeyCode.R:
			return "Button_R";
		case KeyCode.RightBracket:
			return "Button_Right_Bracket";
		case KeyCode.S:
			return prefix + "S_01";
		case KeyCode.Semicolon:
			return "Button_Semicolon";
		case KeyCode.LeftShift:
			return "Button_Shift_Left";
		case KeyCode.RightShift:
			return "Button_Shift_Right";
		case KeyCode.KeypadDivide:
		case KeyCode.Slash:
			return "Button_Back_Slash";
		case KeyCode.Space:
			return "Button_Spacebar";
		case KeyCode.T:
			return "Button_T";
		case KeyCode.Tab:
			return "Button_Tab";
		case KeyCode.U:
			return "Button_U";
		case KeyCode.V:
			return "Button_V";
		case KeyCode.W:
			return prefix + "W_01";
		case KeyCode.X:
			return "Button_X";
		case KeyCode.Y:
			return "Button_Y";
		case KeyCode.Z:
			return "Button_Z";
		case KeyCode.LeftBracket:
			return "Button_Left_Bracket";
		case KeyCode.KeypadEnter:
		case KeyCode.Return:
			return "Button_Enter";
		case KeyCode.UpArrow:
			return "Button_Arrow_Up";
		case KeyCode.DownArrow:
			return "Button_Arrow_Down";
		case KeyCode.LeftArrow:
			return "Button_Arrow_Left";
		case KeyCode.RightArrow:
			return "Button_Arrow_Right";
		default:
			break;
		}
		return string.Empty;
	}

	private static string GetButtonSpriteName(eMouseInput mouseInput)
	{
		return string.Empty;
	}

	/// <summary>
	/// The first switch picks a prefix per control type, the second the button. Examples: kPS4 with
	/// kR1 gives "Bouton_ps4_R1_1"; kXbox360 with kL1 gives "Bouton_xbox_LB"; kXboxOne returns
	/// fixed Bouton_One names for start, select, bumpers and triggers. Control types without a case
	/// give empty.
	/// </summary>
	private static string GetButtonSpriteName(eJoystickKey button, eControlType controlType)
	{
		string prefix = string.Empty;
		
		switch(controlType)
		{
		case eControlType.kPS3:
			prefix = "Bouton_ps3";
			break;
		case eControlType.kPS4:
			prefix = "Bouton_ps4";
			break;
		case eControlType.kXboxOne:
		case eControlType.kXbox360:
			prefix = "Bouton_xbox";
			break;
		default:
			break;
		}

		switch(controlType)
		{
		case eControlType.kPS4:
		case eControlType.kPS3:
		{
			switch(button)
			{
			case eJoystickKey.kStart:
				return "Icon_Options_Mouse";
			case eJoystickKey.kSelect:
				if(controlType == eControlType.kPS4)
				{
					return prefix + "_select";
				}
				else
				{
					return prefix + "_Select";
				}
			case eJoystickKey.kDPadUp:
				return prefix + "Dpad";
			case eJoystickKey.kDPadRight:
				return prefix + "Dpad";
			case eJoystickKey.kDPadLeft:
				return prefix + "Dpad";
			case eJoystickKey.kDPadDown:
				return prefix + "Dpad";
			case eJoystickKey.kR1:
				return prefix + "_R1_1";
			case eJoystickKey.kR2:
				return prefix + "_R2_1";
			case eJoystickKey.kL1:
				return prefix + "_L1_1";
			case eJoystickKey.kL2:
				return prefix + "_L2_1";
			// Face buttons return the same sprite names for both kPS3 and kPS4.
			case eJoystickKey.kAction1:
				return "PS3_square1";
			case eJoystickKey.kAction2:
				return "PS3_Triangle1";
			case eJoystickKey.kAction3:
				return "PS3_circle1";
			case eJoystickKey.kAction4:
				return "PS3_cross1";
			case eJoystickKey.kPlatform:
				return prefix + "PS_Button";
			case eJoystickKey.kL3:
			case eJoystickKey.kLeftStickX:
			case eJoystickKey.kLeftStickY:
				return prefix + "_L_1";
			case eJoystickKey.kR3:
			case eJoystickKey.kRightStickX:
			case eJoystickKey.kRightStickY:
				return prefix + "_R_1";
			default:
				break;
			}
		}break;
		case eControlType.kXboxOne:
		case eControlType.kXbox360:
		{
			switch(button)
			{
			case eJoystickKey.kStart:
			{
				if(controlType == eControlType.kXboxOne)
				{
					return "Bouton_One_Start1"; 
				}
				else
				{
					return prefix + "_Start";
				}
			}
			case eJoystickKey.kSelect:
			{
				if(controlType == eControlType.kXboxOne)
				{
					return "Bouton_One_Select1"; 
				}
				else
				{
					return prefix + "_Select";
				}
			}
			case eJoystickKey.kDPadUp:
			{
				return prefix + "Dpad";
			}
			case eJoystickKey.kDPadRight:
			{
				return prefix + "Dpad";
			}
			case eJoystickKey.kDPadLeft:
			{
				return prefix + "Dpad";
			}
			case eJoystickKey.kDPadDown:
			{
				return prefix + "Dpad";
			}
			case eJoystickKey.kR1:
			{
				if(controlType == eControlType.kXboxOne)
				{
					return "Bouton_One_RB"; 
				}
				else
				{
					return prefix + "_RB";
				}
			}
			case eJoystickKey.kR2:
			{
				if(controlType == eControlType.kXboxOne)
				{
					return "Bouton_One_RT"; 
				}
				else
				{
					return prefix + "_RT";
				}
			}
			case eJoystickKey.kR3:
			{
				return prefix + "_R";
			}
			case eJoystickKey.kL1:
			{
				if(controlType == eControlType.kXboxOne)
				{
					return "Bouton_One_LB"; 
				}
				else
				{
					return prefix + "_LB";
				}
			}
			case eJoystickKey.kL2:
			{
				if(controlType == eControlType.kXboxOne)
				{
					return "Bouton_One_LT"; 
				}
				else
				{
					return prefix + "_LT";
				}
			}
			case eJoystickKey.kL3:
			{
				return prefix + "_L";
			}
			case eJoystickKey.kAction1:
			{
				return prefix + "X";
			}
			case eJoystickKey.kAction2:
			{
				return prefix + "Y";
			}
			case eJoystickKey.kAction3:
			{
				return prefix + "B";
			}
			case eJoystickKey.kAction4:
			{
				return prefix + "A";
			}
			case eJoystickKey.kPlatform:
			{
				return prefix + "XBox";
			}
			case eJoystickKey.kLeftStickX:
			{
				return prefix + "_L";
			}
			case eJoystickKey.kLeftStickY:
			{
				return prefix + "_L";
			}
			case eJoystickKey.kRightStickX:
			{
				return prefix + "_R";
			}
			case eJoystickKey.kRightStickY:
			{
				return prefix + "_R";
			}
			}
		}break;
		}
		return string.Empty;
	}

	/// <summary>
	/// A, D, S and W get animation prefixes, and every other key returns its still sprite name, so
	/// a non-empty result is not always an animation prefix.
	/// </summary>
	private static string GetAnimationPrefix(KeyCode key)
	{
		string prefix = "BTN_Icon_";

		switch(key)
		{
		case KeyCode.A:
			return prefix + "A_";
		case KeyCode.D:
			return prefix + "D_";
		case KeyCode.S:
			return prefix + "S_";
		case KeyCode.W:
			return prefix + "W_";
		default:
		{
			return GetSpriteName(key);
		}
		}
	}

	private static string GetAnimationPrefix(eMouseInput mouseInput)
	{
		return GetButtonSpriteName(mouseInput);
	}

	/// <summary>
	/// Xbox One has its own prefix here, unlike in GetButtonSpriteName. PS shoulders, face buttons
	/// and sticks get names without the still sprites' suffix; for example, kPS3 with kL2 gives
	/// "Bouton_ps3_L2". On Xbox only start and select have their own entries. Every other case
	/// falls back to GetButtonSpriteName, which picks its own prefix from controlType.
	/// </summary>
	private static string GetAnimationPrefix(eJoystickKey button, eControlType controlType)
	{
		string prefix = string.Empty;
		
		switch(controlType)
		{
		case eControlType.kPS3:
			prefix = "Bouton_ps3";
			break;
		case eControlType.kPS4:
			prefix = "Bouton_ps4";
			break;
		case eControlType.kXbox360:
			prefix = "Bouton_xbox";
			break;
		case eControlType.kXboxOne:
			prefix = "Bouton_One";
			break;
		default:
			break;
		}

		switch (controlType)
		{
		case eControlType.kPS3:
		case eControlType.kPS4:
		{
			switch(button)
			{
			case eJoystickKey.kR1:
				return prefix + "_R1";
			case eJoystickKey.kR2:
				return prefix + "_R2";
			case eJoystickKey.kL1:
				return prefix + "_L1";
			case eJoystickKey.kL2:
				return prefix + "_L2";
			case eJoystickKey.kAction1:
				return "PS3_square";
			case eJoystickKey.kAction2:
				return "PS3_Triangle";
			case eJoystickKey.kAction3:
				return "PS3_circle";
			case eJoystickKey.kAction4:
				return "PS3_cross";
			case eJoystickKey.kL3:
			case eJoystickKey.kLeftStickX:
			case eJoystickKey.kLeftStickY:
				return prefix + "_L";
			case eJoystickKey.kR3:
			case eJoystickKey.kRightStickX:
			case eJoystickKey.kRightStickY:
				return prefix + "_R";
			default:
				break;
			}
		}break;
		case eControlType.kXboxOne:
		case eControlType.kXbox360:
		{
			switch(button)
			{
			case eJoystickKey.kSelect:
				return prefix + "_Select";
			case eJoystickKey.kStart:
				return prefix + "_Start";
			default:
				break;
			}
		}break;
		}
		return GetButtonSpriteName(button, controlType);
	}

	/// <summary>
	/// Uses GetSpriteName's binding search order and returns bracketed inline tokens.
	/// </summary>
	public static string GetInlineString(eGameInput input)
	{
		T_9005A419 binding;
		T_A6E913D1.Instance.m_inputManager.m_keyBindings.TryGetValue((int)input, out binding);
		if(binding != null)
		{
			switch(CurrentScheme)
			{
			case UICamera.ControlScheme.Mouse:
			{
				for(int i=0; i<binding.m_key.Count; i++)
				{
					string key = GetInlineKey(binding.m_key[i]);
					if(!string.IsNullOrEmpty(key))
					{
						return key;
					}
				}

				// GetInlineKey for mouse input never returns empty, so the first mouse binding
				// reached always supplies the token.
				for(int i=0; i<binding.m_mouse.Count; i++)
				{
					string key = GetInlineKey(binding.m_mouse[i]);

					if(!string.IsNullOrEmpty(key))
					{
						return key;
					}
				}
			}break;
			case UICamera.ControlScheme.Controller:
			{
				eControlType controlType=T_A6E913D1.Instance.m_inputManager.GetControlType();
				for(int i=0; i<binding.m_joystick.Count; i++)
				{
					string key = GetInlineKey(binding.m_joystick[i], controlType);
					if(!string.IsNullOrEmpty(key))
					{
						return key;
					}
				}
			}break;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Alpha and Keypad variants of digits share a token, as do both minus, period, divide and
	/// enter keys; unmapped keys give empty.
	/// </summary>
	private static string GetInlineKey(KeyCode key)
	{
		switch(key)
		{
		case KeyCode.Mouse0:
			return "[MOUSEL]";
		case KeyCode.Mouse1:
			return "[MOUSER]";
		case KeyCode.Mouse2:
			return "[SCROLL]";
		case KeyCode.Mouse3:
			return "[MOUSE3]";
		case KeyCode.Mouse4:
			return "[MOUSE4]";
		case KeyCode.Mouse5:
			return "[MOUSE5]";
		case KeyCode.Alpha0:
		case KeyCode.Keypad0:
			return "[0]";
		case KeyCode.Alpha1:
		case KeyCode.Keypad1:
			return "[1]";
		case KeyCode.Alpha2:
		case KeyCode.Keypad2:
			return "[2]";
		case KeyCode.Alpha3:
		case KeyCode.Keypad3:
			return "[3]";
		case KeyCode.Alpha4:
		case KeyCode.Keypad4:
			return "[4]";
		case KeyCode.Alpha5:
		case KeyCode.Keypad5:
			return "[5]";
		case KeyCode.Alpha6:
		case KeyCode.Keypad6:
			return "[6]";
		case KeyCode.Alpha7:
		case KeyCode.Keypad7:
			return "[7]";
		case KeyCode.Alpha8:
		case KeyCode.Keypad8:
			return "[8]";
		case KeyCode.Alpha9:
		case KeyCode.Keypad9:
			return "[9]";
		case KeyCode.A:
			return "[A]";
		case KeyCode.LeftAlt:
			return "[LALT]";
		case KeyCode.RightAlt:
			return "[RALT]";
		case KeyCode.B:
			return "[B]";
		case KeyCode.BackQuote:
			return "[`]";
		case KeyCode.Backslash:
			return "[B/]";
		case KeyCode.C:
			return "[C]";
		case KeyCode.Comma:
			return "[,]";
		case KeyCode.LeftControl:
			return "[LCTRL]";
		case KeyCode.RightControl:
			return "[RCTRL]";
		case KeyCode.D:
			return "[D]";
		case KeyCode.Delete:
			return "[DEL]";
		case KeyCode.E:
			return "[E]";
		case KeyCode.End:
			return "[END]";
		case KeyCode.Equals:
			return "[=]";
		case KeyCode.F:
			return "[F]";
		case KeyCode.G:
			return "[G]";
		case KeyCode.H:
			return "[H]";
		case KeyCode.Home:
			return "[HOME]";
		case KeyCode.I:
			return "[I]";
		case KeyCode.Insert:
			return "[INS]";
		case KeyCode.J:
			return "[J]";
		case KeyCode.K:
			return "[K]";
		case KeyCode.L:
			return "[L]";
		case KeyCode.M:
			return "[M]";
		case KeyCode.KeypadMinus:
		case KeyCode.Minus:
			return "[MINUS]";
		case KeyCode.N:
			return "[N]";
		case KeyCode.O:
			return "[O]";
		case KeyCode.P:
			return "[P]";
		case KeyCode.PageUp:
			return "[PGUP]";
		case KeyCode.PageDown:
			return "[PGDN]";
		case KeyCode.KeypadPeriod:
		case KeyCode.Period:
			return "[.]";
		case KeyCode.Q:
			return "[Q]";
		case KeyCode.Quote:
			return "[QUOTE]";
		case KeyCode.R:
			return "[R]";
		case KeyCode.RightBracket:
			return "[RBRKT]";
		case KeyCode.S:
			return "[S]";
		case KeyCode.Semicolon:
			return "[;]";
		case KeyCode.LeftShift:
			return "[LSHIFT]";
		case KeyCode.RightShift:
			return "[RSHIFT]";
		case KeyCode.KeypadDivide:
		case KeyCode.Slash:
			return "[/]";
		case KeyCode.Space:
			return "[SPACE]";
		case KeyCode.T:
			return "[T]";
		case KeyCode.Tab:
			return "[TAB]";
		case KeyCode.U:
			return "[U]";
		case KeyCode.V:
			return "[V]";
		case KeyCode.W:
			return "[W]";
		case KeyCode.X:
			return "[X]";
		case KeyCode.Y:
			return "[Y]";
		case KeyCode.Z:
			return "[Z]";
		case KeyCode.LeftBracket:
			return "[LBRKT]";
		case KeyCode.KeypadEnter:
		case KeyCode.Return:
			return "[ENTER]";
		case KeyCode.UpArrow:
			return "[BAU]";
		case KeyCode.DownArrow:
			return "[BAD]";
		case KeyCode.LeftArrow:
			return "[BAL]";
		case KeyCode.RightArrow:
			return "[BAR]";
		default:
			break;
		}

		return string.Empty;
	}

	private static string GetInlineKey(eMouseInput mouseInput)
	{
		// Left, right and middle buttons map to their tokens, and any other value maps to
		// "[MOUSE]".
		switch(mouseInput)
		{
		case eMouseInput.kLeftButton:
			return "[MOUSEL]";
		case eMouseInput.kRightButton:
			return "[MOUSER]";
		case eMouseInput.kMiddleButton:
			return "[SCROLL]";
		default:
			return "[MOUSE]";
		}
	}

	/// <summary>
	/// Joins "[P" or "[X" with a button code. For example, kPS3 with kR1 gives "[PR1]" and kXboxOne
	/// with kAction4 gives "[XAD]"; each stick axis shares its L3 or R3 token.
	/// </summary>
	private static string GetInlineKey(eJoystickKey button, eControlType controlType)
	{
		string prefix = string.Empty;
		
		switch(controlType)
		{
		case eControlType.kPS4:
		case eControlType.kPS3:
			prefix = "[P";
			break;
		case eControlType.kXboxOne:
		case eControlType.kXbox360:
			prefix = "[X";
			break;
		default:
			break;
		}

		switch(button)
		{
		case eJoystickKey.kStart:
			return prefix + "ST]";
		case eJoystickKey.kSelect:
			return prefix + "SEL]";
		case eJoystickKey.kDPadUp:
			return prefix + "DPU]";
		case eJoystickKey.kDPadRight:
			return prefix + "DPR]";
		case eJoystickKey.kDPadLeft:
			return prefix + "DPL]";
		case eJoystickKey.kDPadDown:
			return prefix + "DPD]";
		case eJoystickKey.kR1:
			return prefix + "R1]";
		case eJoystickKey.kR2:
			return prefix + "R2]";
		case eJoystickKey.kL1:
			return prefix + "L1]";
		case eJoystickKey.kL2:
			return prefix + "L2]";
		case eJoystickKey.kAction1:
			return prefix + "AL]";
		case eJoystickKey.kAction2:
			return prefix + "AU]";
		case eJoystickKey.kAction3:
			return prefix + "AR]";
		case eJoystickKey.kAction4:
			return prefix + "AD]";
		case eJoystickKey.kPlatform:
			return "PLAT]";
		case eJoystickKey.kL3:
		case eJoystickKey.kLeftStickX:
		case eJoystickKey.kLeftStickY:
			return prefix + "L]";
		case eJoystickKey.kR3:
		case eJoystickKey.kRightStickX:
		case eJoystickKey.kRightStickY:
			return prefix + "R]";
		default:
			break;
		}
		return string.Empty;
	}

	public static string GetContactSprite(string contact)
	{
		// The contact is upper-cased before SMS_CHARACTER_ is removed, so the prefix is stripped
		// in any input case, and the switch then compares in lower case. For example,
		// "sms_character_mom" becomes "MOM" and maps to a fixed sprite name; unlisted contacts go
		// through T_531F2DD3.ToTitleCase. A null contact throws at ToUpper.
		contact = contact.ToUpper().Replace("SMS_CHARACTER_", string.Empty);
		switch(contact.ToLowerInvariant())
		{
		case "mom":
			return "Joyce";
		case "damon":
			return "Unknown";
		case "fakejames":
			return "You";
		default:
			return T_531F2DD3.ToTitleCase(contact);
		}
	}

	public static string GetNetworkString()
	{
		// Returns the PC network name whatever the platform.
		return s_pcNetwork;
	}

	/// <summary>
	/// With a valid user, the label text becomes the user's abstracted name and the key is cleared;
	/// otherwise a fixed text and a localization key are set. MainMenuWindow is refreshed only if
	/// it exists; otherwise the static values wait for it.
	/// </summary>
	public void SetupPlayerProfileDisplay()
	{
		if(T_745393DF.HasValidUser())
		{
			MainMenuWindow.s_profileLabelText = T_745393DF.s_currentUser.m_abstractedUserName;
			MainMenuWindow.s_profileLabelKey = string.Empty;
		}
		else
		{
			MainMenuWindow.s_profileLabelText = "No Profile Signed In";
			MainMenuWindow.s_profileLabelKey = "GLOBAL_CODE_PROFILEMISSINGMSG";
		}
		MainMenuWindow window = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
		if(window != null)
		{
			window.UpdateProfileName();
		}
	}

	public void ResetWindowsForSceneCheckpoint()
	{
		// Scene and mid-level checkpoints share ResetWindowsForCheckpoint, which resets every
		// window.
		ResetWindowsForCheckpoint();
	}

	public void ResetWindowsForMidLevelCheckpoint()
	{
		ResetWindowsForCheckpoint();
	}

	private void ResetWindowsForCheckpoint()
	{
		T_E7B3064D.Singleton.ResetAllWindows();
	}

	public void ResetWindowsForUserDataChange()
	{
		EpisodeSelectWindow sceneSelection=T_E7B3064D.Singleton.GetWindow<EpisodeSelectWindow>("SceneSelectionWindow");
		if(sceneSelection != null)
		{
			// When SceneSelectionWindow exists, it is given null and then the current episode, in
			// that order.
			T_3502BF5D episode=T_A6E913D1.Instance.m_gameDataManager.currentEpisode;
			sceneSelection.SetEpisode(null);
			sceneSelection.SetEpisode(episode);
		}
	}

	/// <summary>
	/// Set by ControllerPause when it opened PauseWindow itself; cleared by ControllerUnpause.
	/// </summary>
	bool m_controllerOpenedPause=false;

	public bool ControllerOpenedPause
	{
		get{ return m_controllerOpenedPause; }
	}

	void CheckForControllerPause()
	{
		// Returns early while a controller pause is already shown or a modal is active.
		if(m_controllerOpenedPause || (T_7240AD8F.Singleton != null && T_7240AD8F.Singleton.IsModalActive()))
		{
			return;
		}
		bool pausePressed=false;
		if(pausePressed)
		{
			ControllerPause();
		}
	}

	/// <summary>
	/// True from ControllerPause until ControllerUnpause; WaitToPause keeps polling while it stays
	/// true.
	/// </summary>
	bool m_controllerDisconnected=false;

	/// <summary>
	/// Callback of the disconnect popup. It clears both flags, lets the current window react, and
	/// shows the main menu's continue title again. Pause options reappear only when neither
	/// HowToPlayWindow nor SettingsWindow is found and PauseWindow is. The splash is resumed.
	/// </summary>
	public void ControllerUnpause()
	{
		m_controllerDisconnected=false;
		m_controllerOpenedPause=false;
		T_E7B3064D.Singleton.CurrentWindow.HandleControllerUnpause();

		MainMenuWindow mainMenu=T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
		mainMenu.m_titleContinue.gameObject.SetActive(true);
		
		T_E7AEA2C5 pauseWindow=T_E7B3064D.Singleton.GetWindow<T_E7AEA2C5>("PauseWindow");
		T_CCEFA2EA settingsWindow=T_E7B3064D.Singleton.GetWindow<T_CCEFA2EA>("SettingsWindow");
		T_CF3FA5DC howToPlayWindow=T_E7B3064D.Singleton.GetWindow<T_CF3FA5DC>("HowToPlayWindow");
		if(howToPlayWindow || settingsWindow)
		{
		}
		else if(pauseWindow)
		{
			pauseWindow.m_options.Show();
		}
		T_EDB11480.PauseSplash(false);
	}

	/// <summary>
	/// The popup waits while LoadingWindow or SplashScreenWindow is open.
	/// </summary>
	bool CanShowControllerPopup()
	{
		if(T_E7B3064D.Singleton.IsWindowOpen("LoadingWindow"))
		{
			return false;
		}
		else if(T_E7B3064D.Singleton.IsWindowOpen("SplashScreenWindow"))
		{
			return false;
		}
		return true;
	}

	public bool ControllerDisconnected
	{
		get{ return m_controllerDisconnected; }
	}

	/// <summary>
	/// Handle of the pending WaitToPause coroutine, null when none is running, so ControllerPause
	/// starts at most one.
	/// </summary>
	Coroutine m_waitToPauseRoutine=null;

	IEnumerator WaitToPause()
	{
		// Checks again every second frame while disconnected and blocked. If ControllerUnpause
		// cleared the flag in the meantime, it exits without pausing.
		while(m_controllerDisconnected && !CanShowControllerPopup())
		{
			yield return null;
			yield return null;
		}
		if(m_controllerDisconnected)
		{
			ControllerPause();
		}
		m_waitToPauseRoutine = null;
	}

	public void ControllerPause()
	{
		// Marks the controller disconnected. If the popup cannot show yet, the work is deferred to
		// WaitToPause and the method returns.
		m_controllerDisconnected = true;
		if(!CanShowControllerPopup())
		{
			if(m_waitToPauseRoutine == null)
			{
				m_waitToPauseRoutine = T_A6E913D1.Instance.StartCoroutine(WaitToPause());
			}
			return;
		}
		// Outside debug mode and the main menu, with neither JournalWindow nor PauseWindow open,
		// this opens PauseWindow with its options hidden and records that it did so. In any other
		// state the flag is cleared and only the popup appears.
		if(!T_A6E913D1.Instance.m_gameModeManager.isDebug && T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kMainMenu
			&& !T_E7B3064D.Singleton.IsWindowOpen("JournalWindow") && !T_E7B3064D.Singleton.IsWindowOpen("PauseWindow"))
		{
			T_E7B3064D.Singleton.OpenWindow("PauseWindow");
			T_E7AEA2C5 pauseWindow=T_E7B3064D.Singleton.GetWindow<T_E7AEA2C5>("PauseWindow");
			pauseWindow.m_options.Hide();
			m_controllerOpenedPause = true;
		}
		else
		{
			m_controllerOpenedPause = false;
		}

		T_EDB11480.PauseSplash(true);
		// Localization keys or fixed English text are chosen by s_useLocalization; both forms
		// register ControllerUnpause on kMenuSelect.
		if(T_A7F32A9D.s_useLocalization)
		{
			T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_CONTROLLOST", "GLOBAL_CODE_CONTROLLOSTMSG", "GLOBAL_CODE_CONTINUE", ControllerUnpause, eGameInput.kMenuSelect);
		}
		else
		{
			T_7240AD8F.Singleton.EnablePopup("Controller Disconnected!", "The controller has been disconnected. Please reconnect it to continue.", "Continue", ControllerUnpause, eGameInput.kMenuSelect);
		}
		MainMenuWindow mainMenu=T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
		// The continue title stays hidden until ControllerUnpause shows it again.
		mainMenu.m_titleContinue.gameObject.SetActive(false);
	}

	public static int s_currentControlState = 1;

	public void OnScreenResize()
	{
		// Only with focus: the cursor lock is released first, so DetermineMouseState starts from
		// CursorLockMode.None.
		if(T_A6E913D1.Instance.HasFocus)
		{
			Cursor.lockState = CursorLockMode.None;
			T_A6E913D1.Instance.DetermineMouseState();
		}
	}

	/// <summary>
	/// Values double as indices into the hover, select and back lists.
	/// </summary>
	public enum eMenuSounds
	{
		kMenu = 0,
		kSMS = 1,
	}
}
