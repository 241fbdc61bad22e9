/*
 * Drives the zen jukebox: a playlist window, a dedicated jukebox level and a leave flow. Entering
 * sets the game-mode flags and hides the playlist. It then starts a coroutine that calls PreStart
 * two frames later and switches to the jukebox level. When the switch completes, the playlist's
 * songs are handed to the jukebox's Start. While the jukebox is zenning, Update leaves on the back
 * input and, on any other input, shows or refreshes a leave prompt whose key label follows the
 * control scheme. Back outside zen closes the window and unloads the level.
 */
using System.Collections;
using System.Collections.Generic;

public class ZenLevelJukeboxWindow : T_D25B278
{	
	public CollectorZenPlaylist m_playlist;

    /// <summary>
    /// Static, so it is shared across instances; each Awake replaces it with a new descriptor built
    /// from the two file names below.
    /// </summary>
    public static LevelBundleInfo s_jukeboxLevel;

	public const string c_jukeboxLevelName = "zenjuke_price_house.bytes";
	public const string c_jukeboxLevelNameLoc = "zenjuke_price_house_loc.bytes";

	public bool m_zenning = false;

	public override void Awake()
	{
		base.Awake();

		// Subscribes to control-scheme changes and applies the current scheme at once; OnDestroy
		// removes the handler.
		UICamera.onSchemeChange += SetControlType;
		SetControlType();
		s_jukeboxLevel = new LevelBundleInfo(c_jukeboxLevelName, c_jukeboxLevelNameLoc, true);
		m_playlist.Init();
	}

	public override void OnOpen ()
	{
		m_playlist.Setup ();
	}

	public void EnterZenPressed ()
	{	
		T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode = true;
		T_A6E913D1.Instance.m_gameModeManager.collectableMode = true;

		m_zenning = true;
		m_playlist.gameObject.SetActive (false);
		
		// The coroutine runs on T_A6E913D1.Instance rather than on this window, so hiding this
		// window's GameObject does not stop it, as Unity stops coroutines whose host object is
		// deactivated.
		T_A6E913D1.Instance.StartCoroutine(_EnterZen());

		// LevelSwitchComplete is the completion callback, and it is where the songs are handed
		// over.
		T_A6E913D1.Instance.m_levelManager.SwitchToLevel(s_jukeboxLevel, true, LevelSwitchComplete, false);
	}

	protected static IEnumerator _EnterZen ()
	{
		yield return null;
		//add another frame to help align the movie and level layers
		yield return null;
		
		T_A6E913D1.Instance.m_zenJukebox.PreStart();

	}

	public void LevelSwitchComplete ()
	{	
		// Songs are passed in playlist order.
		List<JALVEVIA.T_FDC26BEF> songs = new List<JALVEVIA.T_FDC26BEF> ();
		for (int i = 0; i < m_playlist.Playlist.Count; i++)
		{
			songs.Add(m_playlist.Playlist[i].Song);
		}

		T_A6E913D1.Instance.m_zenJukebox.Start(songs);
	}

	void Update ()
	{
		// Gated on the jukebox's own m_zenning flag, not on this window's flag of the same name.
		if (T_A6E913D1.Instance.m_zenJukebox.m_zenning)
		{
            if(!T_A6E913D1.Instance.Paused && (T_A6E913D1.Instance != null) && T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode && !T_E7B3064D.Singleton.IsWindowOpen("LoadingWindow"))
            {
				// The back input leaves at once; any other pressed input only shows the leave
				// prompt.
				if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kZenMomentBack, true, true, true) == eInputState.kDown)
				{
					LeaveZenPressed();
				}
				else if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kAny, true, true, true) == eInputState.kDown)
				{	
					string leaveString = T_A7F32A9D.Get("VERB_LEAVE");
					// When no message is running, a new one is shown with LeaveZenPressed as its
					// action for the back input; otherwise only the running message's text is
					// replaced. The prefix is chosen by scheme and pad type, and a controller of
					// any other type gets no prompt.
					if (!T_859A152B.InformMessageRunning()){
                        
						if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller) {
							if(T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXbox360 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXboxOne) {
								T_859A152B.ShowInformMessage("[XAR] " + leaveString, 5, T_A6E913D1.Instance.m_graphManager.CurrentGraphNode, eGameInput.kZenMomentBack, LeaveZenPressed);
								return;
							}
						}
						if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller) {
							if(T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4) {
								T_859A152B.ShowInformMessage("[PAR] " + leaveString, 5, T_A6E913D1.Instance.m_graphManager.CurrentGraphNode, eGameInput.kZenMomentBack, LeaveZenPressed);
								return;
							}
						}
						if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse) {
							T_859A152B.ShowInformMessage("[SPACE] " + leaveString, 5, T_A6E913D1.Instance.m_graphManager.CurrentGraphNode, eGameInput.kZenMomentBack, LeaveZenPressed);
						}
					}
					else {
						
						if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller) {
							if(T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXbox360 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXboxOne) {
								T_859A152B.UpdateInformMessage("[XAR] " + leaveString);
								return;
							}
						}
						if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller) {
							if(T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4) {
								T_859A152B.UpdateInformMessage("[PAR] " + leaveString);
								return;
							}
						}
						if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse) {
							T_859A152B.UpdateInformMessage("[SPACE] " + leaveString);
						}
					}
				}
			}
		}
	}

	public void LeaveZenPressed ()
	{
		// Started on T_A6E913D1.Instance for the same reason as in EnterZenPressed.
		T_A6E913D1.Instance.StartCoroutine(_LeaveZen());
	}

	private IEnumerator _LeaveZen ()
	{
		// Does nothing unless the jukebox level is fully loaded.
		if (s_jukeboxLevel.m_currentLoadState == LevelBundleInfo.eLoadState.kLoaded)
		{
			// The screen is held black for two frames before returning to the menu, and the
			// override is released one frame after the return.
			T_A6E913D1.Instance.m_overrideBlackScreen = true;
			T_A6E913D1.Instance.m_dawnUI.UpdateFade(1.0f, UnityEngine.Color.black);
			yield return null;
			yield return null;
			
			T_A6E913D1.Instance.ReturnToSpecificMenu(T_A6E913D1.eReturnToMenuOptions.kZenJukebox, true);
			
			yield return null; // Kind of hacky, but this seems to stop the zenning sceneview solo
			
			T_A6E913D1.Instance.m_overrideBlackScreen = false;
		}
	}

	public override void _Close ()
	{
		// The flag is cleared before the base close runs.
		m_zenning = false;
		base._Close ();
	}
	
	public void SetControlType()
	{
		m_playlist.SetControlType();
	}

	public override void UpdateAcceptingInput()
	{
		base.UpdateAcceptingInput ();
		m_playlist.UpdateAcceptingInput(AcceptingInput);
	}

	public override void Back()
	{	
		// Ignored while zenning; otherwise the window closes and the current level is unloaded
		// unless the jukebox level is in the not-loaded state.
		if (!m_zenning)
		{
			CloseWindow ();
			if (s_jukeboxLevel.m_currentLoadState != LevelBundleInfo.eLoadState.kNotLoaded)
			{
				T_A6E913D1.Instance.m_levelManager.UnloadCurrentLevel(true);
			}
		}
	}

    void OnDestroy()
    {
        UICamera.onSchemeChange -= SetControlType;
    }
}
