/*
 * Rumble event that is skipped during skip evaluation. When started it either clears all rumbles
 * with its fade-out time or creates one rumble from its strengths, timings, pulse and continuous
 * settings. It does nothing without a rumble manager.
 */
namespace _15C6DD6D9 {
	public class T_A797A44A : _169E4A3E.T_5CE5BCCD {
		
		public override bool evaluateDuringSkip {
			get { return false; }
		}

		/// <summary>
		/// Both motor strengths default to 1.0 until set.
		/// </summary>
		private float m_leftMotorStrength = 1.0f;
		public float LeftMotorStrength {
			get { return m_leftMotorStrength; }
			set { m_leftMotorStrength = value; }
		}

		private float m_rightMotorStrength = 1.0f;
		public float RightMotorStrength {
			get { return m_rightMotorStrength; }
			set { m_rightMotorStrength = value; }
		}

		public float Duration { get; set; }
		public bool Continuous { get; set; }
		public float FadeInTime { get; set; }
		public bool StopAll { get; set; }
		public float FadeOutTime	{get; set;}
		public bool Pulse { get; set; }
		public float PulsePauseDuration { get; set; }
		public float PulseDuration { get; set; }

		public override void Started() {
			base.Started();
			if( T_A6E913D1.Instance.m_rumbleManager != null ) {
				if( StopAll ) {
					T_A6E913D1.Instance.m_rumbleManager.ClearAllRumbles(FadeOutTime);
				} else {
					T_A6E913D1.Instance.m_rumbleManager.CreateRumble( Duration, LeftMotorStrength, RightMotorStrength, FadeOutTime, FadeInTime, Pulse, PulsePauseDuration, PulseDuration, Continuous );
				}
			}
		}
	}
}
