/*
 * Drives the episode selection screen, which switches between three panels: episode select, scene
 * select and restart-slot choice. Only one of them is active at a time, and the active panel
 * decides what SetEpisode, UpdateTexture and Back do. Restarting an episode runs in order:
 * OpenRestartMenu picks a target save slot, ConfirmRestart asks for confirmation, and
 * RestartConfirmed switches to that slot. ClearFlagsAfterCurrent then rolls progress back to the
 * start of the current episode, starts play and saves. The two list fields are reused buffers for
 * the model's checkpoint and episode copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EpisodeSelectWindow : T_D25B278
{
	// SerializeFields
	public T_4145FB7E m_episodeSelect;									// Episode Selection
	public T_41D528F1 m_sceneSelect;										// Scene Selection
	public UITexture m_keyArtBG;											// KeyArt Backdrop
	public T_A243E23D m_episodeTitle;											// Title of current episode
	public T_51AF6A60 m_restartSlots;										// Restart slot choice menu
	public MenuButtonBar m_options;											// Episode Select Options

	public bool m_debugCollectorsMode = false;								// for development/debug purposes only
	
	// Enums ///////////////////////////////////////////////////////////////////////////////
	public enum eSceneOptions { kSelect = 0, kTrailer, kChoices, kBack }
	
	// Locals /////////////////////////////////////////////////////////////////////////////
	private MainMenuWindow m_mainMenu;
	/// <summary>
	/// -1 means no slot chosen; RestartCanceled puts it back to -1.
	/// </summary>
	private int m_slotChoice = -1;
	private List<CheckpointModel> m_checkpointListCopy = new List<CheckpointModel>();
	private List<EpisodePlaythroughModel> m_episodeListCopy = new List<EpisodePlaythroughModel>();

	private JALVEVIA.T_3502BF5D m_episode;

	// Properties /////////////////////////////////////////////////////////////////////////
	public JALVEVIA.T_3502BF5D CurrentEpisode { get { return m_episode; } }

	public override void Awake()
	{
		base.Awake();
		// Kept in step with the removal in OnDestroy so a destroyed window is not called on scheme
		// changes.
		UICamera.onSchemeChange += SetControlType;
		SetControlType();
	}
	
	public override void OnOpen()
	{
		base.OnOpen();
		
		// Looked up on every open, because Back uses it to return to the main menu.
		m_mainMenu = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
		m_debugCollectorsMode = false;
		T_E7AEA2C5.s_blockReloading = false;

		// Each open starts on the episode panel, with the other two panels hidden.
		SetupEpisodeSelect();
	}

	public void SetTexture(Texture t)
	{
		m_keyArtBG.mainTexture = t;
		if(t != null)
		{
			// MakePixelPerfect runs under Free aspect so the widget takes the texture's own size.
			// Switching to BasedOnHeight before setting the height then scales the width to keep
			// that texture's proportions.
			m_keyArtBG.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			m_keyArtBG.MakePixelPerfect();
			m_keyArtBG.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			m_keyArtBG.height = T_7240AD8F.Singleton.ActiveHeight;
		}
	}
	
	// Changes data for which episode is being shown and keyart
	public void SetEpisode(JALVEVIA.T_3502BF5D episode)
	{
		// Episode changes are ignored while scene select or the restart-slot menu is showing, so
		// the key art and title stay on the chosen episode.
		if(m_sceneSelect.gameObject.activeInHierarchy || m_restartSlots.gameObject.activeInHierarchy)
			 return;

		// Title and art are rebuilt only when the episode actually changes. The selection panel is
		// told on every call, even for the same episode.
		if(m_episode != episode)
		{
			m_episode = episode;
			if(m_episode != null)
			{
				m_episodeTitle.text = m_episode.nameKey;
				m_episodeTitle.textKey = m_episode.nameKey;

				SetTexture(m_episode.keyArtTexture);
			}
			else
			{
				// A null episode clears the title and the key art.
				m_episodeTitle.text = string.Empty;
				m_episodeTitle.textKey = string.Empty;

				SetTexture(null);
			}
		}
		m_episodeSelect.SetEpisode(episode);
	}

	public void SetupEpisodeSelect()
	{
		m_episodeSelect.gameObject.SetActive(true);
		m_sceneSelect.gameObject.SetActive(false);
		m_restartSlots.gameObject.SetActive(false);

		m_episodeSelect.Setup();
		ShowOptions();
	}

	public void OpenEpisodeSelect()
	{
		SetupEpisodeSelect();
		
		m_episodeSelect.InitEpisodes();

		// Set Episode to proper Start Card
		if(T_A6E913D1.Instance.m_gameDataManager.episodes != null)
		{
			int episodeNum = T_A6E913D1.Instance.m_gameDataManager.episodes.Count;
			
			for(int i = T_A6E913D1.Instance.m_gameDataManager.episodes.Count - 1; i >= 0; i--)
			{
				EpisodePlaythroughModel.eEpisodePlayState checkState = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(T_A6E913D1.Instance.m_gameDataManager.episodes[i].nodeName);

				if(checkState != EpisodePlaythroughModel.eEpisodePlayState.kFinished)
				{
					if(episodeNum > T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber)
						episodeNum = T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber;
				}
			}
			
			// If every episode is finished the count is kept, so with four episodes this gives 4,
			// which is then shown as 3.
			if(episodeNum == 4)
				episodeNum = 3;
			
			
			m_episodeSelect.SetEpisode(episodeNum);
		}
		else
			m_episodeSelect.SetEpisode(1);	// Default to Episode 1
	}

	public void OpenSceneSelect()
	{
		// Scene select needs an episode set by SetEpisode first.
		if (m_episode == null)
			return;

		m_episodeSelect.gameObject.SetActive(false);							// hide the other selection
		m_restartSlots.gameObject.SetActive(false);

		m_sceneSelect.Setup(m_episode);
		
		ShowOptions();
	}
	
	/// <summary>
	/// Unlike OpenSceneSelect, this shows the scene panel again without calling Setup, so its
	/// current contents are kept.
	/// </summary>
	public void ReopenSceneSelect()
	{
		m_episodeSelect.gameObject.SetActive(false);							// hide the other selection
		m_sceneSelect.gameObject.SetActive(true);
		m_restartSlots.gameObject.SetActive(false);

		ShowOptions();
	}

	public void UpdateTexture(JALVEVIA.T_3502BF5D episode)
	{
		// Key art is replaced only for the episode being shown; the selection panel refreshes its
		// own art only while visible.
		if(  m_episode == episode)
		{
			SetTexture(episode.keyArtTexture);
		}

		if(m_episodeSelect.gameObject.activeInHierarchy)
			m_episodeSelect.UpdateTexture(episode);
	}

	public void UpdateTexture(JALVEVIA.T_D81BBCF4 scene)
	{
		if(m_sceneSelect.gameObject.activeInHierarchy)
			m_sceneSelect.UpdateTexture(scene);
	}


	public void OpenRestartMenu()
	{
		// Button 0 stands for the current slot. Buttons 1 and 2 are relabelled with the other two
		// slots, using 1-based keys; for example, with current slot 1 they read slot 1 and slot 3.
		// RestartSlot2Pressed and RestartSlot3Pressed map the buttons back the same way.
		switch(T_A6E913D1.Instance.m_gameStateManager.currentSlot)
		{
		case 0: 
			m_restartSlots.m_buttons[1].m_label.textKey = "SCENESELECTION_CODE_RESTARTSLOT2";
			m_restartSlots.m_buttons[2].m_label.textKey = "SCENESELECTION_CODE_RESTARTSLOT3";
			break;
		case 1:
			m_restartSlots.m_buttons[1].m_label.textKey = "SCENESELECTION_CODE_RESTARTSLOT1";
			m_restartSlots.m_buttons[2].m_label.textKey = "SCENESELECTION_CODE_RESTARTSLOT3";
			break;
		case 2:
			m_restartSlots.m_buttons[1].m_label.textKey = "SCENESELECTION_CODE_RESTARTSLOT1";
			m_restartSlots.m_buttons[2].m_label.textKey = "SCENESELECTION_CODE_RESTARTSLOT2";
			break;
		default:
			SetupEpisodeSelect();
			break;
		}

		// Episode 4 skips the slot menu and restarts straight into the current slot.
		if(T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 4)
			RestartSlot1Pressed();
		else
			T_A6E913D1.Instance.StartCoroutine(ShowRestartSlots());
	}

	/// <summary>
	/// Run on the game instance's coroutine runner. It waits one frame only when nextFrame is true;
	/// the call in OpenRestartMenu passes the default false.
	/// </summary>
	IEnumerator ShowRestartSlots(bool nextFrame = false)
	{
		if(nextFrame)
			yield return null;

		m_episodeSelect.gameObject.SetActive(false);							// hide the other selection
		m_sceneSelect.gameObject.SetActive(false);
		m_restartSlots.RepositionTable();
		m_restartSlots.gameObject.SetActive(true);
		
		// Only the select option is shown while slots are being chosen.
		SetOptions(true, false, false);
	}
	
	public void RestartSlot1Pressed()
	{
		m_slotChoice = T_A6E913D1.Instance.m_gameStateManager.currentSlot;
		ConfirmRestart();
	}
	
	public void RestartSlot2Pressed()
	{
		// Maps button 2 to the lower of the two other slots: 0→1, 1→0 and 2→0. Any other current
		// slot leaves m_slotChoice unchanged.
		switch(T_A6E913D1.Instance.m_gameStateManager.currentSlot)
		{
		case 0:
			m_slotChoice = 1;
			break;
		case 1:
		case 2:
			m_slotChoice = 0;
			break;
		}

		ConfirmRestart();
	}
	
	public void RestartSlot3Pressed()
	{
		// Maps button 3 to the higher of the two other slots: 0→2, 1→2 and 2→1.
		switch(T_A6E913D1.Instance.m_gameStateManager.currentSlot)
		{
		case 0:
		case 1:
			m_slotChoice = 2;
			break;
		case 2:
			m_slotChoice = 1;
			break;
		}

		ConfirmRestart();
	}

	public void ConfirmRestart()
	{
		// Options are hidden while the popup is up; only RestartCanceled shows them again.
		HideOptions();
		T_7240AD8F.Singleton.EnableLocalizedPopup
		(
			"",
			"SCENESELECTION_CODE_RESTARTWARNING",
			"GLOBAL_CODE_CONFIRM",
			"GLOBAL_CODE_CANCEL", 
			RestartConfirmed,
			RestartCanceled,
			eGameInput.kMenuSelect,
			eGameInput.kMenuBack,
			false
		);
	}
	
	public void RestartConfirmed()
	{
		// The slot switch happens before any reset, so the rollback applies to the chosen slot.
		// For episode 2, the playthrough count is read from and written back to key
		// "i32_playthrough2", with 1 as the default.
		T_A6E913D1.Instance.m_gameStateManager.SetCurrentSaveSlot(m_slotChoice);
		float playthrough = T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_playthrough" + T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber, 1 );
		// Reseting E4 Clears All Flags.. store it here

		ClearFlagsAfterCurrent();
		T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("i32_playthrough" + T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber, playthrough);
	}

	public void RestartCanceled()
	{
		m_slotChoice = -1;
		ShowOptions();
	}

	/// <summary>
	/// Returns without playing or saving if there is no current model or no current episode.
	/// </summary>
	void ClearFlagsAfterCurrent()
	{
		if(T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel() != null)
		{
			JALVEVIA.T_3502BF5D currentEpisode = T_A6E913D1.Instance.m_gameDataManager.currentEpisode;
			if(currentEpisode != null)
			{			
				GameStateModel model = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
				int episodeToRestart = currentEpisode.episodeNumber;

				model.GetCheckpointListCopy(ref m_checkpointListCopy);

				// Clear Checkpoints that are in future
				for(int i = m_checkpointListCopy.Count - 1; i >= 0; i--)
				{
					int checkPointEpisodeNumber = 0;
					string episodeName;
					if(m_checkpointListCopy[i].pointIdentifier.Contains("Episode") && m_checkpointListCopy[i].pointIdentifier.Contains("End"))
					{
						episodeName = m_checkpointListCopy[i].pointIdentifier.ToLowerInvariant();
						episodeName = episodeName.Replace("episode", string.Empty);
						episodeName = episodeName.Replace("end", string.Empty);
					}
					else
					{
						episodeName = m_checkpointListCopy[i].pointIdentifier.ToLowerInvariant();
						episodeName = episodeName.Replace("e", string.Empty);
						episodeName = episodeName.Substring(0, 1);
					}
					int.TryParse(episodeName, out checkPointEpisodeNumber);
						
					// Removes checkpoints from the restarted episode onward. Episode 4 checkpoints
					// are removed only when episode 4 itself is restarted; restarting 2 keeps
					// those of 1 and 4.
					if(checkPointEpisodeNumber >= episodeToRestart && checkPointEpisodeNumber != 4)
					{
						model.RemoveCheckpoint(m_checkpointListCopy[i].pointIdentifier);
					}
					else if(episodeToRestart == 4 && checkPointEpisodeNumber == 4)	// Remove E4 if need to
					{
						model.RemoveCheckpoint(m_checkpointListCopy[i].pointIdentifier);
					}
				}
				
				model.GetEpisodeListCopy(ref m_episodeListCopy);

				// Episode names drop every 'e' before parsing, so "e3" gives 3. Unavailable
				// episodes keep their state, and the rest follow the same range rule as the
				// checkpoints above and are marked not played.
				for(int i = 0; i < m_episodeListCopy.Count; i++)
				{
					int episodeNumber = 0;
					string idString = m_episodeListCopy[i].name.ToLowerInvariant();
					idString = idString.Replace("e", string.Empty);
					int.TryParse(idString, out episodeNumber);

					if(m_episodeListCopy[i].episodeState == EpisodePlaythroughModel.eEpisodePlayState.kUnavailable)
						continue;

					if((episodeNumber >= episodeToRestart && episodeNumber != 4)  || episodeToRestart == 4 && episodeNumber == 4)
					{
						model.SetEpisodeStateByName(m_episodeListCopy[i].name, EpisodePlaythroughModel.eEpisodePlayState.kNotPlayed);
					}
				}

				// Remove Properties
				if(currentEpisode.episodeNumber == 4)
				{
					T_A6E913D1.Instance.m_gameStateManager.PerformSoftReset();
					
					List<string> foundChoices = new List<string>();
					
					for(int i = 0; i < model.majorChoiceVariables.Count; i++)
					{
						// Matches are collected first and removed afterwards, so the list being
						// looped over is not changed mid-loop.
						if(ChoiceDescriptions.m_e4MajorChoices != null && ChoiceDescriptions.m_e4MajorChoices.ContainsKey(model.majorChoiceVariables[i]))
						{
							foundChoices.Add(model.majorChoiceVariables[i]);
						}
					}
					
					for(int i = 0; i < foundChoices.Count; i++)
					{
						model.majorChoiceVariables.Remove(foundChoices[i]);
					}
					
					foundChoices.Clear();
					
					for(int i = 0; i < model.minorChoiceVariables.Count; i++)
					{
						if(ChoiceDescriptions.m_e4MinorChoices != null && ChoiceDescriptions.m_e4MinorChoices.ContainsKey(model.minorChoiceVariables[i]))
						{
							foundChoices.Add(model.minorChoiceVariables[i]);
						}
					}
					
					for(int i = 0; i < foundChoices.Count; i++)
					{
						model.minorChoiceVariables.Remove(foundChoices[i]);
					}
					
					for(int i = 0; i < GameStateModel.c_E4PHOTOS.Count; i++)
					{
						model.SetValue(GameStateModel.c_E4PHOTOS[i], 0, true);
					}

					GameStateModel.s_changedPhotoVariable = true;

					foundChoices = null;

					model.SetE4CurrentCheckpoint(null);

					T_A6E913D1.Instance.m_gameDataManager.currentEpisode = currentEpisode;
				}
				else
				{
					if(currentEpisode.episodeNumber == 1)
					{
						T_A6E913D1.Instance.m_gameStateManager.PerformSoftReset();
					}
					else
					{
						// Restarting episode 3 loads the "Episode2End" checkpoint; restarting
						// episode 1 resets instead, since there is no earlier end point.
						model.SetModelFromCheckpoint("Episode" + (currentEpisode.episodeNumber - 1) + "End");
					}

					List<string> foundChoices = new List<string>();
				
					// Major Choices
					for(int i = 0; i < model.majorChoiceVariables.Count; i++)
					{
						// The checks are cumulative: restarting episode 2 removes episode 2 and 3
						// choices but keeps those of episode 1. Restarting episode 1 removes all
						// three sets.
						if(currentEpisode.episodeNumber <= 1 && ChoiceDescriptions.m_e1MajorChoices != null
							&& ChoiceDescriptions.m_e1MajorChoices.ContainsKey(model.majorChoiceVariables[i]))
						{
							foundChoices.Add(model.majorChoiceVariables[i]);
						}
						else if(currentEpisode.episodeNumber <= 2 && ChoiceDescriptions.m_e2MajorChoices != null
							&& ChoiceDescriptions.m_e2MajorChoices.ContainsKey(model.majorChoiceVariables[i]))
						{
							foundChoices.Add(model.majorChoiceVariables[i]);
						}
						else if(currentEpisode.episodeNumber <= 3 && ChoiceDescriptions.m_e3MajorChoices != null
							&& ChoiceDescriptions.m_e3MajorChoices.ContainsKey(model.majorChoiceVariables[i]))
						{
							foundChoices.Add(model.majorChoiceVariables[i]);
						}
					}
					
					for(int i = 0; i < foundChoices.Count; i++)
					{
						model.majorChoiceVariables.Remove(foundChoices[i]);
					}
					
					foundChoices.Clear();
					
					// Minors Choices
					for(int i = 0; i < model.minorChoiceVariables.Count; i++)
					{
						if(currentEpisode.episodeNumber <= 1 && ChoiceDescriptions.m_e1MinorChoices != null
							&& ChoiceDescriptions.m_e1MinorChoices.ContainsKey(model.minorChoiceVariables[i]))
						{
							foundChoices.Add(model.minorChoiceVariables[i]);
						}
						else if(currentEpisode.episodeNumber <= 2 && ChoiceDescriptions.m_e2MinorChoices != null
							&& ChoiceDescriptions.m_e2MinorChoices.ContainsKey(model.minorChoiceVariables[i]))
						{
							foundChoices.Add(model.minorChoiceVariables[i]);
						}
						else if(currentEpisode.episodeNumber <= 3 && ChoiceDescriptions.m_e3MinorChoices != null
							&& ChoiceDescriptions.m_e3MinorChoices.ContainsKey(model.minorChoiceVariables[i]))
						{
							foundChoices.Add(model.minorChoiceVariables[i]);
						}
					}
					
					for(int i = 0; i < foundChoices.Count; i++)
					{
						model.minorChoiceVariables.Remove(foundChoices[i]);
					}

					foundChoices = null;

					// Clear Graffiti Found
					for(int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; i++)
					{
						JALVEVIA.T_3502BF5D removeFromEpisode = T_A6E913D1.Instance.m_gameDataManager.episodes[i];

						// For each graffiti in the restarted and later episodes, the value is set
						// back to its initial value and the matching flag is cleared. The
						// dictionary lookups use the upper-case form of the node name.
						if(removeFromEpisode.episodeNumber >= currentEpisode.episodeNumber)
						{
							for(int j = 0; j < removeFromEpisode.levels.Count; j++)
							{
								for(int k = 0; k < removeFromEpisode.levels[j].graffitis.Count; k++)
								{
									// Tags
									string graffitiNodeName = removeFromEpisode.levels[j].graffitis[k].nodeName.ToLowerInvariant();
									int multiplierVal = model.GetInitialVal(graffitiNodeName);

									if(model.GetVal(graffitiNodeName) != multiplierVal)
									{
										model.SetValue(graffitiNodeName, multiplierVal, true);
									}

									graffitiNodeName = graffitiNodeName.ToUpperInvariant();

									if(model.HasFloatDictValue(graffitiNodeName))
									{
										model.ModifyAddFloatDictValue(graffitiNodeName, multiplierVal);
									}

									if(model.GetFlag(graffitiNodeName))
									{
										model.SetFlag(graffitiNodeName, false);
									}
								}
							}
						}
					}

					T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();	// Apply the reset in the game data to be safe
	
					// CurrentModel Clean Up
					model.SetCurrentCheckpoint(null);
				}
				
				// Assigned again after the reset and checkpoint loading so the restarted episode
				// stays current.
				T_A6E913D1.Instance.m_gameDataManager.currentEpisode = currentEpisode;
			}
			else
				return;
		}
		else
			return;

		// Play starts only after every reset step, and the save follows it.
		m_episodeSelect.PlayPressed();
		
		T_4374D5FF.Save();
	}

	public void ShowOptions()
	{
		m_options.Show();
	}

	public void SetOptions(bool episodeSelect = false, bool trailer = false, bool choices = false)
	{
		m_options.SetVisible((int)eSceneOptions.kSelect, episodeSelect, false);
		m_options.SetVisible((int)eSceneOptions.kTrailer, trailer, false);
		
		if(choices == true)
		{
			// The choices option shows only when the first episode in the data list is finished;
			// an empty or missing list counts as unavailable.
			EpisodePlaythroughModel.eEpisodePlayState s_state;
			if(T_A6E913D1.Instance.m_gameDataManager.episodes != null && T_A6E913D1.Instance.m_gameDataManager.episodes.Count > 0)
			{
				s_state = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(T_A6E913D1.Instance.m_gameDataManager.episodes[0].nodeName);
			}
			else
			{
				s_state = EpisodePlaythroughModel.eEpisodePlayState.kUnavailable;
			}

			m_options.SetVisible((int)eSceneOptions.kChoices, s_state == EpisodePlaythroughModel.eEpisodePlayState.kFinished, true);
		}
		else
		{
			m_options.SetVisible((int)eSceneOptions.kChoices, false, true);
		}
	}
	
	/// <summary>
	/// Applies the same choices visibility rule as SetOptions, without touching the select and
	/// trailer options.
	/// </summary>
	public void SetChoicesVisible(bool visible)
	{
		if(visible == true)
		{
			EpisodePlaythroughModel.eEpisodePlayState s_state;
			if(T_A6E913D1.Instance.m_gameDataManager.episodes != null && T_A6E913D1.Instance.m_gameDataManager.episodes.Count > 0)
			{
				s_state = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(T_A6E913D1.Instance.m_gameDataManager.episodes[0].nodeName);
			}
			else
			{
				s_state = EpisodePlaythroughModel.eEpisodePlayState.kUnavailable;
			}
			
			m_options.SetVisible((int)eSceneOptions.kChoices, s_state == EpisodePlaythroughModel.eEpisodePlayState.kFinished, true);
		}
		else
		{
			m_options.SetVisible((int)eSceneOptions.kChoices, false, true);
		}
	}

	public void HideOptions()
	{
		m_options.Hide();
	}

	public override void UpdateAcceptingInput ()
	{
		base.UpdateAcceptingInput ();
		// Passes the window's input state on to the options bar and all three panels, hidden ones
		// included.
		m_options.UpdateAcceptingInput(AcceptingInput);
		m_episodeSelect.UpdateAcceptingInput(AcceptingInput);
		m_sceneSelect.UpdateAcceptingInput(AcceptingInput);
		m_restartSlots.UpdateAcceptingInput(AcceptingInput);
	}

	public void SetControlType()
	{
		m_episodeSelect.SetControlType();
		m_sceneSelect.SetControlType();
	}
	
	public override void Back()
	{
		// From episode select, Back leaves this window and reopens the main menu. From scene
		// select it returns to episode select only when the scene panel's own Back returns true.
		// From the restart menu it returns to episode select.
		if(m_episodeSelect.gameObject.activeInHierarchy == true)
		{
			m_episodeSelect.Back();
			
			base.Back();
			
			m_mainMenu.OpenMainMenu();
		}
		else if(m_sceneSelect.gameObject.activeInHierarchy == true)
		{
			if(m_sceneSelect.Back())
			{				
				// The page is the episode number times 0.3, truncated: episode 3 gives 0.9, so
				// page 0, and episode 4 gives 1.2, so page 1.
				m_episodeSelect.SetupPage((int)(T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber * 0.3f));
				m_episodeSelect.SetEpisode(T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber);
				SetupEpisodeSelect();
			}
		}
		else
		{
			SetupEpisodeSelect();
		}
	}
	
	public override void HandleControllerUnpause()
	{
		ShowOptions();
	}

	void OnDestroy()
	{
		UICamera.onSchemeChange -= SetControlType;
	}
}
