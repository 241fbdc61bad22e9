/*
 * Acts as the one hub object that builds and owns the game's managers, drives them from Unity's
 * frame callbacks, and coordinates pausing, checkpoint restarts and returns to the menus. Awake
 * registers the first instance as the static singleton, constructs the managers and subscribes to
 * the UI-scene-loaded event. Start then initializes them once preferences, the UI scene and the
 * follow camera become available. Update ticks timelines before the graph, then the UI, save,
 * rumble, DLC, network and jukebox managers. Pausing is a bit mask of causes shared by many
 * callers, and a restart runs a multi-frame coroutine that ends in ResetSceneForCheckpoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Steamworks;
using System.Linq;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using System.IO;

public class T_A6E913D1 : MonoBehaviour
{
    /// <summary>
    /// Awake switches on this value to decide whether a tool UI is created and whether the graph
    /// runs in continuous play mode; kPatchingSystem gets neither.
    /// </summary>
    public enum eBuildTarget
    {
        kToolViewer,
        kStandaloneGame,
        kPrototype,
        kPatchingSystem
    }

    /// <summary>
    /// Values combine with | so one build can carry several options at once; HasBuildOptions tests
    /// for any overlap with a requested set.
    /// </summary>
    [System.Flags]
    public enum eBuildOptions
    {
        kNone = 0x00,
        kVR = 0x01,
        kAR = 0x02,
        kDebug = 0x04,
        kBakeAnimations = 0x10
    };

    /// <summary>
    /// Selects which menu ReturnToSpecificMenu opens after it has torn down the current level or
    /// mode.
    /// </summary>
    public enum eReturnToMenuOptions
    {
        kNone,
        kEpisodeSelect,
        kSceneSelect,
        kZenJukebox,
        kIIS
    }

	/// <summary>
	/// Rebuilt on every read from the cached version text, so it reflects the current build target
	/// and debug state of Instance at the moment of the call.
	/// </summary>
	public static string GAME_VERSION
    {
        get
        {
            return BuildVersionString();
        }
	}

	private static string s_gameName = "Dawn";
	/// <summary>
	/// Empty until the first GetVersionString call fills it; GetVersionString treats empty as not
	/// loaded yet.
	/// </summary>
	private static string s_cachedVersionString = string.Empty;

	//The one GameMaster you're allowed to have 
	private static T_A6E913D1 s_instance = null;
	/// <summary>
	/// Set by the first instance's Awake and cleared in OnDestroy only when that same instance goes
	/// away, so it is null before Awake and after teardown.
	/// </summary>
	public static T_A6E913D1 Instance
	{
        get { return s_instance; }
	}

	/// <summary>
	/// Within this class it changes only through SetMainCharacter, which disables the previous
	/// character component and enables the new one.
	/// </summary>
	public T_C3DD66D9 m_mainCharacter { get; protected set; }

	public eBuildTarget m_buildTarget;
	public eBuildOptions m_buildOptions;

	/// <summary>
	/// Created in Awake rather than serialized, so these stay null until Awake has run on the
	/// registered instance.
	/// </summary>
	[System.NonSerialized] public GraphManager m_graphManager = null;
	[System.NonSerialized] public T_D9AB79CD m_toolUI;
	[System.NonSerialized] public T_408CFC35 m_dawnUI;

	[System.NonSerialized] public InputManager m_inputManager = null;
	[System.NonSerialized] public T_6B664603 m_gameModeManager = null;
	[System.NonSerialized] public Core.StoryData.GameStateManager m_gameStateManager = null;
	[System.NonSerialized] public BacktalkManager m_backtalkManager = null;
	[System.NonSerialized] public STTagManager m_tagManager = null;
	[System.NonSerialized] public T_91FF9D92 m_levelManager = null;
	[System.NonSerialized] public AmbientPlaybackManager m_ambientManager = null;
	[System.NonSerialized] public GameDataSaveManager m_saveManager = null;
	[System.NonSerialized] public T_4E03EF4E m_eventManager = null;
	[System.NonSerialized] public GameDataManager m_gameDataManager = null;
	[System.NonSerialized] public T_71CD6AAB m_rumbleManager = null;
	[System.NonSerialized] public T_4A7785DA m_dlcManager = null;
	[System.NonSerialized] public T_4CC5666A m_networkManager = null;
	[System.NonSerialized] public ZenJukebox m_zenJukebox;
	[System.NonSerialized] public T_F9C8C0EA m_watermark = null;
	[System.NonSerialized] public T_FE49EC5B m_achievementManager = null;
	[System.NonSerialized] public Welsalor m_analytics;

	public bool m_overrideFollowCam;
    /// <summary>
    /// Keeps the loaded follow camera while an override is active, so OnSceneUnloaded can re-enable
    /// it and make it m_followCamera again.
    /// </summary>
    private T_884A92DB m_originalFollowCamera;
	public T_884A92DB m_followCamera;
	public Guid m_sessionID;
	public Font m_fallbackFont;

	// Pausing
	[System.Flags]
	public enum ePauseCause
	{
		kNone				=	0x00,
		kPauseWindow		=	0x01,
		kTutorial			=	0x02,
		kPoster				=	0x04,
		kJournal			=	0x08,
		/// <summary>
		/// kVideo and kLoading still make Paused true, but PauseGame leaves Time.timeScale at 1
		/// while either bit is set.
		/// </summary>
		kVideo				=	0x10,
		kLoading			=	0x20
	}

	/// <summary>
	/// Each set bit is an independent reason to stay paused, and Paused holds while any bit
	/// remains. Example: kPoster|kJournal is 0x0C; clearing kPoster leaves 0x08, so the game stays
	/// paused.
	/// </summary>
	private ePauseCause m_pauseCause;

	// For Dawn UI
	[NonSerialized]
	public bool m_overrideBlackScreen = false;

	/// <summary>
	/// Set by UILoaded; Start reads it to decide whether save initialization can run at once or
	/// must wait for the UI scene event.
	/// </summary>
	public bool m_UILoaded;

	private bool m_hasFocus = true;

	/// <summary>
	/// Caches the scan done by IsUnityWalkTestWorld; OnSceneUnloaded clears it so the next scene is
	/// scanned again.
	/// </summary>
	private bool m_walkTestChecked = false;
	private bool m_isWalkTest = false;

	// For controller quering
	private float m_controllerQueryTimer = 1.0f;
	private const float k_controllerQueryInterval = 1.0f;

	//Restarting level
	public int m_forceWalkTestOverride = -1;
	/// <summary>
	/// True from Restart until CR_RestartWaiter has seen the character asset bundle, and cleared
	/// again at the end of ResetSceneForCheckpoint.
	/// </summary>
	public bool m_RestartingFromCheckpoint = false;
	/// <summary>
	/// True only for the duration of the EnterSceneInPoint call inside ResetSceneForCheckpoint.
	/// </summary>
	public bool m_restartingToSceneInPoint = false;
	/// <summary>
	/// Filled by CR_RestartWaiter; m_restartControllerActiveStates holds each controller's earlier
	/// activeInHierarchy at the same index so the coroutine can put it back.
	/// </summary>
	private List<T_5AFFB32B> m_restartControllers = new List<T_5AFFB32B>();
	private List<bool> m_restartControllerActiveStates = new List<bool>();
	public Coroutine m_RestartWaitCoroutine = null;
	/// <summary>
	/// Yield instructions are created once and reused for every wait, so the coroutines allocate no
	/// new wait objects per frame.
	/// </summary>
	private WaitForEndOfFrame m_waitForEndOfFrame = new WaitForEndOfFrame();
	/// <summary>
	/// Scratch list handed to the level manager in ResetSceneForCheckpoint and reused across
	/// restarts.
	/// </summary>
	private List<_15C6DD6D9.T_8BE82202> m_loadedSceneProjects = new List<_15C6DD6D9.T_8BE82202>();

	//Used for time played tracking
	private WaitForSeconds m_waitOneSecond = new WaitForSeconds(1f);

	private static System.Action lc;

    private void OnDestroy()
    {
        // Only the registered instance releases the singletons; a duplicate removed in Awake never
        // became s_instance, so its destruction leaves the shared state alone.
        if (s_instance == this)
        {
            s_instance = null;
            SingletonManager.ReleaseSingletons();
        }
    }

	public bool Paused
    {
        // Any nonzero cause counts, including kLoading and kVideo, which leave time running.
        get { return ((int)m_pauseCause > 0); }
    }

    public bool HasFocus
    {
        get { return m_hasFocus; }
    }

	public bool HasDebugPackage { get; set; }

    public void SetupDebugUI()
	{
	}

	void Awake()
	{
		Debug.logger.logEnabled = false;

		// A second instance logs an error, forces its own walk-test override to 1 and removes its
		// component at once, returning before any manager is built; the first instance keeps all
		// the shared state.
		if (s_instance == null)
		{
			s_instance = this;
		}
		else
		{
            _1A25B0A83.T_EF48DC26.ErrorMsg("Error in GameMaster.Awake - this project already has a GameMaster loaded. There can be only one!");
			m_forceWalkTestOverride = 1;
            // Don't destroy - that is too dangerous for objects that exist in the first scene
			DestroyImmediate(GetComponent<T_A6E913D1>());
			return;
		}
		// Called for its side effect: it reads and caches the version text before anything asks
		// for GAME_VERSION.
		BuildVersionString();
		m_graphManager = new GraphManager();
		m_inputManager = new InputManager();
		m_gameModeManager = new T_6B664603();
		m_gameStateManager = new Core.StoryData.GameStateManager();
		m_gameDataManager = new GameDataManager();
		m_backtalkManager = new BacktalkManager();
		m_tagManager = new STTagManager();
		// The tag manager is initialized right after construction, while the game state and game
		// data managers wait for Start.
		m_tagManager.Initialize();
		m_levelManager = new T_91FF9D92();
		m_ambientManager = new AmbientPlaybackManager();
		m_eventManager = new T_4E03EF4E();
		m_achievementManager = new T_FE49EC5B();
		m_zenJukebox = new ZenJukebox();
		m_saveManager = new GameDataSaveManager();
		m_analytics = new DawnWelsalor();
		// The fields are typed by their declared types; the concrete network, rumble and DLC
		// implementations are picked here.
		m_networkManager = new T_62E35304();
		m_rumbleManager = new T_65ACB6BA();
		m_dlcManager = new SteamUGCManager();
		

		SimpleBundleLoader.Create(gameObject);
		T_7240AD8F.Create();

        m_dawnUI = new T_408CFC35();
		// Tool, prototype and standalone builds get a tool UI, and only prototype and standalone
		// also set continuous play mode; other targets leave m_toolUI null, which Update and
		// UILoaded check for.
		switch (m_buildTarget)
		{
		case eBuildTarget.kToolViewer:
			m_toolUI = new T_D9AB79CD();
			break;
		case eBuildTarget.kPrototype:
			m_toolUI = new T_D9AB79CD();
			m_graphManager.m_continuousPlayMode = true;
			break;
		case eBuildTarget.kStandaloneGame:
			m_toolUI = new T_D9AB79CD();
			m_graphManager.m_continuousPlayMode = true;
			break;
		}

		SetupDebugUI();

		// UILoaded runs when the UI scene finishes loading and starts the UI objects created
		// above.
		T_E7B3064D.s_uiSceneLoaded += UILoaded;

		Application.runInBackground = true;

		if (m_dlcManager != null)
		{
			// The DLC manager receives the game data manager's install callback, so
			// m_gameDataManager must be constructed before this point.
			m_dlcManager.Init(m_gameDataManager.OnDLCInstalled);
		}
		if (m_networkManager != null)
		{
			m_networkManager.Init();
		}
        T_A7F32A9D.LoadCriticalLocalization();
	}

    void OnApplicationFocus(bool focus)
	{
        if (m_analytics != null)
		{
            m_analytics.ApplicationFocus(focus);
		}
		// Focus changes in either direction set PauseRumbles to false, while OnApplicationPause
		// sets it to true.
		if (m_rumbleManager != null)
		{
			m_rumbleManager.PauseRumbles = false;
		}
        // Regaining focus restores the saved master volume; losing it mutes the master volume
        // unless the jukebox is playing, so jukebox music keeps sounding in the background.
        if (focus)
		{
			if (CriAudioManager.Singleton)
			{
				CriAudioManager.Singleton.masterVolume = Opt_GraphicsPrefs.Audio.GetMasterVolume();
			}
		}
		else
		{
			//if player is alt tabbing, mute game
			if (CriAudioManager.Singleton)
			{
                if (!m_zenJukebox.isPlaying)
                {
                    CriAudioManager.Singleton.masterVolume = 0;
                }
			}
		}
        // m_hasFocus must be stored before DetermineMouseState, which reads it to free the cursor
        // when focus is lost.
        m_hasFocus = focus;
        DetermineMouseState();
	}

    // OnApplicationFocus doesn't happen on mobile (iOS/Android) devices, but OnApplicationPause does
    void OnApplicationPause(bool pause)
    {
        if (m_analytics != null)
        {
            m_analytics.ApplicationPause(pause);
        }
		if (m_rumbleManager != null)
		{
			m_rumbleManager.PauseRumbles = true;
		}
        // A pause is treated like losing focus, so the cursor is released the same way.
        m_hasFocus = !pause;
        DetermineMouseState();
    }

	void Start()
	{
		// If a global input manager wasn't added to a prefab from the inspector, create one here - want to make sure there is only one
		if (GetComponent<T_317B260D>() == null && T_317B260D.Singleton == null)
		{
			gameObject.AddComponent<T_317B260D>();
		}

		m_sessionID = new Guid();

		m_gameStateManager.Initialize();
		m_gameDataManager.Initialize();
		// Localization starts now if the prefs are ready; otherwise it is deferred to
		// OnPrefsInitialized when the prefs event fires.
		if (T_4374D5FF.s_prefsInitialized)
		{
			T_A7F32A9D.Initialize();
		}
		else
		{
			T_4374D5FF.onPrefsInitialized += OnPrefsInitialized;
		}

		// preload the follow cam for non-test scenes (used to be from the main menu loading)
		if (m_followCamera == null)
		{
			// The camera arrives asynchronously through OnFollowCameraLoaded; until then
			// m_followCamera stays null, which PauseAndBlur checks for.
			T_317B260D.Singleton.LoadAsset("FollowCamera", OnFollowCameraLoaded, false, true);
		}

		// Runs for the lifetime of this component, adding one second of play time per tick.
		StartCoroutine(CR_TrackTimePlayed());

		DetermineMouseState();

		T_4374D5FF.onPrefsInitialized += RST_MainMenuSavesMenu.SetupInitialSaveHeaders;

		m_analytics.InitAnalyticPlatforms();
		StartCoroutine(AnalyticsOnlineSuite.CR_WaitSessionStart()); //Must wait for 1 frame so init can set up properly

        // InitFirstTimeRun runs only when no prefs file exists yet; InitDefaults runs on every
        // start after it.
        if (!m_saveManager.StandaloneCheckPrefsFileExists())
        {
            _1A25B0A83.T_EF48DC26.Msg("First Time Init has been detected!");
            SettingsSystem.InitFirstTimeRun();
        }
        SettingsSystem.InitDefaults();

		// Non-tool builds set up user saves and achievements; the tool viewer instead sets
		// T_745393DF.m_userFuncBlocked.
		if (m_buildTarget != eBuildTarget.kToolViewer) {
            //Do PlayerPrefs save stuff
            T_745393DF.Initialize();

			if (!m_UILoaded)
			{
				// Removing before adding keeps at most one subscription of this handler; if the UI
				// is already loaded the handler is called directly instead.
				T_E7B3064D.s_uiSceneLoaded -= OnUISceneLoadedForSaves;
				T_E7B3064D.s_uiSceneLoaded += OnUISceneLoadedForSaves;
			}
			else
			{
				OnUISceneLoadedForSaves();
			}

            if (m_achievementManager != null)
			{
				m_achievementManager.InitAchievements();
			}
		}
		else {
			T_745393DF.m_userFuncBlocked = true;
		}

		// When an asset config exists, a failed Validate quits the application and returns before
		// any watermark is set; a null or empty watermark string adds no component.
		if (m_watermark == null && T_3DD59789.s_assetConfig != null)
		{
			if (!T_3DD59789.s_assetConfig.Validate())
			{
				Application.Quit();
				return;
			}

			string waterMark = T_3DD59789.s_assetConfig.GetWaterMark();
			if (!string.IsNullOrEmpty(waterMark))
			{
				m_watermark = gameObject.AddComponent<T_F9C8C0EA>();
				m_watermark.WatermarkString = waterMark;
			}
		}
	}

	private void OnUISceneLoadedForSaves()
	{
		// Unsubscribes itself first so it runs once; the save manager is initialized only when
		// T_745393DF.HasValidUser returns true.
		T_E7B3064D.s_uiSceneLoaded -= OnUISceneLoadedForSaves;
		if (T_745393DF.HasValidUser())
		{
			m_saveManager.Initialize();
		}
	}

    public void UILoaded()
	{
        // Set before the UIs start so that Start, if it runs later, calls OnUISceneLoadedForSaves
        // directly rather than subscribing.
        m_UILoaded = true;

        m_dawnUI.Start();
        if (m_toolUI != null)
            m_toolUI.Start();
    }

    public void OnSceneUnloaded()
    {
        // Forces IsUnityWalkTestWorld to rescan the next scene.
        m_walkTestChecked = false;

		//Performing a level reset on a scene that has an alternative camera, non conventional
		if(m_overrideFollowCam)
		{
			// Reverses OverrideFollowCam: the original camera is re-enabled, becomes
			// m_followCamera again, and the control settings are re-applied.
			m_originalFollowCamera.enabled = true;
			m_followCamera = m_originalFollowCamera;
			RefreshCameraSettings();
		}

		m_overrideFollowCam = false;
        m_graphManager.Clear();
        m_gameModeManager.SetExecuteModeHeader(true);
        CheckpointEventLogger.OnLevelUnload();
        // Passing null disables the departing character component and leaves no main character.
        SetMainCharacter(null);
        T_14474339.UpdateTimelines(TimelineGamePlayState.Stop);
        m_dawnUI.OnSceneUnloaded();
        m_ambientManager.PurgeAllAmbients();
        T_421B9CDF.ResetAffectedCameras();
        MainCameraReference.m_main = null;
		WH_LoopEnvironmentManager.Clear();
        _169E4A3E.T_4B84CB26.s_forceFullEvaluate = false;
		if (m_rumbleManager != null)
		{
			m_rumbleManager.ClearAllRumbles();
		}		
		// The black-screen override is dropped and the fade is set to 0 with black as its colour
		// before the next scene loads.
		Instance.m_overrideBlackScreen = false;
		m_dawnUI.UpdateFade(0.0f, Color.black);
    }

    void Update()
	{
		OLSManager.Update();

		// Handle controller connection / reconnection
		m_controllerQueryTimer -= UnityEngine.Time.deltaTime;
		// The timer drops by Time.deltaTime, which is scaled time, so controllers are polled about
		// once per second of game time and not at all while Time.timeScale is 0.
		if (m_controllerQueryTimer <= 0.0f)
		{
			ControllerManager.Singleton.UpdateControllers();
			m_controllerQueryTimer = 1.0f;
		}

		T_7BE56BD9.StartProfile("GameMaster.Update");

		// A full-evaluate request applies to the next frame's timeline pass only: setting
		// s_forceFullEvaluateNext in frame N makes s_forceFullEvaluate true at the start of N+1,
		// the timelines run, and the flag is cleared again before the graph updates.
		if (_169E4A3E.T_4B84CB26.s_forceFullEvaluateNext)
			_169E4A3E.T_4B84CB26.s_forceFullEvaluate = true;
		_169E4A3E.T_4B84CB26.s_forceFullEvaluateNext = false;

		// play back any timelines first to define the current state of the world for this frame
		T_7BE56BD9.StartProfile("TimelineManager");
		T_14474339.UpdateCurrentTimelinesForFrame();
		T_7BE56BD9.EndProfile("TimelineManager");

		_169E4A3E.T_4B84CB26.s_forceFullEvaluate = false;

        //do cutscene things
        T_7BE56BD9.StartProfile("GraphManager");
        // The graph updates after the timelines so it acts on this frame's timeline state.
        m_graphManager.Update();
		T_7BE56BD9.EndProfile("GraphManager");

		T_A7FCBE9D.Update();


        if (m_saveManager != null) { m_saveManager.Update(); }
		if (m_toolUI != null) { m_toolUI.Update(); }
        m_dawnUI.Update();
        m_backtalkManager.Update();

		// Fallback controller-vibration functionality
		if (m_rumbleManager != null)
		{
			m_rumbleManager.Update(Time.deltaTime);
		}
        if (m_dlcManager != null)
		{
			m_dlcManager.Update();
		}
		if (m_networkManager != null)
		{
			m_networkManager.Update();
		}
		if (m_zenJukebox != null) { m_zenJukebox.Update(); }
        //Perform callback functions once at the end of the frame:
        OLSManager.UpdateCallbacks();

        // This is an equality test, so the stats-reset shortcut (Left Alt with A) works only when
        // kDebug is the sole build option; with kDebug|kVR it is skipped, and HasDebugPackage is
        // not consulted.
        if(m_buildOptions == eBuildOptions.kDebug)
        {
            if(T_7642E9D5.s_instance != null && T_7642E9D5.s_instance.GetKey(KeyCode.LeftAlt) && T_7642E9D5.s_instance.GetKey(KeyCode.A))
            {
                SteamUserStats.ResetAllStats(true);
            }
        }

        T_7BE56BD9.EndProfile("GameMaster.Update");
    }

    public void LateUpdate()
    {
        // Runs the late timeline pass after every Update, pairing with the earlier pass there.
        T_14474339.UpdateLateCurrentTimelinesForFrame();
    }

    /// <summary>
    /// True when any requested flag is set: with m_buildOptions equal to kDebug, asking for
    /// kVR|kDebug returns true.
    /// </summary>
    public bool HasBuildOptions(eBuildOptions flags) { return (int)(m_buildOptions & flags) > 0; }
    /// <summary>
    /// Turns only the given flags on or off and leaves the rest; kDebug|kAR with on false clears
    /// both bits.
    /// </summary>
    public void SetBuildOptions(eBuildOptions flags, bool on)
    {
        if (on)
            m_buildOptions |= flags;
        else
            m_buildOptions &= ~flags;
    }

    public bool IsTool()
    {
        return m_buildTarget == eBuildTarget.kToolViewer;
    }

    public bool IsAllowDebugOptions()
    {
        // Debug features open when the build has kDebug or HasDebugPackage has been set.
        return HasBuildOptions(eBuildOptions.kDebug) || HasDebugPackage;
    }

    /// <summary>
    /// Checks if in unity walktest
    /// </summary>
    public bool IsUnityWalkTestWorld()
    {
		//check override
		if (m_forceWalkTestOverride >= 0)
		{
			// A non-negative override wins: 1 forces true, 0 or any other value forces false; the
			// default of -1 falls through to the scene scan.
			return m_forceWalkTestOverride == 1;
		}

        //Save some processing
        if (m_walkTestChecked)
            return m_isWalkTest;

        int numglobalObjCount = 0;

        //Check and see if there is a walk test
        bool activeSceneIsLoaded = false;

        // An unloaded active scene returns false without caching, so the scan is tried again on
        // the next call.
        if (!SceneManager.GetActiveScene().isLoaded)
            return false;

        activeSceneIsLoaded = true;

        GameObject[] objs = SceneManager.GetActiveScene().GetRootGameObjects();
        for (int i = 0; i < objs.Length; i++)
        {
            var temp = new System.Collections.Generic.List<T_A6E913D1>();
            objs[i].GetComponentsInChildren<T_A6E913D1>(temp);
            T_A6E913D1 m_component;
            m_component = objs[i].GetComponent<T_A6E913D1>();
            // GetComponentsInChildren normally already includes the root's own component, so the
            // Contains check keeps it from being added twice.
            if (m_component != null  && !temp.Contains(m_component))
            {
                temp.Add(m_component);
            }

            for (int j = 0; j < temp.Count; j++)
            {
                // The count runs across all roots; any instance whose parent object is named
                // WalkTest ends the scan with a cached true, and standalone builds also log an
                // error.
                numglobalObjCount += 1;

                if(temp[j].gameObject.transform.parent != null && temp[j].gameObject.transform.parent.gameObject.name.Equals("WalkTest"))
                {
                    m_isWalkTest = true;
                    m_walkTestChecked = true;
					if (m_buildTarget == eBuildTarget.kStandaloneGame)
					{
						_1A25B0A83.T_EF48DC26.ErrorMsg("A walk test was found in the scene!");
					}
                    return m_isWalkTest;
                }
            }

            // Once more than one instance has been counted, the result is cached as true. Example:
            // two roots each holding one instance, neither under WalkTest, reach a count of 2 on
            // the second root.
            if(numglobalObjCount > 1)
            {
                m_walkTestChecked = true;
				_1A25B0A83.T_EF48DC26.ErrorMsg("More than one game master was found in the scene!");
                return m_isWalkTest = true;
            }
        }

        if (activeSceneIsLoaded)
            m_walkTestChecked = true;

        // No WalkTest parent and at most one instance caches false until OnSceneUnloaded resets
        // the check.
        return m_isWalkTest = false;
    }

    public bool IsToolNavigationControls()
    {
        // True only in the tool viewer while the game mode is kCutscene.
        return IsTool() && m_gameModeManager.CurrentMode == eGameMode.kCutscene;
    }

    /// <summary>
    /// Saves the reference to the global camera
    /// </summary>
    private bool OnFollowCameraLoaded(AssetData loadedAsset, object userData)
    {
        // The same component is stored as both current and original camera so OverrideFollowCam
        // can later disable and restore it; the callback returns true in every case.
        if (loadedAsset != null && loadedAsset.InstantiatedGO != null)
        {
            m_followCamera = loadedAsset.InstantiatedGO.GetComponent<T_884A92DB>();
            m_originalFollowCamera = m_followCamera;
        }

        return true;
    }

    /// <summary>
    /// Used in cases like when visiting Hobby Gallery, this will create a temporary replacement
    /// follow camera that can be used instead. When the scene is unloaded, the original follow camera
    /// will be restored as the companion to the GameMaster object
    /// </summary>
    public void OverrideFollowCam(T_884A92DB camera)
    {
        // Requires OnFollowCameraLoaded to have stored the original camera first, since it is
        // disabled here without a check; the swap lasts until OnSceneUnloaded.
        m_overrideFollowCam = true;
        m_originalFollowCamera.enabled = false;
        m_followCamera = camera;
        RefreshCameraSettings();
    }   

    protected void RefreshCameraSettings()
    {
        // Each setter is given its own current value, so the saved invert and sensitivity settings
        // are re-applied unchanged after m_followCamera changes.
        Opt_GraphicsPrefs.Controls.SetInvertX(Opt_GraphicsPrefs.Controls.GetInvertX());
        Opt_GraphicsPrefs.Controls.SetInvertY(Opt_GraphicsPrefs.Controls.GetInvertY());
        Opt_GraphicsPrefs.Controls.SetLookSensitivity(Opt_GraphicsPrefs.Controls.GetLookSensitivity());
    }

	public void SetMainCharacter(T_C3DD66D9 character)
    {
		// Assigning the current character again does nothing; otherwise the old one is disabled
		// before the new one is enabled, and null only disables the old one.
		if (m_mainCharacter != character)
		{
			if (m_mainCharacter != null)
			{
				m_mainCharacter.enabled = false;
			}
			m_mainCharacter = character;
			if (m_mainCharacter != null)
			{
				m_mainCharacter.enabled = true;
			}
		}
	}

	public void DetermineMouseState()
    {
		// Without focus the cursor is freed and shown, whatever the UI state.
		if (!m_hasFocus)
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			return;
		}

		// With focus the cursor is hidden, then confined when T_E7B3064D reports IsUsingCursor and
		// locked otherwise.
		Cursor.visible = false;
		if (T_E7B3064D.Singleton != null && T_E7B3064D.Singleton.IsUsingCursor)
		{
			//Okay, so we have an interesting bug we need to deal with. When you switch from CursorLockMode.None (On Pause) to CursorLockMode.Confined,
			//the cursor will show in the upper left corner, and you can mess with the fullscreen stuff from there, but you won't be able to click it or see it.
			//If you then switch back to CursorLockMode.None, and then finally back to CursorLockMode.Confined, it will work properly. 
			//However, if you move the cursor during this time, this bug won't happen.
			//SO, we're going to insert this extra bit in to the code below to deal with the bug.
			Cursor.lockState = CursorLockMode.None;
			Cursor.lockState = CursorLockMode.Confined;
		}
		else
		{
			//Now, sometimes (Usually on Mac) this may sometimes act up when the screen starts locked.
			//To make it work, you have to first set it to CursorLockMode.None, then set it to CursorLockMode.Locked
			Cursor.lockState = CursorLockMode.None;
			Cursor.lockState = CursorLockMode.Locked;
		}
		
	}

	public void PauseGame(bool pause, ePauseCause cause, bool pauseSounds)
	{
		// pause true adds the cause bit; pause false with kNone clears every cause at once, and
		// with any other cause clears only that bit.
		if (pause)
		{
			m_pauseCause |= cause;
		}
		else if ((int)cause == (int)ePauseCause.kNone)
		{
			m_pauseCause = ePauseCause.kNone;
		}
		else
		{
			m_pauseCause &= ~cause;
		}

		// Sounds follow pauseSounds alone: false unpauses all sounds even when pause is true, as
		// PauseAndBlur does.
		if (pauseSounds)
		{
			if (CriAudioManager.Singleton != null)
			{
				CriAudioManager.Singleton.PauseAllSounds();
			}
		}
		else if (CriAudioManager.Singleton != null)
		{
			CriAudioManager.Singleton.UnpauseAllSounds();
		}

        // Timelines and the main character follow the combined Paused state, not this call's
        // argument.
        if(T_14474339.GetTimeline(null) != null)
            T_14474339.UpdateTimelines(Paused ? TimelineGamePlayState.Pause : TimelineGamePlayState.Play);

		if (m_mainCharacter != null)
		{
			m_mainCharacter.Pause(m_pauseCause != ePauseCause.kNone ? true : false);
		}

		// The loop environment and rumbles follow this call's pause argument rather than the
		// remaining cause bits.
		if (pause)
		{
			WH_LoopEnvironmentManager.PauseActiveEnvironment();
		}
		else
		{
			WH_LoopEnvironmentManager.ResumeActiveEnvironment();
		}
		if (m_rumbleManager != null)
		{
			m_rumbleManager.PauseRumbles = pause;
		}
		// Time stops only while some cause is set and neither kLoading nor kVideo is among them.
		// Example: kPoster|kVideo (0x14) keeps timeScale at 1; clearing kVideo leaves 0x04 and
		// sets it to 0.
		if (Paused && (m_pauseCause & ePauseCause.kLoading) == 0 && (m_pauseCause & ePauseCause.kVideo) == 0)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

    public void PauseAndBlur(bool pause, _169E4A3E._165972D5F.T_F21F6473 graphNode = null, bool changeMode = true)
    {
        // Defaults to the graph's current node, whose type decides the camera handling below.
        if (graphNode == null)
        {
            graphNode = m_graphManager.CurrentGraphNode;
        }
        if (pause)
        {
            Instance.PauseGame(true, ePauseCause.kPoster, false);
            // For a T_BBB6DDD9 node with changeMode set, the follow camera halts its transition
            // preemptively; other node types instead re-target the camera on the character's
            // extracted rig position.
            if (graphNode is _15C6DD6D9._14FDF87F1.T_BBB6DDD9 && m_followCamera != null && changeMode)
            {
                m_followCamera.m_haltTransitionPreemtively = true;
            }
            if (changeMode)
            {
                m_gameModeManager.SetMode(eGameMode.kPosterView);
            }
            if (!(graphNode is _15C6DD6D9._14FDF87F1.T_BBB6DDD9) && m_mainCharacter != null && m_followCamera != null)
            {
                m_mainCharacter.ExtractPositionFromRig();
                m_followCamera.SetTargetPlayer(Instance.m_mainCharacter);
            }
            
            UnityStandardAssets._1CC59503E.T_CA4E39BD blur = MainCameraUtility.main.GetComponent<UnityStandardAssets._1CC59503E.T_CA4E39BD>();
            if (blur != null)
            {
                blur.blurIterations = 2;
                blur.blurSize = 6.5f;
                blur.downsample = 2;
                blur.enabled = true;
            }
			// Depth of field on the main camera is switched off while the blurred view is up.
			T_421B9CDF.SetMainCameraDOFActive(false);
        }
        else
        {
            // Unpausing clears only the kPoster cause, so any other pause cause stays in effect.
            Instance.PauseGame(false, ePauseCause.kPoster, false);
            if (graphNode is _15C6DD6D9._14FDF87F1.T_BBB6DDD9 && Instance.m_followCamera != null && changeMode)
            {
                Instance.m_followCamera.m_haltTransitionPreemtively = true;
            }

            UnityStandardAssets._1CC59503E.T_CA4E39BD blur = MainCameraUtility.main.GetComponent<UnityStandardAssets._1CC59503E.T_CA4E39BD>();
            if (blur != null)
            {
                blur.enabled = false;
            }
        }
    }

    public void ResetUI()
    {
        //Handle Pausing
        m_backtalkManager.ResetBacktalk();
        // PauseGame with kNone clears every pause cause at once, not just one.
        if (Paused)
        {
			PauseGame(false, ePauseCause.kNone, false);
        }

        //Other
        m_dawnUI.ResetUI();

		//Restore VHS effect
        UnityStandardAssets._1CC59503E.T_9DE30DF7 VHSeffect;
        VHSeffect = MainCameraUtility.main.gameObject.GetComponent<UnityStandardAssets._1CC59503E.T_9DE30DF7>();
        if (VHSeffect != null)
        {
            VHSeffect.StopEffect();
        }

    }

    #region restart hell
    public void Restart()
    {
		// Time runs at normal speed during the restart whatever the earlier pause causes;
		// ResetSceneForCheckpoint later clears the causes themselves.
		Time.timeScale = 1;
		m_RestartingFromCheckpoint = true;
		PrototyperClient.s_instance.ShowLoading();
		if (m_mainCharacter != null)
        {
			m_mainCharacter.SetAttachObjActive(false);
		}

		Instance.m_gameStateManager.GetCurrentModel().ResetBoundaryAnalytics();

        // In collectable mode the checkpoint is looked up by the current scene name in upper case,
        // so a scene named Arcade looks for ARCADE; if none exists only a warning is logged and
        // the restart goes on.
        if (m_gameModeManager.collectableMode)
        {
            string title = m_gameDataManager.GetCurrentSceneName().ToUpperInvariant();
            if (Instance.m_gameStateManager.CurrentModelHasCheckpoint(title))
            {
                Instance.m_gameStateManager.LoadSceneCheckpoint(title);
            }
            else
            {
                _1A25B0A83.T_EF48DC26.WarningMsg("Reload Last Checkpoint: No saved checkpoint exists for this collectable mode scene, data cannot be properly restored.");
            }
        }
        else
        {
            // Outside collectable mode the most recent checkpoint is loaded.
            m_gameStateManager.LoadLastCheckpoint(false);
        }

        T_F8FE3E1C window = T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
        if (window != null)
            window.ClearGraffitiNotification();
        _15C6DD6D9.T_D5E5C3A6.HandleAmbientForLevelReload();
        // Every sound stops here; ResetSceneForCheckpoint starts them again once the scene is
        // reset.
        CriAudioManager.Singleton.StopAllSounds(true);
        // The outfit is swapped to the value stored in the reloaded model.
        m_gameDataManager.SwapOutfits(m_gameStateManager.GetCurrentModel().GetVal("chloe_outfit"), true);
        // A restart that is already waiting is cancelled. The else branch below is never reached,
        // because the field is cleared after StopCoroutine.
        if(m_RestartWaitCoroutine != null)
        {
            StopCoroutine(m_RestartWaitCoroutine);
            m_RestartWaitCoroutine = null;
            _1A25B0A83.T_EF48DC26.WarningMsg("GameMaster.Restart: The restart process was somehow restarted while waiting for another restart");
        }
        if(m_RestartWaitCoroutine == null)
            m_RestartWaitCoroutine = StartCoroutine(CR_RestartWaiter());
        else
        {
            ResetSceneForCheckpoint();
            PrototyperClient.s_instance.HideLoading();
        }
    }
    public IEnumerator CR_RestartWaiter()
    {
        //settle the story characters, etc.
        m_restartControllers.Clear();

        LevelBundleInfo level = m_gameDataManager.currentScene.loadLevel;
        // Force activate and deactivate of all of our objects, including character controllers, to try to fix visual bugs
        if (level.m_sceneProjects != null)
        {
            // Only the first scene project that has an object list and is enabled, or any such
            // project in collectable mode, is scanned, because the loop breaks after it.
            for (int sceneProjIx = 0; sceneProjIx < level.m_sceneProjects.Count; sceneProjIx++)
            {
                _15C6DD6D9.T_8BE82202 sceneProject = level.m_sceneProjects[sceneProjIx];
				if (sceneProject.m_sceneObjTempList != null)
                {
                    if (sceneProject.Enabled || m_gameModeManager.collectableMode)
                    {
                        for (int ix = 0; ix < sceneProject.m_sceneObjTempList.Count; ix++)
                        {
                            if(sceneProject.m_sceneObjTempList[ix].Instance != null)
                                m_restartControllers.AddRange(sceneProject.m_sceneObjTempList[ix].Instance.GetComponents<T_5AFFB32B>());
                        }
                        break; //Should break out to only find character controllers in docked (enabled) scene projects!
                    }
                }
            }
            
        }
        m_restartControllerActiveStates.Clear();
        // Each later step waits for the end of a frame so characters see activation and
        // deactivation on separate frames.
        yield return m_waitForEndOfFrame;

        // Activate all controllers
        for (int ix = 0; ix < m_restartControllers.Count; ix++)
        {
            // The earlier active state is recorded at the same index before activation so the last
            // loop can restore it.
            m_restartControllerActiveStates.Add(m_restartControllers[ix].gameObject.activeInHierarchy);
            m_restartControllers[ix].gameObject.SetActive(true);
            m_restartControllers[ix].Activated = true;
        }

        // Wait for any characters to initialize
        yield return m_waitForEndOfFrame;

        // Deactivate all controllers
        for (int ix = 0; ix < m_restartControllers.Count; ix++)
        {
            m_restartControllers[ix].Activated = false;
        }

        // Wait for any characters to un-initialize
        yield return m_waitForEndOfFrame;

        // Reset the game objects to the original active state
        for (int ix = 0; ix < m_restartControllers.Count; ix++)
        {
            m_restartControllers[ix].gameObject.SetActive(m_restartControllerActiveStates[ix]);
        }

		yield return null;

		bool doneWaiting = false;

        // Polls once per frame until the current character asset has its asset bundle, waiting as
        // long as that takes with the loading screen still shown.
        while (!doneWaiting)
        {
            yield return null;
            if (m_gameDataManager.currentCharacterAsset.assetBundle != null)
            {
                doneWaiting = true;
            }
        }
		m_RestartingFromCheckpoint = false;


        var GSM = m_gameStateManager.GetCurrentModel();
        if(GSM != null)
        {
            GSM.SetValue("chloe_outfit", GSM.GetVal("chloe_outfit"), false);
        }        

        yield return null;
		// A 0.2-second delay through T_DAEEFD72 separates the character wait from the scene reset.
		yield return T_DAEEFD72.Seconds(0.2f);
        //This differentiates between between startup and restart,
        //we can do whatever we need to here....
		ResetSceneForCheckpoint();
		yield return null;
        //HACK: Don't allow the loading screen to fade out and cause virtual reality to reset,
        //causing the headset to jitter. Once this state is reached, we're fine to unpause.
		T_5B2946BB.s_disallowPausing = true;
		PrototyperClient.s_instance.HideLoading();
		T_5B2946BB.s_disallowPausing = false;
		// Clearing the handle lets a later Restart start a fresh waiter.
		m_RestartWaitCoroutine = null;
    }
	private void ResetSceneForCheckpoint()
	{
        //Restart all sounds that were stopped for the restart
        CriAudioManager.Singleton.startAllSounds();

		//Loop through all loaded scene projects and reset their animated objects to the first frame again.
        Instance.m_levelManager.GetLoadedSceneProjects(m_loadedSceneProjects);
		// Fills the reused scratch list with every scene project the level manager reports as
		// loaded.
		if (m_loadedSceneProjects != null)
		{
			for (int index = 0; index < m_loadedSceneProjects.Count; index++)
			{
				_15C6DD6D9.T_8BE82202 sceneProject = m_loadedSceneProjects[index];
				if (sceneProject.m_sceneObjTempList != null)
				{
					for (int i = 0; i < sceneProject.m_sceneObjTempList.Count; i++)
					{
						// Only entries that are Actors.ActorInstance reset their animation
						// transform; the as-cast skips other entries.
						Actors.ActorInstance objView = sceneProject.m_sceneObjTempList[i] as Actors.ActorInstance;
						if (objView != null)
						{
							objView.ResetAnimTransform();
						}
					}
				}
			}
		}

        T_4679B25C.s_highlightManager.DeselectAll();
        CheckpointEventLogger.LoadLastCheckpoint();
        m_gameModeManager.SetExecuteModeHeader(true);
        m_followCamera.UnlockCamera();
		if (CriEmitterRoom.s_playingRooms != null)
		{
			CriEmitterRoom.s_playingRooms.Clear();
		}
        m_backtalkManager.ResetBacktalk();
        m_dawnUI.ResetBTTutorial();
        CustomizationWindow.ResetCustomization();   //So customized data doesn't carry over.
        m_dawnUI.ResetWindowsForSceneCheckpoint();
        T_14474339.EndAllNonMainTimelines(true, true);
        m_graphManager.m_continuousPlayMode = true;
        // All pause causes are cleared before the graph re-enters, so the resumed scene is not
        // left paused.
        PauseGame(false, ePauseCause.kNone, false);

		// The flag brackets EnterSceneInPoint so code reached from it can tell a checkpoint
		// restart from a normal entry.
		m_restartingToSceneInPoint = true;
        m_graphManager.NextNode = null;
        m_graphManager.EnterSceneInPoint();
		m_restartingToSceneInPoint = false;
        m_gameModeManager.isDebug = false;

		//Reset values of a custom checkpoint
		if (m_loadedSceneProjects != null)
		{
			for (int index = 0; index < m_loadedSceneProjects.Count; index++)
			{
				List<_15C6DD6D9.T_A0855345> nodes = new List<_15C6DD6D9.T_A0855345>();
				// Every T_A0855345 node under each loaded scene project, at any depth, resets its
				// checkpoint values after the in-point is entered.
				m_loadedSceneProjects[index].GetChildrenOfTypeRecursively<_15C6DD6D9.T_A0855345>(nodes);
				for (int i = 0; i < nodes.Count; i++)
				{
					nodes[i].ResetValuesForCheckpoint();
				}
			}
		}
		if (m_rumbleManager != null)
		{
			m_rumbleManager.ClearAllRumbles();
		}
        // One graph update and one timeline pass run at once so the reset state is applied before
        // the next frame.
        m_graphManager.Update();
		T_14474339.UpdateCurrentTimelinesForFrame();
		// Cleared here as well as in CR_RestartWaiter because this method finishes the restart.
		m_RestartingFromCheckpoint = false;
	}
#endregion restart hell

    public void ReturnToSpecificMenu(eReturnToMenuOptions menu, bool unloadLevel = true)
    {
        // Leaving jukebox mode also clears collectable mode and the fade.
        if (m_gameModeManager.zenJukeboxMode)
        {
            m_zenJukebox.Stop();
            m_dawnUI.UpdateFade(0.0f, Color.black);
            m_gameModeManager.zenJukeboxMode = false;
            m_gameModeManager.collectableMode = false;
        }
        // Stopping and then restarting all sounds cuts whatever was playing while leaving audio
        // able to play on the menu.
        if (CriAudioManager.Singleton != null)
        {
            //kill all sounds for sound cleanup
            CriAudioManager.Singleton.StopAllSounds(true);
            CriAudioManager.Singleton.startAllSounds();
        }
        CustomizationWindow.ResetCustomization();   //So customized data doesn't carry over.

        T_E7B3064D.Singleton.ClearWindowSet();
        T_E7B3064D.Singleton.CloseAllWindows();        

        var mainMenu = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
        // m_continued is set for every menu option; only kIIS resets it to false before opening
        // the title.
        if (mainMenu != null)
            mainMenu.m_continued = true;
        T_F8FE3E1C window = T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
        if (window != null)
            window.ClearGraffitiNotification();
        m_backtalkManager.ResetBacktalk();
        m_dawnUI.ResetWindowsForSceneCheckpoint(); //for debug mode icons
        m_gameModeManager.isDebug = false;

        JALVEVIA.T_3502BF5D currentEpisode = null;

        // The episode is captured before the level unload so the scene-select path can reopen it.
        if (m_gameDataManager.currentEpisode != null)
        {
            currentEpisode = m_gameDataManager.currentEpisode;
        }

        // With unloadLevel false the level stays loaded and only the game mode switches to
        // kMainMenu.
        if (unloadLevel)
            m_levelManager.UnloadCurrentLevel(true);
        else
            m_gameModeManager.SetMode(eGameMode.kMainMenu);

        switch (menu)
        {
            case eReturnToMenuOptions.kNone:
                break;
            case eReturnToMenuOptions.kEpisodeSelect:
                if (mainMenu != null && mainMenu.m_mainMenu != null)
                    mainMenu.m_mainMenu.OpenEpisodeSelect();
                break;
            case eReturnToMenuOptions.kSceneSelect:
                if (mainMenu != null && mainMenu.m_mainMenu != null)
                    mainMenu.m_mainMenu.SetupEpisodeSelect();
                var sceneSelect = T_E7B3064D.Singleton.GetWindow<EpisodeSelectWindow>("SceneSelectionWindow");
                if (sceneSelect != null)
                {
                    // In collectable mode scene select reopens on the previous episode and scene;
                    // otherwise collector mode is entered from the episode select.
                    if (m_gameModeManager.collectableMode)
                    {
                        if(currentEpisode != null)
                            sceneSelect.SetEpisode(currentEpisode);
                        sceneSelect.ReopenSceneSelect();
                        sceneSelect.m_sceneSelect.SetScene(Instance.m_gameDataManager.currentEpisode, Instance.m_gameDataManager.currentScene);
                    }
                    else
                        sceneSelect.m_episodeSelect.CollectorModePressed();
                }
                break;
			case eReturnToMenuOptions.kZenJukebox:
				if (mainMenu != null && mainMenu.m_mainMenu != null)
					mainMenu.m_mainMenu.OpenExtras();
				T_94254EC4 extrasWindow = T_E7B3064D.Singleton.GetWindow<T_94254EC4>("ExtrasWindow");
				if (extrasWindow != null)
					extrasWindow.JukeboxPressed();
				break;
            case eReturnToMenuOptions.kIIS:
                if (mainMenu != null)
                {
                    mainMenu.m_continued = false;
                    mainMenu.OpenTitle();
                }
                break;
            default:
                break;
        }
        // The user presence update runs for every option, including kNone.
        T_745393DF.SetCurrentUserPresence(T_745393DF.eUserPresenceEntries.GameModeString);
    }

	public static string BuildVersionString()
	{
		string versionString = GetVersionString();
		// In debug-enabled runs a second line names the build type: kStandaloneGame gives Game,
		// kPrototype gives Prototype, and any other target gives Tool, followed by Debug, as in
		// "<version>\nPrototype Debug".
		if (Instance != null && Instance.IsAllowDebugOptions())
		{
			versionString += "\n";
			string platformTypeString = "Tool";
			if (s_instance.m_buildTarget == eBuildTarget.kStandaloneGame)
			{
				platformTypeString = "Game";
			}
			else if (s_instance.m_buildTarget == eBuildTarget.kPrototype)
			{
				platformTypeString = "Prototype";
			}
			versionString += platformTypeString;
			if (s_instance.IsAllowDebugOptions())
			{
				versionString += " Debug";
			}
		}
		else
		{
			versionString = versionString.Replace(s_gameName, string.Empty);
		}
		return versionString;
	}

	public static string SetVersionString()
	{
		string versionString = s_gameName + " ";

		var versionFileText = string.Empty;

		Debug.Log("Loading version from resources");

		var versionFile = Resources.Load<TextAsset>("DawnGameVersion");

		if (versionFile != null)
		{
			versionFileText = versionFile.text;
		}
		else
		{
			Debug.LogError("Version asset file is null!");
		}

		if (string.IsNullOrEmpty(versionFileText))
		{
			Debug.LogError("Version file is empty");
			// The error strings returned here are non-empty, so GetVersionString caches them like
			// a real version and only forceUpdate reads the file again.
			return "EmptyVersionFile";
		}

		// SPLIT
		var splitVersion = versionFileText.Split(new[] { ' ', '.', ';' }, StringSplitOptions.RemoveEmptyEntries);

		if(splitVersion.Length < 4)
		{
			Debug.LogError("Version file is improperly formatted!");
			return "ImproperVersionFormat";
		}

		var major = splitVersion[0];
		var minor = splitVersion[1];
		var patch = splitVersion[2];
		var build = splitVersion[3];
		
		// Example: parts 1, 2, 3, 4 and Win give s_gameName followed by " 1.2.3.4.Win"; parts
		// after the fifth are ignored.
		versionString = versionString + major + "." + minor + "." + patch + "." + build;

		if (splitVersion.Length > 4)
		{
			var platformType = splitVersion[4];
			versionString = versionString + "." + platformType;
		}
		
		return versionString;
	}

	# region Gamemaster version caching
		public static string GetVersionString(bool forceUpdate = false)
		{
			// Reads the resource on the first call and returns the cached text afterwards;
			// forceUpdate rereads it.
			if (string.IsNullOrEmpty(s_cachedVersionString) || forceUpdate)
			{
				s_cachedVersionString = SetVersionString();
			}
			var version = s_cachedVersionString; // Disallow direct editing of the cached game version string
			return version;
		}

        /// <summary>
        /// Holds objects that could not be moved because no instance existed yet, until a later
        /// call retries them.
        /// </summary>
        private static List<GameObject> s_pendingEntrySceneObjects = new List<GameObject>();
        public static void MoveObjectToEntryScene(GameObject currentObj, bool refreshList = true)
        {
	        try
	        {
		        // Objects move into the scene holding the registered instance; one already there
		        // is left where it is.
		        if (Instance != null)
		        {
			        if (currentObj.scene != Instance.gameObject.scene)
			        {
				        SceneManager.MoveGameObjectToScene(currentObj, Instance.gameObject.scene);
                    }
		        }
		        else
		        {
			        _1A25B0A83.T_EF48DC26.WarningMsg("Cannot move GameObject To Entry Scene, normal Don't destroy on Load called");
			        s_pendingEntrySceneObjects.Add(currentObj);
		        }
	        }
	        catch (Exception e)
	        {
				_1A25B0A83.T_EF48DC26.ErrorMsg("Could not move object to entry scene due to an excpetion: " + currentObj.name + "  " + e.Message);
		        _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
	        }

	        // With refreshList, each queued object is retried once with refreshList false, so
	        // retries do not recurse; any that still fail are queued again. The list is copied and
	        // cleared first because those retries may add to it.
	        if (refreshList)
	        {
		        List<GameObject> temp = new List<GameObject>();
		        temp.AddRange(s_pendingEntrySceneObjects);
		        s_pendingEntrySceneObjects.Clear();
		        for (var index = 0; index < temp.Count; index++)
		        {
			        var tempItem = temp[index];
			        MoveObjectToEntryScene(tempItem, false);
		        }
	        }
        }

	# endregion

	IEnumerator CR_TrackTimePlayed()
    {
        while (true)
        {
			// WaitForSeconds uses scaled time, so while PauseGame holds Time.timeScale at 0 the
			// loop stalls and no counter advances.
			yield return m_waitOneSecond;
			// Game time and the boundary counter rise by 1 per second only while no pause cause is
			// set; with kLoading or kVideo set, time still runs but Paused is true, so they stay
			// put.
			if (!Paused)
            {
                m_gameStateManager.GetCurrentModel().SetGameTime(m_gameStateManager.GetCurrentModel().GetGameTime() + 1.0f);

                //This is a unique, one-time use variable to be used by analytics manager to track progress time independant of the 'pause' button.
                m_gameStateManager.GetCurrentModel().m_timeSinceLastBoundary += 1;   
            }
            
            //But, time in-app only ticks while a level has been loaded.
            if (m_levelManager.CurrentLoadedLevel != null)
            {
                // Time in game counts whether or not the game is paused, but only while a level is
                // loaded.
                m_gameStateManager.GetCurrentModel().SetTimeInGame(m_gameStateManager.GetCurrentModel().GetTimeInGame() + 1.0f);
            }
        }
    }

	private void OnPrefsInitialized()
	{
		// Deferred localization start, used by Start when prefs were not yet initialized.
		T_A7F32A9D.Initialize();
	}
}
