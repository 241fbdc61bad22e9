/*
 * Manages backup copies of the bonus-episode save for each slot, on top of GameDataBackupManager.
 * Backups are found as directories under the save manager's GenericSlotPath whose names contain
 * the prefix, then filtered by slot and sorted by time value. SaveBackup_CR trashes old entries
 * until there is room and writes a new one. Recovery runs through UserBackupRecoveryApprove, which
 * trashes the corrupted slot's data; GetLatestBackup then starts RetrieveLatestBackup_CR, which
 * loads backups newest first and passes the result to OnBackupRetrieved to apply and save. Most
 * steps poll the save manager's waiting flags every frame, so each load or save starts only after
 * the pending one ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Backup manager for bonus-episode saves; it keeps at most _MaxNumBackups backups (1) for each slot.
/// </summary>
public class FarewellBackupManager : GameDataBackupManager
{
	/// <summary>
	/// Created with new on the first read of Singleton, not added as a component.
	/// </summary>
	private static FarewellBackupManager s_instance;

	private List<GameDataBackupManager.TitleValues> m_titleValues;

	/// <summary>
	/// Non-null while a retrieval coroutine runs. GetLatestBackup refuses a second retrieval until
	/// RetrieveLatestBackup_CR sets this back to null.
	/// </summary>
	private Coroutine m_retrievalCoroutine;

	/// <summary>
	/// Invoked once by RetrieveLatestBackup_CR and then set to null, so a later retrieval cannot
	/// fire an old callback.
	/// </summary>
	private Action<FarewellBackupManager.FarewellBackupData> m_retrievalCallback;

	/// <summary>
	/// RetrieveLatestBackup_CR sets this to null before loading and reads it after each load
	/// completes. A non-null value counts as a successful load. Nothing else in this class assigns
	/// it.
	/// </summary>
	public static FarewellData s_loadedFarewellData;

	protected override string _BackupNamePrefix
	{
		get
		{
			return "BackupBonusSave";
		}
	}

	protected override int _MaxNumBackups
	{
		get
		{
			return 1;
		}
	}

	public static FarewellBackupManager Singleton
	{
		get
		{
			if (FarewellBackupManager.s_instance == null)
			{
				FarewellBackupManager.CreateInstance();
			}
			return FarewellBackupManager.s_instance;
		}
	}

	public FarewellBackupManager()
	{
	}

	private static void CreateInstance()
	{
		if (FarewellBackupManager.s_instance == null)
		{
			FarewellBackupManager.s_instance = new FarewellBackupManager();
		}
	}

	/// <summary>
	/// Waits one frame, then answers from the synchronous GetSaveEntriesForSlot. A null callback is
	/// allowed and the result is then dropped.
	/// </summary>
	protected override IEnumerator GetSaveEntriesForSlotAsync_CR(int slot, Action<List<GameDataBackupManager.TitleValues>> callback)
	{
		yield return null;
		if (callback != null)
		{
			callback(
				this.GetSaveEntriesForSlot(slot));
		}
	}

	/// <summary>
	/// Returns an empty list when the slot is outside 0 to c_numSlots-1, when listing the
	/// directories throws, or when nothing matches. Only entries whose title parses to the
	/// requested slot with a positive time value are kept.
	/// </summary>
	protected override List<GameDataBackupManager.TitleValues> GetSaveEntriesForSlot(int slot)
	{
		List<GameDataBackupManager.TitleValues> titleValues = new List<GameDataBackupManager.TitleValues>();
		if (slot < 0 || slot >= GameDataSaveManager.c_numSlots)
		{
			return titleValues;
		}
		string[] directories = null;
		try
		{
			directories = System.IO.Directory.GetDirectories(T_A6E913D1.Instance.m_saveManager.GenericSlotPath);
		}
		catch (Exception exception)
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg(string.Concat("GameDataBackupManager.SaveBackup: Could not get the list of directories due to an exception: ", exception.Message));
			_1A25B0A83.T_EF48DC26.ErrorMsg(exception.StackTrace);
			return titleValues;
		}
		if (directories != null && (int)directories.Length > 0)
		{
			List<string> backupNames = new List<string>();
			for (int i = 0; i < (int)directories.Length; i++)
			{
				if (directories[i].Contains(this._BackupNamePrefix))
				{
					// Removes the base path so the name is relative to GenericSlotPath. That
					// relative form is what is stored in m_name and later passed to TrashSlot and
					// LoadFromLocation.
					directories[i] = directories[i].Replace(T_A6E913D1.Instance.m_saveManager.GenericSlotPath, string.Empty);
					backupNames.Add(directories[i]);
				}
			}
			for (int j = 0; j < backupNames.Count; j++)
			{
				GameDataBackupManager.TitleValues titleValue = this._ReadTitleString(backupNames[j]);
				if (titleValue.m_slot == slot && titleValue.m_timeValue > 0)
				{
					titleValues.Add(titleValue);
				}
			}
			// Sorted by ascending time value, so index 0 holds the smallest value. SaveBackup_CR
			// trashes from the front and RetrieveLatestBackup_CR loads from the back.
			titleValues.Sort(new Comparison<GameDataBackupManager.TitleValues>((GameDataBackupManager.TitleValues first, GameDataBackupManager.TitleValues second) => first.m_timeValue.CompareTo(second.m_timeValue)));
		}
		return titleValues;
	}

	/// <summary>
	/// Blocks pausing, shows loading, trashes the corrupted slot's bonus data, and clears the
	/// in-memory E4 data if that slot is active. It then requests the newest backup. If there is no
	/// backup or a retrieval is already running, the failure path runs at once.
	/// </summary>
	protected override void UserBackupRecoveryApprove()
	{
		GameDataBackupManager.s_recoveryInProgress = true;
		T_5B2946BB.s_disallowPausing = true;
		PrototyperClient.s_instance.ShowLoading();
		GameDataSaveManager.s_failedLoadLastAcceptedSlot = (GameDataSaveManager.eBackupRecoveryResponse)GameDataBackupManager.s_corruptedSlot;
		if (GameDataBackupManager.s_corruptedSlot >= 0 && GameDataBackupManager.s_corruptedSlot < GameDataSaveManager.c_numSlots)
		{
			T_A6E913D1.Instance.m_saveManager.TrashFarewell(GameDataBackupManager.s_corruptedSlot);
			if (GameDataBackupManager.s_corruptedSlot == T_A6E913D1.Instance.m_gameStateManager.currentSlot)
			{
				T_A6E913D1.Instance.m_gameStateManager.ClearOutE4Data();
			}
		}
		if (!this.GetLatestBackup(GameDataBackupManager.s_corruptedSlot, new Action<FarewellBackupManager.FarewellBackupData>(this.OnBackupRetrieved)))
		{
			this.OnBackupProcedureFailed();
		}
	}

	protected void OnBackupRetrieved(FarewellBackupManager.FarewellBackupData backupData)
	{
		// A failed retrieval leaves the trashed slot empty and takes the failure path.
		if (!backupData.m_success)
		{
			this.OnBackupProcedureFailed();
		}
		else
		{
			FarewellData.ApplyToGameState(backupData.m_data);
			if (T_A6E913D1.Instance.m_saveManager.SaveFarewell(GameDataBackupManager.s_corruptedSlot))
			{
				// Removing the handler before adding it keeps it subscribed only once, even when
				// recovery runs more than once.
				T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete -= new Action(this.OnBackupRecoverySaveComplete);
				T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete += new Action(this.OnBackupRecoverySaveComplete);
			}
			else
			{
				_1A25B0A83.T_EF48DC26.WarningMsg("Backup data was recovered and set to the current model but could not save the recovered data back to the disk");
				this.OnBackupProcedureFailed();
			}
		}
	}

	/// <summary>
	/// Resets the shared recovery state; -1 marks that no slot is corrupted. It also resumes the
	/// splash, hides loading and allows pausing again.
	/// </summary>
	protected override void UserBackupRecoveryPromptClose()
	{
		GameDataBackupManager.s_recoveryInProgress = false;
		GameDataBackupManager.s_corruptedSlot = -1;
		T_EDB11480.PauseSplash(false);
		PrototyperClient.s_instance.HideLoading();
		T_5B2946BB.s_disallowPausing = false;
		this._OnBackupOperationComplete();
	}

	/// <summary>
	/// On denial the corrupted bonus data is trashed and nothing is restored. If it was the active
	/// slot, the game also returns to the main menu.
	/// </summary>
	protected override void UserBackupRecoveryDeny()
	{
		GameDataSaveManager.s_failedLoadLastAcceptedSlot = GameDataSaveManager.eBackupRecoveryResponse.kDenied;
		T_EDB11480.PauseSplash(false);
		if (GameDataBackupManager.s_corruptedSlot >= 0 && GameDataBackupManager.s_corruptedSlot < GameDataSaveManager.c_numSlots)
		{
			T_A6E913D1.Instance.m_saveManager.TrashFarewell(GameDataBackupManager.s_corruptedSlot);
			if (GameDataBackupManager.s_corruptedSlot == T_A6E913D1.Instance.m_gameStateManager.currentSlot)
			{
				T_A6E913D1.Instance.m_gameStateManager.ClearOutE4Data();
				T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kMainMenu);
			}
		}
		this._OnBackupOperationComplete();
	}

	protected override IEnumerator SaveBackup_CR(int slot)
	{
		List<GameDataBackupManager.TitleValues> backupSlotValues = this.GetSaveEntriesForSlot(slot);
		// Deletes one entry per pass, oldest first, and waits for each to finish before the next.
		// Example: with two existing backups and a limit of 1, it runs with counts 2 and then 1
		// and stops at 0, leaving room for the new backup.
		while (backupSlotValues.Count >= this._MaxNumBackups)
		{
			T_A6E913D1.Instance.m_saveManager.TrashSlot(backupSlotValues[0].m_name);
			while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback || T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback)
			{
				yield return null;
			}
			yield return null;
			backupSlotValues.RemoveAt(0);
		}
		string title = this._GetNewBackupName(slot, -1);
		while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback || T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback)
		{
			yield return null;
		}
		T_A6E913D1.Instance.m_saveManager.SaveToLocation(title, true, true);
		// _backupSavingCR is cleared only after the new backup's write has finished.
		while (T_A6E913D1.Instance.m_saveManager.IsProcessingOperation())
		{
			yield return null;
		}
		this._backupSavingCR = null;
		// After the backup, the normal slot is saved again if the header's cached state at index 3
		// (episode 4) differs from the live model, or if the photo flag was set. Example: live
		// kFinished against cached kInProgress triggers a save, as does a header with fewer than
		// four cached states.
		bool makeSave = false;
		int currentSlot = T_A6E913D1.Instance.m_gameStateManager.currentSlot;
		EpisodePlaythroughModel.eEpisodePlayState currentState = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByNumber(4);
		if (currentState == EpisodePlaythroughModel.eEpisodePlayState.kInProgress || currentState == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
		{
			GameDataSave headerSave = T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[currentSlot];
			if (headerSave == null || headerSave.cachedEpisodes == null || headerSave.cachedEpisodes.Count < 4 || headerSave.cachedEpisodes[3] != currentState)
			{
				makeSave = true;
			}
		}
		if (GameStateModel.s_changedPhotoVariable)
		{
			// The flag is cleared before saving, so each change causes one extra save.
			GameStateModel.s_changedPhotoVariable = false;
			makeSave = true;
		}
		if (makeSave)
		{
			T_A6E913D1.Instance.m_saveManager.SaveToSlot(currentSlot);
		}
	}

	/// <summary>
	/// Returns false and starts nothing when the slot has no backups or a retrieval is running.
	/// Otherwise it starts the coroutine on T_A6E913D1.Instance and returns true, and the callback
	/// gets the result later.
	/// </summary>
	public bool GetLatestBackup(int slot, Action<FarewellBackupManager.FarewellBackupData> callback)
	{
		List<GameDataBackupManager.TitleValues> saveEntriesForSlot = this.GetSaveEntriesForSlot(slot);
		if (saveEntriesForSlot == null || saveEntriesForSlot.Count == 0)
		{
			_1A25B0A83.T_EF48DC26.Msg(string.Concat("Backup retrieval attempted, no backups found for slot ", slot));
			return false;
		}
		if (this.m_retrievalCoroutine != null)
		{
			_1A25B0A83.T_EF48DC26.WarningMsg("Cannot retrieve latest backup because a retrieval is already in progress");
			return false;
		}
		this.m_retrievalCoroutine = T_A6E913D1.Instance.StartCoroutine(this.RetrieveLatestBackup_CR(saveEntriesForSlot));
		// This assignment comes after StartCoroutine and still works, because the non-empty path
		// yields at least once before it reads the callback.
		this.m_retrievalCallback = callback;
		return true;
	}

	/// <summary>
	/// Tries backups from the last index toward index 0, one load per pass. Each pass waits for
	/// pending loads and saves plus one frame, then stops if data has arrived. Example with three
	/// backups: it loads index 2; if that gives no data it loads index 1, then index 0. If all
	/// three fail, the callback gets m_success false.
	/// </summary>
	private IEnumerator RetrieveLatestBackup_CR(List<GameDataBackupManager.TitleValues> backups)
	{
		if (backups == null || backups.Count == 0)
		{
			if (this.m_retrievalCallback != null)
			{
				this.m_retrievalCallback(new FarewellBackupManager.FarewellBackupData(null));
			}
			this.m_retrievalCallback = null;
		}
		else
		{
			while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback || T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback)
			{
				yield return null;
			}
			yield return null;
			int backupsIter = backups.Count;
			// Reset so that data left over from an earlier load is not taken as a success.
			FarewellBackupManager.s_loadedFarewellData = null;
			while (backupsIter > 0)
			{
				while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback || T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback)
				{
					yield return null;
				}
				yield return null;
				if (FarewellBackupManager.s_loadedFarewellData != null)
				{
					break;
				}
				backupsIter--;
				GameDataBackupManager.TitleValues currentValue = backups[backupsIter];
				T_A6E913D1.Instance.m_saveManager.LoadFromLocation(currentValue.m_name, true);
			}
			while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback || T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback)
			{
				yield return null;
			}
			FarewellBackupManager.FarewellBackupData returnData = new FarewellBackupManager.FarewellBackupData(FarewellBackupManager.s_loadedFarewellData);
			if (this.m_retrievalCallback != null)
			{
				this.m_retrievalCallback(returnData);
			}
			this.m_retrievalCallback = null;
			while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback || T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback)
			{
				yield return null;
			}
			// Same header check as in SaveBackup_CR: the normal slot is re-saved when its cached
			// episode 4 state differs from the live one.
			int currentSlot = T_A6E913D1.Instance.m_gameStateManager.currentSlot;
			EpisodePlaythroughModel.eEpisodePlayState currentState = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByNumber(4);
			if (currentState == EpisodePlaythroughModel.eEpisodePlayState.kInProgress || currentState == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
			{
				GameDataSave headerSave = T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[currentSlot];
				if (headerSave == null || headerSave.cachedEpisodes == null || headerSave.cachedEpisodes.Count < 4 || headerSave.cachedEpisodes[3] != currentState)
				{
					T_A6E913D1.Instance.m_saveManager.SaveToSlot(currentSlot);
				}
			}
			// Cleared only at the end, so new requests are refused until the follow-up save has
			// been started.
			this.m_retrievalCoroutine = null;
		}
	}

	/// <summary>
	/// The result given to the retrieval callback. m_success is true exactly when m_data is
	/// non-null.
	/// </summary>
	public struct FarewellBackupData
	{
		public bool m_success;

		public FarewellData m_data;

		public FarewellBackupData(FarewellData data)
		{
			this.m_data = data;
			this.m_success = !(data == null);
		}
	}
}
