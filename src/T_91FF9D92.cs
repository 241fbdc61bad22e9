/*
 * Switches the game between levels and a menu level. It loads a level's data from asset bundles or
 * from a prototype project, builds its scene and referenced projects from a manifest, and tears
 * the previous level down. SwitchToLevel runs CR_SwitchToLevel on T_A6E913D1.Instance. That
 * coroutine unloads the current level and calls BeginLoadLevel, then waits until a load callback
 * sets the level's state to kLoaded. It then loads localization, instantiates the level, runs
 * post-load passes and a short actor preload pass, and can start playback. m_loadRoutine acts as
 * the busy flag and is cleared on each of the coroutine's three yield break paths. A level passed
 * to StartPreloadLevel starts loading early and is either adopted by a matching switch or flushed
 * by CR_UnloadLoadingLevel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using _169E4A3E;
using _15C6DD6D9;
using _18B699770;
using _1A25B0A83;
using JALVEVIA;

public class T_91FF9D92
{
		/// <summary>
		/// Non-null only while CR_SwitchToLevel runs; SwitchToLevel ignores calls while it is set,
		/// and LoadInProgress reports it.
		/// </summary>
		private Coroutine m_loadRoutine = null;
		/// <summary>
		/// Set by CancelCurrentLoadIfPossible and read-and-reset only through ConsumeCancelRequest.
		/// </summary>
		private bool m_cancelRequested = false;

		/// <summary>
		/// Time budget in seconds for one slice of manifest deserialization in CR_LevelInstantiate;
		/// once a slice runs past it, the coroutine yields a frame.
		/// </summary>
		private const float
			maximumObjectLoadTime = 0.3f;

		/// <summary>
		/// Parallel lists holding each controller-bearing actor's activeSelf and controller enabled
		/// values before the preload pass; their indices line up because both passes walk
		/// m_tempProjectObjectList with the same filter.
		/// </summary>
		private List<bool>
			m_originalActiveState = new List<bool> (),
			m_originalEnabledState = new List<bool> ();

		/// <summary>
		/// Scratch list reused across loads; it is cleared before each fill.
		/// </summary>
		private List<global::_169E4A3E.T_4B84CB26>
			m_tempProjectObjectList = new List<global::_169E4A3E.T_4B84CB26> ();


		/// <summary>
		/// The menu object last passed to LoadMenuLevel, compared by reference to skip reloading
		/// the same menu.
		/// </summary>
		private global::JALVEVIA.T_224FE4D7
			m_currentMenu = null;

		/// <summary>
		/// Created by LoadMenuBundle; hidden during a level switch and shown again only by
		/// UnloadCurrentLevel(true).
		/// </summary>
		private MenuLevel
			m_currentMenuGO = null;

		/// <summary>
		/// m_currentLoadedLevel is assigned at the start of a switch, before loading finishes, so
		/// the scene getters can see a partly filled list; m_preloadedLevel is set by
		/// StartPreloadLevel.
		/// </summary>
		private LevelBundleInfo
			m_currentLoadedLevel = null,
			m_preloadedLevel = null;

		#region Public API

		/// <summary>
		/// Returns null when no level is loaded or it has no scenes; for bundle-loaded levels the
		/// list is sorted by _1A5DCD485_SortScenes, so this is the scene with the lowest override
		/// index.
		/// </summary>
		public global::_15C6DD6D9.T_8BE82202 GetFirstLoadedScene ()
		{
				if (m_currentLoadedLevel != null && m_currentLoadedLevel.m_sceneProjects != null && m_currentLoadedLevel.m_sceneProjects.Count > 0) {
						return m_currentLoadedLevel.m_sceneProjects [0];
				}
				return null;
		}

		public global::_15C6DD6D9.T_8BE82202 GetLastLoadedScene ()
		{
				// Same guard as GetFirstLoadedScene, but returns the final element.
				if (m_currentLoadedLevel != null && m_currentLoadedLevel.m_sceneProjects != null && m_currentLoadedLevel.m_sceneProjects.Count > 0) {
						return m_currentLoadedLevel.m_sceneProjects [m_currentLoadedLevel.m_sceneProjects.Count - 1];
				}
				return null;
		}

		/// <summary>
		/// Clears the caller's list, then copies the current level's scenes into it in order; an
		/// empty list means no level or no scenes.
		/// </summary>
		public void GetLoadedSceneProjects (List<global::_15C6DD6D9.T_8BE82202> sceneProjects)
		{
				if (sceneProjects != null) {
						sceneProjects.Clear ();
				} else {
						sceneProjects = new List<_15C6DD6D9.T_8BE82202> ();
				}
				if (m_currentLoadedLevel != null && m_currentLoadedLevel.m_sceneProjects != null && m_currentLoadedLevel.m_sceneProjects.Count > 0) {
						sceneProjects.AddRange (m_currentLoadedLevel.m_sceneProjects);
				}
		}

		//level loading interface
		//interface
		public void SwitchToLevel (LevelBundleInfo level, bool startPlaying = true,
		                          System.Action onFinished = null, bool keepLoadingScreen = false)
		{
				// A request made while a switch runs is dropped, not queued, so its onFinished
				// never fires.
				if (m_loadRoutine == null) {
						global::JALVEVIA.T_D81BBCF4 a = T_A6E913D1.Instance.m_gameDataManager.GetLevelObjectFromLoadLevel (level);
						if (a != null) {
								T_745393DF.SetCurrentSceneStat (a.nodeName.ToUpper ());
						}
						// The outfit correction is skipped for episode 4 and in zen jukebox mode.
						if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null &&
								T_A6E913D1.Instance.m_gameDataManager.currentEpisode != null &&
								T_A6E913D1.Instance.m_gameDataManager.currentEpisode.episodeNumber != 4 && T_A6E913D1.Instance.m_gameModeManager != null &&
								!T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode) {
								T_A6E913D1.Instance.m_gameDataManager.EnsureCorrectOutfit ();
						}
						// The coroutine is hosted on T_A6E913D1.Instance because this class is not
						// a component and cannot run coroutines itself.
						m_loadRoutine = T_A6E913D1.Instance.StartCoroutine (CR_SwitchToLevel (level, startPlaying, onFinished, keepLoadingScreen));
				}
		}

		//interface
		public void StartPreloadLevel (LevelBundleInfo level)
		{
				// Recorded so CR_SwitchToLevel can recognize it and CR_UnloadLoadingLevel can
				// flush it; BeginLoadLevel does nothing if the level is already loading or loaded.
				m_preloadedLevel = level;
				BeginLoadLevel (level);
		}


		//interface
		public void UnloadCurrentLevel (bool returnToMenu)
		{
				// Teardown order: stop audio, clear the main camera, notify the scene unload,
				// unload scene projects, then language sheets, then bundle assets, and finally
				// empty the project registry.
				if (CriAudioManager.Singleton != null) {
						CriAudioManager.Singleton.StopAllSounds ();
				}
				// With no level loaded, the project teardown is skipped, but the menu restore and
				// the asset unload below still run.
				if (m_currentLoadedLevel != null) {
						MainCameraUtility.main = null;
						T_A6E913D1.Instance.OnSceneUnloaded ();
						for (int i = 0; i < m_currentLoadedLevel.m_sceneProjects.Count; i++) {
								ProjectManager.UnloadProject (m_currentLoadedLevel.m_sceneProjects [i]);
						}
						for (int i = 0; i < m_currentLoadedLevel.m_localizationSheets.Count; i++) {
								T_A7F32A9D.UnloadLanguageSheet (m_currentLoadedLevel.m_localizationSheets [i]);
						}
						if (m_currentLoadedLevel != null) {
								UnloadLevelAssets (m_currentLoadedLevel);
								m_currentLoadedLevel.Clear ();
						}
						m_currentLoadedLevel = null;
						// Empties the registry that CR_LevelInstantiate fills by node name, so it
						// holds only the next level's projects.
						ProjectManager.Singleton.ClearAssetList ();
						ProjectManager.Singleton.m_loadedProjects.Clear ();
				}
				// Menu restoration happens only when asked and a menu level exists;
				// CR_SwitchToLevel passes false, so the menu stays hidden during a switch.
				if (returnToMenu && m_currentMenuGO != null) {
						if (CriAudioManager.Singleton != null) {
								CriAudioManager.Singleton.unregisterListenerTransform ();
						}
						// A preload that is still in flight is waited for and then discarded in
						// the background.
						if (m_preloadedLevel != null) {
								T_A6E913D1.Instance.StartCoroutine (CR_UnloadLoadingLevel ());
						}
            T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kMainMenu);
						T_A6E913D1.Instance.m_tagManager.ClearTags ();
						PrototyperClient.s_instance.ClearSelection ();
						m_currentMenuGO.Show (true);
						T_A6E913D1.Instance.m_dawnUI.LoadMainMenuUI ();
				}
				// Runs in both cases, after any teardown above.
				Resources.UnloadUnusedAssets ();
				GC.Collect ();
		}

		#endregion

		// requests cancellation of the level switch in progress
		public void CancelCurrentLoadIfPossible ()
		{
				// Only sets a flag; CR_SwitchToLevel checks it once, after baked animation setup,
				// and a request that misses that check is discarded when the coroutine ends.
				if (LoadInProgress) {
						m_cancelRequested = true;
				}
		}


		/// <summary>
		/// Reads and clears the flag, so one request cancels at most one checkpoint.
		/// </summary>
		private bool ConsumeCancelRequest ()
		{
				if (m_cancelRequested) {
						m_cancelRequested = false;
						return true;
				}
				return false;
		}


		public bool LoadInProgress {
				get { return m_loadRoutine != null; }
		}

		//this does the main load of a level and instantiate it
		private IEnumerator CR_SwitchToLevel (LevelBundleInfo level, bool startPlaying, System.Action onFinished, bool keepLoadingScreen)
		{

				// Audio is stopped and the loading screen raised, and a frame is yielded before
				// the heavy work below.
				if (CriAudioManager.Singleton != null) {
						CriAudioManager.Singleton.StopAllSounds (true);
						CriAudioManager.Singleton.unregisterListenerTransform ();
				}
				PrototyperClient.s_instance.ShowLoading ();
				GraphManager.m_totalTraversalTime = 0;
				yield return null;

				if (m_currentMenuGO != null) {
						m_currentMenuGO.Show (false);
				}
				MainCameraUtility.main = null;

				//level preloaded is set already
				if (level == m_preloadedLevel) {
						m_preloadedLevel = null;
				} else if (m_preloadedLevel != null) {
						T_EF48DC26.ErrorMsg ("Error in LevelManager.CR_SwitchToLevel - Loading into a level (" + level.Name +
								") when a different level (" + m_preloadedLevel.Name + ") was preloaded ");
						m_preloadedLevel = null;
				}

				// if everythings fine, flush assets that are no longer required
				UnloadCurrentLevel (false);
				LightmapManager.Singleton.Reset ();
				
				// Assigned before loading so the getters and any later UnloadCurrentLevel see the
				// new level.
				m_currentLoadedLevel = level;

				yield return null;
			
				T_A6E913D1.Instance.m_dawnUI.LoadLevelUI ();
				// For a preloaded level BeginLoadLevel returns at once, because its state is no
				// longer kNotLoaded, and the loop below just polls until the load callback marks
				// it loaded.
				BeginLoadLevel (level);
		
				// There is no timeout; the loop ends only when LevelBundleCallback,
				// StandaloneBundleLoaded or the no-data branch of BeginLoadLevel sets kLoaded.
				while (level.m_currentLoadState != LevelBundleInfo.eLoadState.kLoaded) {
						yield return null;
				}
		
				// Localization contents are loaded before instantiation, and each step is awaited
				// in turn.
				yield return T_A6E913D1.Instance.StartCoroutine (CR_LoadLevelLoc (level));
		
				yield return T_A6E913D1.Instance.StartCoroutine (CR_LevelInstantiate (level));
		
				//wait for the character asset bundle to be available
				while (T_A6E913D1.Instance.m_gameDataManager.currentCharacterAsset != null &&
						T_A6E913D1.Instance.m_gameDataManager.currentCharacterAsset.assetBundle == null) {
						yield return null;
				}
		
				T_11E143C6.m_currentLoadedAsset = null;
		
				//load the level's language sheets
				for (int i = 0; i < level.m_localizationSheets.Count; i++) {
						T_A7F32A9D.LoadLanguageSheet (level.m_localizationSheets [i]);
				}

				if (level.m_sceneProjects == null || level.m_sceneProjects.Count == 0) {
						T_EF48DC26.ErrorMsg ("Error in LevelManager.CR_SwitchToLevel - loaded project doesn't have a scene project.");
						// Stops after clearing m_loadRoutine and hiding the loading screen, and
						// onFinished is not invoked.
						if (!keepLoadingScreen) {
								PrototyperClient.s_instance.HideLoading ();
						}
						m_loadRoutine = null;
						ConsumeCancelRequest ();
						yield break;
				}
		
				// Referenced projects get PostLoadLate before the scenes do.
				for (int i = 0; i < level.m_referencedProjects.Count; i++) {
						level.m_referencedProjects [i].PostLoadLate ();
				}
		
				for (int i = 0; i < level.m_sceneProjects.Count; i++) {
						level.m_sceneProjects [i].PostLoadLate ();
				}
		
				//initialize the baked animation data of each scene
				foreach (var scene in level.m_sceneProjects) {
						if (scene.m_bakedAnimDataProvider != null) {
								if (!scene.m_bakedAnimDataProvider._189D14797 (scene)) {
										scene.m_bakedAnimDataProvider = null;
										Debug.LogError ("Error in LevelManager.CR_LevelInstantiate - unable to initialize baked anim data");
								}
						}
				}
		
				//the load may have been cancelled meanwhile
				if (ConsumeCancelRequest ()) {
						m_loadRoutine = null;
						yield break;
				}
				
				PrototyperClient.s_instance.camMgr.activeCamera = null;

				// After the active camera is cleared, the camera manager is put in scene mode with
				// no named camera.
				PrototyperClient.s_instance.camMgr.ToggleCameraMode (T_C6D8CC2E.eCameraMode.kScene,
						string.Empty,
						false);

				// Must come after PostLoadLate, because it reads the first scene's graph entry.
				SetupActiveProject ();
		
				yield return null;
		
				T_A6E913D1.Instance.m_graphManager.EnterSceneInPoint ();

				// Plays a single frame and then pauses. The previous time is set one
				// PrototyperClient.FrameRateInv behind the current time so that this frame's
				// update covers the current moment.
				T_14474339.UpdateTimelines (TimelineGamePlayState.Play, -1f, false);
				T_14474339.GetTimeline ().SetPreviousTime (T_14474339.GetTimeline ().CurrentTime - PrototyperClient.FrameRateInv);
				T_14474339.UpdateCurrentTimelinesForFrame ();

				yield return null;

				T_14474339.UpdateTimelines (TimelineGamePlayState.Pause, -1f, false);
				yield return null; //allow the pause to be applied correctly
				
				// Collects every T_4B84CB26 under each scene into the scratch list.
				m_tempProjectObjectList.Clear ();
				for (int i = 0; i < level.m_sceneProjects.Count; i++) {
						level.m_sceneProjects [i].GetChildrenOfTypeRecursively<global::_169E4A3E.T_4B84CB26> (m_tempProjectObjectList);
				}
				m_originalActiveState.Clear ();
				m_originalEnabledState.Clear ();
				// Each controller-bearing actor is activated and enabled, and a frame is yielded
				// per actor, so a level with 200 such actors spends at least 200 frames here.
				for (int i = 0; i < m_tempProjectObjectList.Count; i++) {
						Actors.ActorInstance animObject = m_tempProjectObjectList [i] as Actors.ActorInstance;
						if (animObject != null) {
								if (animObject.m_controller != null) {
										m_originalActiveState.Add (animObject.Instance != null ? animObject.Instance.gameObject.activeSelf : false);
										m_originalEnabledState.Add (animObject.m_controller.enabled);
										//activate temporarily to preload the subscene actors
										if (animObject.Instance != null) {
												animObject.Instance.SetActive (true);
										}
										animObject.m_controller.enabled = true;
										yield return null;
								}
						}
				}
				yield return null;
		
		
				//now we restore the active state we changed to preload the
				//subscene actors fully 
				var activeListTracker = 0;
				// Uses activeListTracker instead of i because entries exist only for actors with
				// controllers. For example, if items 0 and 2 qualify and item 1 does not, saved
				// entries 0 and 1 restore items 0 and 2.
				for (int i = 0; i < m_tempProjectObjectList.Count; i++) {
						Actors.ActorInstance animObject = m_tempProjectObjectList [i] as Actors.ActorInstance;
						if (animObject != null) {
								if (animObject.m_controller != null) {
										if (animObject.Instance != null) {
												animObject.Instance.SetActive (m_originalActiveState [activeListTracker]);
										}
										animObject.m_controller.enabled = m_originalEnabledState [activeListTracker];
										activeListTracker++;
								}
						}
				}
		
				//find the follow cam target in the active scene
				var rootGOs = UnityEngine.SceneManagement.SceneManager.GetActiveScene ().GetRootGameObjects ();
				for (int i = 0; i < rootGOs.Length; i++) {
						var focus_suo = rootGOs [i].GetComponentInChildren<T_884A92DB> (true);
						if (focus_suo != null) {
								T_A6E913D1.Instance.OverrideFollowCam (focus_suo);
								break;
						}
				}
				
				
				// A fixed one-second wait before playback starts.
				yield return T_DAEEFD72.Seconds (1f);

				if (startPlaying) {
            StartPlayingLevel();
				}

				yield return null;

				if (!keepLoadingScreen) {
						PrototyperClient.s_instance.HideLoading ();
				}
		
				// Cleared before onFinished runs, so the callback can itself call SwitchToLevel.
				m_loadRoutine = null;
		
				//a cancel requested during the load is discarded
				ConsumeCancelRequest ();
		
				if (onFinished != null) {
						onFinished.Invoke ();
				}
				yield break;
		}

		//starts loading the level data, either from its bundles or from a prototype project
		private void BeginLoadLevel (LevelBundleInfo level)
		{
				// Only a level in kNotLoaded starts a load, so repeated calls for the same level
				// are harmless.
				if (level == null) {
						return;
				}

				if (level.m_currentLoadState != LevelBundleInfo.eLoadState.kNotLoaded) {
						return;
				} else {
						// Marked kLoading first, so calls that arrive while the load runs return
						// early.
						level.m_currentLoadState = LevelBundleInfo.eLoadState.kLoading;

						bool isMainBundleNew = false, isLocBundleNew = false;
			
						//check for both old and new style bundles separately
						if (level.BundleExists (out isMainBundleNew, out isLocBundleNew)) {
								level.isStandalone = true;
								LoadLevelBundles (level.GetBundleFilename (false, isMainBundleNew), level.GetBundleFilename (true, isLocBundleNew),
										new T_372799F9<T_1C4E8E29> (), null, level, isMainBundleNew, isLocBundleNew);
						} else if (level.PrototypeExists ()) { //prototype levels
								level.isStandalone = false;
								LoadPrototypeLevel (level);
						} else {
								// With no data found, the level is still marked kLoaded so waiters
								// continue; the switch then reaches the empty-scene error path.
								level.m_currentLoadState = LevelBundleInfo.eLoadState.kLoaded;
								string mgsgvv = "Game data not found for " + level.Name;
								T_EF48DC26.WarningMsg (mgsgvv);
						}
				}
		}

		//activates the project where the traversal starts, or the one where it ends
		private static void SetupActiveProject ()
		{
				// CR_SwitchToLevel calls this only after checking that the scene list is not
				// empty.
				global::_169E4A3E._165972D5F.T_F21F6473 node = T_A6E913D1.Instance.m_levelManager.GetFirstLoadedScene ().SceneGraph.graphEntry;
				global::_15C6DD6D9.T_8BE82202 startActiveProject;
				global::_15C6DD6D9.T_8BE82202 endActiveProject = null;
				startActiveProject = node.m_owningProject as _15C6DD6D9.T_8BE82202;
				_15C6DD6D9.T_8BE82202 firstScene = T_A6E913D1.Instance.m_levelManager.GetFirstLoadedScene ();
				// The final node is looked up only when the entry node belongs to the first scene
				// and collectable mode is off; a project found that way is activated instead of
				// the start project.
				if (firstScene == startActiveProject) {

						if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null && T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel () != null &&
								T_A6E913D1.Instance.m_gameModeManager != null && !T_A6E913D1.Instance.m_gameModeManager.collectableMode) {
								global::_169E4A3E._165972D5F.T_F21F6473 finalNode = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel ().GetTraversalFinalNode ();
								if (finalNode != null) {
										endActiveProject = finalNode.containingGraph.m_owningProject as _15C6DD6D9.T_8BE82202;
								}
						}
				}
				// The end project takes precedence; the start project is activated only when no
				// end project was found.
				if (startActiveProject != null && endActiveProject == null) {
						startActiveProject.SetActiveProject (null);
				} else if (endActiveProject != null) {
						endActiveProject.SetActiveProject (null);
				}
		}

		//clear memory
		private static void UnloadLevelAssets (LevelBundleInfo level)
		{
				// Null-safe; unloads the loc asset and then the main asset through
				// T_317B260D.Singleton.
				if (level != null) {
						if (level.m_levelLocAsset != null) {
								T_317B260D.Singleton.Unload (level.m_levelLocAsset);
						}
						if (level.m_levelAsset != null) {
								T_317B260D.Singleton.Unload (level.m_levelAsset);
						}
				}
		}

		//called from SwitchToLevel once the loading of the level is finished
		public void StartPlayingLevel ()
		{
				// Playback start: start audio, enable continuous play, set the previous timeline
				// time, then switch the timelines to Play.
				if (CriAudioManager.Singleton != null) {
						CriAudioManager.Singleton.startAllSounds (); //start all the sound after the level is already loaded
				}
		
				T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode = true;
				//start Playing
				_169E4A3E._165972D5F.T_F21F6473 startNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode;

				// When the current node carries T_58A5E6E2 data, the timeline restarts one frame
				// before that sequence's start time; otherwise it restarts one frame before the
				// current time.
				if (startNode != null) {
						_15C6DD6D9.T_58A5E6E2 seqData = startNode.modeObject as _15C6DD6D9.T_58A5E6E2;
						if (seqData != null) {
								T_14474339.GetTimeline ().SetPreviousTime (seqData.sequenceStartTime - PrototyperClient.FrameRateInv);
						} else {
								T_14474339.GetTimeline ().SetPreviousTime (T_14474339.GetTimeline ().CurrentTime - PrototyperClient.FrameRateInv);
						}
				} else {
						T_14474339.GetTimeline ().SetPreviousTime (T_14474339.GetTimeline ().CurrentTime - PrototyperClient.FrameRateInv);
				}
		
				T_14474339.UpdateTimelines (TimelineGamePlayState.Play, -1f, false);

				AnalyticsOnlineSuite.LogPlayerEnteredGameWorld ();
		}

		/// <summary>
		/// Issues two loads, each with its own pooled parameter object: the loc bundle to
		/// LevelLocCallback, then the main bundle to LevelBundleCallback. Only the main bundle's
		/// callback sets kLoaded, and the loc request gets a fresh T_372799F9 rather than the
		/// caller's project.
		/// </summary>
		private void LoadLevelBundles (string bundleFile, string locBundleFile,
		                        T_372799F9<_169E4A3E.T_1C4E8E29> project,
		                        _169E4A3E.T_1C4E8E29.ProjectLoadedCallback onProjectLoaded,
		                        LevelBundleInfo level, bool isMainBundleNew = false, bool isLocBundleNew = false)
		{
				ProjectManager.ProjectLoadParams levelCallbackParam = ProjectManager.Singleton.m_projectParamPool.ReserveObject ();
				levelCallbackParam.m_callback = null;
				levelCallbackParam.m_parent = null;
				levelCallbackParam.m_project = new T_372799F9<T_1C4E8E29> ();
				levelCallbackParam.m_transform = null;
				levelCallbackParam.m_param = level;
				//first load the language bundle
				T_317B260D.Singleton.LoadAsset (locBundleFile, LevelLocCallback,
						levelCallbackParam, false, isLocBundleNew, false);

				ProjectManager.ProjectLoadParams levelCallbackParam2 = ProjectManager.Singleton.m_projectParamPool.ReserveObject ();
				levelCallbackParam2.m_callback = null;
				levelCallbackParam2.m_parent = null;
				levelCallbackParam2.m_project = project;
				levelCallbackParam2.m_transform = null;
				levelCallbackParam2.m_param = level;
				//then the level data bundle
				T_317B260D.Singleton.LoadAsset (bundleFile, LevelBundleCallback,
						levelCallbackParam2, false, isMainBundleNew, true);
		}

		//this becomes the Main asset property of the level object.
		private static bool LevelBundleCallback (AssetData asset, object param)
		{
				// Stores the main asset and the transform from the params (null as set by
				// LoadLevelBundles), then marks the level kLoaded, which releases the wait loops
				// in CR_SwitchToLevel and CR_UnloadLoadingLevel.
				if (asset == null) {
						throw new ArgumentNullException ("asset is null");
				}
				ProjectManager.ProjectLoadParams callbackParams = param as ProjectManager.ProjectLoadParams;
				LevelBundleInfo loadLevel = callbackParams.m_param as LevelBundleInfo;
				if (loadLevel == null) {
						T_EF48DC26.ErrorMsg ("Error in LevelManager.LevelBundleCallback - level not found from ProjectCallbackParams in bundle load callback");
				}
				loadLevel.m_levelAsset = asset;
				loadLevel.m_levelTransform = callbackParams.m_transform;
				loadLevel.m_currentLoadState = LevelBundleInfo.eLoadState.kLoaded;
				return false;
		}

		//waits for the preloaded level to finish loading, then flushes it
		private IEnumerator CR_UnloadLoadingLevel ()
		{
				// Waits for the preload to finish, then unloads its assets, clears it and forces
				// collections of generations 0, 1 and 2.
				if (m_preloadedLevel != null) {
						while (m_preloadedLevel.m_currentLoadState != LevelBundleInfo.eLoadState.kLoaded) {
								yield return null;
						}
				}
				// A switch that adopts the preload while this coroutine waits clears
				// m_preloadedLevel, which leads to the error branch below.
				if (m_preloadedLevel != null) {
			
						//make sure we unload the assets for the main/loc manifest/asset files
						T_EF48DC26.Msg ("Preload Loaded finished, now flushing memory");
						T_11E143C6.m_currentLoadedAsset = null;
						UnloadLevelAssets (m_preloadedLevel);
						m_preloadedLevel.Clear ();
						m_preloadedLevel = null;
			
						GC.Collect (0, GCCollectionMode.Forced);
						GC.Collect (1, GCCollectionMode.Forced);
						GC.Collect (2, GCCollectionMode.Forced);
				} else {
						T_EF48DC26.ErrorMsg ("Error in LevelManager.CR_UnloadLoadingLevel - m_preloadedLevel was null after waiting for it be finished loaded.");
				}
		}

		//this is the manifest loading phase, we are going through the scene content manifest files loaded from the asset bundles
		//creating an object for each one based on the data format
		private IEnumerator CR_LevelInstantiate (LevelBundleInfo level)
		{
				// Does nothing for prototype levels, which have no m_levelAsset;
				// StandaloneBundleLoaded has already filled their scene lists.
				if (level.m_levelAsset != null) {
						T_7BE56BD9.StartProfile ("CR_LevelInstantiate", true);
			
						T_11E143C6.m_currentLoadedAsset = level.m_levelAsset;
			
						TextAsset maniTA = level.m_levelAsset.m_assetBundle.LoadAsset ("stManifest") as TextAsset;
						string[] delims = new string[] { "\n", "\r" };
						// Splits on both newline characters and drops empty entries, so a CRLF
						// line yields a single entry.
						string[] assets = maniTA.text.Split (delims, StringSplitOptions.RemoveEmptyEntries);
						level.m_maniEdos.Clear ();
						List<T_C03E2C0> separates = new List<T_C03E2C0> ();
						level.m_referencedProjects.Clear ();
						TextAsset edoTA = null;
						T_C03E2C0 edot = null;
			
						ProjectManager.Singleton.InitAssetList ();
			
						TimerObject to = new TimerObject ();
						to.Start ();
			
			
						for (int assetIndex = 0; assetIndex < assets.Length; assetIndex++) {
								if (assets [assetIndex].Contains ("stManifest"))
										continue; //skip the manifest! because this is the thing we read!
								// Only the file name is used to look up the bundle asset; any
								// directory part in the manifest entry is ignored.
								string assetPath = Path.GetFileName (assets [assetIndex]);
				
								// Names ending in "pbl.bytes" are deserialized as binary; all
								// others are parsed as JSON text.
								bool isProtoBuf = assetPath.EndsWith ("pbl.bytes");
				
								edoTA = level.m_levelAsset.m_assetBundle.LoadAsset (assetPath) as TextAsset;
								// Entries that do not load as a TextAsset are skipped without a
								// message.
								if (edoTA != null) {
										edot = null;
										if (isProtoBuf) {
												T_7BE56BD9.StartCumulativeProfile ("PBDeserialize", "CR_LevelInstantiate", true);
												edot = T_E1035FC4.DeserializeFromBytes (edoTA.bytes) as T_C03E2C0;
												T_7BE56BD9.EndProfile ("PBDeserialize");  
										} else {
												T_7BE56BD9.StartCumulativeProfile ("JsonDeserialize", "CR_LevelInstantiate", true);
												edot = T_637DB83B.DeserializeJsonObject<_169E4A3E.T_C03E2C0> (edoTA.text);
												T_7BE56BD9.EndProfile ("JsonDeserialize");  
										}
										level.m_maniEdos.Add (edot);
					
										// Non-projects go into separates, T_8BE82202 projects
										// become scenes with optional baked animation, and any
										// other project becomes a referenced project.
										T_1C4E8E29 edop = edot as T_1C4E8E29;
										if (edop == null) { //not a project
												separates.Add (edot as _169E4A3E.T_C03E2C0);
										} else if (edop is T_8BE82202) {
												T_8BE82202 scene = edop as T_8BE82202;
												level.m_sceneProjects.Add (scene);
												//try to load the baked anim data from the bundle
												TextAsset headerTA = level.m_levelAsset.m_assetBundle.LoadAsset (T_BDBD722F.GetBakedAnimationHeaderAssetName (edop.nodeName)) as TextAsset;
												TextAsset animTA = level.m_levelAsset.m_assetBundle.LoadAsset (T_BDBD722F.GetBakedAnimationAssetName (scene.nodeName)) as TextAsset;
												// Baked animation is attached only when both the
												// header asset and the data asset are present.
												if (headerTA != null && animTA != null) {
														System.Byte[] headerBytes = headerTA.bytes;
														System.Byte[] animBytes = animTA.bytes;
														scene.m_bakedAnimDataProvider = T_BDBD722F.LoadFromBytes (headerBytes, animBytes);
												}
										} else {
												level.m_referencedProjects.Add (edop);
										}
					
										edot = null;
										edoTA = null;
										// After each object, if the slice has run past
										// maximumObjectLoadTime, the timer restarts and a frame is
										// yielded.
										if (to.Elapsed (maximumObjectLoadTime)) {
												to.Start ();
												yield return null;
										}
								}
						}
						GC.Collect (0, GCCollectionMode.Forced);
						GC.Collect (1, GCCollectionMode.Forced);
						GC.Collect (2, GCCollectionMode.Forced);

						yield return null;
			
						//sort the scenes by their override start index
						_1A5DCD485_SortScenes (level);
			
						//creates the 'scene' objects given the data retrieved from file
						for (int i = 0; i < level.m_sceneProjects.Count; i++) {
								// Iterates backwards so that Remove does not skip entries; each
								// separate is consumed by the first project whose ReplaceSeparate
								// returns true.
								for (int j = separates.Count - 1; j >= 0; j--) {
										if (level.m_sceneProjects [i].ReplaceSeparate (separates [j], level.m_levelTransform)) {
												separates.Remove (separates [j]);
										}
								}
				
			
								level.m_sceneProjects [i].PostLoad (level.m_levelTransform);
				
			
								// The registry is keyed by nodeName, and UnloadCurrentLevel
								// empties it.
								ProjectManager.Singleton.m_loadedProjects.Add (level.m_sceneProjects [i].nodeName, level.m_sceneProjects [i]);
								level.m_sceneProjects [i].m_referencedAssets = ProjectManager.Singleton.GetAssetList ();
						}
			
						for (int i = 0; i < level.m_referencedProjects.Count; i++) {
								for (int j = separates.Count - 1; j >= 0; j--) {
										if (level.m_referencedProjects [i].ReplaceSeparate (separates [j], level.m_levelTransform)) {
												separates.Remove (separates [j]);
										}
								}
				
								level.m_referencedProjects [i].PostLoad (level.m_levelTransform);
				
								ProjectManager.Singleton.m_loadedProjects.Add (level.m_referencedProjects [i].nodeName, level.m_referencedProjects [i]);
						}
			
						// Runs once, after every scene and referenced project is registered.
						T_FC8F80C9.FixupPointers ();
						
						T_7BE56BD9.EndProfile ("CR_LevelInstantiate");
				}
		}

		private static void _1A5DCD485_SortScenes (LevelBundleInfo level)
		{
				// -1 means no override and sorts after every other value; the rest sort ascending,
				// so [-1, 3, 0] becomes [0, 3, -1]. List.Sort is unstable, so scenes with -1 may
				// come out in any order among themselves.
				level.m_sceneProjects.Sort (delegate(_15C6DD6D9.T_8BE82202 X, _15C6DD6D9.T_8BE82202 Y) {
						if (Y.overrideStartIndex == -1) {
								return X.overrideStartIndex == -1 ? 0 : -1;
						}
						if (X.overrideStartIndex == -1) {
								return 1;
						}
						return X.overrideStartIndex.CompareTo (Y.overrideStartIndex);
				});
		}

		//on the loc manifest asset from a bundle
		private static bool LevelLocCallback (AssetData asset, object param)
		{
				// Stores the loc asset and makes it the current T_11E143C6 asset; m_callback is
				// invoked only if set, and LoadLevelBundles sets it to null.
				if (asset == null) {
						throw new ArgumentNullException ("asset is null");
				}
				ProjectManager.ProjectLoadParams callbackParams = param as ProjectManager.ProjectLoadParams;
				LevelBundleInfo loadLevel = callbackParams.m_param as LevelBundleInfo;
				if (loadLevel == null) {
						T_EF48DC26.ErrorMsg ("Error in LevelManager.LevelLocCallback - level not found from ProjectCallbackParams in loc bundle load callback");
				}
				loadLevel.m_levelLocAsset = asset;
				T_11E143C6.m_currentLoadedAsset = loadLevel.m_levelLocAsset;
				
				if (callbackParams != null && callbackParams.m_callback != null) {
						callbackParams.m_callback (null, loadLevel.m_maniEdos);
				}
				return false;
		}

		//this is called after the language manifest/sheet has 
		//finished loading
		private IEnumerator CR_LoadLevelLoc (LevelBundleInfo level)
		{
				// Bundle contents are loaded only if the loc asset arrived, but FixupPointers runs
				// in every case.
				if (level.m_levelLocAsset != null) {
						yield return T_A6E913D1.Instance.StartCoroutine (T_317B260D.Singleton.LoadBundleContentsAsync (level.m_levelLocAsset, level.m_levelLocAsset.m_bundleName));
				}
				T_FC8F80C9.FixupPointers ();
		}

		#region Menu Level Data

		public string MenuScene {
				// Returns an empty string when no menu level exists.
				get{ return m_currentMenuGO != null ? m_currentMenuGO.sceneName : string.Empty; }
		}

		public T_224FE4D7 currentMenuObject {
				get{ return m_currentMenu; }
		}

		public void LoadMenuLevel (global::JALVEVIA.T_224FE4D7 menuObject)
		{
				// Compares by reference, so passing the current menu again does nothing; passing
				// null unloads the scene and clears m_currentMenu but leaves m_currentMenuGO in
				// place.
				if (m_currentMenu != menuObject) {
						if (m_currentMenuGO != null) {
								m_currentMenuGO.UnloadScene ();
						}
						m_currentMenu = menuObject;
						if (m_currentMenu != null) {
								LoadMenuBundle ();
						}
				}
		}

		public void ShowMenuLevel (bool show)
		{
				if (m_currentMenuGO != null) {
						m_currentMenuGO.Show (show);
				}
		}

		//loads the bundle of the current menu level; the menu object handles it once loaded
		private void LoadMenuBundle ()
		{
				// The bundle name is the menu's nodeName plus BUNDLE_POSTFIX, and the MenuLevel's
				// MenuBundleLoaded receives the loaded bundle.
				m_currentMenuGO = new MenuLevel ();
				m_currentMenuGO.bundleObject = new T_A657315E ();
				m_currentMenuGO.bundleObject.bundleName = m_currentMenu.nodeName + T_317B260D.BUNDLE_POSTFIX;
				SimpleBundleLoader.LoadDLCBundle (m_currentMenuGO.bundleObject.bundleName,
						new SimpleBundleLoader.BundleLoadedCallback (m_currentMenuGO.MenuBundleLoaded), null);
		}


		private void LoadPrototypeLevel (LevelBundleInfo level)
		{
				// Prototype path; StandaloneBundleLoaded receives the level as its param and marks
				// it loaded.
				_169E4A3E.T_372799F9<_169E4A3E.T_1C4E8E29> project = new _169E4A3E.T_372799F9<_169E4A3E.T_1C4E8E29> ();
				ProjectManager.LoadProject (level.ProjectFilename, StandaloneBundleLoaded, ref project, null, level, level.fullyPathed);
		}

		private void StandaloneBundleLoaded (_169E4A3E.T_1C4E8E29 project, object param)
		{
				// Adds the scene, then every non-null referenced project pointer, and sets kLoaded
				// last so the waiting coroutine sees complete lists.
				global::_15C6DD6D9.T_8BE82202 scene = project as T_8BE82202;
		
		
		
				LevelBundleInfo loadLevel = param as LevelBundleInfo;
				if (loadLevel == null) {
						T_EF48DC26.ErrorMsg ("Error in LevelManager.StandaloneBundleLoaded - level not found from param in bundle load callback");
						return;
				}
		
				loadLevel.m_sceneProjects.Add (scene);
		
				for (int i = 0; i < scene.m_referencedProjectObjects.Count; i++) {
						T_1C4E8E29 o = scene.m_referencedProjectObjects [i].m_ptr;
						if (o != null) {
								loadLevel.m_referencedProjects.Add (o);
						}
				}
		
		
				loadLevel.m_currentLoadState = LevelBundleInfo.eLoadState.kLoaded;
		}

		#endregion
		public LevelBundleInfo CurrentLoadedLevel {
				get { return m_currentLoadedLevel; }
		}

		public LevelBundleInfo PreloadLevel {
				get { return m_preloadedLevel; }
		}
}
