using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Full-screen video player; it hands its renderer and material to the shared movie handler and
/// pauses playback when input is blocked.
/// </summary>
public class MovieWindow : FullscreenWindow 
{
    public Material m_movieMaterial;
    public MoviePlayerParent m_moviePlayerParent;
    public MeshRenderer m_renderer;
    public TelltaleTweener m_foregroundTween;

    private bool _waitingOnPause = false;
    private bool _disablePause = true;
	
	public void PlayEpEnding (Queue<CriwareHelper.CriMoviePeram> _movies, bool _disablePause = true)
	{	
		this._disablePause = _disablePause;
		// The loading screen is hidden while a movie plays and shown again if playback fails to
		// start.
		bool loadingVisible = WindowManager.Singleton.IsWindowOpen("LoadingWindow");

		WindowManager.Singleton.CloseWindow("LoadingWindow");
		
		OpenWindow();

        MovieHandler.GetFreeManager();

        // The game mode is switched to video only when playback actually starts, so a failure
        // leaves the mode unchanged.
        if (MovieHandler.Current().PlayEp3Ending(_movies))
		{
			TelltaleToolLib.Instance.m_gameModeManager.SetMode(eGameMode.kVideo);
		}
		else
		{
			CloseWindow();

            if (loadingVisible)
            {
                TelltaleLoadingWindow.s_instance.ShowLoading();
            }
		}
	}

    public void PlayMovie(Queue<CriwareHelper.CriMoviePeram> _movies, bool _loop = false, bool _disablePause = true)
    {
        this._disablePause = _disablePause;
        bool loadingVisible = WindowManager.Singleton.IsWindowOpen("LoadingWindow");

        WindowManager.Singleton.CloseWindow("LoadingWindow");

        OpenWindow();

        MovieHandler.GetFreeManager();

        if (MovieHandler.Current().PlayQuad(_movies, _loop))
        {
            TelltaleToolLib.Instance.m_gameModeManager.SetMode(eGameMode.kVideo);
        }
        else
        {
            CloseWindow();

            if (loadingVisible)
            {
                TelltaleLoadingWindow.s_instance.ShowLoading();
            }
        }
    }
    
	public override void Awake()
	{
		base.Awake ();
        // These statics are set in Awake, so movie playback needs this window to have woken first.
        MovieHandler.s_movieMaterial = m_movieMaterial;
        MovieHandler.s_renderer = m_renderer;
        MovieHandler.s_foregroundTween = m_foregroundTween;

        if(m_moviePlayerParent == null)
		{
			m_moviePlayerParent = GetComponentInChildren<MoviePlayerParent>(true);
		}

		MovieHandler.s_moviePlayerParent = m_moviePlayerParent;
        m_foregroundTween.enabled = false;

    }
	
    public virtual void OpenWindow ()
    {
        base.OpenWindow(false);
    }

    public void Update()
    {
        // With pausing turned off the pause check still runs every frame, passing true.
        if(_disablePause)
            TelltaleToolLib.Instance.m_dawnUI.CheckForPause(true);
    }

    public void PauseMovie(bool _inPause) 
    {
    	if (MovieHandler.Current() != null)
    	{
            MovieHandler.Current().PauseQuad(_inPause);
    	}
    }

	public bool MovieExists (string _path)
	{
		return CriwareHelper.FileExists(_path);
	}

	public override void UpdateAcceptingInput()
	{	
		base.UpdateAcceptingInput ();
		// Playback pauses whenever the window stops taking input, and resumes when it takes input
		// again.
		PauseMovie (!AcceptingInput);
	}

	public override void _Close()
	{
		base._Close ();
		// The mode is only restored if it is still video, so a mode set elsewhere after the movie
		// is not overwritten.
		if (TelltaleToolLib.Instance.m_gameModeManager.CurrentMode == eGameMode.kVideo)
		{
			TelltaleToolLib.Instance.m_gameModeManager.SetModeToPrevious();
		}
	}

    public override void ResetWindow()
    {
        base.ResetWindow();

        MovieHandler.ResetManager();

        if (WindowManager.Singleton.IsWindowOpen(this))
        {
            CloseWindow();
        }
    }
}
