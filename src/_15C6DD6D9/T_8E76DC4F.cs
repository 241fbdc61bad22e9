/*
 * Animation event that scales playback speed so the clip's Z root motion covers the distance
 * between an origin and a destination. The ratio is recomputed only when start time or duration
 * change.
 */
using UnityEngine;

namespace _15C6DD6D9 {
	public class T_8E76DC4F : T_90901777 {

		public T_8E76DC4F() : base() {
		}

		[_169E4A3E.T_F7663028]
		public T_8F250E48 origin { get; set; }

		[_169E4A3E.T_F7663028]
		public T_8F250E48 destination { get; set; }

		private float m_cachedStartTime = 0;
		private float m_cachedDuration = 0;
		private float m_speedRatio = 1;

		public override float _14B09EB8C() {
			UpdateSpeedRatio();
			return m_speedRatio;
		}

		private void UpdateSpeedRatio() {
			// Example: distance 4 over root motion 2 gives ratio 2; duration 3 over a 1.5 s clip
			// gives clipRatio 2; speed ratio 1. Early returns leave the cached times unchanged, so
			// the last ratio, initially 1, is kept.
			if( this.m_cachedStartTime == this.startTime && this.m_cachedDuration == this.duration && this.m_speedRatio != 0 || origin == null || destination == null ) {
				return;
			}

			float distance = Vector3.Distance(origin.localPosition, destination.localPosition);
			if( origin.localPosition == destination.localPosition ) {
				return;
			}

			float rootMotionDistance = GetRootMotionOffset(T_90901777.Axis.AXIS_Z);
			if( rootMotionDistance == 0 ) {
				return;
			}

			float ratio = distance / rootMotionDistance;

			float clipRatio = duration / animation.clip.length;

			this.m_speedRatio = ratio / clipRatio;

			this.m_cachedDuration = this.duration;
			this.m_cachedStartTime = this.startTime;
		}
	}
}
