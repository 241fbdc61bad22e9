/*
 * Camera event tied to a path. While active with a path set, it asks its CameraTimelineObject
 * owner to update its look-at. It also maps a timeline time to a world-space point on the path.
 */
using UnityEngine;

namespace _15C6DD6D9 {
	public class T_BF260004 : _169E4A3E.TimelineEvent {

		public T_BF260004() : base() {
		}
		
		[_169E4A3E.T_F7663028]
		public _169E4A3E.T_2C991095 pathToFollow { get; set; }

		protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo) {
			base.UpdateTime(timelineInfo);

			if( !IsActiveAt(timelineInfo.CurrentTime) || pathToFollow == null ) {
				return;
			}

			CameraTimelineObject actor = owner as CameraTimelineObject;
			actor.UpdateLookAt(timelineInfo.CurrentTime);
		}

		public Vector3 GetPositionAtTime(float time) {
			if( pathToFollow == null || pathToFollow.bezier == null ) {
				return Vector3.zero;
			}

			// The elapsed fraction of the event is the path parameter: start 2, duration 4, time 3
			// gives 0.25. Times outside the span give values outside 0 to 1.
			float toBePerct = (time - this.startTime) / duration;
			Vector3 unused = Vector3.zero;
			return pathToFollow.GetPointPosWorldSpace(toBePerct, out unused);
		}
		/// <summary>
		/// Returns false with zero position and direction when there is no path or bezier;
		/// otherwise fills both from the path.
		/// </summary>
		public bool GetPositionAndDirectionAtTime(float time, out Vector3 position, out Vector3 direction) {
			if( pathToFollow == null || pathToFollow.bezier == null ) {
				position = Vector3.zero;
				direction = Vector3.zero;
				return false;
			}

			float toBePerct = (time - this.startTime) / duration;
			position = pathToFollow.GetPointPosWorldSpace(toBePerct, out direction);
			return true;
		}
	}
}
