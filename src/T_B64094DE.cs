/*
 * One save-slot entry in the main menu's saves list, with buttons to load, start, or erase a save.
 * Setup reads the slot's header from the save manager and shows one of three states: a corrupt
 * save, an empty "new" slot, or an episode, scene and date summary with an optional bonus marker.
 * SaveSelected handles three cases: a corrupt slot is loaded and finishes in SaveComplete; an
 * empty slot is reset, saved and finishes in SaveComplete; any other slot is loaded and finishes
 * in LoadComplete. Both completion handlers start CR_WaitForOperationsToFinish, which hides the
 * loading screen and clears the static s_processing flag. That flag blocks selections on every
 * slot entry while an operation is running. Erasing goes through a popup to ConfirmTrash or
 * DenyTrash.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class T_B64094DE : MonoBehaviour
{
	/// <summary>
	/// A cached three-state value, so the bonus save file is looked up on disk at most once for
	/// each entry instance.
	/// </summary>
	private enum eFarewellExists
	{
		kUnknown = -1,
		kFarewellDoesNotExist,
		kFarewellExists
	}

	public RST_MainMenuSavesMenu m_selectionUI;

	public T_9E2FDFCF m_button;

	public T_A243E23D m_episode;

	public T_A243E23D m_scene;

	public T_A243E23D m_date;

	public T_A243E23D m_new;

	public T_9E2FDFCF m_trash;

	public GameObject m_currentSlot;

	public int m_index;

	public GameObject m_farewellBackground;

	public T_A243E23D m_farewellText;

	private bool m_hasSaveData;

	private bool m_startingNewGame;

	private eFarewellExists m_farewellExists = eFarewellExists.kUnknown;

	/// <summary>
	/// A 45-second cap on each of the waits in CR_WaitForOperationsToFinish.
	/// </summary>
	private TimeSpan m_loadTimeout = new TimeSpan(0, 0, 45);

	/// <summary>
	/// Static, so one busy flag is shared by all slot entries; it is cleared on completion, on an
	/// exception, on a blocking prompt, or when the current slot is picked again.
	/// </summary>
	public static bool s_processing = false;

	/// <summary>
	/// Raised only around the reset, save and trash calls in this class, and lowered right after
	/// them.
	/// </summary>
	public static bool s_haltFarewellLoad;

	public void Awake()
	{
		m_button.SelectTweenTo = 1.1f;
		m_button.PulseTweenTo = 1.14f;
		m_button.PulseTweenDuration = 0.45f;
	}

	public void Setup(int slotIndex)
	{
		GameDataSaveManager saveManager = T_A6E913D1.Instance.m_saveManager;
		// Any out-of-range index, missing save manager or empty header falls through to the empty
		// "new slot" display at the end.
		if (saveManager != null && slotIndex > -1 && slotIndex < GameDataSaveManager.c_numSlots && saveManager.m_currentHeaderSlots[slotIndex] != null)
		{
			GameDataSave gameDataSave = saveManager.m_currentHeaderSlots[slotIndex];
			if (gameDataSave.m_wasFoundCorrupt)
			{
				if (T_A7F32A9D.Has("GLOBAL_CODE_SAVEDATAUNREADABLE"))
				{
					m_episode.textKey = "GLOBAL_CODE_SAVEDATAUNREADABLE";
				}
				else
				{
					m_episode.text = "Could not be loaded";
				}
				if (T_A7F32A9D.Has("GLOBAL_CODE_SAVEDATAMAYBECORRUPTED"))
				{
					m_scene.textKey = "GLOBAL_CODE_SAVEDATAMAYBECORRUPTED";
				}
				else
				{
					m_scene.text = "Data may be corrupted";
				}
				m_date.text = string.Empty;
				m_new.gameObject.SetActive(false);
				m_trash.gameObject.SetActive(true);
				if (m_farewellBackground != null)
				{
					m_farewellBackground.SetActive(false);
				}
			}
			else
			{
				string text = gameDataSave.currentEpisode;
				if (T_A6E913D1.Instance.m_gameDataManager != null)
				{
					text = T_A6E913D1.Instance.m_gameDataManager.GetEpisodeKeyFromName(text);
				}
				m_episode.text = text;
				m_episode.textKey = text;
				string text2 = gameDataSave.currentScene;
				if (T_A6E913D1.Instance.m_gameDataManager != null)
				{
					// Looks up the localized scene name; when that lookup yields nothing, the
					// block below builds the text from the raw scene name instead.
					text2 = T_A7F32A9D.Get(T_A6E913D1.Instance.m_gameDataManager.GetSceneKeyFromEpisodeAndName(gameDataSave.currentEpisode, gameDataSave.currentScene));
				}
				if (string.IsNullOrEmpty(text2))
				{
					text2 = gameDataSave.currentScene;
					text2 = T_A7F32A9D.Get(text2);
					// num is the 1-based number of the first unfinished episode, e.g. states
					// Finished, Finished, InProgress give 3; if every cached episode is finished,
					// num stays 1.
					int num = 1;
					for (int i = 0; i < gameDataSave.cachedEpisodes.Count; i++)
					{
						if (gameDataSave.cachedEpisodes[i] != EpisodePlaythroughModel.eEpisodePlayState.kFinished)
						{
							num = i + 1;
							break;
						}
					}
					// num is 4 only when the first three episodes are finished, so the
					// story-complete text replaces the scene and the episode label is cleared.
					if (num == 4)
					{
						if (gameDataSave.cachedEpisodes[2] == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
						{
							m_episode.textKey = string.Empty;
							m_episode.text = string.Empty;
							text2 = T_A7F32A9D.Get("GLOBAL_CODE_STORYCOMPLETE");
						}
						else if (gameDataSave.cachedEpisodes[1] == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
						{
							num = 3;
						}
						else if (gameDataSave.cachedEpisodes[0] == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
						{
							num = 2;
						}
						else
						{
							m_episode.textKey = string.Empty;
							m_episode.text = string.Empty;
							text2 = T_A7F32A9D.Get("GLOBAL_CODE_SAVEJUSTSTARTED");
						}
					}
					else
					{
						// Fills in the episode number, e.g. num 2 turns "[Episode]" into "2".
						text2 = text2.Replace("[Episode]", num.ToString());
					}
				}
				m_scene.text = text2;
				m_date.text = gameDataSave.GetDateStringMonthFirst();
				m_new.gameObject.SetActive(false);
				m_hasSaveData = true;
				// The trash button is shown only under the mouse scheme; SetControlType updates it
				// later when the scheme changes.
				m_trash.gameObject.SetActive(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Mouse);
				// Index 3 is read below, so at least four cached episodes are required.
				if (gameDataSave.cachedEpisodes != null && gameDataSave.cachedEpisodes.Count >= 4 && m_farewellBackground != null && m_farewellText != null)
				{
					if (m_farewellExists == eFarewellExists.kUnknown)
					{
						// The bonus slot name pads the index to two digits with invariant digits,
						// e.g. slot 3 gives "Bonus03".
						bool flag = T_A6E913D1.Instance.m_saveManager.SlotExists(T_A6E913D1.Instance.m_saveManager.GetSlotPathGeneric("Bonus" + slotIndex.ToString("D2", CultureInfo.InvariantCulture)), -3, true);
						if (flag)
						{
							m_farewellExists = eFarewellExists.kFarewellExists;
						}
						else
						{
							m_farewellExists = eFarewellExists.kFarewellDoesNotExist;
						}
					}
					// The bonus marker appears only when the bonus save exists and the fourth
					// episode is in progress or finished.
					if (m_farewellExists == eFarewellExists.kFarewellExists && gameDataSave.cachedEpisodes[3] == EpisodePlaythroughModel.eEpisodePlayState.kInProgress)
					{
						m_farewellBackground.SetActive(true);
						m_farewellText.gameObject.SetActive(true);
						m_farewellText.textKey = "GLOBAL_CODE_BONUSINPROGRESS";
					}
					else if (m_farewellExists == eFarewellExists.kFarewellExists && gameDataSave.cachedEpisodes[3] == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
					{
						m_farewellBackground.SetActive(true);
						m_farewellText.gameObject.SetActive(true);
						m_farewellText.textKey = "GLOBAL_CODE_BONUSFINISHED";
					}
					else
					{
						m_farewellBackground.SetActive(false);
					}
				}
				else if (m_farewellBackground != null)
				{
					m_farewellBackground.SetActive(false);
				}
			}
		}
		else
		{
			m_episode.text = string.Empty;
			m_episode.textKey = string.Empty;
			m_scene.text = string.Empty;
			m_scene.textKey = string.Empty;
			m_date.text = string.Empty;
			m_new.gameObject.SetActive(true);
			m_hasSaveData = false;
			m_trash.gameObject.SetActive(false);
			if (m_farewellBackground != null)
			{
				m_farewellBackground.SetActive(false);
			}
		}
		m_currentSlot.gameObject.SetActive(T_A6E913D1.Instance.m_gameStateManager.currentSlot == slotIndex);
		m_index = slotIndex;
	}

	public void SaveSelected()
	{
		m_startingNewGame = false;
		// Returns at once while any slot entry is still busy; the flag is set before the try block
		// so that exceptions clear it.
		if (s_processing)
		{
			return;
		}
		s_processing = true;
		try
		{
			if (T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[m_index] != null && T_A6E913D1.Instance.m_saveManager.m_currentHeaderSlots[m_index].m_wasFoundCorrupt)
			{
				T_A6E913D1.Instance.m_gameStateManager.SetCurrentSaveSlot(m_index);
				// The completion callback is attached before the load starts, so a load that
				// completes at once still reaches SaveComplete.
				GameDataBackupManager.s_onBackupRecoveryOperationComplete = (Action)Delegate.Combine(GameDataBackupManager.s_onBackupRecoveryOperationComplete, new Action(SaveComplete));
				T_A6E913D1.Instance.m_saveManager.LoadFromSlot(m_index);
			}
			else if (m_new.isActiveAndEnabled)
			{
				m_startingNewGame = true;
				s_haltFarewellLoad = true;
				T_A6E913D1.Instance.m_gameStateManager.SetCurrentSaveSlot(m_index);
				T_A6E913D1.Instance.m_gameStateManager.ResetStateToInitial();
				T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete = (Action)Delegate.Combine(T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete, new Action(SaveComplete));
				T_A6E913D1.Instance.m_saveManager.SaveToSlot(m_index);
				T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
				s_haltFarewellLoad = false;
			}
			else
			{
				// Choosing the slot that is already current skips loading: the flag is cleared,
				// the settings window is told right away, and the return also skips the loading
				// screen.
				if (m_index == T_A6E913D1.Instance.m_gameStateManager.currentSlot)
				{
					s_processing = false;
					T_CCEFA2EA window = T_E7B3064D.Singleton.GetWindow<T_CCEFA2EA>("SettingsWindow");
					window.SaveSelected();
					return;
				}
				T_A6E913D1.Instance.m_gameStateManager.SetCurrentSaveSlot(m_index);
				T_A6E913D1.Instance.m_saveManager.onGameDataLoaded = (Action)Delegate.Combine(T_A6E913D1.Instance.m_saveManager.onGameDataLoaded, new Action(LoadComplete));
				T_A6E913D1.Instance.m_saveManager.LoadFromSlot(m_index);
			}
			// Shown for all three branches that start a save or load; CR_WaitForOperationsToFinish
			// or CheckBlockedByPrompt hides it again.
			PrototyperClient.s_instance.ShowLoading();
		}
		catch (Exception)
		{
			// Clearing the flag lets a later selection be tried again after an exception.
			s_processing = false;
		}
	}

	public void LoadComplete()
	{
		// Delegate.Remove matches the same target and method, so this one-shot handler detaches
		// itself.
		T_A6E913D1.Instance.m_saveManager.onGameDataLoaded = (Action)Delegate.Remove(T_A6E913D1.Instance.m_saveManager.onGameDataLoaded, new Action(LoadComplete));
		T_4374D5FF.Save();
		if (CriAudioManager.Singleton != null)
		{
			// Ambience and menu music are restarted only when there is no current voice or its cue
			// name differs, ignoring case, from the clip that should be playing.
			if (T_408CFC35.s_menuAmbienceToken != null && T_408CFC35.s_menuAmbienceToken.GetVoice(T_408CFC35.s_menuAmbienceTokenID) != null)
			{
				CriSoundInstance voice = T_408CFC35.s_menuAmbienceToken.GetVoice(T_408CFC35.s_menuAmbienceTokenID);
				if (!voice.cueInfo.name.Equals(T_408CFC35.GetCurrentAmbientSound().ClipName, StringComparison.InvariantCultureIgnoreCase))
				{
					T_408CFC35.s_menuAmbienceTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentAmbientSound(), ref T_408CFC35.s_menuAmbienceToken, T_408CFC35.s_menuAmbienceTokenID);
				}
			}
			else
			{
				T_408CFC35.s_menuAmbienceTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentAmbientSound(), ref T_408CFC35.s_menuAmbienceToken, T_408CFC35.s_menuAmbienceTokenID);
			}
			if (T_408CFC35.s_menuMusicToken != null && T_408CFC35.s_menuMusicToken.GetVoice(T_408CFC35.s_menuMusicTokenID) != null)
			{
				CriSoundInstance voice2 = T_408CFC35.s_menuMusicToken.GetVoice(T_408CFC35.s_menuMusicTokenID);
				if (!voice2.cueInfo.name.Equals(T_408CFC35.GetCurrentMenuMusic().ClipName, StringComparison.InvariantCultureIgnoreCase))
				{
					T_408CFC35.s_menuMusicTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentMenuMusic(), ref T_408CFC35.s_menuMusicToken, T_408CFC35.s_menuMusicTokenID);
				}
			}
			else
			{
				T_408CFC35.s_menuMusicTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentMenuMusic(), ref T_408CFC35.s_menuMusicToken, T_408CFC35.s_menuMusicTokenID);
			}
		}
		// The first episode is made current before the last checkpoint is loaded.
		T_A6E913D1.Instance.m_gameDataManager.currentEpisode = T_A6E913D1.Instance.m_gameDataManager.episodes[0];
		T_A6E913D1.Instance.m_gameStateManager.LoadLastCheckpoint(true);
		T_A6E913D1.Instance.StartCoroutine(CR_WaitForOperationsToFinish());
	}

	public void SaveComplete()
	{
		// Shared by the new-game and corrupt-slot paths; after the ambience check it runs Setup
		// again so the entry shows the updated header.
		T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete = (Action)Delegate.Remove(T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete, new Action(SaveComplete));
		T_4374D5FF.Save();
		if (CriAudioManager.Singleton != null && !CriAudioManager.Singleton.isSoundPlaying(T_408CFC35.GetCurrentAmbientSound()))
		{
			T_408CFC35.s_menuAmbienceTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentAmbientSound(), ref T_408CFC35.s_menuAmbienceToken, T_408CFC35.s_menuAmbienceTokenID);
		}
		Setup(m_index);
		T_A6E913D1.Instance.StartCoroutine(CR_WaitForOperationsToFinish());
	}

	private IEnumerator CR_WaitForOperationsToFinish()
	{
		// Waits one frame before timing starts.
		yield return null;
		// Both loops measure from the same start time, so the 45 seconds cover them together; e.g.
		// a 30-second first wait leaves 15 for the second.
		DateTime timeoutStart = DateTime.Now;
        while (MenuLevel.s_menuLevelUnloaded)
        {
            yield return null;
            // Within the timeout, a blocking prompt ends the coroutine early, with loading hidden
            // and the flag cleared; after the timeout the loop is left and the code carries on.
            if (DateTime.Now - timeoutStart <= m_loadTimeout)
            {
                if (CheckBlockedByPrompt())
                {
                    yield break;
                }
                continue;
            }
            break;
        }
        while (T_A6E913D1.Instance.m_saveManager.IsProcessingOperation())
        {
            yield return null;
            if (DateTime.Now - timeoutStart <= m_loadTimeout)
            {
                if (CheckBlockedByPrompt())
                {
                    yield break;
                }
                continue;
            }
            break;
        }
        if (CheckBlockedByPrompt())
        {
            yield break;
        }
        // Normal end: hide loading, release the busy flag, and tell the settings window that a
        // save was selected.
        PrototyperClient.s_instance.HideLoading();
        s_processing = false;
        T_CCEFA2EA window = T_E7B3064D.Singleton.GetWindow<T_CCEFA2EA>("SettingsWindow");
        window.SaveSelected();
    }

	private bool CheckBlockedByPrompt()
	{
		if (T_745393DF.BlockingUserForPrompt)
		{
			PrototyperClient.s_instance.HideLoading();
			s_processing = false;
			return true;
		}
		return false;
	}

	public void TrashSave()
	{
		// The options are hidden while the popup is open; ConfirmTrash and DenyTrash both show
		// them again.
		m_selectionUI.m_window.HideOptions();
		if (T_A7F32A9D.s_useLocalization)
		{
			T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_ERASESAVE", "GLOBAL_CODE_ERASESAVEMSG", "GLOBAL_CODE_YES", "GLOBAL_CODE_NO", ConfirmTrash, DenyTrash, eGameInput.kMenuSelect, eGameInput.kMenuBack);
		}
		else
		{
			T_7240AD8F.Singleton.EnablePopup("Trash?", "Are you sure you want to erase this save game? This action cannot be undone.", "Yes", "No", ConfirmTrash, DenyTrash, eGameInput.kMenuSelect, eGameInput.kMenuBack);
		}
	}

	public void ConfirmTrash()
	{
		s_haltFarewellLoad = true;
		// Erasing the current slot first resets the state in memory, so the running game no longer
		// holds the erased data.
		if (m_index == T_A6E913D1.Instance.m_gameStateManager.currentSlot)
		{
			T_A6E913D1.Instance.m_gameStateManager.ResetStateToInitial();
			T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
		}
		T_A6E913D1.Instance.m_saveManager.TrashSlot(m_index);
		s_haltFarewellLoad = false;
		// Runs Setup again so the entry shows the slot's state after the trash call.
		Setup(m_index);
		m_selectionUI.m_window.SetOptions(false, false, true, false, false, "GLOBAL_UI_SELECT");
		m_selectionUI.ReSelectMenu();
		m_selectionUI.m_window.ShowOptions();
		if (CriAudioManager.Singleton != null)
		{
			if (T_408CFC35.s_menuAmbienceToken != null && T_408CFC35.s_menuAmbienceToken.GetVoice(T_408CFC35.s_menuAmbienceTokenID) != null)
			{
				CriSoundInstance voice = T_408CFC35.s_menuAmbienceToken.GetVoice(T_408CFC35.s_menuAmbienceTokenID);
				if (!voice.cueInfo.name.Equals(T_408CFC35.GetCurrentAmbientSound().ClipName, StringComparison.InvariantCultureIgnoreCase))
				{
					T_408CFC35.s_menuAmbienceTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentAmbientSound(), ref T_408CFC35.s_menuAmbienceToken, T_408CFC35.s_menuAmbienceTokenID);
				}
			}
			else
			{
				T_408CFC35.s_menuAmbienceTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentAmbientSound(), ref T_408CFC35.s_menuAmbienceToken, T_408CFC35.s_menuAmbienceTokenID);
			}
			if (T_408CFC35.s_menuMusicToken != null && T_408CFC35.s_menuMusicToken.GetVoice(T_408CFC35.s_menuMusicTokenID) != null)
			{
				CriSoundInstance voice2 = T_408CFC35.s_menuMusicToken.GetVoice(T_408CFC35.s_menuMusicTokenID);
				if (!voice2.cueInfo.name.Equals(T_408CFC35.GetCurrentMenuMusic().ClipName, StringComparison.InvariantCultureIgnoreCase))
				{
					T_408CFC35.s_menuMusicTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentMenuMusic(), ref T_408CFC35.s_menuMusicToken, T_408CFC35.s_menuMusicTokenID);
				}
			}
			else
			{
				T_408CFC35.s_menuMusicTokenID = CriAudioManager.Singleton.PlaySound(T_408CFC35.GetCurrentMenuMusic(), ref T_408CFC35.s_menuMusicToken, T_408CFC35.s_menuMusicTokenID);
			}
		}
	}

	public void DenyTrash()
	{
		m_selectionUI.ReSelectMenu();
		m_selectionUI.m_window.ShowOptions();
	}

	public bool HasData()
	{
		// Based on the visibility of the "new" marker rather than on m_hasSaveData, so a corrupt
		// slot also counts as having data.
		return !m_new.isActiveAndEnabled;
	}

	public void SetControlType()
	{
		switch (T_408CFC35.CurrentScheme)
		{
		case UICamera.ControlScheme.Controller:
			m_trash.gameObject.SetActive(false);
			break;
		case UICamera.ControlScheme.Mouse:
			m_trash.gameObject.SetActive(m_hasSaveData);
			break;
		}
	}
}
