/*
 * Drives the end-of-episode screen that offers the following episode. Setup looks up the episode
 * numbered one past the current one and asks the DLC manager for its content state. It then sets
 * key art and title and picks one of six menu states. UpdatePageBasedOnMenuState turns that state
 * into visible buttons and a subtitle. In the owned-and-installed state, Update counts down ten
 * seconds on the subtitle and then starts the episode through the window. Init subscribes to
 * control-scheme changes and OnDestroy unsubscribes.
 */
using UnityEngine;

public class MainMenuNextEpisode : MonoBehaviour
{
	public enum eNextEpisodeMenuState
	{
		kLastEpisodeStateHasFarewell,
		kLastEpisodeStateNoFarewell,

		kHasEpisodeState,
		kDoesNotHaveEpisodeState,
		kEpNotReleasedState,
		kEpNotDownloadedState
	}

	public enum eNextEpisodeButtons
	{
		kBuyNext = 0,
		kBuySeasonPass = 1,
		kDownloadNext = 2,
		kViewTrailer = 3,
		kStartNext = 4,
		kCollectorsMode = 5,
		kEpisodeMenu = 6,
	}

	//Data
	public eNextEpisodeMenuState m_state;

	//References
	public T_C3DBAF42 m_window;

	//Controls
	public Texture2DFromHTTP m_keyArtBG;
	public T_A243E23D m_episodeTitle;
	public T_A243E23D m_episodeSubLabel;
	public T_51AF6A60 m_buttonMenu;

	//Internal Data
	private const float kSecondsUntilStart = 10.0f;
	private const string kNextEpisodeKeyTimer = "NEXT_EPISODE_CODE_SUB_TIMER";
	private const string kTimerOnlyChild = "[TIMER]";
	T_3A129DE7 m_nextEpisodeTimer = new T_3A129DE7();
	public JALVEVIA.T_3502BF5D m_nextEpisode = null;

	//Public Functions
	public MainMenuNextEpisode()
	{

	}

	public void Init()
	{
		UICamera.onSchemeChange += SetControlType;

		SetControlType();
	}

	public void Setup()
	{
		// Restarted on every Setup; the countdown length is set later, and only in
		// kHasEpisodeState.
		m_nextEpisodeTimer.Restart();

		//Get Info We need. State will be chosen automatically
		m_nextEpisode = null;

		// Linear search for the episode numbered current + 1. m_nextEpisode stays null when
		// nothing matches.
		int currentEpisode = T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber;
		if (T_A6E913D1.Instance.m_gameDataManager.episodes != null)
		{
			for (int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; ++i)
			{
				if (T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber == currentEpisode + 1)
				{
					m_nextEpisode = T_A6E913D1.Instance.m_gameDataManager.episodes[i];
					break;
				}
			}
		}

		T_4A7785DA.ContentState nextEpisodeContentState = T_4A7785DA.ContentState.Unknown;

		if (m_nextEpisode != null)
		{
			//Get the state of the next episode. This could become the overriding factor in selecting the next state.
			nextEpisodeContentState = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(m_nextEpisode.GetEpisodeProductID(), false);

			//Set texture if overriding
			if (m_keyArtBG != null)
			{
				// Episode 4's own art is shown only when it is Purchased or Installed; otherwise
				// the first listed episode's art is used.
				if ((m_nextEpisode.episodeNumber != 4) || (m_nextEpisode.episodeNumber == 4 && (nextEpisodeContentState == T_4A7785DA.ContentState.Purchased || nextEpisodeContentState == T_4A7785DA.ContentState.Installed)))
				{
					m_keyArtBG.mainTexture = m_nextEpisode.keyArtTexture;
				}
				else if (T_A6E913D1.Instance.m_gameDataManager != null && T_A6E913D1.Instance.m_gameDataManager.episodes.Count > 0)
				{
					m_keyArtBG.mainTexture = T_A6E913D1.Instance.m_gameDataManager.episodes[0].keyArtTexture;
				}

				if (m_keyArtBG.mainTexture != null)
				{
					// Sizing pixel-perfect with a free aspect takes the texture's proportions.
					// Locking the aspect to height then scales the width when the height is set to
					// the active screen height.
					m_keyArtBG.keepAspectRatio = UIWidget.AspectRatioSource.Free;
					m_keyArtBG.MakePixelPerfect();
					m_keyArtBG.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
					m_keyArtBG.height = T_7240AD8F.Singleton.ActiveHeight;
				}
			}

			//Set Window Controls
			if (m_episodeTitle != null) { m_episodeTitle.text = m_nextEpisode.nameKey; m_episodeTitle.textKey = m_nextEpisode.nameKey; }
		}
		else
		{
			// Without a next episode the window is sent to the episode menu, but Setup still goes
			// on to choose a state. With the content state left Unknown, it lands in
			// kLastEpisodeStateNoFarewell.
			m_window.EpisodeMenuPressed();
		}

		//Now Set Initial State
		m_state = eNextEpisodeMenuState.kEpNotReleasedState;

		// Episode number 4 counts as the last episode, and released means any state other than
		// Unknown. Example: a next episode 3 that is Purchased but not Installed is released and
		// owned but not downloaded, so it gets kEpNotDownloadedState.
		bool isLastEpisode = (m_nextEpisode == null) || (m_nextEpisode.episodeNumber == 4);
		bool nextEpisodeOwned = nextEpisodeContentState == T_4A7785DA.ContentState.Purchased || nextEpisodeContentState == T_4A7785DA.ContentState.Installed;
		bool nextEpisodeReleased = nextEpisodeContentState != T_4A7785DA.ContentState.Unknown;
		bool nextEpisodeDownloaded = nextEpisodeContentState == T_4A7785DA.ContentState.Installed;

		if (isLastEpisode)
		{
			if(nextEpisodeOwned)
			{
				m_state = eNextEpisodeMenuState.kLastEpisodeStateHasFarewell;
			}
			else
			{
				m_state = eNextEpisodeMenuState.kLastEpisodeStateNoFarewell;
			}
			
		}
		else if(nextEpisodeReleased && !nextEpisodeOwned)
		{
			m_state = eNextEpisodeMenuState.kDoesNotHaveEpisodeState;
		}
		else if(nextEpisodeReleased)
		{
			if(nextEpisodeDownloaded)
			{
				m_state = eNextEpisodeMenuState.kHasEpisodeState;
			}
			else
			{
				m_state = eNextEpisodeMenuState.kEpNotDownloadedState;
			}
		}
		else
		{
			m_state = eNextEpisodeMenuState.kEpNotReleasedState;
		}
		UpdatePageBasedOnMenuState();

		this.gameObject.SetActive(true);
	}

	private void UpdatePageBasedOnMenuState()
	{
		// Decides whether the season pass button shows. It stays true when there is no DLC
		// manager; otherwise it starts as true only while the deluxe content is unpurchased.
		bool hasOneSkuDLC = true;

		if(T_A6E913D1.Instance.m_dlcManager != null)
		{
			var seasonPassState = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(T_A6E913D1.Instance.m_dlcManager.GetSeasonPassID(false), false);
			var deluxeState = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(T_A6E913D1.Instance.m_dlcManager.GetDeluxeUpdateID(), false);
			hasOneSkuDLC = deluxeState == T_4A7785DA.ContentState.Unpurchased;

			if(hasOneSkuDLC && seasonPassState == T_4A7785DA.ContentState.Purchased)
			{
				// Season pass is bought, check if all outfits and Mixtape are bought too
				bool allDlcBought = false;
				// The loop stops at the first DLC outfit, other than outfit_deluxe4, that is still
				// unpurchased, and hasOneSkuDLC stays true. Only when none is found does the
				// mixtape state decide, so the button hides once the season pass, those outfits
				// and the mixtape are all bought.
				foreach(var outfit in T_A6E913D1.Instance.m_gameDataManager.outfits)
				{
					if (outfit.dlc && outfit.nameKey != "outfit_deluxe4")
					{
						var state = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(outfit.GetOutfitProductID(), false);
						if (state == T_4A7785DA.ContentState.Unpurchased)
						{
							allDlcBought = true;
							break;
						}
					}
				}
				if (!allDlcBought)
				{
					var mixtapeState = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(T_A6E913D1.Instance.m_dlcManager.GetMixtapeID(), false);
					hasOneSkuDLC = mixtapeState == T_4A7785DA.ContentState.Unpurchased;
				}
			}
		}

		switch(m_state)
		{
		
		case eNextEpisodeMenuState.kLastEpisodeStateHasFarewell:
		{
			ShowButtons(
				buyNext: false,
				buySeasonPass: hasOneSkuDLC,
				downloadNext: false,
				viewTrailer: false,
				startNext: false,
				collectorsMode: false,
				episodeMenu: true);

			// Most states set a localization key. kHasEpisodeState writes the text directly so the
			// countdown number can be substituted.
			m_episodeSubLabel.textKey = "NEXT_EPISODE_CODE_SUB_LAST_EPISODE_HASFAREWELL";
			break;
		}

		case eNextEpisodeMenuState.kLastEpisodeStateNoFarewell:
		{
			ShowButtons(
				buyNext: false,
				buySeasonPass: hasOneSkuDLC,
				downloadNext: false,
				viewTrailer: false,
				startNext: false,
				collectorsMode: false,
				episodeMenu: true);

			m_episodeSubLabel.textKey = "NEXT_EPISODE_CODE_SUB_LAST_EPISODE_NOFAREWELL";
			break;
		}

		case eNextEpisodeMenuState.kHasEpisodeState:
		{
			bool hasOne = hasOneSkuDLC;

			ShowButtons(
				buyNext: false, 
				buySeasonPass: hasOne,
				downloadNext: false, 
				viewTrailer: false,
				startNext: true,
				collectorsMode: false,
				episodeMenu: true);

			// Arms the countdown that Update runs.
			m_nextEpisodeTimer.Init((float)kSecondsUntilStart);
			m_episodeSubLabel.text = T_A7F32A9D.Get(kNextEpisodeKeyTimer).Replace(kTimerOnlyChild, ((int)kSecondsUntilStart).ToString());


			break;
		}

		case eNextEpisodeMenuState.kDoesNotHaveEpisodeState:
		{
			bool hasOne = hasOneSkuDLC;

			ShowButtons(
				buyNext: false,
				buySeasonPass: hasOne,
				downloadNext: false,
				viewTrailer: true,
				startNext: false,
				collectorsMode: false,
				episodeMenu: true);

			m_episodeSubLabel.textKey = "NEXT_EPISODE_CODE_SUB_DOES_NOT_HAVE_EPISODE";
			break;
		}
		case eNextEpisodeMenuState.kEpNotReleasedState:
		{
			ShowButtons(
				buyNext: false, 
				buySeasonPass: hasOneSkuDLC,
				downloadNext: false, 
				viewTrailer: true,
				startNext: false,
				collectorsMode: true,
				episodeMenu: true);

			m_episodeSubLabel.textKey = "NEXT_EPISODE_CODE_SUB_EPISODE_NOT_RELEASED";
			break;
		}
		case eNextEpisodeMenuState.kEpNotDownloadedState:
		{
			bool hasOne = hasOneSkuDLC;

			ShowButtons(
				buyNext: false, 
				buySeasonPass: hasOne,
				downloadNext: true, 
				viewTrailer: true,
				startNext: false,
				collectorsMode: false,
				episodeMenu: true);

			m_episodeSubLabel.textKey = "NEXT_EPISODE_CODE_SUB_EPISODE_NOT_DOWNLOADED";
			break;
		}

		default:
		{
			m_window.EpisodeMenuPressed();
			break;
		}

		}
	}

	public void Update()
	{
		if(m_state == eNextEpisodeMenuState.kHasEpisodeState)
		{
			if(m_nextEpisodeTimer.Running)
			{
				m_nextEpisodeTimer.Update(Time.deltaTime);
				// Remaining seconds round up: 3.2 s elapsed of 10 shows ceil(6.8) = 7, and the
				// label reads 1 during the final second.
				m_episodeSubLabel.text = T_A7F32A9D.Get(kNextEpisodeKeyTimer).Replace(kTimerOnlyChild, Mathf.Ceil(m_nextEpisodeTimer.TimeSet - m_nextEpisodeTimer.TimeElapsed).ToString());

				if (m_nextEpisodeTimer.IsElapsed)
				{
					// Stopping first makes Running false, so the episode is started only once.
					m_nextEpisodeTimer.Stop();
					m_window.StartEpisodePressed();
				}
			}
		}
	}

	public void ShowButtons(bool buyNext = false, bool buySeasonPass = false, bool downloadNext = false, bool viewTrailer = false, bool startNext = false, bool collectorsMode = false, bool episodeMenu = false)
	{
		// Indices follow eNextEpisodeButtons, so m_buttons needs at least seven entries; entries 0
		// and 3 are always hidden.
		m_buttonMenu.m_buttons[0].gameObject.SetActive(false);
		m_buttonMenu.m_buttons[1].gameObject.SetActive(buySeasonPass);
		m_buttonMenu.m_buttons[2].gameObject.SetActive(downloadNext);
		m_buttonMenu.m_buttons[3].gameObject.SetActive(false);
		m_buttonMenu.m_buttons[4].gameObject.SetActive(startNext);
		m_buttonMenu.m_buttons[5].gameObject.SetActive(collectorsMode);
		m_buttonMenu.m_buttons[6].gameObject.SetActive(episodeMenu);

		m_buttonMenu.RefreshButtons();
	}

	public void SetControlType()
	{
	}

	/// <summary>
	/// Removes the Init subscription so the static event stops calling into this destroyed
	/// component.
	/// </summary>
	void OnDestroy()
	{
		UICamera.onSchemeChange -= SetControlType;
	}
}
