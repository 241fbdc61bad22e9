/*
 * A timeline event that, on each time update while active, pushes normalizedTime to the current
 * looping environment. The setter clamps the value to 0..1, so 1.4 is stored as 1.
 */
using _169E4A3E;
using UnityEngine;
using _15C6DD6D9;

namespace _15C6DD6D9
{
    public class T_443419F3 : TimelineEvent
    {
        private float m_normalizedTime;

        public float normalizedTime
        {
            get { return m_normalizedTime; }
            set { m_normalizedTime = Mathf.Clamp01(value); }
        }

        protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.UpdateTime(timelineInfo);

            if(IsActiveAt(timelineInfo.CurrentTime) == false) //in time
                return;

            WH_LoopEnvironmentManager.SetNTimeOnCurrent(normalizedTime);
        }
    }
}
