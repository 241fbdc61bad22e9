/*
 * Plays a prerecorded dialogue line through CriAudioManager as a timeline event, keeping one sound
 * token alive while the timeline plays inside the event's span. UpdateTime picks the cue and sheet
 * names, builds the play parameters once and then refreshes them, and starts playback at an offset
 * matching how far into the event the play began. While the token lives, each update pushes the
 * current volume, pitch and blend settings to the playing voice. The token is released when
 * playback stops outside a pause, in Ended, or when the wav is replaced. Play-mode callbacks are
 * registered in PostCreate and PostLoadLate and removed in UnloadEarly.
 */
using UnityEngine;
using System;

namespace _15C6DD6D9 {
	public class T_6C80F463 : SoundEventBase {

		private DialogNodes.PrerecordedDialogLineNode m_wav = null;

		/// <summary>
		/// Set after the first attempt to build m_playParams, even when nothing was built, so every
		/// later pass only updates fields; the wav setter clears it.
		/// </summary>
		private bool m_playParamsCreated;
		private CriAudioManager.CriPlayParams m_playParams;

		public T_6C80F463() : base() {
			volume = 1;
			pitch = 1;
			pan = 0;
			spatial3DBlend = 0;
		}



		#region Timeline Callbacks
		public override void PostCreate() {
			base.PostCreate();

			T_14474339.GetTimeline(mode).RegisterForPlayModeChange(PlayModeChanged);
		}

		public override void PostLoadLate() {
			base.PostLoadLate();

			T_14474339.GetTimeline(mode).RegisterForPlayModeChange(PlayModeChanged);

		}

		public override void UnloadEarly() {
			base.UnloadEarly();
			T_14474339.GetTimeline(mode).UnregisterForPlayModeChange(PlayModeChanged);

		}
		#endregion


		private string m_cueName = String.Empty;
		public override string Cue_Name {
			get { return m_cueName; }
			set { m_cueName = value; }
		}

		private string m_sheetName = string.Empty;
		public override string Sheet_Name {
			get { return m_sheetName; }
			set { m_sheetName = value; }
		}

		private float m_lastScrubTime = 0;

		[_169E4A3E.T_F7663028]
		public DialogNodes.PrerecordedDialogLineNode wav {
			get { return m_wav; }
			// Replacing the line kills any sound still playing and forces the play parameters to
			// be rebuilt on the next playing update.
			set {
				if( m_token != null ) {
					CriAudioManager.Singleton.KillSound( ref m_token, m_tokenID );
				}
				m_token = null;
				m_playParamsCreated = false;
				m_wav = value;
			}
		}
		public float FeatherSetOffset { get; set; }
		public bool InterpolateFrames { get; set; }
		public float strength { get; set; }
		public float speechOffsetDelay { get; set; }


		private bool m_useSubtitles = true;
		public bool UseSubtitles {
			get { return m_useSubtitles; }
			set { m_useSubtitles = value; }
		}

		/// <summary>
		/// Fills the caller's weights array from the wav's viseme data relative to startTime,
		/// scaled by strength; without a wav the array is left as it was.
		/// </summary>
		public void GetVisemeWeights(float time, float[] weights) {
			if( wav != null ) {
				wav.GetVisemeWeights(time, startTime, strength, weights);
			}
		}

		protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo) {
			base.UpdateTime(timelineInfo);

			// No audio manager, a disabled event, or an inactive actor owner means no sound is
			// started, updated or released on this pass.
			if( CriAudioManager.Singleton == null ) {
				return;
			}

			if( !enabled ) {
				return;
			}

			var actor = owner as _169E4A3E.T_4B84CB26;
			if( actor != null && !actor.active ) {
				return;
			}

			// A non-empty Cue_Name overrides the wav's node name: wav "LineA" with Cue_Name
			// "LineB" plays "LineB".
			string name = string.Empty;
			if( wav != null ) {
				name = wav.nodeName;
			}
			if( !string.IsNullOrEmpty(this.Cue_Name) ) {
				name = this.Cue_Name;
			}

			// An empty sheet name falls back to the "Dialogue" sheet.
			string sheetStr = this.Sheet_Name;
			if( string.IsNullOrEmpty(sheetStr) ) {
				sheetStr = "Dialogue";
			}

			float timeActive = timelineInfo.CurrentTime - this.startTime;

			if( this.IsActiveAt(timelineInfo.CurrentTime) && !timelineInfo.IsPlaying() && timelineInfo.CurrentTime != m_lastScrubTime ) {
				m_lastScrubTime = timelineInfo.CurrentTime;
			}

			if( timelineInfo.IsPlaying() && this.IsActiveAt(timelineInfo.CurrentTime) ) {
				if( m_token == null ) {
					// The sound follows _18F920CC7.Instance, or its Reference/Hips child when
					// _18F920CC7 is an Actors.ActorInstance and that child exists.
					GameObject ownerGO = _18F920CC7.Instance;
					if( _18F920CC7 is Actors.ActorInstance ) {
						Transform hips = _18F920CC7.Instance.transform.Find("Reference/Hips");
						if( hips != null ) {
							ownerGO = hips.gameObject;
						}
					}
					if( !m_playParamsCreated ) {
						if( wav != null && wav.waveFile != null && !string.IsNullOrEmpty(sheetStr) ) {
							// The blend is reduced to a flag: 0.7 gives 3D, 0.5 gives 2D.
							bool is3D = (spatial3DBlend > 0.5f) ? true : false;
							m_playParams = new CriAudioManager.CriPlayParams(name, sheetStr, ownerGO, CriAudioManager.ePriorityLevel.High, volume, 0, pitch, is3D, aisacName, aisacValue, string.Empty, string.Empty, null);
						}
						m_playParamsCreated = true;
					} else {
						if( wav != null && wav.waveFile != null && wav.waveFile.m_asset != null ) {
							m_playParams.ClipName = name;
						}
						m_playParams.FollowObject = ownerGO;
						m_playParams.VolumeModifier = this.volume;
						m_playParams.Pitch = this.pitch;
						m_playParams.SpatialBlend = (spatial3DBlend > 0.5f) ? true : false;
						m_playParams.AisacName = aisacName;
						m_playParams.AisacValue = aisacValue;
					}
					// Nothing plays until timeActive passes speechOffsetDelay. With delay 0.2 and
					// timeActive 1.5, 1500 ms exceeds 80 so the offset is 1300 ms; at timeActive
					// 0.05 with no delay, 50 ms is within 80 and the line starts from 0.
					if( timeActive > speechOffsetDelay ) {
						long waveFileOffset = 0;
						if( ((timeActive) * 1000) > 80.0f ) {
							waveFileOffset = (long)((timeActive - speechOffsetDelay) * 1000);
						}
						// An offset past the cue's length returns without playing; m_token stays
						// null, so this check repeats on every later update.
						if( waveFileOffset > CriAudioManager.Singleton.getLength(m_playParams.ClipName,m_playParams.cueSheet) ) {
							return;
						}
						if( timelineInfo.IsMainTimeline() ) {
							T_A6E913D1.Instance.m_ambientManager.StopPriorityAmbient();
						}
						// Playback starts only while graph traversal is not skipping; the returned
						// id is kept in m_tokenID for later voice lookups and release.
						if( T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_graphManager != null && !T_A6E913D1.Instance.m_graphManager.TraversalSkipping ) {
							if( UseSubtitles ) // Subtitles
							{
								m_playParams.AudioClip = wav;
							}
							m_tokenID = CriAudioManager.Singleton.PlaySound(m_playParams, ref m_token, m_tokenID, waveFileOffset,c_FADE_OFFSET_FAILURE, false);
							// A backtalk meter waiting on a target moves over this line's length.
							T_A6E913D1.Instance.m_backtalkManager.SetStepAmount(this);
						}
					}
				} else {
					// With a sound already playing, the current settings are copied into the
					// parameters and sent to the live voice, so edits made during playback take
					// effect.
					m_playParams.Pitch = this.pitch;
					m_playParams.VolumeModifier = this.volume;
					m_playParams.SpatialBlend = (spatial3DBlend > 0.5f) ? true : false;
					m_playParams.AisacName = aisacName;
					m_playParams.AisacValue = aisacValue;
					if( UseSubtitles ) {
						m_playParams.AudioClip = wav;
					}
					if (m_token.GetVoice(m_tokenID) != null) {
						this.m_token.GetVoice(m_tokenID).setNewValues(m_tokenID,m_playParams);
					}
				}

			} else {
				// When not playing, a token inside the span past the delay is freed unless the
				// game is paused; a token outside the span goes through Ended.
				if( m_token != null && this.IsActiveAt(timelineInfo.CurrentTime) && timeActive > speechOffsetDelay ) {
					if( m_token != null && !T_A6E913D1.Instance.Paused ) {
						CriAudioManager.FreeToken(ref m_token, m_tokenID);
						m_token = null;
					}
				} else if( m_token != null && !this.IsActiveAt(timelineInfo.CurrentTime) ) {
					Ended();
				}
			}
		}

		public override void TimeChangedNotActive(T_156BDACC.TimelineInfo timelineInfo) {
			base.TimeChangedNotActive(timelineInfo);
			Ended();
		}

		/// <summary>
		/// Leaving play mode frees the token unless the game is paused, which keeps paused dialogue
		/// resumable.
		/// </summary>
		public override void PlayModeChanged(T_156BDACC.TimelineInfo timelineInfo) {
			if (!timelineInfo.IsPlaying() && T_A6E913D1.Instance != null && (!T_A6E913D1.Instance.Paused) && m_token != null) {
				CriAudioManager.FreeToken(ref m_token, m_tokenID);
				m_token=null;
			}
		}

		/// <summary>
		/// Frees any token, then hands this event to an Actors.ActorInstance owner as a non-active
		/// dialogue event.
		/// </summary>
		public override void Ended() {
			base.Ended();

			if( m_token != null ) {
				CriAudioManager.FreeToken(ref m_token, m_tokenID);	
				m_token = null;
			}
			Actors.ActorInstance fd = owner as Actors.ActorInstance;
			if( fd != null) {
				fd.AddNonActiveDialogEvent(this);
			}
		}
	}
}
