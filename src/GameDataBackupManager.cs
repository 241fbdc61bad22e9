/*
 * Keeps rolling, time-stamped backup copies of each save slot, and restores the newest loadable
 * one when a slot is reported corrupted. SaveBackup runs a coroutine that trashes the oldest
 * backup folders until fewer than _MaxNumBackups remain, then saves a new one named from the
 * prefix, the slot and epoch milliseconds. PromptUserOfDataCorrpution either reuses the remembered
 * answer or asks the player. Approval trashes the slot and calls GetLatestBackup, whose coroutine
 * loads backups newest first until s_loadedGSM becomes non-null; OnBackupRetrieve then copies that
 * model into the current state and saves it back. Denial ends in _OnBackupOperationComplete, and
 * approval reaches it once its status popup closes; all waiting is done by polling the save
 * manager's load and save flags each frame.
 */
using _1A25B0A83;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class GameDataBackupManager
{
	/// <summary>
	/// Created on first access through Singleton; nothing in this class replaces it afterwards.
	/// </summary>
	private static GameDataBackupManager _sInstance;

	#region Backup Save Recovery
	/// <summary>
	/// Slot under recovery, with -1 meaning none: the prompt sets it, approve and deny read it, and
	/// completion resets it.
	/// </summary>
	public static int s_corruptedSlot = -1;
		/// <summary>
		/// Once true, later recoveries skip the success or failure popup and close at once; nothing
		/// in this class sets it back to false.
		/// </summary>
		public static bool s_shownBackupRecoveryStatusMessage = false;
	/// <summary>
	/// One-shot listener: _OnBackupOperationComplete invokes it and then clears it, so callers must
	/// register again for each recovery.
	/// </summary>
	public static Action s_onBackupRecoveryOperationComplete = null;

	protected static volatile bool _isInitialized = false;
	/// <summary>
	/// Stops PromptUserOfDataCorrpution from starting a second recovery; approval sets it and only
	/// UserBackupRecoveryPromptClose clears it.
	/// </summary>
	public static bool s_recoveryInProgress = false;
	#endregion

	#region Backup Saving
	/// <summary>
	/// Folder-name prefix, also used as a substring filter when scanning; it must contain no
	/// underscore, or _ReadTitleString's three-part split fails.
	/// </summary>
	protected virtual string _BackupNamePrefix
	{
		get
		{
			return "BackupSave";
		}
	}

	/// <summary>
	/// Retention count: SaveBackup_CR trashes the oldest backups until fewer than this remain
	/// before adding one, so a slot holds at most this many afterwards.
	/// </summary>
	protected virtual int _MaxNumBackups
	{
		get
		{
			return 3;
		}
	}
	
	/// <summary>
	/// Non-null while a backup save runs; SaveBackup refuses to start another until the coroutine
	/// clears it at its end.
	/// </summary>
	protected Coroutine _backupSavingCR = null;

	/// <summary>
	/// Parsed parts of a backup folder name; m_name keeps the full name, which is used to trash or
	/// load that backup.
	/// </summary>
	public struct TitleValues
	{
		public int m_slot;
		public double m_timeValue;
		public string m_name;
		public TitleValues(int in_slot, double in_timeValue, string in_name)
		{
			m_slot = in_slot;
			m_timeValue = in_timeValue;
			m_name = in_name;
		}
	}
	#endregion

	#region Backup Retrieval
	private List<TitleValues> _backupEntries;
	/// <summary>
	/// Allows only one retrieval at a time: GetLatestBackup rejects new requests while this is set,
	/// and the coroutine clears it and the callback when it finishes.
	/// </summary>
	private Coroutine _backupRetrieveCR = null;
	private Action<BackupData> _onRetrieveComplete;

	/// <summary>
	/// Result slot for GetLatestAutoSave_CR, which clears it before loading and checks it after
	/// each load; the first non-null value ends the search.
	/// </summary>
	public static GameStateModel s_loadedGSM = null;
    public static GameDataSave s_loadedHeader = null;

	public struct BackupData
	{
		public bool m_success;
		public GameStateModel m_data;

		public BackupData(GameStateModel in_data)
		{
			m_data = in_data;
			// Success depends only on having data, so a null model from the retrieval coroutine
			// means no backup produced one.
			m_success = (in_data != null);
		}
	}
    #endregion
    #region Properties

    public static GameDataBackupManager Singleton
	{
		get
		{
			if (_sInstance == null)
			{
				_Initialize();
			}
			return _sInstance;
		}
	}

	private static void _Initialize()
	{
		if (_sInstance == null)
		{
			_sInstance = new GameDataBackupManager();
		}
	}

	#endregion

	#region Public Methods

	public string GetCurrentBackupTime()
	{
		// Milliseconds since the Unix epoch in UTC, formatted with the invariant culture so it
		// parses back in _ReadTitleString on any locale; a fractional part uses '.', never '_'.
		return ((DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString(CultureInfo.InvariantCulture);
	}
	#endregion

	#region Utility Methods
	protected string _GetNewBackupName(int inSlot, int saveVersion = -1)
	{
		string name = string.Empty;
		// For example, slot 3 gives "BackupSave_03_" followed by the millisecond string; D2 pads
		// slots below 10 to two digits.
		name = String.Format("{0}_{1}_{2}", _BackupNamePrefix, inSlot.ToString("D2", CultureInfo.InvariantCulture), GetCurrentBackupTime());
		return name;
	}

	protected TitleValues _ReadTitleString(string inTitle)
	{
		// Expects exactly prefix_slot_time: "BackupSave_03_1500.25" gives slot 3 and time 1500.25.
		string[] words = inTitle.Split(new string[] { "_" }, StringSplitOptions.None);

		int slotNum = -1;
		double timeValue = -1;

		// Any other part count leaves the slot and time at -1, which triggers the error log below.
		if (words != null && words.Length == 3)
		{
			// A failed TryParse stores 0, so a time that does not parse becomes 0 and is dropped
			// by callers that require m_timeValue > 0.
			Int32.TryParse(words[1], NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out slotNum);
			double.TryParse(words[2], NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out timeValue);
		}

		if (slotNum == -1 || timeValue < 0)
		{
			T_EF48DC26.ErrorMsg(string.Format("GameDataBackupManager.ReadTitleString: Could not parse title string: {0}", inTitle));
		}

		return new TitleValues(slotNum, timeValue, inTitle);
	}

	protected virtual IEnumerator GetSaveEntriesForSlotAsync_CR(int inSlot, Action<List<TitleValues>> onRetrieves)
	{
		// Waits one frame before running the synchronous directory scan and handing its list to
		// the callback.
		yield return null;
		if (onRetrieves != null)
		{
			onRetrieves(GetSaveEntriesForSlot(inSlot));
		}
	}

	protected virtual List<TitleValues> GetSaveEntriesForSlot(int inSlot)
	{
		List<TitleValues> results = new List<TitleValues>();

		// An out-of-range slot gets an empty list, which GetLatestBackup treats as having no
		// backups.
		if (inSlot < 0 || inSlot >= GameDataSaveManager.c_numSlots)
		{
			return results;
		}

		string[] paths = null;
		try
		{
			// Backups are folders that sit beside the slot folders under GenericSlotPath.
			paths = System.IO.Directory.GetDirectories(T_A6E913D1.Instance.m_saveManager.GenericSlotPath);
		}
		catch (Exception e)
		{
			T_EF48DC26.ErrorMsg("GameDataBackupManager.SaveBackup: Could not get the list of directories due to an exception: " + e.Message);
			T_EF48DC26.ErrorMsg(e.StackTrace);
			return results;
		}

		if (paths != null && paths.Length > 0)
		{
			List<string> filteredPaths = new List<string>();
			for (int i = 0; i < paths.Length; i++)
			{
				if (paths[i].Contains(_BackupNamePrefix))
				{
					// Strips the base path so only the folder name reaches _ReadTitleString, and
					// underscores in the base path cannot upset the three-part split.
					paths[i] = paths[i].Replace(T_A6E913D1.Instance.m_saveManager.GenericSlotPath, string.Empty);
					filteredPaths.Add(paths[i]);
				}
			}

			for (int i = 0; i < filteredPaths.Count; i++)
			{
				TitleValues tVal = _ReadTitleString(filteredPaths[i]);
				// Skips entries for other slots and entries whose time did not parse (0 or -1).
				if (tVal.m_slot == inSlot && tVal.m_timeValue > 0)
				{
					results.Add(tVal);
				}
			}

			//sort in asc. order
			results.Sort((TitleValues _x, TitleValues _y) =>
			{
                // Ordering by time puts the oldest backup at index 0, which SaveBackup_CR trashes
                // first, and the newest last, where GetLatestAutoSave_CR starts.
                return _x.m_timeValue.CompareTo(_y.m_timeValue);
			});
		}

		return results;
	}

	/// <summary>
	/// Called when a slot fails to load. s_failedLoadLastAcceptedSlot holds either kDenied or the
	/// slot last approved, so a repeated case is answered without asking: after slot 2 is approved,
	/// a later failure in slot 2 is approved automatically.
	/// </summary>
	public void PromptUserOfDataCorrpution(int in_slot)
	{
		// The splash pauses on every call, including the warning branch; the deny and close
		// handlers unpause it.
		T_EDB11480.PauseSplash(true);
		if (s_recoveryInProgress == false)
		{
			s_corruptedSlot = in_slot;
			if (GameDataSaveManager.s_failedLoadLastAcceptedSlot == GameDataSaveManager.eBackupRecoveryResponse.kDenied)
			{
				UserBackupRecoveryDeny();
			}
			else if (s_corruptedSlot == (int)GameDataSaveManager.s_failedLoadLastAcceptedSlot)
			{
				UserBackupRecoveryApprove();
			}
			else
			{
				// The message shows the slot one-based, so slot 0 appears as 01.
				T_7240AD8F.Singleton.EnablePopup("Save possibly corrupted in slot " + in_slot,
					T_A7F32A9D.Get("GLOBAL_CODE_SAVEFILECORRUPTED").Replace("[SLOTNUM]", (in_slot + 1).ToString("D2")),
					T_A7F32A9D.Get("GLOBAL_CODE_YES"), T_A7F32A9D.Get("GLOBAL_CODE_NO"),
					UserBackupRecoveryApprove, UserBackupRecoveryDeny,
					eGameInput.kMenuSelect, eGameInput.kMenuBack);
			}
		}
		else
		{
			T_EF48DC26.WarningMsg("Recovery Prompt attempted while another recovery is in progress");
		}
	}

	protected virtual void UserBackupRecoveryApprove()
	{
		// Blocks further prompts and pausing until UserBackupRecoveryPromptClose clears both.
		s_recoveryInProgress = true;
		T_5B2946BB.s_disallowPausing = true;
		PrototyperClient.s_instance.ShowLoading();
		// Remembers this slot so that a later corruption of the same slot is approved without a
		// popup.
		GameDataSaveManager.s_failedLoadLastAcceptedSlot = (GameDataSaveManager.eBackupRecoveryResponse)s_corruptedSlot;
		if (s_corruptedSlot >= 0 && s_corruptedSlot < GameDataSaveManager.c_numSlots)
		{
			// The corrupted slot is discarded before retrieval, and if it is the active slot the
			// live state is reset so that its data is not kept.
			T_A6E913D1.Instance.m_saveManager.TrashSlot(s_corruptedSlot, true);
			if (s_corruptedSlot == T_A6E913D1.Instance.m_gameStateManager.currentSlot)
			{
				T_A6E913D1.Instance.m_gameStateManager.ResetStateToInitial();
			}
		}

		// False means either no backups exist or a retrieval is already running; both cases take
		// the failure popup path.
		if (GetLatestBackup(s_corruptedSlot, OnBackupRetrieve) == false)
		{
			OnBackupProcedureFailed();
		}
	}

	protected void OnBackupRetrieve(GameDataBackupManager.BackupData in_data)
	{
		if (in_data.m_success)
		{
			T_A6E913D1.Instance.m_gameStateManager.ResetStateToInitial();

			//We call ResetStateToInitial(), then call SetFromExisting() so that any state that is set in the presave process is preserved.
			GameStateModel currentGSM = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
			if (currentGSM != null)
			{
				currentGSM.SetFromExisting(in_data.m_data);
			}

			// Writes the recovered model back into the corrupted slot; completion is reported
			// through onSaveOperationsComplete.
			if (T_A6E913D1.Instance.m_saveManager.SaveToSlot(s_corruptedSlot) == true)
			{
				// Removing before adding keeps a single subscription even if an earlier recovery
				// left one attached.
				T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete -= OnBackupRecoverySaveComplete;
				T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete += OnBackupRecoverySaveComplete;
			}
			else
			{
				T_EF48DC26.WarningMsg("Backup data was recovered and set to the current model but could not save the recovered data back to the disk"); 
				OnBackupProcedureFailed();
			}
		}
		else
		{
			OnBackupProcedureFailed();
		}
	}

	protected void OnBackupRecoverySaveComplete()
	{
		// Unsubscribes itself so that ordinary later saves do not run recovery completion again.
		T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete -= OnBackupRecoverySaveComplete;
		// The popup's close callback finishes the operation; if a status popup was already shown
		// once, it finishes at once.
		if (s_shownBackupRecoveryStatusMessage == false)
		{
			T_7240AD8F.Singleton.EnablePopup("Save recovered!", T_A7F32A9D.Get("GLOBAL_CODE_SAVEFILERECOVERYSUCCESS"),
						T_A7F32A9D.Get("GLOBAL_CODE_OKAY"), UserBackupRecoveryPromptClose, eGameInput.kMenuSelect);
			s_shownBackupRecoveryStatusMessage = true;
		}
		else
		{
			UserBackupRecoveryPromptClose();
		}
	}

	protected void OnBackupProcedureFailed()
	{
		if (s_shownBackupRecoveryStatusMessage == false)
		{
			T_7240AD8F.Singleton.EnablePopup("Save lost...", T_A7F32A9D.Get("GLOBAL_CODE_SAVEFILERECOVERYFAILURE"),
						T_A7F32A9D.Get("GLOBAL_CODE_OKAY"), UserBackupRecoveryPromptClose, eGameInput.kMenuSelect);
			s_shownBackupRecoveryStatusMessage = true;
		}
		else
		{
			UserBackupRecoveryPromptClose();
		}
	}

	/// <summary>
	/// Shared final step for success and failure: clears the flags and loading screen set during
	/// approval, unpauses the splash, reports the save data as loaded and fires the completion
	/// listener.
	/// </summary>
	protected virtual void UserBackupRecoveryPromptClose()
	{
		s_recoveryInProgress = false;
		s_corruptedSlot = -1;
		T_EDB11480.PauseSplash(false);
		PrototyperClient.s_instance.HideLoading();
		T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
		T_5B2946BB.s_disallowPausing = false;
		_OnBackupOperationComplete();
	}

	/// <summary>
	/// Recording kDenied makes later PromptUserOfDataCorrpution calls deny without asking. The
	/// corrupted slot is trashed with no recovery; if it was the active slot, the game resets and
	/// returns to the main menu.
	/// </summary>
	protected virtual void UserBackupRecoveryDeny()
	{
		T_EDB11480.PauseSplash(false);
		GameDataSaveManager.s_failedLoadLastAcceptedSlot = GameDataSaveManager.eBackupRecoveryResponse.kDenied;
		if (s_corruptedSlot >= 0 && s_corruptedSlot < GameDataSaveManager.c_numSlots)
		{
			T_A6E913D1.Instance.m_saveManager.TrashSlot(s_corruptedSlot, true);
			if (s_corruptedSlot == T_A6E913D1.Instance.m_gameStateManager.currentSlot)
			{
				T_A6E913D1.Instance.m_gameStateManager.ResetStateToInitial();
				T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
				T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kMainMenu);
			}
		}
		_OnBackupOperationComplete();
	}

	/// <summary>
	/// The listener is cleared after it is invoked, so each registration fires at most once.
	/// </summary>
	protected void _OnBackupOperationComplete()
	{
		if (s_onBackupRecoveryOperationComplete != null)
		{
			s_onBackupRecoveryOperationComplete();
		}
		s_onBackupRecoveryOperationComplete = null;
		s_corruptedSlot = -1;
	}
	#endregion

	#region Backup Saving
	public void SaveBackup(int in_slot)
	{
		// Only one backup save runs at a time; a second call made meanwhile is dropped with a
		// warning, not queued.
		if (_backupSavingCR == null)
		{
			_backupSavingCR = T_A6E913D1.Instance.StartCoroutine(SaveBackup_CR(in_slot));
		}
		else
		{
			T_EF48DC26.WarningMsg("Cannot save backup because the backup save coroutine is still running");
		}
	}

	protected virtual IEnumerator SaveBackup_CR(int in_slot)
	{
		// Yields first, so SaveBackup has stored this coroutine before the end below clears it.
		yield return null;
		List<TitleValues> backupSlotValues = GetSaveEntriesForSlot(in_slot);
		// With the limit of 3, entries [a,b,c] lose a; b and c remain, and the new save brings the
		// count back to 3.
		while (backupSlotValues.Count >= _MaxNumBackups)
		{
            T_A6E913D1.Instance.m_saveManager.TrashSlot(backupSlotValues[0].m_name);
			// Waits for the save manager to finish handling the trash before the next deletion or
			// the save.
			while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback == true ||
				T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback == true)
			{
				yield return null;
			}
			yield return null;
			// Drops the trashed entry from the local list rather than scanning the directory
			// again.
			backupSlotValues.RemoveAt(0);
		}

		string title = _GetNewBackupName(in_slot);
		while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback == true ||
			T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback == true)
		{
			yield return null;
		}
		T_A6E913D1.Instance.m_saveManager.SaveToLocation(title, true, false);

		// Cleared only here, after the save call, so that SaveBackup accepts the next request.
		_backupSavingCR = null;
	}
	#endregion

	#region Backup Retrieval

	/// <summary>
	/// Returns the latest backup in the given slot, loading from the disk if not in the currect GameStateModel
	/// </summary>
	/// <param name="in_slot">The slot to retrieve from</param>
	/// <returns>true if setting up retrieval was successful; the result will be passed to in_onRetrieveComplete</returns>
	public bool GetLatestBackup(int in_slot, Action<BackupData> in_onRetrieveComplete)
	{
		// Entries come back oldest first; the coroutine reads them from the end.
		List<TitleValues> autoSaveValues = GetSaveEntriesForSlot(in_slot);
		if (autoSaveValues == null || autoSaveValues.Count == 0)
		{
			T_EF48DC26.Msg("Backup retrieval attempted, no backups found for slot " + in_slot);
			return false;
		}

		if (_backupRetrieveCR == null)
		{
			// Unity runs a coroutine synchronously up to its first yield; with a non-empty list
			// this one yields before it reads _onRetrieveComplete, so assigning the callback on
			// the next line is still in time.
			_backupRetrieveCR = T_A6E913D1.Instance.StartCoroutine(GetLatestAutoSave_CR(autoSaveValues));
			_onRetrieveComplete = in_onRetrieveComplete;
			return true;
		}
		else
		{
			T_EF48DC26.WarningMsg("Cannot retrieve latest backup because a retrieval is already in progress");
			return false;
		}
	}

	private IEnumerator GetLatestAutoSave_CR(List<TitleValues> inBackupValues)
	{
		if (inBackupValues == null || inBackupValues.Count == 0)
		{
			if (_onRetrieveComplete != null)
			{
				_onRetrieveComplete(new BackupData(null));
			}
			_onRetrieveComplete = null;
			yield break;
		}

		while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback == true ||
			T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback == true)
		{
			yield return null;
		}
		yield return null;

		// Walks from newest to oldest: with 3 entries it loads index 2, then index 1 if
		// s_loadedGSM is still null, then index 0.
		int backupsIter = inBackupValues.Count;
		// Cleared so that a model left from an earlier run does not count as success.
		s_loadedGSM = null;
        s_loadedHeader = null;
        while (backupsIter > 0)
		{
			while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback == true ||
				T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback == true)
			{
				yield return null;
			}
			yield return null;

			// Checked once the previous load has settled; the first non-null result stops the
			// search and leaves older backups unread.
			if (s_loadedGSM != null)
			{
				break;
			}
			--backupsIter;
			TitleValues currentValue = inBackupValues[backupsIter];
			T_A6E913D1.Instance.m_saveManager.LoadFromLocation(currentValue.m_name, false);
		}

		// After the last load the loop exits without its check, so this wait lets that final load
		// finish before s_loadedGSM is read.
		while (T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback == true ||
			T_A6E913D1.Instance.m_saveManager.m_waitingForSaveCallback == true)
		{
			yield return null;
		}

		// A null s_loadedGSM here gives m_success false.
		BackupData returnData = new BackupData(s_loadedGSM);
		if (_onRetrieveComplete != null)
		{
			_onRetrieveComplete(returnData);
		}
		// Cleared so that GetLatestBackup accepts a new request.
		_onRetrieveComplete = null;
		_backupRetrieveCR = null;
    }
	#endregion
}
