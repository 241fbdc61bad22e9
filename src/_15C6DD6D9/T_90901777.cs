/*
 * Timeline animation event that exposes its clip name, crossfade, track index, library flag and
 * enabled flag through the IAnimationEvent members. It reports a playback speed of 1, which
 * subclasses may override, and measures a clip's root-motion translation on one axis. After
 * creation, after load, and whenever its animation or track property changes, it registers itself
 * with an Actors.ActorInstance owner if both are set. CurrentFrame maps timeline time to a frame
 * index at PrototyperClient.FrameRate.
 */
using System;
using UnityEngine;

namespace _15C6DD6D9 {
	public class T_90901777 : _19480244B.T_152E9445, _169E4A3E.IAnimationEvent {

		private const float c_ROOT_MOTION_SCALE = 0.01f;
		public float m_origAnimSpeed;

		public bool isLibrary { get; set; }
		public string _18800C9AE() {
			if( animation == null ) {
				return String.Empty;
			}
			return animation.clipName;
		}
		public float _1916A1C47() {
			return this.crossFade;
		}
		public int _1465FB6CC() {
			if( this.track == null ) {
				return 0;
			}
			return track.index;
		}
		public bool _1B305245A() {
			return this.isLibrary;
		}
		public bool _13EDF392C() {
			return this.enabled;
		}
		[_169E4A3E.T_F7663028]
		public DialogNodes.AnimationNode animation { get; set; }

		public virtual float _14B09EB8C() {
			return 1.0f;
		}
		public enum Axis {
			AXIS_X,
			AXIS_Y,
			AXIS_Z
		}

		/// <summary>
		/// Evaluates the chosen axis curve at the clip's full length. It returns 0 with no
		/// animation, root-motion data or curve, and throws on NaN or infinity. A curve value of
		/// 250 returns 2.5.
		/// </summary>
		protected float GetRootMotionOffset(Axis axis) {
			if( animation == null ) {
				return 0;
			}
			float value = 0;

			// if it doesn't have a root motion, then this will be null
			if( animation == null || animation.rootMotionData == null ) { return 0; }
			_169E4A3E.T_AC451CA3 transform = null;
			switch( axis ) {
			case Axis.AXIS_X:
				transform = animation.rootMotionData.transX; break;
			case Axis.AXIS_Y:
				transform =  animation.rootMotionData.transY; break;
			case Axis.AXIS_Z:
				transform =  animation.rootMotionData.transZ; break;
			default:
				throw new System.InvalidOperationException();
			}
			if( transform == null ) {
				return 0;
			}
			value = transform.EvaluateCurve(animation.clip.length);

			if( float.IsNaN(value) ||  float.IsInfinity(value) ) { throw new System.InvalidOperationException("value from curve is NaN or infinity"); } 
			// because the measure taken in Maya is at 100cm instead of 1cm
			value *= c_ROOT_MOTION_SCALE;
			return value;
		}

		#region Timeline Callbacks
		public override void PostCreate() {
			base.PostCreate();
			RegisterClip();
		}
		public override void PostLoadLate()
		{
			base.PostLoadLate();
			RegisterClip();
		}
		public override void PropertyChanged( string name )	{
			base.PropertyChanged(name);
			// Only changes that can alter the clip or track trigger registration again.
			if( name.Equals("animation") || name.Equals("track") ) {
				RegisterClip();
			}
		}
		private void RegisterClip() {
			Actors.ActorInstance fd = this.owner as Actors.ActorInstance;
			if( fd != null && animation != null && track != null ) {
				fd.AddClip(this);
			}
		}
		#endregion

		
		public int NumFrames { get; set; }

		/// <summary>
		/// Gets the current frame of the event
		/// </summary>
		public int CurrentFrame
		{
			get {
				int currentFrame = 0;
				// Times within 0.001 of the end map to the last frame: duration 2 at 30 fps gives
				// 60. Inside the span the elapsed time wraps by duration, so 0.5 s in gives frame
				// 15.
				if( _1A25B0A83.T_EBF8CB7E.FloatGreaterThanOrEqualTo(T_14474339.GetTimeline(mode).CurrentTime, this.endTime, 0.001f) ) {
					currentFrame = Mathf.RoundToInt(this.duration*PrototyperClient.FrameRate);
				} else if( _1A25B0A83.T_EBF8CB7E.FloatLessThanOrEqualTo(T_14474339.GetTimeline(mode).CurrentTime, this.startTime, 0.001f)) {
					currentFrame = 0;
				}
				else{
					float time = T_14474339.GetTimeline(mode).CurrentTime  - this.startTime;
					time = time % this.duration;
					currentFrame = Mathf.RoundToInt(time * PrototyperClient.FrameRate);
				}
				return currentFrame;
			}
		}
	}
}
