/*
 * Drives the episode selection screen. It pages the episode list into the episode buttons three at
 * a time. For the chosen episode, it reads the play state and the DLC and season-pass ownership to
 * decide which of six action buttons show and what the status label says. The action handlers then
 * work on the game data manager's currentEpisode, which SetEpisode writes as its last step. Page
 * state lives in curr_page and max_page and is shared by SetupPage, the left and right navigation
 * and UpdateArrows. Awake wires list navigation to page turning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class T_4145FB7E : MonoBehaviour
{
	public T_51AF6A60 m_buttonMenu;

	public T_51AF6A60 m_episodeButtons;

	public EpisodeButton[] m_episodes;

	public EpisodeSelectWindow m_window;

	public T_A243E23D m_episodeStatus;

	public T_A243E23D m_UpsellButton;

	public T_9E2FDFCF m_bonusButton;

	public PanelInputHandler m_leftArrow;

	public PanelInputHandler m_rightArrow;

	/// <summary>
	/// Starts at -1 so that the first SetupPage(0) differs from it and fills the buttons.
	/// </summary>
	private int curr_page = -1;

	/// <summary>
	/// Highest page index. With 1 there are pages 0 and 1, covering list positions 0 to 5 at three
	/// per page.
	/// </summary>
	private int max_page = 1;

	public void Awake()
	{
		// Moving off the top or bottom of the episode button list turns the page left or right.
		this.m_episodeButtons.m_navOffTopCB += new Action(this.LeftClicked);
		this.m_episodeButtons.m_navOffBottomCB += new Action(this.RightClicked);
		this.m_leftArrow.m_holdCallback = new Action<PanelInputHandler>(this.LeftPressed);
		this.m_rightArrow.m_holdCallback = new Action<PanelInputHandler>(this.RightPressed);
	}

	public void Start()
	{
	}

	public void InitEpisodes()
	{
		this.SetupPage(0);
	}

	public void Setup()
	{
		this.m_buttonMenu.RepositionTable();
		if (this.m_UpsellButton != null)
		{
			this.m_UpsellButton.textKey = "SCENESELECTION_UI_PURCHASE_DELUXE_EDITION";
		}
	}

	/// <summary>
	/// Looks only at the first m_episodes.Length entries for a matching episodeNumber and selects
	/// the button at that same list position. If nothing matches or the list is null, selection and
	/// arrows are left as they were.
	/// </summary>
	public void SetEpisode(int index)
	{
		if (T_A6E913D1.Instance.m_gameDataManager.episodes != null)
		{
			for (int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count && i < this.m_episodes.Length; i++)
			{
				if (T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber == index)
				{
					this.m_episodeButtons.SelectedButton = this.m_episodeButtons.m_buttons[i];
					this.UpdateArrows();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the status label and the visibility of the six action buttons for one episode, then
	/// makes it the current episode. A null episode gets the coming-soon layout.
	/// </summary>
	public void SetEpisode(JALVEVIA.T_3502BF5D episode)
	{
		this.m_window.m_debugCollectorsMode = false;
		EpisodePlaythroughModel.eEpisodePlayState episodeStateByName;
		bool flag = false;
		if (episode != null)
		{
			if (T_A6E913D1.Instance.m_dlcManager != null)
			{
				// Refreshes DLC states before the play state and content checks below read them.
				T_A6E913D1.Instance.m_dlcManager.UpdateGameStates();
			}
			episodeStateByName = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(episode.nodeName);
			flag = true;
		}
		else
		{
			episodeStateByName = EpisodePlaythroughModel.eEpisodePlayState.kUnavailable;
		}
		// flag2 true hides the season-pass purchase button (index 5 is shown as !flag2). It is set
		// when the season pass is purchased or installed, or for any episode other than number 1.
		// It is cleared again when the episode is installed but the pass is neither purchased nor
		// installed. Without a DLC manager it stays false, so the purchase button shows.
		bool flag2 = false;
		if (flag)
		{
			bool flag3 = false;
			// The default is Installed. Without a DLC manager, every episode counts as installed,
			// and episode 1 is treated as installed either way.
			T_4A7785DA.ContentState contentState = T_4A7785DA.ContentState.Installed;
			if (T_A6E913D1.Instance.m_dlcManager != null)
			{
				if (episode.episodeNumber != 1)
				{
					contentState = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(episode.GetEpisodeProductID(), false);
				}
				else
				{
					contentState = T_4A7785DA.ContentState.Installed;
				}
				T_4A7785DA.ContentState contentState2 = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(T_A6E913D1.Instance.m_dlcManager.GetSeasonPassID(false), false);
				if (contentState2 == T_4A7785DA.ContentState.Purchased || contentState2 == T_4A7785DA.ContentState.Installed || episode.episodeNumber != 1)
				{
					flag2 = true;
				}
				// flag3 means the episode's own content is not installed, which shows button 4 as
				// an install prompt. Example: for episode 2 not installed, flag3 and flag2 are
				// both true, so install shows and purchase hides.
				flag3 = (contentState != T_4A7785DA.ContentState.Installed);
				if (flag3)
				{
					this.m_buttonMenu.m_buttons[4].m_label.text = "Install";
					this.m_buttonMenu.m_buttons[4].m_label.textKey = "SCENESELECTION_UI_INSTALL";
				}
				else if (contentState2 != T_4A7785DA.ContentState.Installed && contentState2 != T_4A7785DA.ContentState.Purchased)
				{
					this.m_buttonMenu.m_buttons[5].m_label.text = "Install";
					this.m_buttonMenu.m_buttons[5].m_label.textKey = "SCENESELECTION_UI_PURCHASE_DELUXE_EDITION";
					flag2 = false;
				}
			}
			// Button indices line up with eEpisodeOptions values: 0 continue, 1 collector mode, 2
			// start, 3 restart, 4 download, 5 purchase season. The unavailable state, or an
			// episode with no levels, hides all of them except possibly purchase.
			if (episodeStateByName == EpisodePlaythroughModel.eEpisodePlayState.kUnavailable || episode.levels == null || episode.levels.Count == 0)
			{
				this.m_episodeStatus.text = "Coming Soon";
				this.m_episodeStatus.textKey = "SCENESELECTION_CODE_COMING_SOON";
				this.m_buttonMenu.m_buttons[0].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[1].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[2].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[3].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[4].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[5].gameObject.SetActive(!flag2);
				this.m_window.SetOptions(true, this.EpisodeTrailerExists(episode), false);
			}
			else if (episodeStateByName == EpisodePlaythroughModel.eEpisodePlayState.kInProgress)
			{
				this.m_episodeStatus.text = string.Empty;
				this.m_episodeStatus.textKey = string.Empty;
				// While in progress, continue and restart show only if the episode content is
				// installed.
				this.m_buttonMenu.m_buttons[0].gameObject.SetActive(contentState == T_4A7785DA.ContentState.Installed);
				this.m_buttonMenu.m_buttons[1].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[2].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[3].gameObject.SetActive(contentState == T_4A7785DA.ContentState.Installed);
				this.m_buttonMenu.m_buttons[4].gameObject.SetActive(flag3);
				this.m_buttonMenu.m_buttons[5].gameObject.SetActive(!flag2);
				this.m_window.SetOptions(true, this.EpisodeTrailerExists(episode), false);
			}
			else if (episodeStateByName == EpisodePlaythroughModel.eEpisodePlayState.kUnfinished)
			{
				// flag4 decides whether the episode may be started. Episodes 1 and 4 need nothing
				// before them, and any other needs the previous number to be kFinished. Example:
				// episode 3 is startable only when episode 2 is finished; otherwise the status
				// asks the player to finish the previous episode.
				bool flag4 = false;
				if (episode.episodeNumber == 1 || episode.episodeNumber == 4)
				{
					flag4 = true;
				}
				else
				{
					EpisodePlaythroughModel.eEpisodePlayState episodeStateByNumber = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByNumber(episode.episodeNumber - 1);
					if (episodeStateByNumber == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
					{
						flag4 = true;
					}
				}
				this.m_episodeStatus.text = string.Empty;
				if (!flag4)
				{
					this.m_episodeStatus.textKey = "SCENESELECTION_CODE_FINISH_PREVIOUS";
				}
				else
				{
					this.m_episodeStatus.textKey = string.Empty;
				}
				this.m_buttonMenu.m_buttons[0].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[1].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[2].gameObject.SetActive(contentState == T_4A7785DA.ContentState.Installed && flag4);
				this.m_buttonMenu.m_buttons[3].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[4].gameObject.SetActive(flag3);
				this.m_buttonMenu.m_buttons[5].gameObject.SetActive(false);
				this.m_window.SetOptions(true, this.EpisodeTrailerExists(episode), false);
			}
			else if (episodeStateByName == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
			{
				this.m_episodeStatus.text = string.Empty;
				this.m_episodeStatus.textKey = string.Empty;
				this.m_buttonMenu.m_buttons[0].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[1].gameObject.SetActive(contentState == T_4A7785DA.ContentState.Installed);
				this.m_buttonMenu.m_buttons[2].gameObject.SetActive(false);
				this.m_buttonMenu.m_buttons[3].gameObject.SetActive(contentState == T_4A7785DA.ContentState.Installed);
				this.m_buttonMenu.m_buttons[4].gameObject.SetActive(flag3);
				this.m_buttonMenu.m_buttons[5].gameObject.SetActive(!flag2);
				// The third SetOptions argument is true only for finished episodes numbered below
				// 4.
				this.m_window.SetOptions(true, this.EpisodeTrailerExists(episode), episode.episodeNumber < 4);
			}
		}
		else
		{
			// Null episode: flag2 is still false here, so the purchase button shows.
			this.m_episodeStatus.text = "Coming Soon";
			this.m_episodeStatus.textKey = "SCENESELECTION_CODE_COMING_SOON";
			this.m_buttonMenu.m_buttons[0].gameObject.SetActive(false);
			this.m_buttonMenu.m_buttons[1].gameObject.SetActive(false);
			this.m_buttonMenu.m_buttons[2].gameObject.SetActive(false);
			this.m_buttonMenu.m_buttons[3].gameObject.SetActive(false);
			this.m_buttonMenu.m_buttons[4].gameObject.SetActive(false);
			this.m_buttonMenu.m_buttons[5].gameObject.SetActive(!flag2);
			this.m_window.SetOptions(true, this.EpisodeTrailerExists(episode), false);
		}
		// Runs after every state branch, so it overrides their choices for the install and
		// purchase buttons.
		if (T_745393DF.BlockNetworkFunctionality)
		{
			this.m_buttonMenu.m_buttons[4].gameObject.SetActive(false);
			this.m_buttonMenu.m_buttons[5].gameObject.SetActive(false);
		}
		// Called after all visibility changes so the menu is rebuilt from the final set of
		// buttons.
		this.m_buttonMenu.ResetMenu();
		if (T_A6E913D1.Instance.m_gameDataManager.currentEpisode != episode)
		{
			// Written last. PlayPressed, ContinuePressed, PurchaseInstallPressed and the download
			// progress all read this value.
			T_A6E913D1.Instance.m_gameDataManager.currentEpisode = episode;
		}
	}

	/// <summary>
	/// Every episode button whose m_data equals the given episode gets that episode's small key
	/// art.
	/// </summary>
	public void UpdateTexture(JALVEVIA.T_3502BF5D episode)
	{
		for (int i = 0; i < this.m_episodes.Length; i++)
		{
			if (this.m_episodes[i].m_data == episode)
			{
				this.m_episodes[i].SetTexture(episode.keyArtSmallTexture);
			}
		}
	}

	/// <summary>
	/// Only the stored product id is upper-cased, so productId must already be upper case to match.
	/// A percent of -1 shows the localized downloading key. Below 100, the key is cleared and the
	/// text is written directly. Example: 42 replaces "[Percent]" with "42%". At 100 or more,
	/// nothing changes.
	/// </summary>
	public void SetCurrEpisodeDownloadPercent(string productId, int percent)
	{
		if (T_A6E913D1.Instance.m_gameDataManager.currentEpisode != null)
		{
			string eepisodeProductID = T_A6E913D1.Instance.m_gameDataManager.currentEpisode.GetEpisodeProductID();
			if (!string.IsNullOrEmpty(eepisodeProductID))
			{
				if (eepisodeProductID.ToUpperInvariant() == productId)
				{
					if (percent == -1)
					{
						this.m_buttonMenu.m_buttons[4].m_label.textKey = "SCENESELECTION_UI_DOWNLOADING";
						return;
					}
					if (percent < 100)
					{
						if (this.m_buttonMenu.m_buttons[4].m_label.textKey != string.Empty)
						{
							this.m_buttonMenu.m_buttons[4].m_label.textKey = string.Empty;
						}
						string text = T_A7F32A9D.Get("SCENESELECTION_UI_DOWNLOADING").Replace("[Percent]", percent.ToString() + "%");
						this.m_buttonMenu.m_buttons[4].m_label.text = text;
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds every button by running SetEpisode again on the current episode.
	/// </summary>
	public void SetOnlineButtonsEnabled(bool enabled)
	{
		this.SetEpisode(T_A6E913D1.Instance.m_gameDataManager.currentEpisode);
	}

	/// <summary>
	/// Needs both a DLC manager and a current episode. It shows an install message and logs a shop
	/// visit, and nothing more.
	/// </summary>
	public void PurchaseInstallPressed()
	{
		if (T_A6E913D1.Instance.m_dlcManager != null && T_A6E913D1.Instance.m_gameDataManager.currentEpisode != null)
		{
			if (T_A7F32A9D.s_useLocalization)
			{
				T_7240AD8F.Singleton.EnableLocalizedPopup(string.Empty, "SCENESELECTION_UI_INSTALL_MSG", "GLOBAL_CODE_OKAY", string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
			}
			else
			{
				T_7240AD8F.Singleton.EnablePopup("Episode Not Installed", "This episode is not installed. Return to the Steam client to download this DLC.", "Okay", string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
			}
			AnalyticsOnlineSuite.LogGoToShop();
		}
	}

	/// <summary>
	/// Starts the given episode at its first level and returns true only when that level exists and
	/// the switch was requested. Unlike PlayPressed, it does not test CanLoad, reset or load
	/// checkpoint state, and it sets currentEpisode itself.
	/// </summary>
	public bool StartEpisode(JALVEVIA.T_3502BF5D episode)
	{
		JALVEVIA.T_D81BBCF4 scene = null;
		if (episode != null)
		{
			// A null levels list is treated like an empty one, as in PlayPressed.
			if (episode.levels != null && episode.levels.Count > 0)
			{
				scene = episode.levels[0];
			}
			else if (T_A7F32A9D.s_useLocalization)
			{
				T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_EPISODE_UNAVAILABLE", "GLOBAL_CODE_EPISODE_UNAVAILABLE_MSG", "GLOBAL_CODE_OKAY", string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
			}
			else
			{
				T_7240AD8F.Singleton.EnablePopup("Episode Unavailable", "This episode is not available yet.", "Okay", string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
			}
			if (scene != null)
			{
				this.m_window.CloseWindow();
				T_E7B3064D.Singleton.CloseWindow("MainMenuWindow");
				T_A6E913D1.Instance.m_gameDataManager.currentScene = scene;
				T_A6E913D1.Instance.m_gameDataManager.currentEpisode = episode;
				T_A6E913D1.Instance.m_gameModeManager.collectableMode = false;
				// Episode 1 switches with the EpisodeStarted callback. Other episodes switch with
				// a callback that sets the user presence to playing.
				if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 1)
				{
					T_A6E913D1.Instance.m_levelManager.SwitchToLevel(scene.loadLevel, false, new Action(T_A6E913D1.Instance.m_dawnUI.EpisodeStarted), true);
				}
				else
				{
					T_A6E913D1.Instance.m_levelManager.SwitchToLevel(scene.loadLevel, true, delegate
					{
						T_745393DF.SetCurrentUserPresence(T_745393DF.eUserPresenceEntries.PlayingLevelString);
					}, false);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Starts currentEpisode from its first level, first preparing the game state according to the
	/// episode number.
	/// </summary>
	public void PlayPressed()
	{
		JALVEVIA.T_D81BBCF4 scene = null;
		if (T_A6E913D1.Instance.m_gameDataManager.currentEpisode != null && T_A6E913D1.Instance.m_gameDataManager.currentEpisode.levels != null && T_A6E913D1.Instance.m_gameDataManager.currentEpisode.levels.Count > 0)
		{
			scene = T_A6E913D1.Instance.m_gameDataManager.currentEpisode.levels[0];
		}
		else if (T_A7F32A9D.s_useLocalization)
		{
			T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_EPISODE_UNAVAILABLE", "GLOBAL_CODE_EPISODE_UNAVAILABLE_MSG", "GLOBAL_CODE_OKAY", string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
		else
		{
			T_7240AD8F.Singleton.EnablePopup("Episode Unavailable", "This episode is not available yet.", "Okay", string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
		// The level must also exist and report CanLoad.
		if (scene != null && scene.loadLevel != null && scene.loadLevel.CanLoad())
		{
			this.m_window.CloseWindow();
			T_E7B3064D.Singleton.CloseWindow("MainMenuWindow");
			T_A6E913D1.Instance.m_gameDataManager.currentScene = scene;
			T_A6E913D1.Instance.m_gameModeManager.collectableMode = false;
			if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 1)
			{
				T_A6E913D1.Instance.m_gameStateManager.PerformSoftReset();
				T_A6E913D1.Instance.m_levelManager.SwitchToLevel(scene.loadLevel, false, new Action(T_A6E913D1.Instance.m_dawnUI.EpisodeStarted), true);
			}
			else
			{
				// Episodes 2 and 3 first load the end checkpoint of the episode before them.
				// Example: episode 3 loads "Episode2End". Episode 4 soft-resets like episode 1,
				// and higher numbers keep the current state.
				if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber < 4)
				{
					T_A6E913D1.Instance.m_gameStateManager.LoadSceneCheckpoint("Episode" + (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber - 1) + "End");
				}
				else if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 4)
				{
					T_A6E913D1.Instance.m_gameStateManager.PerformSoftReset();
				}
				T_A6E913D1.Instance.m_levelManager.SwitchToLevel(scene.loadLevel, true, delegate
				{
					T_745393DF.SetCurrentUserPresence(T_745393DF.eUserPresenceEntries.PlayingLevelString);
				}, false);
			}
		}
		else if (T_A7F32A9D.s_useLocalization)
		{
			T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_EPISODE_UNAVAILABLE", "GLOBAL_CODE_EPISODE_UNAVAILABLE_MSG", "GLOBAL_CODE_OKAY", string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
		else
		{
			T_7240AD8F.Singleton.EnablePopup("Episode Unavailable", "This episode is not available yet.", "Okay", string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack, false, null, false);
		}
	}

	/// <summary>
	/// Resumes the current episode at the scene of the saved checkpoint. It looks up the
	/// lower-cased scene name in levelDict. With no checkpoint, or a name not in this episode, it
	/// does nothing and shows no message.
	/// </summary>
	public void ContinuePressed()
	{
		JALVEVIA.T_3502BF5D currentEpisode = T_A6E913D1.Instance.m_gameDataManager.currentEpisode;
		JALVEVIA.T_D81BBCF4 scene = null;
		if (currentEpisode != null && currentEpisode.levels != null && T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().HasCurrentCheckpoint(false) && currentEpisode.levelDict.ContainsKey(T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetCurrentCheckpointScene(false).ToLowerInvariant()))
		{
			scene = currentEpisode.levelDict[T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetCurrentCheckpointScene(false).ToLowerInvariant()];
		}
		if (scene != null && scene.loadLevel != null)
		{
			this.m_window.CloseWindow();
			T_E7B3064D.Singleton.CloseWindow("MainMenuWindow");
			T_A6E913D1.Instance.m_gameDataManager.currentScene = scene;
			T_A6E913D1.Instance.m_gameModeManager.collectableMode = false;
			// Restores the last checkpoint before the level switch is requested.
			T_A6E913D1.Instance.m_gameStateManager.LoadLastCheckpoint(false);
			T_A6E913D1.Instance.m_levelManager.SwitchToLevel(scene.loadLevel, true, delegate
			{
				T_745393DF.SetCurrentUserPresence(T_745393DF.eUserPresenceEntries.PlayingLevelString);
			}, false);
		}
	}

	public void RestartPressed()
	{
		this.m_window.OpenRestartMenu();
	}

	public void CollectorModePressed()
	{
		this.m_window.OpenSceneSelect();
	}

	public void PurchaseSeasonPressed()
	{
		if (T_745393DF.HasValidUser() && T_A6E913D1.Instance.m_dlcManager != null)
		{
			T_A6E913D1.Instance.m_dlcManager.ShowStorePageForContent(T_A6E913D1.Instance.m_dlcManager.GetSeasonPassID(true));
			AnalyticsOnlineSuite.LogGoToShop();
		}
	}

	/// <summary>
	/// The trailer name is the episode's nodeName plus ".usm", and whether it exists is left to
	/// MovieWindow. A null episode gives false.
	/// </summary>
	public bool EpisodeTrailerExists(JALVEVIA.T_3502BF5D episode)
	{
		if (episode != null)
		{
			string text = episode.nodeName;
			text += ".usm";
			MovieWindow window = T_E7B3064D.Singleton.GetWindow<MovieWindow>("MovieWindow");
			return window.MovieExists(text);
		}
		return false;
	}

	public void EpisodeTrailerPressed()
	{
		// Needs more than one episode button and a current episode on the window. It plays a
		// one-movie queue for that episode's trailer, with both 3f values and opaque black
		// colours.
		if (this.m_episodes != null && this.m_episodes.Length > 1 && this.m_window.CurrentEpisode != null)
		{
			string text = this.m_window.CurrentEpisode.nodeName;
			text += ".usm";
			MovieWindow window = T_E7B3064D.Singleton.GetWindow<MovieWindow>("MovieWindow");
			Queue<CriMovieManager.CriMoviePeram> queue = new Queue<CriMovieManager.CriMoviePeram>();
			CriMovieManager.CriMoviePeram item = new CriMovieManager.CriMoviePeram(text, 3f, 3f, new Color32(0, 0, 0, byte.MaxValue), new Color32(0, 0, 0, byte.MaxValue), CriAudioManager.CriPlayParams.DefaultPerams());
			queue.Enqueue(item);
			window.PlayMovie(queue, true, true);
		}
	}

	public void EpisodeChoicesPressed()
	{
		T_E7B3064D.Singleton.OpenWindow("ChoicesWindow", false);
	}

	public void EpisodeHighlighted(EpisodeButton episodeButton, bool highlighted)
	{
		if (!highlighted)
		{
			// Called when an episode loses highlight; it returns to the page holding the current
			// episode. The product is truncated. Example: episode 3 gives 0.9, so page 0; episode
			// 4 gives 1.2, so page 1.
			this.SetupPage((int)((float)T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber * 0.3f));
		}
	}

	/// <summary>
	/// Returns false and does nothing when the page is unchanged. Otherwise button i gets episode
	/// page*3+i, or null past the end. Example: page 1 with 5 episodes fills the buttons with list
	/// positions 3 and 4, then null. If the list is null, the buttons keep their data, but the
	/// arrows still update.
	/// </summary>
	public bool SetupPage(int page)
	{
		if (this.curr_page != page)
		{
			this.curr_page = page;
			if (T_A6E913D1.Instance.m_gameDataManager.episodes != null)
			{
				int num = this.curr_page * 3;
				for (int i = 0; i < this.m_episodes.Length; i++)
				{
					if (num < T_A6E913D1.Instance.m_gameDataManager.episodes.Count)
					{
						this.m_episodes[i].Setup(T_A6E913D1.Instance.m_gameDataManager.episodes[num]);
						num++;
					}
					else
					{
						this.m_episodes[i].Setup(null);
					}
				}
			}
			this.UpdateArrows();
			return true;
		}
		return false;
	}

	public void LeftPressed(PanelInputHandler arrow)
	{
	}

	public void LeftClicked()
	{
		// Clamped at 0, so on page 0 nothing changes. After a real page change, selection moves to
		// the last button, so moving left lands on the right edge of the previous page.
		if (this.SetupPage(Mathf.Max(0, this.curr_page - 1)))
		{
			this.m_episodeButtons.ResetMenu();
			this.m_episodeButtons.SelectedButton = this.m_episodeButtons.m_buttons[this.m_episodeButtons.m_buttons.Count - 1];
		}
	}

	public void RightPressed(PanelInputHandler arrow)
	{
	}

	public void RightClicked()
	{
		// Clamped at max_page; selection is reset by ResetMenu rather than moved.
		if (this.SetupPage(Mathf.Min(this.curr_page + 1, this.max_page)))
		{
			this.m_episodeButtons.ResetMenu();
		}
	}

	public void UpdateArrows()
	{
		this.m_leftArrow.gameObject.SetActive(this.curr_page > 0);
		this.m_rightArrow.gameObject.SetActive(this.curr_page < this.max_page);
		// The bonus button is visible exactly when the right arrow is, which is whenever curr_page
		// is below max_page.
		this.m_bonusButton.gameObject.SetActive(this.m_rightArrow.gameObject.activeSelf);
	}

	/// <summary>
	/// Turns input on or off for both the action menu and the episode list together.
	/// </summary>
	public void UpdateAcceptingInput(bool accepting)
	{
		this.m_buttonMenu.UpdateAcceptingInput(accepting);
		this.m_episodeButtons.UpdateAcceptingInput(accepting);
	}

	public void SetControlType()
	{
	}

	public void Update()
	{
	}

	public void Back()
	{
		// Makes the action menu reset the next time it is enabled.
		this.m_buttonMenu.m_resetOnEnable = true;
	}

	/// <summary>
	/// Member values 0 to 5 match the action-button indices that SetEpisode toggles.
	/// </summary>
	public enum eEpisodeOptions
	{
		kContinue,
		kCollectorMode,
		kStart,
		kRestart,
		kDownload,
		kPurchaseSeason
	}
}
