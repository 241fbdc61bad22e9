/*
 * Computes position and rotation shake offsets for a camera timeline event. Setting any speed or
 * magnitude asks a CameraTimelineObject owner to recompute its shake at the current time and flags
 * localPosition or localRotation as changed. GenerateShakeOffsets uses the timeline's current
 * time, or with randomizeShake an internal clock advanced by frame delta time. It scales a vector
 * from T_A499A7FE.GetVector3 by the magnitude and blend. Outside the event span, or when a speed
 * or magnitude is zero, the matching offset is zero; results sit in public fields.
 */
using UnityEngine;

namespace _15C6DD6D9 {
	public class T_6EDAA2CA : _169E4A3E.TimelineEvent {
		/// <summary>
		/// Turns speed times time into the curve input: speed 100 at 2 seconds samples at 2.0.
		/// </summary>
		private const float c_SHAKE_TIME_SCALE = 0.01f;
		private float m_positionShakeSpeed;//speed of shake
		private Vector3 m_positionShakeMagnitude = Vector3.zero; // Magnitude of shake
		private float m_rotationShakeSpeed;//speed of shake
		private Vector3 m_rotationShakeMagnitude = Vector3.zero; // Magnitude of shake
		/// <summary>
		/// Clock for randomized shake; it keeps growing across activations and is not reset when
		/// the event leaves its span.
		/// </summary>
		private float m_randomTime = 0f;

		public Vector3 m_positionOffset = Vector3.zero;
		public Vector3 m_rotationOffset = Vector3.zero;

		public float positionShakeSpeed {
			get { return m_positionShakeSpeed; }
			set {
				m_positionShakeSpeed = value;
				if( owner is CameraTimelineObject ) {
					(owner as CameraTimelineObject).UpdateShake(T_14474339.GetTimeline(mode).CurrentTime,true);
					owner.PropertyChanged("localPosition");
				}
			}
		}
		public Vector3 positionShakeMagnitude {
			get { return m_positionShakeMagnitude; }
			set {
				m_positionShakeMagnitude = value;
				if( owner is CameraTimelineObject ) {
					(owner as CameraTimelineObject).UpdateShake(T_14474339.GetTimeline(mode).CurrentTime,true);
					owner.PropertyChanged("localPosition");
				}
			}
		}
		public float rotationShakeSpeed {
			get { return m_rotationShakeSpeed; }
			set {
				m_rotationShakeSpeed = value;
				if( owner is CameraTimelineObject ) {
					(owner as CameraTimelineObject).UpdateShake(T_14474339.GetTimeline(mode).CurrentTime,true);
					owner.PropertyChanged("localRotation");
				}
			}
		}
		public Vector3 rotationShakeMagnitude {
			get { return m_rotationShakeMagnitude; }
			set {
				m_rotationShakeMagnitude = value;
				if( owner is CameraTimelineObject ) {
					(owner as CameraTimelineObject).UpdateShake(T_14474339.GetTimeline(mode).CurrentTime,true);
					owner.PropertyChanged("localRotation");
				}
			}
		}
		public bool randomizeShake { get; set; }

		public T_6EDAA2CA() : base() {
		}

		protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo) {
			base.UpdateTime(timelineInfo);

			// Zeroing here stops a stale shake offset from staying applied after the event ends.
			if( !IsActiveAt(timelineInfo.CurrentTime) ) {
				m_positionOffset = Vector3.zero;
				m_rotationOffset = Vector3.zero;
				return;
			}
		}

		/// <summary>
		/// Calculates offsets for current shake values.
		/// </summary>
		public void GenerateShakeOffsets() {

			var timeline = T_14474339.GetTimeline(mode);
			if( timeline == null )
				return;

			float t = timeline.CurrentTime;

			if( !IsActiveAt(t) ) {
				m_positionOffset = Vector3.zero;
				m_rotationOffset = Vector3.zero;
				return;
			}

			if( randomizeShake ) {
				if( timeline != null ) {
					// The random clock moves only while playing or scrubbing, so a paused timeline
					// holds the shake still.
					if( timeline.CurrentTimelineInfo.IsPlaying() || timeline.PreviousTime != timeline.CurrentTime ) {
						m_randomTime += UnityEngine.Time.deltaTime;
					}
				}
				t = m_randomTime;
			}

			// Both a non-zero speed and a non-zero magnitude are needed; either being zero leaves
			// the position unshaken.
			if( this.positionShakeSpeed != 0 && this.positionShakeMagnitude != Vector3.zero ) {
				UpdatePositionOffset(t);
			} else {
				m_positionOffset = Vector3.zero;
			}

			if( this.rotationShakeSpeed != 0 && this.rotationShakeMagnitude != Vector3.zero ) {
				UpdateRotationOffset(t);
			} else {
				m_rotationOffset = Vector3.zero;
			}
		}

		#region Private Functions

		private void UpdateRotationOffset(float time) {
			// Each axis of the sampled vector is multiplied by its magnitude component, then by
			// blend, so a blend of 0 removes the shake.
			m_rotationOffset = Vector3.Scale(T_A499A7FE.GetVector3(rotationShakeSpeed * time * c_SHAKE_TIME_SCALE), rotationShakeMagnitude) * blend;
		}

		private void UpdatePositionOffset(float time) {
			m_positionOffset = Vector3.Scale(T_A499A7FE.GetVector3(positionShakeSpeed * time * c_SHAKE_TIME_SCALE), positionShakeMagnitude) * blend;
		}
		#endregion
	}
}
