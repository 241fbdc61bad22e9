/*
 * Runs the end-of-episode screen, whose button group is hidden while a trailer plays and shown
 * again when the movie manager reports a finished movie. The finish handler is attached only while
 * the component is enabled. Continue opens the main menu window past its title screen, opens
 * episode selection and then closes this window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EpisodeEndWindow : T_D25B278
{
	// SerializeField Variables /////////////////////////////////////////
	public T_51AF6A60 m_buttons;
	/// <summary>
	/// Movie paths for the trailer button; m_movieIndex picks one after it is clamped into range.
	/// </summary>
	public string[] m_movieDirectories;							// Longer Versions
	public int m_movieIndex = 0;
	
	// Events ///////////////////////////////////////////////////////////
	
	public override void OnEnable ()
	{
		CriMovieManager.OnMovieFinished += MovieFinished;
		
		base.OnEnable ();
	}
	
	public override void OnDisable ()
	{
		CriMovieManager.OnMovieFinished -= MovieFinished;
		
		base.OnDisable ();
	}
	
	private void MovieFinished()
	{
		// Setting each child widget's alpha to 1 shows the buttons fully at once, whatever alpha
		// they were left at.
		m_buttons.gameObject.SetActive(true);
		
		// Start buttons Immediately
		UIWidget[] items = m_buttons.gameObject.GetComponentsInChildren<UIWidget>();
		for(int i = 0; i < items.Length; i++)
		{
			items[i].alpha = 1;
		}
	}
    
	/////////////////////////////////////////////////////////////////////////
	// Button Clicks //////////////////////////////////////////////////////////
	public void continueClicked()
	{
		if(T_E7B3064D.Singleton != null)
		{
			T_D25B278 mainMenu = T_E7B3064D.Singleton.GetWindow("MainMenuWindow");
			T_E7B3064D.Singleton.OpenWindow(mainMenu, false);
			
			mainMenu.GetComponent<MainMenuWindow>().ContinueFromTitle();
			mainMenu.GetComponent<MainMenuWindow>().m_mainMenu.OpenEpisodeSelect();
		}
		CloseWindow();
		
		this.gameObject.SetActive(false);
	}
	
	public void ViewTrailerClicked()
	{
		if(m_movieDirectories != null && m_movieDirectories.Length > 0)
		{
			// With 2 paths, an index of 5 clamps to 1 and a negative index clamps to 0.
			m_movieIndex = Mathf.Clamp(m_movieIndex, 0, m_movieDirectories.Length - 1);
					
			if(m_movieDirectories[m_movieIndex] != null)
			{
				MovieWindow movieWindow = T_E7B3064D.Singleton.GetWindow<MovieWindow>("MovieWindow");
				Queue<CriMovieManager.CriMoviePeram> moviePeram = new Queue<CriMovieManager.CriMoviePeram>();
				CriMovieManager.CriMoviePeram newPeram = new CriMovieManager.CriMoviePeram(m_movieDirectories[m_movieIndex], 3, 3, new Color32(0, 0, 0, 255), new Color32(0, 0, 0, 255), CriAudioManager.CriPlayParams.DefaultPerams());
				
				moviePeram.Enqueue(newPeram);
				
				movieWindow.PlayMovie(moviePeram, false, true);
				
				// Stays hidden until MovieFinished turns the buttons back on.
				m_buttons.gameObject.SetActive(false);
			}
		}
	}
	
	public void BuySeason()
	{
	}
}
