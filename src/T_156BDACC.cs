/*
 * Keeps a playback clock for a sequence or for the main graph and sends TimelineInfo snapshots to
 * four observer lists: time changed, late time changed, post time changed and play mode changed.
 * The constructor registers the instance with T_14474339, then runs Awake and Start to reset state
 * and set the screenshot folder. Each frame, Update moves time forward through SetTime, which
 * handles reaching the sequence end and fires the time-changed and post-time-changed observers.
 * LateUpdate then runs the late observers and steps a frame-by-frame screenshot recording.
 * StartTimeline binds a sequence; for a continuous sequence it copies the main timeline's
 * observers instead of keeping its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALVEVIA;

public class T_156BDACC {
	/// <summary>
	/// Set when a registered time-change behavior is a main-character ActorInstance, or when a
	/// continuous sequence starts. ClearCallbacks and the matching unregistration clear it.
	/// </summary>
	public bool								m_modifiesMainCharacter;
	public _167702734.T_7ACC9EC4			m_screenshoter;

	/// <summary>
	/// A value type, so each observer gets its own copy and cannot change the timeline's state
	/// through it.
	/// </summary>
	public struct TimelineInfo {
		public float CurrentTime;
		public float PreviousTime;
		public TimelineGamePlayState PlayState;
		public _15C6DD6D9.T_58A5E6E2 OwningSeq;

		public bool CurrentEqualsPrevious() {
			return _1A25B0A83.T_EBF8CB7E.FloatEqual( CurrentTime, PreviousTime, 0.001f );
		}

		public bool IsPlaying() {
			return PlayState == TimelineGamePlayState.Play;
		}

		/// <summary>
		/// A timeline with no owning sequence, or one whose sequence is continuous, counts as main;
		/// SetTime then reads the sequence from the graph manager's current mode instead of
		/// OwningSeq.
		/// </summary>
		public bool IsMainTimeline() {
			return OwningSeq == null || OwningSeq.isContinuous;
		}
	}

	public delegate void TimeChangedFunc( TimelineInfo info );
	public delegate void PostTimeChangedFunc( TimelineInfo info );
	public delegate void PlayModeChangedFunc( TimelineInfo info );

	/// <summary>
	/// Fixed step used while recording, so each captured image advances time by about 0.0333 s
	/// whatever the real frame time is.
	/// </summary>
	private const float						k_FrameStep = (1.0f / 30.0f);

	/// <summary>
	/// Counts down by Time.deltaTime between captures in LateUpdate and is reset to k_FrameStep
	/// after each capture.
	/// </summary>
	private float							m_captureTimer;
	private bool							m_waitingForWrite;
	/// <summary>
	/// Toggles between 0 and 1 each Update in which SetTime returns true; it is reset to 0 when the
	/// main timeline starts playing and whenever play stops.
	/// </summary>
	private int								m_frameParity;

	private TimelineInfo					m_info = new TimelineInfo();
	private string							m_timelineName = "Main_Timeline";
	private string							m_screenshotFolder = string.Empty;
	private string							m_screenshotFilename = "Screenshot.png";
	private int								m_screenshotSize = 3;

	private bool							m_enabled;

	private List<TimeChangedFunc>			m_timeChangedFunctions;
	private List<TimeChangedFunc>			m_lateTimeChangedFunctions;
	private List<PostTimeChangedFunc>		m_postTimeChangedFunctions;
	private List<PlayModeChangedFunc>		m_playModeChangedFunctions;

	/// <summary>
	/// m_skipFirstFrame makes LateUpdate discard the first frame after recording is turned on;
	/// m_captureNextFrame makes the next LateUpdate take the picture.
	/// </summary>
	private bool							m_skipFirstFrame;
	private bool							m_captureNextFrame;
	private float							m_captureThreshold = 0.001f;
	private bool							m_recording;

	public List<CriAtomSource> m_tempPlayer;

	public bool								isPlayingCriAtom;
	public int								m_lastCriAtomTime;

	/// <summary>
	/// A negative value means no change is pending; CheckChangeTimeAfterSet applies any value of
	/// zero or more and sets it back to -1.
	/// </summary>
	public float							m_changeTimeAfterSet = -1.0f;

	public T_156BDACC( _167702734.T_7ACC9EC4 screenshoter ) {
		m_screenshoter = screenshoter;
		m_enabled = true;

		T_14474339.RegisterNewTimeline( this );

		Awake();
		Start();
	}

	public TimelineInfo CurrentTimelineInfo {
		get { return m_info; }
	}

	public bool Playing {
		get { return m_info.PlayState == TimelineGamePlayState.Play; }
	}

	public TimelineGamePlayState PlayState {
		get { return m_info.PlayState; }
	}

	public float CurrentTime {
		get { return m_info.CurrentTime; }
	}

	public float PreviousTime {
		get { return m_info.PreviousTime; }
	}

	/// <summary>
	/// SetTime copies CurrentTime into PreviousTime after its observers run, so this reads 0 right
	/// after a SetTime call.
	/// </summary>
	public float TimeDelta {
		get { return m_info.CurrentTime - m_info.PreviousTime; }
	}

	public _15C6DD6D9.T_58A5E6E2 OwningSequence {
		get { return m_info.OwningSeq; }
	}

	public bool Loop {
		get;
		private set;
	}

	/// <summary>
	/// Any state other than Play, Stop as well as Pause, is reported as scrub.
	/// </summary>
	public TimelineMode CurrentPlayMode {
		get {
			if ( !m_info.IsPlaying() )
				return TimelineMode.kScrub;

			if ( T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode )
				return TimelineMode.kPlayContinuous;

			return TimelineMode.kPlaySingle;
		}
	}

	public bool IsForActiveCameraBehavior {
		get;
		set;
	}

	/// <summary>
	/// Returns -1 when no sequence owns the timeline.
	/// </summary>
	public float EntryTime {
		get {
			if ( m_info.OwningSeq != null ) {
				return m_info.OwningSeq.sequenceStartTime;
			}
			return -1.0f;
		}
	}

	public string TimelineName {
		get { return m_timelineName; }
		private set { m_timelineName = value; }
	}

	public bool Enabled {
		get { return m_enabled; }
	}

	public bool Recording {
		get {
			// Turns recording off once the time passes a non-negative EndTime. For example,
			// EndTime 5 and CurrentTime 5.03 returns false; a negative EndTime never stops it
			// here.
			if ( m_recording && m_screenshoter.EndTime >= 0 && CurrentTime > m_screenshoter.EndTime ) {
				m_recording = false;
			}

			return m_recording;
		}
		set {
			m_recording = value;
			if ( m_recording ) {
				m_skipFirstFrame = true;
				m_captureNextFrame = false;
				_1A25B0A83.T_EF48DC26.GreenMsg( "Recording to " + m_screenshotFolder );
			}

			// Runs for both on and off, which undoes the 0.01 or 0 time scales that LateUpdate
			// sets while recording.
			Time.timeScale = 1.0f;
		}
	}

	/// <summary>
	/// Also clears Loop, so StartTimeline reads Loop before it calls this.
	/// </summary>
	public void ResetInfo() {
		m_info.CurrentTime = 0.0f;
		m_info.PreviousTime = 0.0f;
		m_info.PlayState = TimelineGamePlayState.Stop;
		m_info.OwningSeq = null;

		Loop = false;
	}

	public bool IsMainTimeline() {
		return m_info.IsMainTimeline();
	}

	public bool CurrentEqualsPrevious() {
		return m_info.CurrentEqualsPrevious();
	}

	/// <summary>
	/// Only clears Loop: playback goes on until SetTime reaches the sequence end, and the timeline
	/// then ends instead of restarting.
	/// </summary>
	public void QueueStop() {
		Loop = false;
	}

	public void DestroyTimeline() {
		// The timeline returned for a null key is the main one; it is never unregistered here.
		if ( this == T_14474339.GetTimeline( null ) ) {
			_1A25B0A83.T_EF48DC26.WarningMsg( string.Format( "Attempted to destroy timeline: {0} but cannot because it is the main timeline", m_timelineName ) );
			return;
		}

		T_14474339.UnregisterTimeline( this );
		ClearCallbacks();
		ResetInfo();
	}

	private void Awake() {
		ResetInfo();
	}

	private void Start() {
		m_screenshotFolder = Application.persistentDataPath + "/Screenshots";
	}

	/// <summary>
	/// A null sequence is ignored. PreviousTime is placed one frame before startTime, so the first
	/// SetTime sees time crossing startTime and events that begin there fire Started.
	/// </summary>
	public void StartTimeline( _15C6DD6D9.T_58A5E6E2 sequence, TimelineGamePlayState playState, bool loop, float startTime ) {
		if ( sequence != null ) {
			// A restart from SetTime's loop branch arrives with Loop true, so the existing
			// observers are kept rather than cleared.
			var oldLooping = Loop;
			ResetInfo();

			m_info.OwningSeq = sequence;
			m_info.PlayState = playState;
			m_info.CurrentTime = startTime;
			m_info.PreviousTime = m_info.CurrentTime - PrototyperClient.FrameRateInv;

			Loop = loop;

			m_enabled = true;
			TimelineName = m_info.OwningSeq.nodeName;

			// The Get methods clear these lists and fill them with the main timeline's current
			// delegates, so observers registered on the main timeline later are not picked up.
			// Play-mode observers are cleared, not copied.
			if ( sequence.isContinuous ) {
				T_156BDACC mainTimeline = T_14474339.GetTimeline( null );
				mainTimeline.GetTimeChangedCallbacks( ref m_timeChangedFunctions );
				mainTimeline.GetLateTimeChangedCallbacks( ref m_lateTimeChangedFunctions );
				mainTimeline.GetPostTimeChangedEvents( ref m_postTimeChangedFunctions );
				m_modifiesMainCharacter = true;
				if(m_playModeChangedFunctions!=null)m_playModeChangedFunctions.Clear();

			}
			else if ( oldLooping == false ) {
				ClearCallbacks();
				m_info.OwningSeq.SetEnableForTimelineObjects( this, true );
			}
			// m_info.PlayState was already set above, so this call finds no state change and
			// broadcasts nothing; it stores startTime and starts capture if recording.
			UpdateSceneTime( startTime, playState );
		}
	}

	public void Update() {
		if ( !m_enabled ) {
			return;
		}

		// While a different continuous timeline exists, the main timeline only mirrors that
		// timeline's time plus one frame in continuous play mode, and fires no observers.
		if ( IsMainTimeline() && T_14474339.continuousTimeline != null && this != T_14474339.continuousTimeline ) {
			if ( T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode ) {
				m_info.PreviousTime = m_info.CurrentTime;
				m_info.CurrentTime = T_14474339.continuousTimeline.CurrentTime + Time.deltaTime;
			}
		}
		else {
			if ( !m_info.IsPlaying() ) {
				// A stopped or paused timeline re-applies the same time each frame so observers
				// keep evaluating it.
				SetTime( m_info.CurrentTime );
			}
			else if(Recording == false){
				// SetTime returns true for main timelines, so the parity flips only there.
				if ( SetTime( m_info.CurrentTime + Time.deltaTime ) ) {
					m_frameParity++;
					m_frameParity = m_frameParity % 2;
				}
			}
		}
	}

	/// <summary>
	/// Pause never counts as out of bounds, and neither does stopping from Pause; otherwise a
	/// negative time or a time past sequenceEndTime does. For example, with end 10, a time of 10.2
	/// is out of bounds.
	/// </summary>
	private bool IsPastSequenceBounds( TimelineGamePlayState playState, float time ) {
		if ( playState == TimelineGamePlayState.Pause ) 
			return false;

		if ( playState == TimelineGamePlayState.Stop && m_info.PlayState == TimelineGamePlayState.Pause ) 
			return false;
		
		return time < 0.0f || (m_info.OwningSeq != null && time > m_info.OwningSeq.sequenceEndTime);
	}

	/// <summary>
	/// For a non-main timeline that is looping past its bounds while the current mode is
	/// T_A0855345, returns before changing anything. In every case it returns false and fires no
	/// time-change observers.
	/// </summary>
	public bool UpdateSceneTime( float time, TimelineGamePlayState playState ) {
		if ( !IsMainTimeline() ) {
			if ( IsPastSequenceBounds( playState, time ) ) {
				if ( T_A6E913D1.Instance.m_graphManager.GetCurrentMode<_15C6DD6D9.T_A0855345>() != null ) {
					if ( Loop ) {
						return false;
					}
				}
			}
		}

		// Compared before the assignment below; observers are told only when the state really
		// differs.
		bool playStateChanged = !(playState == m_info.PlayState);
		m_info.PlayState = playState;

		//broadcast play mode change messages
		if ( playStateChanged ) {
			switch ( m_info.PlayState ) {
				case TimelineGamePlayState.Play:
					_1A25B0A83.T_EF48DC26.Msg( "Started playing " + TimelineName );
					if ( !IsMainTimeline() ) {
						m_info.OwningSeq.SetEnableForTimelineObjects( this, true );
					}
					else {
						m_frameParity = 0;
					}
					break;
				case TimelineGamePlayState.Stop:
					_1A25B0A83.T_EF48DC26.Msg( "Stopped playing " + TimelineName );
					m_frameParity = 0;
					break;
				case TimelineGamePlayState.Pause:
					_1A25B0A83.T_EF48DC26.Msg( "Paused " + TimelineName );
					break;
			}

			if ( m_playModeChangedFunctions != null ) {
				for ( int i = 0; i < m_playModeChangedFunctions.Count; ++i ) {
					m_playModeChangedFunctions[i]( m_info );
				}
			}
		}

		m_info.CurrentTime = time;

		//capture screenshots
		if ( Recording && m_info.IsPlaying() ) {
			m_screenshoter.InitCapture( m_screenshotFilename, m_screenshotSize );
		}

		return false;
	}

	/// <summary>
	/// Skipped under the same condition as the mirroring branch of Update, so late observers run
	/// only on the timeline that owns the clock.
	/// </summary>
	public void LateUpdate() {
		if ( !m_enabled ) {
			return;
		}

		if ( IsMainTimeline() && T_14474339.continuousTimeline != null && this != T_14474339.continuousTimeline ) {
			return;
		}

		//broadcast to our late time change observers
		TimelineInfo lateInfo = new TimelineInfo();
		lateInfo.PreviousTime = m_info.PreviousTime;
		// Both times come from PreviousTime, so late observers always see a zero delta.
		lateInfo.CurrentTime = m_info.PreviousTime;
		lateInfo.OwningSeq = m_info.OwningSeq;
		lateInfo.PlayState = m_info.PlayState;

		if ( m_lateTimeChangedFunctions != null ) {
			for ( int i = 0; i < m_lateTimeChangedFunctions.Count; ++i ) {
				m_lateTimeChangedFunctions[i]( lateInfo );
			}
		}

		//Capture SS
		if ( Recording ) {
			if( m_captureNextFrame ) {
				m_captureNextFrame = false;
				string screenShotFilename = m_screenshoter.CaptureScreenshot();

				m_captureTimer = k_FrameStep;
				m_waitingForWrite = true;

				SetTime( m_info.CurrentTime + k_FrameStep );
			}
			else if( m_skipFirstFrame ) {
				m_skipFirstFrame = false;

				//throw away the first frame
			}
			else {
				Time.timeScale = 0.01f;

				if( m_info.CurrentTime == 0.0f ) {
					// Exactly zero is moved to 0.1 before any capture begins.
					SetTime( 0.1f );
				}
				else if( !m_waitingForWrite ) {
						m_captureTimer -= Time.deltaTime;

						if( m_captureTimer < m_captureThreshold ) {
							m_captureNextFrame = true;

							Time.timeScale = 0.0f;
						}
				}
				else {
					m_waitingForWrite = m_screenshoter.m_pendingWrite;
				}
			}
		}
	}

	/// <summary>
	/// Has effect only once while enabled; the Update and LateUpdate calls that follow do nothing
	/// until StartTimeline enables the timeline again. TimelineName survives ResetInfo, so the
	/// message still names the timeline.
	/// </summary>
	public void OnEndTimeline() {
		if ( m_enabled ) {
			if ( OwningSequence != null ) {
				OwningSequence.isContinuous = false;
				m_info.OwningSeq.SetEnableForTimelineObjects( this, false );
			}

			ResetInfo();

			m_enabled = false;

			_1A25B0A83.T_EF48DC26.Msg( TimelineName + " has ended." );
		}
	}

	/// <summary>
	/// Stores the time first, so the end checks and every observer see it. Returns true for main
	/// timelines, false for a non-main timeline that ends here, and true when a main timeline stops
	/// at its end.
	/// </summary>
	public bool SetTime( float time ) {
		m_info.CurrentTime = time;

		_15C6DD6D9.T_58A5E6E2 seq = null;

		if ( IsMainTimeline() ) {
			seq = T_A6E913D1.Instance.m_graphManager.GetCurrentMode<_15C6DD6D9.T_58A5E6E2>();
		}
		else {
			seq = m_info.OwningSeq;
		}

		//check for continuous timeline first
		if ( m_info.IsPlaying() && seq != null ) {
			if ( IsMainTimeline() ) {
				if ( CurrentTime >= seq.sequenceEndTime ) {
					if( !(T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as JALVEVIA._14FDF87F1.T_20C23D != null) ) {
						// The overshoot past the continuous end time, capped at one frame. For
						// example, 12.05 against an end of 12.0 with deltaTime 0.016 gives 0.016;
						// an overshoot of 0.01 gives 0.01.
						float tDiff = Mathf.Min( CurrentTime - seq.sequenceContinuousEndTime, Time.deltaTime );

						if ( T_14474339.continuousTimeline != null && seq.isContinuous ) {
							_169E4A3E.T_4B84CB26.s_forceFullEvaluate = true;
							// The loop point is used only when it is non-negative and later than
							// the continuous end; otherwise time goes to the end time, and a
							// negative end time stops the continuous timeline.
							if ( seq.sequenceContinuousLoopTime >= 0.0f && seq.sequenceContinuousLoopTime > seq.sequenceContinuousEndTime ) {
								T_14474339.continuousTimeline.UpdateSceneTime( seq.sequenceContinuousLoopTime + tDiff, TimelineGamePlayState.Play );
							}
							else if( seq.sequenceContinuousEndTime >= 0.0f ) {
								T_14474339.continuousTimeline.UpdateSceneTime( seq.sequenceContinuousEndTime + tDiff, TimelineGamePlayState.Play );
							}
							else {
								T_14474339.continuousTimeline.UpdateSceneTime( T_14474339.continuousTimeline.CurrentTime, TimelineGamePlayState.Stop );
							}

							T_14474339.GetTimeline( null ).Update();
						}
						else if ( !T_A6E913D1.Instance.m_graphManager.ExitCurrentNode() ) {
							UpdateSceneTime( CurrentTime, TimelineGamePlayState.Stop );
							return true;
						}
					}
				}
			}
			else {
				if ( CurrentTime >= seq.sequenceEndTime ) {
					// No looping or ending happens while the graph is skipping a traversal. After
					// a loop restart, the code below still runs with the new times.
					if ( !T_A6E913D1.Instance.m_graphManager.TraversalSkipping ) {
						if ( Loop ) {
							StartTimeline( m_info.OwningSeq, TimelineGamePlayState.Play, true, m_info.OwningSeq.sequenceStartTime );
						}
						else if ( !CurrentTimelineInfo.OwningSeq.isContinuous ) {
							T_14474339.EndTimeline( this, true );
							return false;
						}
					}

				}
			}
		}
	
		// Forces actors to sample this frame when a very short sequence is current or comes next.
		// At or past the end, it looks past skipped nodes to the next one: a T_BBB6DDD9, or a
		// T_F45060BF whose sequence lasts at most three frames, triggers it. If FrameRateInv is
		// 1/30, the limit is 0.1 s.
		if ( IsMainTimeline() && seq != null ) {
			if ( CurrentTime >= seq.sequenceEndTime )
			{
				var nextNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.GetNext(false);
				while ( nextNode != null && nextNode.SkipNode() ) {
					nextNode = nextNode.GetNext(false);
				}
				var nextNode2 = nextNode as _15C6DD6D9._14FDF87F1.T_F45060BF;
				if ( nextNode != null && ( (nextNode as _15C6DD6D9._14FDF87F1.T_BBB6DDD9) != null 
							|| ( nextNode2 != null && nextNode2.sequence.sequenceEndTime - nextNode2.sequence.sequenceStartTime <= 3.0f * PrototyperClient.FrameRateInv ) ) ) {
					Actors.ActorInstance.s_ForceSampleThisFrame = true;
				}
			} else if ( seq.sequenceEndTime - seq.sequenceStartTime <= 3.0f * PrototyperClient.FrameRateInv ) { //If the sequence end and start time are less than 3 frames apart, force sampling this frame
				Actors.ActorInstance.s_ForceSampleThisFrame = true;
			}
		}

		// Time-changed observers see the old PreviousTime; post observers run after it is updated.
		// For example, 1.0 to 1.033 reaches the first group as (1.0, 1.033) and the second as
		// (1.033, 1.033).
		if ( m_timeChangedFunctions != null ) {
			for ( int i = 0; i < m_timeChangedFunctions.Count; ++i ) {
				m_timeChangedFunctions[i]( m_info );
			}
		}

		m_info.PreviousTime = m_info.CurrentTime;

		//broadcast the post time change only
		if ( m_postTimeChangedFunctions != null ) {
			for ( int i = 0; i < m_postTimeChangedFunctions.Count; ++i ) {
				m_postTimeChangedFunctions[i]( m_info );
			}
		}

		return IsMainTimeline();
	}

	/// <summary>
	/// Writes the time directly, with no end checks and no observers.
	/// </summary>
	public void CheckChangeTimeAfterSet() {
		if(m_changeTimeAfterSet >= 0) {
			m_info.CurrentTime = m_changeTimeAfterSet;
			m_changeTimeAfterSet = -1;
		}
	}

	public void SetPreviousTime( float previousTime ) {
		m_info.PreviousTime = previousTime;
	}

	/// <summary>
	/// Coroutine form of the capture loop: take an image, wait frame by frame until the file exists
	/// on disk, advance by k_FrameStep, and repeat while playing and recording.
	/// </summary>
	IEnumerator RecordToSS() {
		yield return null;
		while ( m_info.IsPlaying() && Recording ) {
			string screenShotFilename = m_screenshoter.CaptureScreenshot();

			//wait to write screenshot
			while ( !FileExists( screenShotFilename ) ) {
				yield return null;
			}
		
			SetTime( m_info.CurrentTime + k_FrameStep );

			yield return null;
		}
	}

	bool FileExists(string path) {
		
		System.IO.FileInfo fileInfo = new System.IO.FileInfo(path); 
		
		return fileInfo.Exists; 
	}

	/// <summary>
	/// The list is created on first use, and a delegate already in it is ignored, so each one is
	/// called once per SetTime.
	/// </summary>
	public void RegisterForTimeChange( TimeChangedFunc func, _169E4A3E.T_4B84CB26 behavior=null ) {
		if( m_timeChangedFunctions == null ) {
			m_timeChangedFunctions = new List<TimeChangedFunc>();
		}
		if ( m_timeChangedFunctions.Contains( func ) ) 
			return;

		m_timeChangedFunctions.Add( func );

		if( behavior!=null && behavior is Actors.ActorInstance && (behavior as Actors.ActorInstance).isMainCharacter ) {
			m_modifiesMainCharacter = true;
		}
	}

	public void UnregisterForTimeChange( TimeChangedFunc func, _169E4A3E.T_4B84CB26 behavior=null ) {
		if ( m_timeChangedFunctions != null ) {
			if(m_timeChangedFunctions.Contains(func)) {
				// The main-character flag is cleared only when func was registered and behavior is
				// a main-character actor. Removing an absent func does nothing.
				if(behavior!=null && behavior is Actors.ActorInstance && (behavior as Actors.ActorInstance).isMainCharacter) {
					m_modifiesMainCharacter = false;
				}
			}
			m_timeChangedFunctions.Remove( func );
		}
	}

	public void RegisterForLateTimeChange( TimeChangedFunc func ) {
		if ( m_lateTimeChangedFunctions == null ) {
			m_lateTimeChangedFunctions = new List<TimeChangedFunc>();
		}
		if ( m_lateTimeChangedFunctions.Contains( func ) ) {
			return;
		}
		m_lateTimeChangedFunctions.Add( func );
	}

	public void UnregisterForLateTimeChange( TimeChangedFunc func ) {
		if ( m_lateTimeChangedFunctions != null ) {
			m_lateTimeChangedFunctions.Remove( func );
		}
	}

	public void ClearCallbacks() {
		if ( m_timeChangedFunctions != null ) {
			m_timeChangedFunctions.Clear();
		}

		if ( m_lateTimeChangedFunctions != null ) {
			m_lateTimeChangedFunctions.Clear();
		}

		if ( m_postTimeChangedFunctions != null ) {
			m_postTimeChangedFunctions.Clear();
		}

		m_modifiesMainCharacter = false;
		if(m_playModeChangedFunctions!=null)m_playModeChangedFunctions.Clear();
	}

	public void RegisterForPostTimeChange( PostTimeChangedFunc func ) {
		if (m_postTimeChangedFunctions == null) {
			m_postTimeChangedFunctions = new List<PostTimeChangedFunc>();
		}
		if ( m_postTimeChangedFunctions.Contains( func ) ) {
			return;
		}
		m_postTimeChangedFunctions.Add( func );
	}

	public void UnregisterForPostTimeChange( PostTimeChangedFunc func ) {
		if ( m_postTimeChangedFunctions != null ) {
			m_postTimeChangedFunctions.Remove( func );
		}
	}

	public void RegisterForPlayModeChange( PlayModeChangedFunc func ) {
		if (m_playModeChangedFunctions == null) {
			m_playModeChangedFunctions = new List<PlayModeChangedFunc>();
		}
		if ( m_playModeChangedFunctions.Contains( func ) ) {
			return;
		}
		m_playModeChangedFunctions.Add( func );
	}

	public void UnregisterForPlayModeChange( PlayModeChangedFunc func ) {
		if ( m_playModeChangedFunctions != null ) {
			m_playModeChangedFunctions.Remove( func );
		}
	}

	/// <summary>
	/// Replaces the caller's list contents with this timeline's delegates and creates the list if
	/// it is null. The result is empty when this timeline has none, and later changes to either
	/// list do not reach the other.
	/// </summary>
	public void GetTimeChangedCallbacks( ref List<TimeChangedFunc> callbacks ) {
		if ( callbacks == null ) {
			callbacks = new List<TimeChangedFunc>();
		}

		callbacks.Clear();

		if ( m_timeChangedFunctions == null ) {
			return;
		}

		for ( int i = 0; i < m_timeChangedFunctions.Count; ++i ) {
			callbacks.Add( m_timeChangedFunctions[i] );
		}
	}

	public void GetLateTimeChangedCallbacks( ref List<TimeChangedFunc> callbacks ) {
		if ( callbacks == null ) {
			callbacks = new List<TimeChangedFunc>();
		}

		callbacks.Clear();

		if ( m_lateTimeChangedFunctions != null ) {
			callbacks.AddRange( m_lateTimeChangedFunctions );
		}
	}

	public void GetPostTimeChangedEvents( ref List<PostTimeChangedFunc> callbacks ) {
		if ( callbacks == null ) {
			callbacks = new List<PostTimeChangedFunc>();
		}

		callbacks.Clear();

		if ( m_postTimeChangedFunctions == null ) {
			return;
		}

		for ( int i = 0; i < m_postTimeChangedFunctions.Count; ++i ) {
			callbacks.Add( m_postTimeChangedFunctions[i] );
		}
	}
}
