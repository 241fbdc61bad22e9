/*
 * Runs an extras window that shows one of three panels at a time: the button panel (m_buttons),
 * the video panel (m_videos) and the credits panel (m_credits). OnOpen either resumes a playing
 * video or resets the window and shows the buttons. The press handlers switch panels, open other
 * windows by name, or show a popup when content is missing. Back steps outward: videos first, then
 * credits, then closing the window and returning to the main menu. Control-scheme changes are
 * forwarded to the video panel through an event subscription that lives from Awake to OnDestroy.
 */
using UnityEngine;

public class T_94254EC4 : T_A67E7A0
{
  public T_51AF6A60 m_buttons;
  public T_9E2FDFCF m_videosButton;
  public T_9E2FDFCF m_choicesButton;
  public T_9E2FDFCF m_jukeboxButton;
  public T_9E2FDFCF m_creditsButton;
  public UITable m_buttonTable;
  public UITable m_creditsTable;

  public T_51AF6A60 m_credits;

  public T_C308F774 m_videos;
  public MainMenu m_mainMenu;

  public override void Awake()
  {
    base.Awake();
    // Subscribed here and removed in OnDestroy; the direct call applies the current scheme at once
    // rather than waiting for the first change.
    UICamera.onSchemeChange += SetControlType;
    SetControlType();
  }

  public override void OnOpen()
  {
    // A still-playing video goes straight to the video panel without ResetWindow, so its panel is
    // not deactivated.
    if( m_videos.VideoPlaying )
    {
      VideosPressed();
    }
    else
    {
      // Resolved on first open from the "MainMenuWindow" window when the reference is unassigned,
      // then kept.
      if( m_mainMenu == null )
      {
        MainMenuWindow mainMenuWindow = T_E7B3064D.Singleton.GetWindow< MainMenuWindow >( "MainMenuWindow" );
        m_mainMenu = mainMenuWindow.m_mainMenu;
      }

      ResetWindow();
      // Uses the state of the first listed episode; a null or empty list gives kUnavailable, so
      // the choices button stays hidden.
      EpisodePlaythroughModel.eEpisodePlayState playstate = (T_A6E913D1.Instance.m_gameDataManager.episodes != null && T_A6E913D1.Instance.m_gameDataManager.episodes.Count > 0) ? T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName( T_A6E913D1.Instance.m_gameDataManager.episodes[0].nodeName ) : EpisodePlaythroughModel.eEpisodePlayState.kUnavailable;
      m_videosButton.gameObject.SetActive( false );
      m_choicesButton.gameObject.SetActive( playstate == EpisodePlaythroughModel.eEpisodePlayState.kFinished );
      m_mainMenu.SetOptions( false, false, true, false, "GLOBAL_UI_SELECT", true );
      m_buttons.gameObject.SetActive( true );
    }
  }

  public void VideosPressed()
  {
    // With a video available, the menu options and button panel are hidden before the video panel
    // is set up; otherwise a one-button popup is shown.
    if( m_videos.HasVideoAvailable )
    {
      m_mainMenu.HideOptions();
      m_buttons.gameObject.SetActive( false );

      m_videos.Setup();
    }
    else
    {
      T_7240AD8F.Singleton.EnablePopup( "EXTRAS_CODE_NOVIDEOS", T_A7F32A9D.Get( "EXTRAS_CODE_NOVIDEOSMSG" ), T_A7F32A9D.Get( "GLOBAL_CODE_OKAY" ), string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack );
    }
  }

  public void ChoicesPressed()
  {
    T_E7B3064D.Singleton.OpenWindow( "ChoicesWindow" );
  }

  public void JukeboxPressed()
  {
    // The jukebox opens only if songs exist and the jukebox level is set and can load; anything
    // else shows the popup.
    if( T_A6E913D1.Instance.m_gameDataManager.songs != null &&
        T_A6E913D1.Instance.m_gameDataManager.songs.Count > 0 &&
        ZenLevelJukeboxWindow.s_jukeboxLevel != null &&
        ZenLevelJukeboxWindow.s_jukeboxLevel.CanLoad() )
    {
      T_E7B3064D.Singleton.OpenWindow( "ZenJukeboxWindow" );
    }
    else
    {
      T_7240AD8F.Singleton.EnablePopup( "EXTRAS_CODE_DELUXEDLC", T_A7F32A9D.Get( "EXTRAS_CODE_DELUXEDLCMSG" ), T_A7F32A9D.Get( "GLOBAL_CODE_OKAY" ), string.Empty, null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack );
    }
  }

  public void CreditsPressed()
  {
    m_buttons.gameObject.SetActive( false );
    m_credits.gameObject.SetActive( true );
    if ( T_A6E913D1.Instance.m_gameDataManager.episodes != null && T_A6E913D1.Instance.m_dlcManager != null )
    {
      // Starts at 1, so button 0 is never changed; button i matches episode number i+1, e.g. i=1
      // checks episode 2.
      for( int i = 1; i < m_credits.m_buttons.Count; i++ )
      {
        T_4A7785DA.ContentState state = T_4A7785DA.ContentState.Unpurchased;
        for( int j = 0; j < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; j++ )
        {
          if( T_A6E913D1.Instance.m_gameDataManager.episodes[ j ].episodeNumber == i + 1 )
          {
            // Stops at the first episode with that number; if none matches, the state stays
            // Unpurchased and the button is hidden.
            state = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent( T_A6E913D1.Instance.m_gameDataManager.episodes[ j ].GetEpisodeProductID() );
            break;
          }
        }

        m_credits.m_buttons[ i ].gameObject.SetActive( ( state == T_4A7785DA.ContentState.Purchased || state == T_4A7785DA.ContentState.Installed ) );
      }
    }

    // Called after button visibility is set.
    m_credits.ResetMenu();
  }

  public void Episode1Pressed()
  {
    // The credits window is looked up on every press.
    T_6025074F creditsWindow = T_E7B3064D.Singleton.GetWindow< T_6025074F >( "CreditsWindow" );
    creditsWindow.Episode1Selected();
  }

  public void Episode2Pressed()
  {
    T_6025074F creditsWindow = T_E7B3064D.Singleton.GetWindow< T_6025074F >( "CreditsWindow" );
    creditsWindow.Episode2Selected();
  }

  public void Episode3Pressed()
  {
    T_6025074F creditsWindow = T_E7B3064D.Singleton.GetWindow< T_6025074F >( "CreditsWindow" );
    creditsWindow.Episode3Selected();
  }

  public void Episode4Pressed()
  {
    T_6025074F creditsWindow = T_E7B3064D.Singleton.GetWindow< T_6025074F >( "CreditsWindow" );
    creditsWindow.Episode4Selected();
  }

  public void SetControlType()
  {
    m_videos.SetControlType();
  }

  public override void UpdateAcceptingInput()
  {
    base.UpdateAcceptingInput();
    // Runs after the base update so the sub-panels get the refreshed m_acceptingInput.
    m_buttons.UpdateAcceptingInput( m_acceptingInput );
    m_videos.UpdateAcceptingInput( m_acceptingInput );
    m_credits.UpdateAcceptingInput( m_acceptingInput );
  }

  public override void Back()
  {
    // Checked in this order, so an active video panel handles Back before the credits panel.
    if( m_videos.gameObject.activeInHierarchy )
    {
      m_videos.BackPressed();
    }
    else if( m_credits.gameObject.activeInHierarchy )
    {
      m_buttons.gameObject.SetActive( true );
      m_credits.gameObject.SetActive( false );
    }
    else
    {
      CloseWindow();
      // The main menu is set up again after this window closes.
      m_mainMenu.Setup();
    }
  }

  public override void ResetWindow()
  {
    base.ResetWindow();
    
    // All panels are hidden; OnOpen turns the buttons back on.
    m_buttons.gameObject.SetActive( false );
    m_credits.gameObject.SetActive( false );
    m_videos.gameObject.SetActive( false );
  }

  void OnDestroy()
  {
    UICamera.onSchemeChange -= SetControlType;
  }
}
