using System;
using UnityEngine;
using System.Collections.Generic;

namespace _15C6DD6D9 {
	/// <summary>
	/// Camera shake event that lerps between random offsets generated at timesPerSecond per second
	/// of duration.
	/// </summary>
	public class T_572354F6 : _169E4A3E.TimelineEvent {
		private float m_magnitude;
		private int m_timesPerSecond;

		/// <summary>
		/// Regenerated whenever duration, any axis magnitude or the rate changes; each entry is
		/// cached alongside.
		/// </summary>
		private List<Vector3> m_randomOffsets = null; //used to store random values
		private float m_cachedDuration = 0;//used to store the shake duration
		private float m_cachedXMagnitude = 0;//used to store the x Magnitude
		private float m_cachedZMagnitude = 0;//used to store the z Magnitude
		private float m_cachedYMagnitude = 0;//used to store the y Magnitude
		private float m_cachedTimesPerSecond = 0;//used to store the timesPerSecond
	
		public float magnitude {
			get { return m_magnitude; }
			// Setting magnitude or rate asks a T_35BF8C49 owner to refresh its shake at the
			// current time.
			set {
				m_magnitude = value;
				if( owner is CameraTimelineObject ) {
					(owner as CameraTimelineObject).UpdateShake(T_14474339.GetTimeline(mode).CurrentTime,true);
				}
			}
		}
		public int timesPerSecond {
			get { return m_timesPerSecond; }
			set {
				m_timesPerSecond = value;
				if( owner is CameraTimelineObject ) {
					(owner as CameraTimelineObject).UpdateShake(T_14474339.GetTimeline(mode).CurrentTime,true);
				}
			}
		}
		public float xMagnitude { get; set; }
		public float zMagnitude { get; set; }
		public float yMagnitude { get; set; }
		public Vector3 currentShake { get; set; }

		public T_572354F6() : base() {
		}

		protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo) {
			base.UpdateTime(timelineInfo);

			// Outside the event the shake is reset to zero so the camera returns to rest.
			if( !IsActiveAt(timelineInfo.CurrentTime) ) {
				currentShake = Vector3.zero;
				return;
			}


		}

		/// <summary>
		/// Calculates offsets for current shake value.
		/// </summary>
		public void GenerateShakeOffsets() {
			var timeline = T_14474339.GetTimeline(mode);
			if( timeline == null )
				return;

			float t = timeline.CurrentTime;

			if( m_randomOffsets == null || m_cachedDuration != this.duration || m_cachedXMagnitude != this.xMagnitude 
				|| m_cachedZMagnitude != this.zMagnitude  || m_cachedYMagnitude != this.yMagnitude || m_cachedTimesPerSecond != this.timesPerSecond  )
			{
				//we will need to create our new list of vectors
				GenerateRandomOffsets();
			}

			float currentTime = t - startTime;
			int currentRandom = (int)(currentTime * timesPerSecond);
		
			// Near the end, when no next sample exists, currentShake keeps its last value.
			// Example: 2 s at 10 per second gives 20 samples, so the last 0.1 s holds.
			if( currentRandom + 1 < m_randomOffsets.Count ) {
				Vector3 from = m_randomOffsets[currentRandom];
				Vector3 to = m_randomOffsets[currentRandom+1];

				// Example: at 0.25 s and 10 per second, samples 2 and 3 cover 0.2 s to 0.3 s and
				// the lerp factor is 0.5.
				float fromTime = (currentRandom == 0) ? 0f : ((float)currentRandom / (float)timesPerSecond );
				float toTime = (float)(currentRandom+1) / (float)timesPerSecond;
				float timeFromFromTo = currentTime - fromTime;

				float frameTime = toTime - fromTime;
				float inverseFrameTime = 1f / frameTime;
				float normalizedPerc =  inverseFrameTime * timeFromFromTo;
				currentShake = Vector3.Lerp(from,to, normalizedPerc);
			}
		}

		#region Private Functions

		private CameraTimelineObject shakeOwner {
			get { return owner as CameraTimelineObject; }
		}

		/// <summary>
		/// Each axis gets a uniform value in plus or minus half its magnitude; a zero rate or
		/// duration gives an empty list.
		/// </summary>
		private void GenerateRandomOffsets() {
			m_randomOffsets = new List<Vector3>();

			m_cachedDuration = duration;//used to store the shake duration
			m_cachedXMagnitude = xMagnitude;//used to store the x Magnitude
			m_cachedZMagnitude = zMagnitude;//used to store the z Magnitude
			m_cachedYMagnitude = yMagnitude;//used to store the y Magnitude
			m_cachedTimesPerSecond = timesPerSecond;//used to store the timesPerSecond

			int numOfTotalFrames = (int)(duration * timesPerSecond);
			for( int currentFrame = 0; currentFrame < numOfTotalFrames; currentFrame++  ) {
				Vector3 newVec = new Vector3();
				newVec.x = UnityEngine.Random.Range(-m_cachedXMagnitude * 0.5f, m_cachedXMagnitude * 0.5f);
				newVec.z = UnityEngine.Random.Range(-m_cachedZMagnitude * 0.5f, m_cachedZMagnitude * 0.5f);
				newVec.y = UnityEngine.Random.Range(-m_cachedYMagnitude * 0.5f, m_cachedYMagnitude * 0.5f);
				m_randomOffsets.Add(newVec);
			}
		}
		#endregion Private Functions
	}
}
