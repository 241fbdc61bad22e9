/*
 * Loads the game's data project from streaming assets, collects its episodes, outfits,
 * achievements and songs, and tracks the current episode, scene and character outfit bundle.
 * Initialize and SaveDataLoaded can arrive in either order: if save data comes first,
 * m_saveDataLoadPending defers it and Initialize replays it, and the loaded state becomes
 * kCriticalDataLoaded only once both flags are set. SwapOutfits, EnsureCorrectOutfit and
 * SaveDataLoaded share currentCharacterAsset and stashedCharacterAsset, keeping the previous
 * bundle as a stash so that switching back to it reuses the bundle instead of loading it again.
 * Bundles are requested through SimpleBundleLoader, whose callbacks DefAnimSetLoaded and
 * CharacterBundleLoaded store the bundle and load its GameObject. OnDLCInstalled runs only after
 * both loads and registers installed package entries as bundle file names with the DLC manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameDataManager
{
	public enum eLoadedState
	{
		kNotLoaded = 0,
		kAllDataLoaded = 2,
		kCriticalDataLoaded = 3
	}

	/// <summary>
	/// Starts at kNotLoaded, the zero default. UpdateLoadedState sets it to kCriticalDataLoaded
	/// once episode data and save data are both in.
	/// </summary>
	public eLoadedState m_loadedState;

	/// <summary>
	/// Filled by Initialize from the data root. This and the other lists stay null until then,
	/// which is why GetSavedOutfit and EnsureCorrectOutfit check outfits for null.
	/// </summary>
	private List<JALVEVIA.T_3502BF5D> m_episodes;

	private List<JALVEVIA.T_50C082ED> m_outfits;

	private List<JALVEVIA.T_B29E3980> m_achievements;

	private List<JALVEVIA.T_FDC26BEF> m_songs;

	/// <summary>
	/// Deserialized data root. GetVideoData also walks it, so it must outlive Initialize.
	/// </summary>
	private _15C6DD6D9.T_8BE82202 m_gameDataRoot;

	private const string kDefaultAnimSetBundle = "defaultcharanimset.bytes";

	public const string c_customizationVariable = "chloe_outfit";

	public const string c_preorderOutfitName = "outfit_deluxe4";

	/// <summary>
	/// Set before Initialize finishes to request the graffiti ignore list. Initialize clears it and
	/// calls InitIgnoreList once the episodes exist.
	/// </summary>
	public bool m_waitingForGraffitiLoad;

	public List<string> m_graffitiStrings = new List<string>();

	/// <summary>
	/// Raised at the end of SaveDataLoaded, after the loaded state and the outfit have been
	/// updated.
	/// </summary>
	public static Action OnSaveDataLoaded = null;

	private bool m_episodesLoaded;

	private bool m_saveDataLoaded;

	/// <summary>
	/// Read by CharacterBundleLoaded to decide whether to load the GameObject. SwapOutfits may set
	/// it false for one load, and CharLoad sets it back to true.
	/// </summary>
	private bool m_instantiateOnLoad = true;

	/// <summary>
	/// Records a SaveDataLoaded call that arrived before the episodes were parsed, so that
	/// Initialize can replay it.
	/// </summary>
	private bool m_saveDataLoadPending;

	public List<JALVEVIA.T_3502BF5D> episodes => m_episodes;

	public List<JALVEVIA.T_50C082ED> outfits => m_outfits;

	public List<JALVEVIA.T_B29E3980> achievements => m_achievements;

	public List<JALVEVIA.T_FDC26BEF> songs => m_songs;

	public JALVEVIA.T_3502BF5D currentEpisode { get; set; }

	public JALVEVIA.T_D81BBCF4 currentScene { get; set; }

	/// <summary>
	/// Returns -1 when no episode is set.
	/// </summary>
	public int currentEpisodeNumber
	{
		get
		{
			if (currentEpisode != null)
			{
				return currentEpisode.episodeNumber;
			}
			return -1;
		}
	}

	public T_A657315E defaultAnimSet { get; set; }

	public T_A657315E currentCharacterAsset { get; set; }

	/// <summary>
	/// Previous character bundle, still loaded after a swap. A later swap reuses it when the
	/// requested outfit's bundle file name matches; otherwise it is unloaded. UnloadOldAssetBundle
	/// also releases it.
	/// </summary>
	public T_A657315E stashedCharacterAsset { get; set; }

	public JALVEVIA.T_50C082ED currentOutfitObject { get; set; }

	public bool AreEpisodesLoaded => m_episodesLoaded;

	public void Initialize()
	{
		// Null here means the file was missing, could not be read, or had the wrong root type. The
		// early return leaves the lists null and m_episodesLoaded false, so any save data load
		// stays deferred.
		m_gameDataRoot = LoadDataProject(Application.streamingAssetsPath + "/Data/DataScripts/GameData.et.bytes") as _15C6DD6D9.T_8BE82202;
		if (m_gameDataRoot == null)
		{
			return;
		}
		m_episodes = new List<JALVEVIA.T_3502BF5D>();
		// Each call walks the whole tree and collects the nodes whose type matches the list's
		// element type.
		m_gameDataRoot.GetChildrenOfTypeRecursively(m_episodes);
		m_outfits = new List<JALVEVIA.T_50C082ED>();
		m_gameDataRoot.GetChildrenOfTypeRecursively(m_outfits);
		m_achievements = new List<JALVEVIA.T_B29E3980>();
		m_gameDataRoot.GetChildrenOfTypeRecursively(m_achievements);
		m_songs = new List<JALVEVIA.T_FDC26BEF>();
		m_gameDataRoot.GetChildrenOfTypeRecursively(m_songs);
		// The first collected episode is the default. SaveDataLoaded later replaces it with the
		// episode named in the save.
		currentEpisode = m_episodes[0];
		defaultAnimSet = new T_A657315E();
		defaultAnimSet.bundleName = "defaultcharanimset.bytes";
		SimpleBundleLoader.LoadDLCBundle(defaultAnimSet.bundleName, DefAnimSetLoaded, null);
		// Must be set before replaying pending save data, or SaveDataLoaded would defer itself
		// again.
		m_episodesLoaded = true;
		UpdateLoadedState();
		if (T_A6E913D1.Instance.m_dlcManager != null)
		{
			T_A6E913D1.Instance.m_dlcManager.CheckForDLCChanges();
		}
		if (m_saveDataLoadPending)
		{
			m_saveDataLoadPending = false;
			SaveDataLoaded();
		}
		if (m_waitingForGraffitiLoad)
		{
			m_waitingForGraffitiLoad = false;
			InitIgnoreList();
		}
	}

	/// <summary>
	/// Reads the file as text and deserializes it as JSON into the root object. It then runs
	/// PostLoad, the static FixupPointers step and PostLoadLate, in that order. Returns null when
	/// LoadDataFile yields no text.
	/// </summary>
	public static _169E4A3E.T_1C4E8E29 LoadDataProject(string Path, bool isDataProject = true)
	{
		string text = LoadDataFile(Path);
		if (text != null)
		{
			_169E4A3E.T_1C4E8E29 obj = _169E4A3E.T_637DB83B.DeserializeJsonObject<_169E4A3E.T_1C4E8E29>(text);
			obj.m_isDataProject = isDataProject;
			obj.PostLoad(null);
			_169E4A3E.T_FC8F80C9.FixupPointers();
			obj.PostLoadLate();
			return obj;
		}
		return null;
	}

	/// <summary>
	/// Returns null when the file does not exist or when reading throws. Exceptions are logged and
	/// swallowed rather than rethrown. Paths ending in the encrypted postfix are read as bytes,
	/// decrypted in place and then turned into text; all other files are read as plain text.
	/// </summary>
	public static string LoadDataFile(string Path)
	{
		string result = null;
		if (File.Exists(Path))
		{
			try
			{
				if (Path.EndsWith(T_317B260D.ENCRYPTED_TEXT_POSTFIX))
				{
					byte[] sourceBytes = File.ReadAllBytes(Path);
					T_3EF937CB.DecryptByteInPlace(sourceBytes);
					result = T_3EF937CB.DecryptTextFileFromBytes(sourceBytes);
				}
				else
				{
					StreamReader streamReader = new StreamReader(Path);
					result = streamReader.ReadToEnd();
					streamReader.Close();
				}
			}
			catch (Exception ex)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Error in GameDataManager - Exception thrown while loading file " + Path);
				_1A25B0A83.T_EF48DC26.ErrorMsg(ex.Message);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns false and does nothing until both the episode data and the save data are loaded.
	/// Otherwise it processes each package and returns true. Episode packages unlock their matching
	/// episode: an episode marked unavailable in the save becomes not played. Debug packages turn
	/// on the debug UI. Every package is then mounted, its audio files are processed and each of
	/// its manifest entries is registered.
	/// </summary>
	public bool OnDLCInstalled(List<T_4A7785DA.T_D81B11F8> InstalledPackages)
	{
		if (!m_episodesLoaded)
		{
			return false;
		}
		if (!m_saveDataLoaded)
		{
			return false;
		}
		JALVEVIA.T_3502BF5D episode = null;
		for (int i = 0; i < InstalledPackages.Count; i++)
		{
			T_4A7785DA.T_D81B11F8 installedPackage = InstalledPackages[i];
			// Packages with a missing manifest or package info are skipped entirely, including
			// mounting.
			if (installedPackage == null || installedPackage.Manifest == null || installedPackage.Manifest.m_DLCPackageInfo == null)
			{
				continue;
			}
			// Reset for each package, so Level and LevelLoc entries only match levels of this
			// package's own episode.
			episode = null;
			if (installedPackage.Manifest.m_DLCPackageInfo.DlcType == DLCManifest.DLCEntry.DLCEntryType.Episode)
			{
				for (int j = 0; j < m_episodes.Count; j++)
				{
					if (m_episodes[j].nodeName == installedPackage.Manifest.m_DLCPackageInfo.TargetObjName)
					{
						episode = m_episodes[j];
						if (episode != null && T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(episode.nodeName) == EpisodePlaythroughModel.eEpisodePlayState.kUnavailable)
						{
							T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetEpisodeStateByName(episode.nodeName, EpisodePlaythroughModel.eEpisodePlayState.kNotPlayed);
						}
						break;
					}
				}
			}
			else if (installedPackage.Manifest.m_DLCPackageInfo.DlcType == DLCManifest.DLCEntry.DLCEntryType.Debug)
			{
				T_A6E913D1.Instance.HasDebugPackage = true;
				T_A6E913D1.Instance.SetupDebugUI();
				T_A6E913D1.BuildVersionString();
			}
			// The audio manager processes files from the path returned by mounting the package.
			CriAudioManager.Singleton.ProcessAllEBFiles(installedPackage.MountPackage());
			using (List<DLCManifest.DLCEntry>.Enumerator enumerator = installedPackage.Manifest.m_DLCEntries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					switch (enumerator.Current.DlcType)
					{
					case DLCManifest.DLCEntry.DLCEntryType.Outfit:
					{
						for (int l = 0; l < m_outfits.Count; l++)
						{
							// Matching is a case-insensitive substring test of the entry target
							// within the outfit bundle name. Only the first matching outfit is
							// registered.
							if (m_outfits[l].bundleName.ToLowerInvariant().Contains(enumerator.Current.TargetObjName.ToLowerInvariant()))
							{
								T_A6E913D1.Instance.m_dlcManager.AddRegisteredFilename(m_outfits[l].bundleName, installedPackage);
								break;
							}
						}
						break;
					}
					// With an episode, the first level whose bundle file name contains the target
					// is registered. A MixTape package has no episode, so it registers one fixed
					// file name instead. Note the reversed test: that fixed name must contain the
					// target.
					case DLCManifest.DLCEntry.DLCEntryType.Level:
						if (episode != null)
						{
							foreach (JALVEVIA.T_D81BBCF4 levelReference in episode.levels)
							{
								if (levelReference.loadLevel.BundleFilename.ToLowerInvariant().Contains(enumerator.Current.TargetObjName.ToLowerInvariant()))
								{
									T_A6E913D1.Instance.m_dlcManager.AddRegisteredFilename(levelReference.loadLevel.BundleFilename, installedPackage);
									break;
								}
							}
						}
						else if (installedPackage.Manifest.m_DLCPackageInfo.DlcType == DLCManifest.DLCEntry.DLCEntryType.MixTape && "zenjuke_price_house.bytes".Contains(enumerator.Current.TargetObjName))
						{
							T_A6E913D1.Instance.m_dlcManager.AddRegisteredFilename("zenjuke_price_house.bytes", installedPackage);
						}
						break;
					// Same rule as Level entries, but matched against each level's localization
					// bundle file name.
					case DLCManifest.DLCEntry.DLCEntryType.LevelLoc:
						if (episode != null)
						{
							foreach (JALVEVIA.T_D81BBCF4 levelReference2 in episode.levels)
							{
								if (levelReference2.loadLevel.BundleLocFilename.ToLowerInvariant().Contains(enumerator.Current.TargetObjName.ToLowerInvariant()))
								{
									T_A6E913D1.Instance.m_dlcManager.AddRegisteredFilename(levelReference2.loadLevel.BundleLocFilename, installedPackage);
									break;
								}
							}
						}
						else if (installedPackage.Manifest.m_DLCPackageInfo.DlcType == DLCManifest.DLCEntry.DLCEntryType.MixTape && "zenjuke_price_house_loc.bytes".Contains(enumerator.Current.TargetObjName))
						{
							T_A6E913D1.Instance.m_dlcManager.AddRegisteredFilename("zenjuke_price_house_loc.bytes", installedPackage);
						}
						break;
					// Episode and MixTape entries register nothing here; package-level handling
					// covers them.
					case DLCManifest.DLCEntry.DLCEntryType.Episode:
					case DLCManifest.DLCEntry.DLCEntryType.MixTape:
						break;
					// Video and GenericBundle targets are registered directly under their
					// lowercased names.
					case DLCManifest.DLCEntry.DLCEntryType.Video:
						T_A6E913D1.Instance.m_dlcManager.AddRegisteredFilename(enumerator.Current.TargetObjName.ToLowerInvariant(), installedPackage);
						break;
					case DLCManifest.DLCEntry.DLCEntryType.GenericBundle:
						T_A6E913D1.Instance.m_dlcManager.AddRegisteredFilename(enumerator.Current.TargetObjName.ToLowerInvariant(), installedPackage);
						break;
					// The lowercased name is registered with the DLC manager. The sheet name
					// derived from it is then registered with the audio manager under the target's
					// original casing.
					case DLCManifest.DLCEntry.DLCEntryType.CueSheet:
					{
						string text = enumerator.Current.TargetObjName.ToLowerInvariant();
						T_A6E913D1.Instance.m_dlcManager.AddRegisteredFilename(text, installedPackage);
						if (CriAudioManager.Singleton != null)
						{
							string cueSheetName = CriAudioManager.Singleton.PathToSheetName(text, 2);
							CriAudioManager.Singleton.RegisterDLCCueSheet(cueSheetName, enumerator.Current.TargetObjName);
						}
						break;
					}
					}
				}
			}
			// Only episode packages continue to the voice reload below.
			if (installedPackage.Manifest.m_DLCPackageInfo.DlcType != DLCManifest.DLCEntry.DLCEntryType.Episode)
			{
				continue;
			}
			// Targets E2, E3 and E4, compared ignoring case, clear the current audio project and
			// load the matching PosterVO set. Any other episode target reloads nothing.
			if (installedPackage.Manifest.m_DLCPackageInfo.TargetObjName.Equals("E2", StringComparison.InvariantCultureIgnoreCase))
			{
				CriAudioManager.Singleton.ClearCurrentProject();
				CriAudioManager.Singleton.loadAll("E2PosterVO", string.Empty, false);
			}
			else if (installedPackage.Manifest.m_DLCPackageInfo.TargetObjName.Equals("E3", StringComparison.InvariantCultureIgnoreCase))
			{
				CriAudioManager.Singleton.ClearCurrentProject();
				CriAudioManager.Singleton.loadAll("E3PosterVO", string.Empty, false);
			}
			else if (installedPackage.Manifest.m_DLCPackageInfo.TargetObjName.Equals("E4", StringComparison.InvariantCultureIgnoreCase))
			{
				CriAudioManager.Singleton.ClearCurrentProject();
				CriAudioManager.Singleton.loadAll("E4PosterVO", string.Empty, false);
			}
		}
		// If the episode select window is active, it is refreshed to show the current episode.
		EpisodeSelectWindow window = T_E7B3064D.Singleton.GetWindow<EpisodeSelectWindow>("SceneSelectionWindow");
		if (window != null && window.isActiveAndEnabled)
		{
			window.m_episodeSelect.SetEpisode(T_A6E913D1.Instance.m_gameDataManager.currentEpisode);
		}
		return true;
	}

	/// <summary>
	/// Writes currentCharacterAsset.bundleName from currentOutfitObject; callers create
	/// currentCharacterAsset first. A registered DLC name becomes the mounted path, a slash, the
	/// name and the bundle postfix. An unregistered DLC outfit is replaced by the fallback outfit.
	/// Anything else is the name plus the postfix.
	/// </summary>
	private void ResolveCharacterBundleName()
	{
		if (currentOutfitObject == null)
		{
			return;
		}
		if (T_A6E913D1.Instance.m_dlcManager != null && T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(currentOutfitObject.bundleName))
		{
			currentCharacterAsset.bundleName = T_A6E913D1.Instance.m_dlcManager.MountPackageFromName(currentOutfitObject.bundleName) + "/" + currentOutfitObject.bundleName + T_317B260D.BUNDLE_POSTFIX;
		}
		else if (T_A6E913D1.Instance.m_dlcManager != null && currentOutfitObject.dlc && !T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(currentOutfitObject.bundleName))
		{
			currentOutfitObject = GetFallbackOutfit();
			currentCharacterAsset.bundleName = currentOutfitObject.bundleName + T_317B260D.BUNDLE_POSTFIX;
		}
		else
		{
			currentCharacterAsset.bundleName = currentOutfitObject.bundleName + T_317B260D.BUNDLE_POSTFIX;
		}
	}

	/// <summary>
	/// Chooses an outfit value from the current episode number and save checkpoints. For example,
	/// episode 2 with checkpoint "E2_S03" gives value 10, and gives 2 without it. With no game
	/// state model, value 2 is used. A null current episode is first reset to the first episode.
	/// </summary>
	private JALVEVIA.T_50C082ED GetFallbackOutfit()
	{
		GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
		if (currentModel == null)
		{
			return GetOutfitByValue(2);
		}
		if (currentEpisode == null)
		{
			currentEpisode = episodes[0];
		}
		switch (currentEpisode.episodeNumber)
		{
		case 1:
			if (currentModel.HasCheckpoint("E1_S02_BUILD_AB"))
			{
				return GetOutfitByValue(2);
			}
			return GetOutfitByValue(0);
		case 2:
			if (currentModel.HasCheckpoint("E2_S03"))
			{
				return GetOutfitByValue(10);
			}
			return GetOutfitByValue(2);
		case 3:
			if (currentModel.HasCheckpoint("E3_S02_B"))
			{
				return GetOutfitByValue(13);
			}
			return GetOutfitByValue(10);
		default:
			return GetOutfitByValue(2);
		}
	}

	/// <summary>
	/// Defers itself when the episodes are not loaded yet. Every data episode missing from the save
	/// is added as unavailable, so later state lookups find an entry. The current episode then
	/// comes from the save. Except in patching builds, it loads the menu and the saved outfit. flag
	/// starts true and is cleared when the outfit is missing, has an empty bundle name or is
	/// already current.
	/// </summary>
	public void SaveDataLoaded()
	{
		if (!m_episodesLoaded)
		{
			m_saveDataLoadPending = true;
			return;
		}
		for (int i = 0; i < m_episodes.Count; i++)
		{
			if (!T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().HasEpisodeForName(m_episodes[i].nodeName))
			{
				T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().AddEpisode(m_episodes[i].nodeName, EpisodePlaythroughModel.eEpisodePlayState.kUnavailable);
			}
		}
		currentEpisode = GetCurrentEpisodeFromSave();
		if (T_A6E913D1.Instance.m_buildTarget != T_A6E913D1.eBuildTarget.kPatchingSystem)
		{
			LoadCurrentMenu();
			bool flag = true;
			JALVEVIA.T_50C082ED outfit = GetSavedOutfit();
			if (outfit == null)
			{
				flag = false;
			}
			else if (string.IsNullOrEmpty(outfit.bundleName))
			{
				flag = false;
			}
			if (flag && currentOutfitObject != null && outfit.bundleName.Equals(currentOutfitObject.bundleName))
			{
				flag = false;
			}
			// A stashed bundle is compared by file name only. The path is cut after the last of
			// either separator: for "a/b\\c" the indices are 1 and 3, the larger is 3, and the
			// result is "c".
			if (stashedCharacterAsset != null && stashedCharacterAsset.assetBundle != null)
			{
				string text = stashedCharacterAsset.bundleName;
				if (text.Contains("\\") || text.Contains("/"))
				{
					int val = text.LastIndexOf("\\");
					val = Mathf.Max(val, text.LastIndexOf("/"));
					text = text.Substring(val + 1);
				}
				if (outfit != null && text.Equals(outfit.bundleName + T_317B260D.BUNDLE_POSTFIX))
				{
					if (currentCharacterAsset.assetBundle != null)
					{
						currentCharacterAsset.assetBundle.Unload(unloadAllLoadedObjects: true);
					}
					currentCharacterAsset = stashedCharacterAsset;
					stashedCharacterAsset = null;
					currentOutfitObject = outfit;
					outfit = null;
					// The saved outfit is now current through the stash, so clearing flag skips
					// the reload below.
					flag = false;
				}
				else
				{
					stashedCharacterAsset.assetBundle.Unload(unloadAllLoadedObjects: true);
				}
			}
			if (outfit != null)
			{
				currentOutfitObject = outfit;
			}
			if (flag)
			{
				if (currentCharacterAsset != null && currentCharacterAsset.assetBundle != null)
				{
					currentCharacterAsset.assetBundle.Unload(unloadAllLoadedObjects: true);
				}
				// A fresh asset object is needed because ResolveCharacterBundleName writes the
				// bundle name into currentCharacterAsset.
				currentCharacterAsset = new T_A657315E();
				ResolveCharacterBundleName();
				SimpleBundleLoader.LoadDLCBundle(currentCharacterAsset.bundleName, CharacterBundleLoaded, null);
			}
		}
		// Reached even when episodes loaded without a saved outfit. The DLC manager then
		// reconciles the game state, subscribers are told, and farewell data loads unless a save
		// is in progress or the static halt flag is set.
		m_saveDataLoaded = true;
		UpdateLoadedState();
		if ((bool)T_A6E913D1.Instance && T_A6E913D1.Instance.m_dlcManager != null)
		{
			T_A6E913D1.Instance.m_dlcManager.UpdateGamestateAgainstCurrentDLC();
		}
		if (OnSaveDataLoaded != null)
		{
			OnSaveDataLoaded();
		}
		if (!T_A6E913D1.Instance.m_saveManager.IsProcessingSaveOperation() && !T_B64094DE.s_haltFarewellLoad)
		{
			T_A6E913D1.Instance.m_gameStateManager.LoadAndReconcileFarewellData(-1);
		}
	}

	/// <summary>
	/// Reads the "chloe_outfit" save variable and returns the first outfit with that variableValue.
	/// Otherwise it logs an error and returns the first outfit, or null when the list is empty.
	/// </summary>
	private JALVEVIA.T_50C082ED GetSavedOutfit()
	{
		if (outfits == null)
		{
			return null;
		}
		GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
		if (currentModel != null)
		{
			int val = currentModel.GetVal("chloe_outfit");
			for (int i = 0; i < outfits.Count; i++)
			{
				if (outfits[i].variableValue == val)
				{
					return outfits[i];
				}
			}
		}
		Debug.LogError("Didn't find the outfit in question, just using the first one");
		if (outfits.Count > 0)
		{
			return outfits[0];
		}
		return null;
	}

	/// <summary>
	/// An outfit counts as owned only when it exists and a game state model is present.
	/// "outfit_deluxe5" defers to the link status. A DLC outfit whose bundle is not registered is
	/// false. With optionalVarName, the outfit is owned when that save variable is above zero, so 0
	/// gives false. Without one, num is 1 and it is owned.
	/// </summary>
	public bool HasOutfit(int OutfitVariableValue)
	{
		GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
		if (currentModel != null)
		{
			int num = 0;
			JALVEVIA.T_50C082ED obj = GetOutfitByValue(OutfitVariableValue);
			if (obj != null)
			{
				if (obj.nameKey != null && obj.nameKey.Equals("outfit_deluxe5"))
				{
					return OLSManager.GetSEMLinkStatus();
				}
				if (obj.dlc && T_A6E913D1.Instance.m_dlcManager != null && !T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(obj.bundleName))
				{
					return false;
				}
				if (!string.IsNullOrEmpty(obj.optionalVarName))
				{
					num = currentModel.GetVal(obj.optionalVarName);
				}
				else
				{
					num = 1;
				}
				return num > 0;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the outfit's nameKey, or an empty string when there is no model or no matching
	/// outfit.
	/// </summary>
	public string GetOutfitItemName(int OutfitVariableValue)
	{
		GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
		if (currentModel != null)
		{
			JALVEVIA.T_50C082ED obj = GetOutfitByValue(OutfitVariableValue);
			if (obj != null)
			{
				return obj.nameKey;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Linear search by variableValue, returning null without a model. In episode 3, when
	/// "e2_s02_tookbeanie" is 1 and the match's bundle contains "du3" but not "_hat", the value is
	/// raised by 3. The search then restarts, because i = -1 becomes 0 after the increment. For
	/// example, 10 becomes 13 and the list is searched again from the start.
	/// </summary>
	private JALVEVIA.T_50C082ED GetOutfitByValue(int OutfitVariableValue)
	{
		GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
		if (currentModel != null)
		{
			for (int i = 0; i < m_outfits.Count; i++)
			{
				if (m_outfits[i].variableValue == OutfitVariableValue)
				{
					if (currentEpisode.episodeNumber == 3 && T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal("e2_s02_tookbeanie") == 1 && outfits[i].bundleName.ToLower().Contains("du3") && !outfits[i].bundleName.ToLower().Contains("_hat"))
					{
						OutfitVariableValue += 3;
						i = -1;
					}
					else
					{
						return m_outfits[i];
					}
				}
			}
		}
		return null;
	}

	public int GetCurrentOutfitID()
	{
		// int.MinValue marks that no outfit is current.
		int result = int.MinValue;
		if (currentOutfitObject != null)
		{
			result = currentOutfitObject.variableValue;
		}
		return result;
	}

	/// <summary>
	/// Switches the character to another outfit and does nothing if it is already current.
	/// "outfit_deluxe5" has dlc cleared on the shared data object, which affects every later DLC
	/// check on it. An unregistered DLC outfit is swapped for the fallback. A matching stashed
	/// bundle is swapped back in without loading. Otherwise the current bundle is stashed and a new
	/// one is requested; loadImmediately controls whether the callback loads the GameObject.
	/// </summary>
	public void SwapOutfits(int OutfitVariableValue, bool loadImmediately = true)
	{
		JALVEVIA.T_50C082ED obj = GetOutfitByValue(OutfitVariableValue);
		if (obj != null && obj.nameKey.Equals("outfit_deluxe5"))
		{
			obj.dlc = false;
		}
		if (obj != null && obj.dlc && T_A6E913D1.Instance.m_dlcManager != null && !T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(obj.bundleName))
		{
			obj = GetFallbackOutfit();
		}
		if (obj != null && obj != currentOutfitObject)
		{
			if (string.IsNullOrEmpty(obj.bundleName))
			{
				// An empty bundle name aborts the swap before any bundle is unloaded or stashed.
				_1A25B0A83.T_EF48DC26.ErrorMsg("BAIL!  Outfit bundleName is invalid: " + obj.nodeName);
				return;
			}
			if (stashedCharacterAsset != null && stashedCharacterAsset.assetBundle != null)
			{
				string text = stashedCharacterAsset.bundleName;
				if (text.Contains("\\") || text.Contains("/"))
				{
					int val = text.LastIndexOf("\\");
					val = Mathf.Max(val, text.LastIndexOf("/"));
					text = text.Substring(val + 1);
				}
				if (text.Equals(obj.bundleName + T_317B260D.BUNDLE_POSTFIX))
				{
					if (currentCharacterAsset.assetBundle != null)
					{
						currentCharacterAsset.assetBundle.Unload(unloadAllLoadedObjects: true);
					}
					currentCharacterAsset = stashedCharacterAsset;
					stashedCharacterAsset = null;
					currentOutfitObject = obj;
					return;
				}
				stashedCharacterAsset.assetBundle.Unload(unloadAllLoadedObjects: true);
			}
			else if (currentCharacterAsset != null && currentCharacterAsset.assetBundle != null && T_A6E913D1.Instance.m_dlcManager != null && obj.dlc && !T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(obj.bundleName))
			{
				currentOutfitObject = m_outfits[2];
				if (currentCharacterAsset.bundleName.Equals(currentOutfitObject.bundleName + T_317B260D.BUNDLE_POSTFIX))
				{
					Debug.LogError((object)("SwapOutfits() - currentCharacterAsset " + currentCharacterAsset.bundleName + " is already loaded, doing nothing."));
					return;
				}
				currentCharacterAsset.bundleName = currentOutfitObject.bundleName + T_317B260D.BUNDLE_POSTFIX;
			}
			if (currentCharacterAsset != null && currentCharacterAsset.assetBundle != null)
			{
				// The old bundle stays loaded as the stash rather than being unloaded, so swapping
				// back is cheap until UnloadOldAssetBundle or the next swap releases it.
				stashedCharacterAsset = currentCharacterAsset;
			}
			currentOutfitObject = obj;
			currentCharacterAsset = new T_A657315E();
			ResolveCharacterBundleName();
			m_instantiateOnLoad = loadImmediately;
			SimpleBundleLoader.LoadDLCBundle(currentCharacterAsset.bundleName, CharacterBundleLoaded, null);
		}
		else if (obj == null)
		{
			Debug.LogError((object)("SwapOutfits() _ outfit not found for " + OutfitVariableValue));
		}
	}

	/// <summary>
	/// Releases the stash and always clears the field, even when no bundle was loaded.
	/// </summary>
	public void UnloadOldAssetBundle()
	{
		if (stashedCharacterAsset != null && stashedCharacterAsset.assetBundle != null)
		{
			stashedCharacterAsset.assetBundle.Unload(unloadAllLoadedObjects: true);
		}
		stashedCharacterAsset = null;
	}

	/// <summary>
	/// Brings the loaded character in line with the saved outfit. Unlike SwapOutfits, it unloads
	/// the current bundle instead of stashing it, and it always loads the GameObject on arrival.
	/// Its last step loads the GameObject when a bundle is already present but nothing was
	/// instantiated.
	/// </summary>
	public void EnsureCorrectOutfit()
	{
		if (outfits == null)
		{
			return;
		}
		JALVEVIA.T_50C082ED obj = GetSavedOutfit();
		if (obj.dlc && T_A6E913D1.Instance.m_dlcManager != null && !T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(obj.bundleName))
		{
			obj = GetFallbackOutfit();
		}
		if (obj != null && obj != currentOutfitObject)
		{
			if (currentCharacterAsset != null && currentCharacterAsset.assetBundle != null)
			{
				currentCharacterAsset.assetBundle.Unload(unloadAllLoadedObjects: true);
			}
			if (stashedCharacterAsset != null && stashedCharacterAsset.assetBundle != null)
			{
				string text = stashedCharacterAsset.bundleName;
				if (text.Contains("\\") || text.Contains("/"))
				{
					int val = text.LastIndexOf("\\");
					val = Mathf.Max(val, text.LastIndexOf("/"));
					text = text.Substring(val + 1);
				}
				if (text.Equals(obj.bundleName + T_317B260D.BUNDLE_POSTFIX))
				{
					currentCharacterAsset = stashedCharacterAsset;
					stashedCharacterAsset = null;
					currentOutfitObject = obj;
					return;
				}
				stashedCharacterAsset.assetBundle.Unload(unloadAllLoadedObjects: true);
			}
			currentOutfitObject = obj;
			currentCharacterAsset = new T_A657315E();
			ResolveCharacterBundleName();
			m_instantiateOnLoad = true;
			SimpleBundleLoader.LoadDLCBundle(currentCharacterAsset.bundleName, CharacterBundleLoaded, null);
		}
		if (currentCharacterAsset.instantiated == null && currentCharacterAsset.assetBundle != null)
		{
			currentCharacterAsset.instantiated = (currentCharacterAsset.assetBundle.LoadAsset(currentOutfitObject.bundleName, typeof(GameObject)) as GameObject);
		}
	}

	public void LoadCurrentMenu()
	{
		JALVEVIA.T_224FE4D7 currentMenuLevelObject = GetCurrentMenuLevelObject();
		if (currentMenuLevelObject != null)
		{
			T_A6E913D1.Instance.m_levelManager.LoadMenuLevel(currentMenuLevelObject);
		}
	}

	/// <summary>
	/// A finished current episode gives finishedEpisodeMenu and any other state gives initialMenu.
	/// An empty or unknown episode name falls back to the first episode's initialMenu, and with no
	/// episodes the result is null.
	/// </summary>
	public JALVEVIA.T_224FE4D7 GetCurrentMenuLevelObject()
	{
		string currentEpisodeName = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetCurrentEpisodeName();
		if (!string.IsNullOrEmpty(currentEpisodeName))
		{
			JALVEVIA.T_3502BF5D episode = GetEpisodeByName(currentEpisodeName);
			if (episode != null)
			{
				if (T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(currentEpisodeName) == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
				{
					return episode.finishedEpisodeMenu;
				}
				return episode.initialMenu;
			}
		}
		if (m_episodes.Count > 0)
		{
			return m_episodes[0].initialMenu;
		}
		return null;
	}

	/// <summary>
	/// Prefers the menu the level manager already holds and computes one from the save only when
	/// there is none.
	/// </summary>
	public JALVEVIA.T_224FE4D7 GetMenu()
	{
		if ((bool)T_A6E913D1.Instance && T_A6E913D1.Instance.m_levelManager != null)
		{
			JALVEVIA.T_224FE4D7 currentMenuObject = T_A6E913D1.Instance.m_levelManager.currentMenuObject;
			if (currentMenuObject != null)
			{
				return currentMenuObject;
			}
		}
		return GetCurrentMenuLevelObject();
	}

	/// <summary>
	/// Only ever raises the state and never lowers it. Returns whether both loads are done.
	/// </summary>
	private bool UpdateLoadedState()
	{
		if (m_episodesLoaded && m_saveDataLoaded)
		{
			m_loadedState = eLoadedState.kCriticalDataLoaded;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The first episode's name is only a default: whenever a model exists its saved name replaces
	/// it, and an empty saved name yields null.
	/// </summary>
	private JALVEVIA.T_3502BF5D GetCurrentEpisodeFromSave()
	{
		string text = string.Empty;
		if (episodes != null && episodes.Count > 0)
		{
			text = episodes[0].nodeName;
		}
		GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
		if (currentModel != null)
		{
			text = currentModel.GetCurrentEpisodeName();
		}
		return GetEpisodeByName(text);
	}

	/// <summary>
	/// Compares names ignoring case under the current culture. A null or empty name gives null.
	/// </summary>
	private JALVEVIA.T_3502BF5D GetEpisodeByName(string EpisodeName)
	{
		if (string.IsNullOrEmpty(EpisodeName))
		{
			return null;
		}
		for (int i = 0; i < episodes.Count; i++)
		{
			if (episodes[i].nodeName.Equals(EpisodeName, StringComparison.CurrentCultureIgnoreCase))
			{
				return episodes[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Clears m_graffitiStrings first, so repeated calls do not duplicate entries. It then collects
	/// the lowercased node name of every graffiti in every level of every episode and hands the
	/// list to the game state model.
	/// </summary>
	public void InitIgnoreList()
	{
		GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
		m_graffitiStrings.Clear();
		for (int i = 0; i < m_episodes.Count; i++)
		{
			for (int j = 0; j < m_episodes[i].levels.Count; j++)
			{
				for (int k = 0; k < m_episodes[i].levels[j].graffitis.Count; k++)
				{
					m_graffitiStrings.Add(m_episodes[i].levels[j].graffitis[k].nodeName.ToLowerInvariant());
				}
			}
		}
		currentModel.CreateIgnoreList(m_graffitiStrings);
	}

	/// <summary>
	/// Returns the episode's nameKey, or an empty string when no episode name matches.
	/// </summary>
	public string GetEpisodeKeyFromName(string EpisodeName)
	{
		for (int i = 0; i < episodes.Count; i++)
		{
			if (episodes[i].nodeName.Equals(EpisodeName, StringComparison.CurrentCultureIgnoreCase))
			{
				return episodes[i].nameKey;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns the scene's nameKey only when both the episode and the level node names match;
	/// otherwise it returns an empty string.
	/// </summary>
	public string GetSceneKeyFromEpisodeAndName(string EpisodeName, string NodeName)
	{
		JALVEVIA.T_3502BF5D episodeFromName = GetEpisodeByName(EpisodeName);
		if (episodeFromName != null && episodeFromName.levels != null)
		{
			for (int i = 0; i < episodeFromName.levels.Count; i++)
			{
				if (episodeFromName.levels[i].nodeName.Equals(NodeName, StringComparison.CurrentCultureIgnoreCase))
				{
					return episodeFromName.levels[i].nameKey;
				}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// The name is lowercased before the levelDict lookup, so only keys stored in lowercase can
	/// match. Returns null for an empty name or no current episode.
	/// </summary>
	public LevelBundleInfo GetLevel(string LevelName)
	{
		JALVEVIA.T_D81BBCF4 level;
		if (!string.IsNullOrEmpty(LevelName) && currentEpisode != null && currentEpisode.levelDict.TryGetValue(LevelName.ToLowerInvariant(), out level))
		{
			return level.loadLevel;
		}
		return null;
	}

	/// <summary>
	/// An unknown or empty name leaves currentScene unchanged rather than clearing it.
	/// </summary>
	public void SetCurrentScene(string LevelName)
	{
		JALVEVIA.T_D81BBCF4 value;
		if (!string.IsNullOrEmpty(LevelName) && currentEpisode != null && currentEpisode.levelDict.TryGetValue(LevelName.ToLowerInvariant(), out value))
		{
			currentScene = value;
		}
	}

	/// <summary>
	/// Compares by reference across all episodes, so an equal but distinct LevelBundleInfo never
	/// matches.
	/// </summary>
	public JALVEVIA.T_D81BBCF4 GetLevelObjectFromLoadLevel(LevelBundleInfo loadLevel)
	{
		if (episodes != null)
		{
			for (int i = 0; i < episodes.Count; i++)
			{
				if (episodes[i].levels == null)
				{
					continue;
				}
				for (int j = 0; j < episodes[i].levels.Count; j++)
				{
					if ((object)episodes[i].levels[j].loadLevel == (object)loadLevel)
					{
						return episodes[i].levels[j];
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Walks the whole data tree on every call and returns a new list each time.
	/// </summary>
	public List<JALVEVIA.T_217E2223> GetVideoData()
	{
		List<JALVEVIA.T_217E2223> list = new List<JALVEVIA.T_217E2223>();
		m_gameDataRoot.GetChildrenOfTypeRecursively(list);
		return list;
	}

	/// <summary>
	/// Uses the current scene's lowercased node name, then the first scene the level manager
	/// loaded, and otherwise an empty string.
	/// </summary>
	public string GetCurrentSceneName()
	{
		string text = string.Empty;
		if (currentScene != null)
		{
			return currentScene.nodeName.ToLowerInvariant();
		}
		_15C6DD6D9.T_8BE82202 firstLoadedScene = T_A6E913D1.Instance.m_levelManager.GetFirstLoadedScene();
		if (firstLoadedScene != null)
		{
			return firstLoadedScene.nodeName.ToLowerInvariant();
		}
		return text;
	}

	/// <summary>
	/// Stores the bundle even when it is null, so defaultAnimSet reflects a failed load. The asset
	/// name is the same constant as the bundle file name. It always returns true.
	/// </summary>
	public bool DefAnimSetLoaded(AssetBundle a, object o)
	{
		defaultAnimSet.assetBundle = a;
		if (a == null)
		{
			return true;
		}
		defaultAnimSet.instantiated = (defaultAnimSet.assetBundle.LoadAsset("defaultcharanimset.bytes", typeof(GameObject)) as GameObject);
		return true;
	}

	/// <summary>
	/// Stores the bundle, including null, into whichever asset is current when the callback runs.
	/// It loads the GameObject only when m_instantiateOnLoad is set.
	/// </summary>
	public bool CharacterBundleLoaded(AssetBundle a, object o)
	{
		currentCharacterAsset.assetBundle = a;
		if (a == null)
		{
			return true;
		}
		if (m_instantiateOnLoad)
		{
			CharLoad();
		}
		return true;
	}

	/// <summary>
	/// Loads the GameObject named by the current outfit's bundle name. It resets
	/// m_instantiateOnLoad so that a deferred SwapOutfits affects only that one load.
	/// </summary>
	public void CharLoad()
	{
		currentCharacterAsset.instantiated = (currentCharacterAsset.assetBundle.LoadAsset(currentOutfitObject.bundleName, typeof(GameObject)) as GameObject);
		m_instantiateOnLoad = true;
	}
}
