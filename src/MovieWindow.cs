/*
 * Hosts movie playback for the UI. Awake passes this window's material, renderer, foreground tween
 * and parent widget to static fields of T_8693D483, whose current manager does the playing.
 * PlayMovie and PlayEpEnding close the loading window, open this window and start playback. When
 * playback starts, they switch the game mode to video. Otherwise they close again and show the
 * loading display if it had been visible. Losing input acceptance pauses the movie, and closing
 * restores the previous game mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovieWindow : T_D25B278 
{
    public Material m_movieMaterial;
    public UIWidget m_moviePlayerParent;
    public MeshRenderer m_renderer;
    public TweenAlpha m_foregroundTween;

    private bool _waitingOnPause = false;
    private bool _disablePause = true;
	
	/// <summary>
	/// Same sequence as PlayMovie, but starts playback through PlayEp3Ending and takes no loop
	/// flag.
	/// </summary>
	public void PlayEpEnding (Queue<CriMovieManager.CriMoviePeram> _movies, bool _disablePause = true)
	{	
		this._disablePause = _disablePause;
		// The loading window's state is captured before it is closed so it can be shown again if
		// playback does not start.
		bool loadingVisible = T_E7B3064D.Singleton.IsWindowOpen("LoadingWindow");

		T_E7B3064D.Singleton.CloseWindow("LoadingWindow");
		
		OpenWindow();

        T_8693D483.GetFreeManager();

        if (T_8693D483.Current().PlayEp3Ending(_movies))
		{
			T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kVideo);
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

    public void PlayMovie(Queue<CriMovieManager.CriMoviePeram> _movies, bool _loop = false, bool _disablePause = true)
    {
        this._disablePause = _disablePause;
        bool loadingVisible = T_E7B3064D.Singleton.IsWindowOpen("LoadingWindow");

        T_E7B3064D.Singleton.CloseWindow("LoadingWindow");

        OpenWindow();

        T_8693D483.GetFreeManager();

        if (T_8693D483.Current().PlayQuad(_movies, _loop))
        {
            T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kVideo);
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
        T_8693D483.s_movieMaterial = m_movieMaterial;
        T_8693D483.s_renderer = m_renderer;
        T_8693D483.s_foregroundTween = m_foregroundTween;

        // The fallback searches this object and its children, inactive ones included, for the
        // first UIWidget.
        if(m_moviePlayerParent == null)
		{
			m_moviePlayerParent = GetComponentInChildren<UIWidget>(true);
		}

		T_8693D483.s_moviePlayerParent = m_moviePlayerParent;
        // The tween is disabled here so it stays idle until playback code enables it.
        m_foregroundTween.enabled = false;

    }
	
    /// <summary>
    /// Both play methods open through this overload, which always passes false to the base.
    /// </summary>
    public virtual void OpenWindow ()
    {
        base.OpenWindow(false);
    }

    public void Update()
    {
        // While _disablePause is true, which is the default of both play methods,
        // CheckForPause(true) is called every frame.
        if(_disablePause)
            T_A6E913D1.Instance.m_dawnUI.CheckForPause(true);
    }

    public void PauseMovie(bool _inPause) 
    {
    	if (T_8693D483.Current() != null)
    	{
            T_8693D483.Current().PauseQuad(_inPause);
    	}
    }

	public bool MovieExists (string _path)
	{
		return CriMovieManager.FileExists(_path);
	}

	public override void UpdateAcceptingInput()
	{	
		base.UpdateAcceptingInput ();
		// The movie pauses when the window stops accepting input and resumes when it accepts input
		// again.
		PauseMovie (!AcceptingInput);
	}

	public override void _Close()
	{
		base._Close ();
		// The mode is only reverted if it is still video, so a mode set by other code since
		// playback began is left alone.
		if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kVideo)
		{
			T_A6E913D1.Instance.m_gameModeManager.SetModeToPrevious();
		}
	}

    public override void ResetWindow()
    {
        base.ResetWindow();

        // The playback manager is reset before the window is closed, and the window is only closed
        // if it is open.
        T_8693D483.ResetManager();

        if (T_E7B3064D.Singleton.IsWindowOpen(this))
        {
            CloseWindow();
        }
    }
}
