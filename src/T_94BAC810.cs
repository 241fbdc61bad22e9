/*
 * Drives a single overlay window that plays several tweened sequences: a consequences overlay, an
 * end card, a game logo and a set of intro logos. Each Enable method sets a sequence's tween
 * duration and direction. Intro logos can also be moved to a caller-given or stored position.
 * Enabling any sequence opens the window. TweenFinished closes it once the checked sequences are
 * all set to play backward and their tweens are stopped. OnOpen sets the panel depth depending on
 * whether the consequences tween is active, and ResetWindow returns every sequence to a stopped,
 * forward, reset state.
 */
using UnityEngine;

public class T_94BAC810 : T_A67E7A0
{
  public T_2C4BC087 m_consequences;
  public T_2C4BC087 m_endCard;
  public T_2C4BC087 m_gameLogo;
  public T_2C4BC087 m_introDaltalorLogo;
  public T_2C4BC087 m_introIdolLogo;
  public T_2C4BC087 m_introE3IdolLogo;
  public T_2C4BC087 m_introGameLogo;
  public T_A243E23D m_episodeTitle;

  /// <summary>
  /// Stored local positions used when a caller passes _useDefault as false; the idol offset is
  /// shared by the normal and alternate idol logos.
  /// </summary>
  private Vector3 m_daltalorOffset = new Vector3( -152f, -244f );
  private Vector3 m_idolOffset = new Vector3( -242f, -199f );
  private Vector3 m_gamelogoOffset = new Vector3( 253f, 202f );

  public override bool AllowDepthChange()
  {
    // Always false; OnOpen sets this overlay's panel depth itself.
    return false;
  }

  public override void Awake()
  {
    base.Awake();

    // Resets so every sequence starts stopped and pointed forward before the first Enable call.
    ResetWindow();
  }

  public override void OnOpen()
  {
    base.OnOpen();

    // An active consequences tween puts the panel 1000 above the next depth; otherwise the depth
    // is (NumWindowsOpen - 1) * c_depthPerWindow, e.g. 3 open windows give 2 * c_depthPerWindow.
    if(m_consequences.m_tween.enabled
    || (m_consequences.m_playForward && m_consequences.m_tween.tweenFactor != 0f))
    {
      m_panel.depth = T_E7B3064D.Singleton.NextDepth + 1000;
    }
    else
    {
      // for the consequences overlay, it should appear just after the current top menu and just before the next menu
      m_panel.depth = (T_E7B3064D.Singleton.NumWindowsOpen - 1) * T_E7B3064D.c_depthPerWindow;
    }
  }

  public void EnableConsequences( bool _enable, float _duration )
  {
    Enable_Sub( m_consequences, _enable, _duration );
  }

  public void EnableEndCard( bool _enable, float _duration )
  {
    Enable_Sub( m_endCard, _enable, _duration );
  }

  public void EnableGameLogo( bool _enable, float _duration )
  {
    Enable_Sub( m_gameLogo, _enable, _duration );
  }

  public void EnableIntroDaltalorLogo( bool _enable, float _duration, bool _useDefault = true, float _offset_x = 0, float _offset_y = 0 )
  {
    // When true, _useDefault keeps the caller's offsets, which default to (0, 0); when false, the
    // stored offset replaces them, e.g. (-152, -244). Disabling never moves the logo.
    if( _enable )
    {
      if( !_useDefault )
      {
        _offset_x = m_daltalorOffset.x;
        _offset_y = m_daltalorOffset.y;
      }
      Enable_Sub( m_introDaltalorLogo, _enable, _duration, _offset_x, _offset_y );
    }
    else
    {
      Enable_Sub( m_introDaltalorLogo, _enable, _duration );
    }
  }

  public void EnableIntroIdolLogo( bool _enable, float _duration, bool _useDefault = true, float _offset_x = 0, float _offset_y = 0 )
  {
    if( _enable )
    {
      if( !_useDefault )
      {
        _offset_x = m_idolOffset.x;
        _offset_y = m_idolOffset.y;
      }
      Enable_Sub( m_introIdolLogo, _enable, _duration, _offset_x, _offset_y );
    }
    else
    {
      Enable_Sub( m_introIdolLogo, _enable, _duration );
    }
  }

  public void EnableE3IntroIdolLogo( bool _enable, float _duration, bool _useDefault = true, float _offset_x = 0, float _offset_y = 0 )
  {
    if( _enable )
    {
      if( !_useDefault )
      {
        _offset_x = m_idolOffset.x;
        _offset_y = m_idolOffset.y;
      }
      Enable_Sub( m_introE3IdolLogo, _enable, _duration, _offset_x, _offset_y );
    }
    else
    {
      Enable_Sub( m_introE3IdolLogo, _enable, _duration );
    }
  }

  public void EnableIntroGameLogo( bool _enable, float _duration, bool _useDefault = true, float _offset_x = 0, float _offset_y = 0 )
  {
    if( _enable )
    {
      if( !_useDefault )
      {
        _offset_x = m_gamelogoOffset.x;
        _offset_y = m_gamelogoOffset.y;
      }
      // Cleared first so no earlier episode's name remains when there is no current episode;
      // otherwise both text and textKey get its nameKey.
      m_episodeTitle.text = string.Empty;
      if( T_A6E913D1.Instance.m_gameDataManager.currentEpisode != null )
      {
        m_episodeTitle.text = T_A6E913D1.Instance.m_gameDataManager.currentEpisode.nameKey;
        m_episodeTitle.textKey = T_A6E913D1.Instance.m_gameDataManager.currentEpisode.nameKey;
      }
      Enable_Sub( m_introGameLogo, _enable, _duration, _offset_x, _offset_y );
    }
    else
    {
      Enable_Sub( m_introGameLogo, _enable, _duration );
    }
  }

  void Enable_Sub( T_2C4BC087 _sequence, bool _enable, float _duration )
  {
    // A null sequence is ignored, and the window is not opened.
    if( _sequence == null )
      return;

    // Duration and direction are set before ResetTweenIfChangingEnabled runs, so that call works
    // with the new values.
    _sequence.m_tween.duration = _duration;
    _sequence.m_playForward = _enable;
    _sequence.ResetTweenIfChangingEnabled( true );

    if( _enable )
    {
      // Only enabling opens the window; disabling leaves it open until TweenFinished closes it.
      OpenWindow( true );
    }
  }

  void Enable_Sub( T_2C4BC087 _sequence, bool _enable, float _duration, float _offset_x, float _offset_y )
  {
    if( _sequence == null )
      return;

    if( _enable )
    {
      // Only x and y are replaced; z keeps its current value.
      Vector3 position = _sequence.transform.localPosition;
      position.x = _offset_x;
      position.y = _offset_y;
      _sequence.transform.localPosition = position;
    }

    Enable_Sub( _sequence, _enable, _duration );
  }

  public void TweenFinished()
  {
    // Closes only when each of the six sequences checked here is set backward and its tween is
    // disabled, so one still-running tween keeps the window open.
    if( !m_endCard.m_playForward && !m_endCard.m_tween.enabled &&
        !m_gameLogo.m_playForward && !m_gameLogo.m_tween.enabled &&
        !m_introGameLogo.m_playForward && !m_introGameLogo.m_tween.enabled &&
        !m_introIdolLogo.m_playForward && !m_introIdolLogo.m_tween.enabled &&
        !m_introDaltalorLogo.m_playForward && !m_introDaltalorLogo.m_tween.enabled &&
        !m_consequences.m_playForward && !m_consequences.m_tween.enabled )
    {
      CloseWindow();
    }
  }

  public override void ResetWindow()
  {
    base.ResetWindow();

    // Each sequence is stopped, set to play forward and reset, matching the state the Enable
    // methods expect.
    m_consequences.EnableTween( false );
    m_consequences.m_playForward = true;
    m_consequences.ResetTween( false );

    m_endCard.EnableTween( false );
    m_endCard.m_playForward = true;
    m_endCard.ResetTween( false );

    m_gameLogo.EnableTween( false );
    m_gameLogo.m_playForward = true;
    m_gameLogo.ResetTween( false );

    m_introDaltalorLogo.EnableTween( false );
    m_introDaltalorLogo.m_playForward = true;
    m_introDaltalorLogo.ResetTween( false );

    m_introIdolLogo.EnableTween( false );
    m_introIdolLogo.m_playForward = true;
    m_introIdolLogo.ResetTween( false );

    m_introE3IdolLogo.EnableTween( false );
    m_introE3IdolLogo.m_playForward = true;
    m_introE3IdolLogo.ResetTween( false );

    m_introGameLogo.EnableTween( false );
    m_introGameLogo.m_playForward = true;
    m_introGameLogo.ResetTween( false );

    // Also clears the episode title that EnableIntroGameLogo may have filled.
    m_episodeTitle.text = string.Empty;
  }
}
