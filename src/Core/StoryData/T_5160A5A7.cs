/*
 * GameStateManager owns a single GameStateModel and runs its life cycle: it loads the initial
 * story data, binds it to the model, and then loads or creates the save for the current slot once
 * preferences and save headers are ready. Save and read operations pass through readiness checks
 * first: the model must exist, it must not be locked, a slot must be set for saves, and a valid
 * user must be present. Change notifications are raised as events only when they come from the
 * owned model. Startup runs in this order: Initialize subscribes PreferencesInitialized, which
 * subscribes LoadCurrentSlotAtStart to headers loaded. That handler then loads or saves
 * immediately, or defers the work through onModelLoaded.
 */
using Core;
using _1A25B0A83;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Core.StoryData
{
	public class GameStateManager
	{
		private const string c_initialDataExtension = ".et.bytes";

		private const string c_saveFileExtension = ".pwg";

		/// <summary>
		/// The literal "CurrentSaveSlot" used when reading and writing the slot number matches this
		/// key.
		/// </summary>
		public const string c_currentSlotKey = "CurrentSaveSlot";

		private GameStateModel m_currentModel;

		/// <summary>
		/// Set only after an initial graph has been deserialized and bound. It lets
		/// CurrentModelExists report true while a slot load is pending.
		/// </summary>
		public bool m_initialDataLoaded;

		/// <summary>
		/// Invoked after the initial data is bound. Startup handlers add themselves here and remove
		/// themselves when called, so each runs once.
		/// </summary>
		public Action onModelLoaded;

		/// <summary>
		/// False from the start of LoadCurrentModel until GameDataFinishedLoading runs.
		/// </summary>
		private bool m_modelLoaded;

		/// <summary>
		/// Set during checkpoints and saves. After a save completes it is cleared by a delayed
		/// coroutine.
		/// </summary>
		public bool m_waitingForCheckpoint;

		private int m_currentSlot = 1;

		/// <summary>
		/// A reused buffer for GetCompletedEpisodes, so counting does not allocate a new list each
		/// call.
		/// </summary>
		private List<EpisodePlaythroughModel> m_episodeListCache = new List<EpisodePlaythroughModel>();

		public static Action s_onModelLoadChanged;

		public int currentSlot => m_currentSlot;

		public event Action<StoryValue> OnValueChange;

		public event Action OnObjectiveChange;

		public event Action<string, bool> OnFlagChange;

		public GameStateManager()
		{
			m_currentModel = new GameStateModel();
			m_modelLoaded = false;
		}

		public void Initialize()
		{
			// The id is generated and the model registered only while uniqueId is null, so a
			// repeated Initialize does not register the model twice.
			if (m_currentModel.uniqueId == null)
			{
				m_currentModel.GenerateUniqueId();
				_169E4A3E.T_FC8F80C9.RegisterObject(m_currentModel);
			}
			T_4374D5FF.onPrefsInitialized += PreferencesInitialized;
			SetCurrentSaveSlot(0);
			// Without the asset loader, ResetGameState reads the file synchronously, so when the
			// file exists the initial data is bound before Initialize returns.
			ResetGameState();
		}

		public void PreferencesInitialized()
		{
			m_currentSlot = (int)T_4374D5FF.ReadNumber("CurrentSaveSlot");
			// Removing the handler before adding it keeps a single subscription if preferences
			// initialize more than once.
			T_A6E913D1.Instance.m_saveManager.onHeadersLoaded -= LoadCurrentSlotAtStart;
			T_A6E913D1.Instance.m_saveManager.onHeadersLoaded += LoadCurrentSlotAtStart;
		}

		public void LoadCurrentSlotAtStart()
		{
			T_A6E913D1.Instance.m_saveManager.onHeadersLoaded -= LoadCurrentSlotAtStart;
			// A stored slot outside 0 to c_numSlots - 1, such as -1, falls back to slot 0.
			if (currentSlot < 0 || currentSlot >= GameDataSaveManager.c_numSlots)
			{
				SetCurrentSaveSlot(0);
			}
			// If the slot has data it is loaded, or the load is deferred. If it has none, the code
			// first tries to write the current model as a new save. If the model does not exist
			// yet, the save waits for onModelLoaded. Otherwise it only reports that the data is
			// loaded.
			if (T_A6E913D1.Instance.m_saveManager.SlotExists(currentSlot))
			{
				if (T_A6E913D1.Instance.m_saveManager.RecentCheckResultedInCorrupt)
				{
					// When the last check found the save corrupt, this stops without loading or
					// saving anything.
					return;
				}
				T_A6E913D1.Instance.m_saveManager.onGameDataLoaded -= T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded;
				T_A6E913D1.Instance.m_saveManager.onGameDataLoaded += T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded;
				// LoadCurrentModel needs CurrentModelExists, so before the initial data is bound
				// the load waits for onModelLoaded.
				if (m_initialDataLoaded)
				{
					LoadCurrentModel(currentSlot);
				}
				else
				{
					onModelLoaded += LoadCurrentSlotAfterInitialModel;
				}
			}
			else if (SaveCurrentModel())
			{
				_1A25B0A83.T_EF48DC26.Msg("Game Data Save has been generated new because there was no data to be loaded in the current slot");
				T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
			}
			else if (!CurrentModelExists())
			{
				onModelLoaded += SaveCurrentSlotAtStart;
			}
			else
			{
				// The model exists but the save was refused, for example because the model is
				// locked or no valid user is present.
				T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
			}
		}

		public void CallLoadOnModelLoad()
		{
			onModelLoaded -= CallLoadOnModelLoad;
			T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
		}

		public void AttemptToSaveTestSave()
		{
		}

		/// <summary>
		/// SaveDataLoaded is called whether or not the save succeeded, so startup continues either
		/// way.
		/// </summary>
		public void SaveCurrentSlotAtStart()
		{
			onModelLoaded -= SaveCurrentSlotAtStart;
			if (SaveCurrentModel())
			{
				_1A25B0A83.T_EF48DC26.Msg("Game Data Save has been generated new because there was no data to be loaded in the current slot");
			}
			else
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("GameStateManager: Could not make initial new save for active slot!");
			}
			T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
		}

		public void LoadCurrentSlotAfterInitialModel()
		{
			onModelLoaded -= LoadCurrentSlotAfterInitialModel;
			LoadCurrentModel(currentSlot);
		}

		public void ResetGameState(bool useAssetLoader = false)
		{
			if (useAssetLoader)
			{
				// The asynchronous path finishes in GameStateLoaded, which runs the same steps as
				// the synchronous path below.
				T_317B260D.s_instance.LoadAsset(Application.streamingAssetsPath + "/Data/InitialData.et.bytes", GameStateLoaded, null);
				return;
			}
			ExportedStoryGraph storyGraph = null;
			string text = GameDataManager.LoadDataFile(Application.streamingAssetsPath + "/Data/InitialData.et.bytes");
			if (text != null)
			{
				storyGraph = _169E4A3E.T_637DB83B.DeserializeJsonObject<ExportedStoryGraph>(text);
			}
			// The steps run in order: post-load, pointer fixup, bind, set the flag, then notify.
			// onModelLoaded fires after m_initialDataLoaded is set, so deferred handlers find the
			// initial data in place.
			if (storyGraph != null)
			{
				storyGraph.PostLoad(null);
				_169E4A3E.T_FC8F80C9.FixupPointers();
				BuildFromStoryExport(storyGraph);
				m_initialDataLoaded = true;
				if (onModelLoaded != null)
				{
					onModelLoaded();
				}
			}
			else
			{
				// On this path onModelLoaded never fires, so any startup handlers deferred on it
				// stay pending.
				_1A25B0A83.T_EF48DC26.Msg("Could not find initial data file in streaming assets. There will be no characters, items, or variables.");
			}
		}

		public void SetGraphFromModel()
		{
			if (CheckCurrentModelForReadReadiness())
			{
				m_currentModel.SetGraphFromModel();
			}
		}

		/// <summary>
		/// Returns true on every branch. A null asset, an unloaded asset or a failed deserialize
		/// only logs a message.
		/// </summary>
		protected bool GameStateLoaded(AssetData asset, object userData)
		{
			if (asset == null)
			{
				_1A25B0A83.T_EF48DC26.Msg("Could not find initial data file in resources. There will be no characters, items, or variables.");
				return true;
			}
			if (asset.m_asset == null)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("GameStateManager.GameStateLoaded: GameStateLoaded call was made, but passed asset.m_asset appears to be unloaded meaning this call was made from an unload queue. This call will be ignored, but why is this callback being made from an unload queue?");
				return true;
			}
			ExportedStoryGraph storyGraph = asset.Deserialize<ExportedStoryGraph>();
			if (storyGraph == null)
			{
				_1A25B0A83.T_EF48DC26.Msg("Could not find initial data file in resources. There will be no characters, items, or variables.");
				return true;
			}
			storyGraph.PostLoad(null);
			_169E4A3E.T_FC8F80C9.FixupPointers();
			BuildFromStoryExport(storyGraph);
			m_initialDataLoaded = true;
			if (onModelLoaded != null)
			{
				onModelLoaded();
			}
			return true;
		}

		public void InternalTriggerValueChanged(GameStateModel model, StoryValue value)
		{
			// A notification from any model other than m_currentModel logs an error and raises no
			// event.
			if (model == m_currentModel)
			{
				if (this.OnValueChange != null)
				{
					this.OnValueChange(value);
				}
			}
			else
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Error in GameStateManager.InternalTriggerFlagChanged - event called for wrong save file!");
			}
		}

		public void InternalTriggerObjectiveChanged(GameStateModel model)
		{
			if (model == m_currentModel)
			{
				if (this.OnObjectiveChange != null)
				{
					this.OnObjectiveChange();
				}
			}
			else
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Error in GameStateManager.InternalTriggerFlagChanged - event called for wrong save file!");
			}
		}

		public void InternalTriggerFlagChanged(GameStateModel model, string flagName, bool value)
		{
			if (model == m_currentModel)
			{
				if (this.OnFlagChange != null)
				{
					this.OnFlagChange(flagName, value);
				}
			}
			else
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Error in GameStateManager.InternalTriggerFlagChanged - event called for wrong save file!");
			}
		}

		/// <summary>
		/// Writes the slot to preferences on every call with no range check, so callers validate
		/// the slot first.
		/// </summary>
		public void SetCurrentSaveSlot(int slot)
		{
			m_currentSlot = slot;
			T_4374D5FF.WriteNumber("CurrentSaveSlot", m_currentSlot);
		}

		public void BuildFromStoryExport(ExportedStoryGraph storyGraph)
		{
			m_currentModel.Bind(storyGraph);
			m_modelLoaded = true;
		}

		/// <summary>
		/// Unlike the read check, this one also requires a non-negative slot. It does not check the
		/// upper bound.
		/// </summary>
		private bool CheckCurrentModelForSaveReadiness()
		{
			if (!CurrentModelExists())
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("GameStateManager.CheckCurrentModelForSaveReadiness: No current model to save or model is loading");
				return false;
			}
			if (m_currentModel.IsLocked)
			{
				_1A25B0A83.T_EF48DC26.Msg("GameStateManager.CheckCurrentModelForSaveReadiness: Current model is locked for serialization and should not be re-saved.");
				return false;
			}
			if (m_currentSlot < 0)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("GameStateManager.CheckCurrentModelForSaveReadiness: No slot selected to save to");
				return false;
			}
			if (!T_745393DF.HasValidUser())
			{
				_1A25B0A83.T_EF48DC26.Msg("GameStateManager.CheckCurrentModelForSaveReadiness: No valid user is selected");
				return false;
			}
			return true;
		}

		private bool CheckCurrentModelForReadReadiness()
		{
			if (!CurrentModelExists())
			{
				_1A25B0A83.T_EF48DC26.Msg("GameStateManager.CheckCurrentModelForReadReadiness: Current model is null or has not finished loading");
				return false;
			}
			if (m_currentModel.IsLocked)
			{
				_1A25B0A83.T_EF48DC26.Msg("GameStateManager.CheckCurrentModelForReadReadiness: Current model is locked for serialization and should not be loaded.");
				return false;
			}
			if (!T_745393DF.HasValidUser())
			{
				_1A25B0A83.T_EF48DC26.Msg("GameStateManager.CheckCurrentModelForReadReadiness: No valid user is selected");
				return false;
			}
			return true;
		}

		public bool SaveCurrentModel(bool forceRegularSave = false)
		{
			if (!CheckCurrentModelForSaveReadiness())
			{
				return false;
			}
			OLSManager.CheckLinkStatus();
			// With currentEpisodeNumber 4 and forceRegularSave false, SaveFarewell is used. If
			// that call fails, false is returned without trying a regular save. Passing
			// forceRegularSave true always takes SaveToSlot.
			if (!forceRegularSave && T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 4)
			{
				if (T_A6E913D1.Instance.m_saveManager.SaveFarewell(m_currentSlot))
				{
					// The completion handler is subscribed only after the save call succeeds, and
					// it unsubscribes itself.
					T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete += SaveFarewellFinished;
					return true;
				}
			}
			else if (T_A6E913D1.Instance.m_saveManager.SaveToSlot(m_currentSlot))
			{
				T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete += SaveFinished;
				return true;
			}
			return false;
		}

		public void SaveFinished()
		{
			// Keeps m_waitingForCheckpoint true for 2.5 seconds after the save, then backs up the
			// slot.
			m_waitingForCheckpoint = true;
			T_A6E913D1.Instance.StartCoroutine(ClearCheckpointWaitAfterDelay(2.5f));
			T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete -= SaveFinished;
			GameDataBackupManager.Singleton.SaveBackup(m_currentSlot);
		}

		public void SaveFarewellFinished()
		{
			m_waitingForCheckpoint = true;
			T_A6E913D1.Instance.StartCoroutine(ClearCheckpointWaitAfterDelay(2.5f));
			T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete -= SaveFarewellFinished;
			FarewellBackupManager.Singleton.SaveBackup(m_currentSlot);
		}

		private IEnumerator ClearCheckpointWaitAfterDelay(float delay)
		{
			yield return T_DAEEFD72.Seconds(delay);
			m_waitingForCheckpoint = false;
		}

		/// <summary>
		/// A slot of -1, or any negative value, means the current slot. A save-readiness check is
		/// required even though this is a load.
		/// </summary>
		public void LoadAndReconcileFarewellData(int slot = -1)
		{
			if (CheckCurrentModelForSaveReadiness())
			{
				if (slot < 0)
				{
					slot = currentSlot;
				}
				T_A6E913D1.Instance.m_saveManager.LoadFarewell(slot);
			}
		}

		public void CheckpointCurrentModel(string identifier, string location, bool overwrite)
		{
			if (CurrentModelExists())
			{
				// The flag is set before checking readiness. When save readiness fails, the model
				// is still checkpointed, but the callback only clears the flag and saves nothing.
				// When it passes, ModelCheckpointCompleted saves once the checkpoint finishes.
				m_waitingForCheckpoint = true;
				CheckpointEventLogger.PerformCheckpoint();
				if (!CheckCurrentModelForSaveReadiness())
				{
					m_currentModel.CheckpointCurrentModel(identifier, location, overwrite, delegate
					{
						m_waitingForCheckpoint = false;
					});
				}
				else if (!m_currentModel.IsLocked)
				{
					m_currentModel.CheckpointCurrentModel(identifier, location, overwrite, ModelCheckpointCompleted);
				}
				else
				{
					_1A25B0A83.T_EF48DC26.WarningMsg("GameStateManager.CheckpointCurrentModel: could not perform the checkpoint because the model is locked for serialization");
				}
			}
		}

		public void SceneCheckpointCurrentModel(string identifier, string location, bool overwrite, bool updateCurrent = true)
		{
			if (!CurrentModelExists())
			{
				return;
			}
			m_waitingForCheckpoint = true;
			if (!m_currentModel.IsLocked)
			{
				// The scene checkpoint takes no callback, so saving follows it directly. A locked
				// model skips the checkpoint and also fails save readiness, which clears the flag.
				m_currentModel.SceneCheckpointCurrentModel(identifier, location, overwrite, updateCurrent);
			}
			else
			{
				_1A25B0A83.T_EF48DC26.WarningMsg("GameStateManager.SceneCheckpointCurrentModel: could not perform the checkpoint because the model is locked for serialization");
			}
			if (!CheckCurrentModelForSaveReadiness())
			{
				m_waitingForCheckpoint = false;
			}
			else
			{
				ModelCheckpointCompleted();
			}
		}

		public void ModelCheckpointCompleted()
		{
			// SaveFinished sets the flag again once the save completes.
			m_waitingForCheckpoint = false;
			SaveCurrentModel();
		}

		public void LoadSceneCheckpoint(string identifier)
		{
			if (CheckCurrentModelForReadReadiness())
			{
				m_currentModel.SetModelFromCheckpoint(identifier);
			}
		}

		public void LoadLastCheckpoint(bool reloadScene = false)
		{
			if (!CheckCurrentModelForReadReadiness())
			{
				return;
			}
			// The checkpoint checked depends on IsInE4: e4Checkpoint inside that state,
			// currentCheckpoint otherwise.
			if (m_currentModel.IsInE4())
			{
				if (m_currentModel.e4Checkpoint == null)
				{
					_1A25B0A83.T_EF48DC26.WarningMsg("GameStateManager.LoadLastCheckpoint: No current checkpoint exists to be loaded");
					return;
				}
			}
			else if (m_currentModel.currentCheckpoint == null)
			{
				_1A25B0A83.T_EF48DC26.WarningMsg("GameStateManager.LoadLastCheckpoint: No current checkpoint exists to be loaded");
				return;
			}
			m_currentModel.SetModelFromLastCheckpoint(reloadScene);
		}

		public bool LoadCurrentModel(int slot)
		{
			// Refuses to start while another load is still waiting for its callback.
			if (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("GameStateManager.LoadCurrentModel: Cannot load because another load is currently executing");
				return false;
			}
			if (!CheckCurrentModelForReadReadiness())
			{
				return false;
			}
			if (slot < 0 || slot >= GameDataSaveManager.c_numSlots)
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg($"GameStateManager.LoadCurrentModel: An invalid savenumber was provided, it will be clamped to a valid range, currently {0} to {GameDataSaveManager.c_numSlots - 1}");
				// With three slots, for example, 5 becomes 2 and -1 becomes 0.
				slot = Mathf.Clamp(slot, 0, GameDataSaveManager.c_numSlots - 1);
			}
			m_modelLoaded = false;
			// The slot is persisted before the load attempt, so a failed LoadFromSlot still leaves
			// the new slot selected and m_modelLoaded false.
			SetCurrentSaveSlot(slot);
			if (T_A6E913D1.Instance.m_saveManager.LoadFromSlot(m_currentSlot))
			{
				T_A6E913D1.Instance.m_saveManager.onGameDataLoaded += GameDataFinishedLoading;
				return true;
			}
			return false;
		}

		public void GameDataFinishedLoading()
		{
			m_modelLoaded = true;
			T_A6E913D1.Instance.m_saveManager.onGameDataLoaded -= GameDataFinishedLoading;
		}

		public void ResetStateToInitial()
		{
			if (CurrentModelExists())
			{
				_1A25B0A83.T_EF48DC26.Msg("GameDataStateManager: Resetting Game State to initial data!");
				m_currentModel.ResetToInitial();
				T_A6E913D1.Instance.m_dawnUI.ResetWindowsForUserDataChange();
			}
		}

		public void PerformSoftReset()
		{
			// Variables on the ignore list keep their values. Items return to their initial
			// owners, and flags, the objective and float values are cleared. Checkpoints, episodes
			// and the infocast cache are not touched here.
			if (!CurrentModelExists() || m_currentModel.IsLocked)
			{
				return;
			}
			for (int i = 0; i < m_currentModel.variables.Count; i++)
			{
				if (!m_currentModel.IgnoreListContainsName(m_currentModel.variables[i].Name()))
				{
					m_currentModel.variables[i].currentValue = m_currentModel.variables[i].InitialValue();
				}
			}
			for (int j = 0; j < m_currentModel.items.Count; j++)
			{
				m_currentModel.items[j].currentOwnedBy = m_currentModel.items[j].storyItem.initalOwnedBy;
			}
			m_currentModel.flags.Clear();
			m_currentModel.currentObjective = string.Empty;
			m_currentModel.floatValuesDict.Clear();
		}

		public bool CurrentModelExists()
		{
			// True when the model is non-null and either a slot load has finished or the initial
			// data is bound.
			if (GetCurrentModel() != null)
			{
				if (!m_modelLoaded)
				{
					return m_initialDataLoaded;
				}
				return true;
			}
			return false;
		}

		public GameStateModel GetCurrentModel()
		{
			return m_currentModel;
		}

		public bool CurrentModelHasCheckpoint(string identifier)
		{
			if (!CurrentModelExists())
			{
				return false;
			}
			return m_currentModel.HasCheckpoint(identifier);
		}

		public string GetLastCheckpointIdentifier()
		{
			if (!CurrentModelExists())
			{
				return null;
			}
			return m_currentModel.GetCurrentCheckpointIdentifier();
		}

		public int GetCompletedEpisodes()
		{
			if (!CurrentModelExists())
			{
				return 0;
			}
			int num = 0;
			m_currentModel.GetEpisodeListCopy(ref m_episodeListCache);
			for (int i = 0; i < m_episodeListCache.Count; i++)
			{
				if (m_episodeListCache[i].episodeState == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
				{
					num++;
				}
			}
			return num;
		}

		public void FinishCurrentEpisode(int episodeNumber)
		{
			string text = m_currentModel.GetCurrentEpisodeName();
			// Episode 4 uses the name "E4" instead of the current episode name. An empty name logs
			// an error, but the state check still runs.
			if (episodeNumber == 4)
			{
				text = "E4";
			}
			if (string.IsNullOrEmpty(text))
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Could not mark the current episode finished, no current episode found");
			}
			if (m_currentModel.GetEpisodeStateByName(text) == EpisodePlaythroughModel.eEpisodePlayState.kInProgress)
			{
				m_currentModel.SetEpisodeStateByName(text, EpisodePlaythroughModel.eEpisodePlayState.kFinished);
				// Episode 2, for example, produces the checkpoint "Episode2End", saved without
				// updating the current checkpoint.
				SceneCheckpointCurrentModel($"Episode{episodeNumber}End", null, true, updateCurrent: false);
				T_A6E913D1.Instance.m_levelManager.UnloadCurrentLevel(false);
				T_A6E913D1.Instance.m_gameDataManager.LoadCurrentMenu();
			}
			else
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Could not mark the current episode finished, episode is not currently in progress.");
			}
		}

		public void ClearOutE4Data()
		{
			if (!CurrentModelExists())
			{
				return;
			}
			List<CheckpointModel> checkpoints = new List<CheckpointModel>();
			// Works on a copy, so removing checkpoints does not disturb the loop. Identifiers such
			// as "E4_Start" match without regard to case.
			m_currentModel.GetCheckpointListCopy(ref checkpoints);
			for (int i = 0; i < checkpoints.Count; i++)
			{
				if (checkpoints[i].pointIdentifier.StartsWith("e4", StringComparison.InvariantCultureIgnoreCase))
				{
					m_currentModel.RemoveCheckpoint(checkpoints[i].pointIdentifier);
				}
			}
			m_currentModel.SetE4CurrentCheckpoint(null);
			// Episode 4 returns to not played unless it is unavailable.
			if (m_currentModel.GetEpisodeStateByNumber(4) != EpisodePlaythroughModel.eEpisodePlayState.kUnavailable)
			{
				m_currentModel.SetEpisodeStateByNumber(4, EpisodePlaythroughModel.eEpisodePlayState.kNotPlayed);
			}
		}

		public bool EvaluateConditional(STConditionalBase conditional)
		{
			if (conditional != null)
			{
				return conditional.InternalEvaluate(m_currentModel);
			}
			return false;
		}

		public void ConsumeConditional(STConditionalBase conditional)
		{
			if (conditional != null)
			{
				conditional.Consume();
			}
		}

		public STConditionalBase EvaluateMultipleConditionals(params STConditionalBase[] conditionals)
		{
			// Returns the first conditional that evaluates true, in argument order. An empty
			// argument list returns null.
			for (int i = 0; i < conditionals.Length; i++)
			{
				if (conditionals[i].InternalEvaluate(m_currentModel))
				{
					return conditionals[i];
				}
			}
			return null;
		}

		public void ExecuteCommand(STCommandBase command)
		{
			if (command != null)
			{
				command.Do(m_currentModel);
			}
		}

		public void SetFloatValue(string key, float value)
		{
			if (!CurrentModelExists())
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("GameStateManager.SetFloatValue: Cannot set float because the current model does not exist");
			}
			else
			{
				m_currentModel.ModifyAddFloatDictValue(key, value);
			}
		}

		public float GetFloatValue(string key, float defaultValue = float.PositiveInfinity)
		{
			// Without a model this returns defaultValue, which is positive infinity unless the
			// caller passes another value.
			if (!CurrentModelExists())
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("GameStateManager.GetFloatValue: Cannot get float because the current model does not exist");
				return defaultValue;
			}
			return m_currentModel.GetFloatDictValue(key, defaultValue);
		}

		public string GetInfocastCache(string key)
		{
			// The fallback is looked up from "INFOCAST_DEFAULT" on every call, even when the model
			// has the key.
			string defaultValue = T_A7F32A9D.Get("INFOCAST_DEFAULT");
			if (!CurrentModelExists())
			{
				return defaultValue;
			}
			return m_currentModel.GetInfoCastValue(key, defaultValue);
		}
	}
}
namespace Core.StoryData
{
	public class StoryValue : _169E4A3E.T_78CE2E9C
	{
		public string objectName
		{
			get;
			set;
		}
	}
}
