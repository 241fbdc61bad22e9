using System.Collections.Generic;
using UnityEngine;
using _169E4A3E._157877B0D;

namespace _169E4A3E
{
    /// <summary>
    /// Gathers the events that move a scene object and applies its motion once per evaluation:
    /// the object's recorded motion data where it has begun, then the localPosition and
    /// localRotation keys of the events. Events active at the time are used; failing those the
    /// latest ended one holds its last value, or else the next to start holds its first value.
    /// Overlapping events add up, each by its blend.
    /// </summary>
    public class T_AB84DC06
    {
        private T_4B84CB26 m_objectToAffect;

        private List<TimelineEvent> m_events = new List<TimelineEvent>();

        private List<TimelineEvent> m_usedEvents = new List<TimelineEvent>();

        public T_4B84CB26 objectToAffect
        {
            get { return m_objectToAffect; }
            set { m_objectToAffect = value; }
        }

        public void AddEvent(TimelineEvent evt, float time)
        {
            // An event is kept once; adding it again does nothing.
            if (evt != null && !m_events.Contains(evt))
            {
                m_events.Add(evt);
            }
        }

        public void Apply(float time)
        {
            if (m_objectToAffect == null)
            {
                return;
            }
            bool hasPosition = false;
            bool hasRotation = false;
            Vector3 position = m_objectToAffect.localPosition;
            Quaternion rotation = m_objectToAffect.localRotation;
            // Recorded motion is the base. Events that key a property replace it rather than add
            // to it.
            if (m_objectToAffect.IsMotionDataPositionPresentBeforeTime(time))
            {
                position = m_objectToAffect.motionAnimationData.PositionTrack.GetInterpolatedValueAtTime(time);
                hasPosition = true;
            }
            if (m_objectToAffect.IsMotionDataRotationPresentBeforeTime(time))
            {
                rotation = Quaternion.Euler(m_objectToAffect.motionAnimationData.RotationTrack.GetInterpolatedValueAtTime(time));
                hasRotation = true;
            }

            SelectEvents(time);
            bool keyedPosition = false;
            bool keyedRotation = false;
            Vector3 keyedPositionSum = Vector3.zero;
            Quaternion keyedRotationSum = Quaternion.identity;
            for (int i = 0; i < m_usedEvents.Count; i++)
            {
                TimelineEvent evt = m_usedEvents[i];
                // Clamping makes an ended event hold its last value and a later one its first. The
                // local time counts from startTime, not activeStartTime. For example, startTime 2
                // with active range 3..5 at time 7 gives 3.
                float localTime = Mathf.Clamp(time, evt.activeStartTime, evt.activeEndTime) - evt.startTime;
                T_9A08F5D2 positionKey = evt.FindKeyedProperty(T_4B84CB26.c_positionPropertyName);
                if (positionKey != null && positionKey.ImplementsVector3Frame())
                {
                    // Positions add up weighted by blend, which is not normalized. For example,
                    // blends of 0.5 on keys (2,0,0) and (4,0,0) give (3,0,0), while one event at
                    // 0.5 gives half its keyed position.
                    keyedPositionSum += positionKey.GetVector3Frame(localTime, evt.crossFade) * evt.blend;
                    keyedPosition = true;
                }
                T_9A08F5D2 rotationKey = evt.FindKeyedProperty(T_4B84CB26.c_rotationPropertyName);
                if (rotationKey != null && rotationKey.ImplementsQuatFrame())
                {
                    // Rotations are multiplied in list order, each first scaled from identity by
                    // its blend.
                    keyedRotationSum *= Quaternion.Slerp(Quaternion.identity, rotationKey.GetQuatFrame(localTime, evt.crossFade), evt.blend);
                    keyedRotation = true;
                }
            }
            if (keyedPosition)
            {
                position = keyedPositionSum;
                hasPosition = true;
            }
            if (keyedRotation)
            {
                rotation = keyedRotationSum;
                hasRotation = true;
            }
            // If nothing applies, the object's transform is left untouched.
            if (hasPosition)
            {
                m_objectToAffect.localPosition = position;
            }
            if (hasRotation)
            {
                m_objectToAffect.localRotation = rotation;
            }
        }

        public void Clear()
        {
            m_objectToAffect = null;
            m_events.Clear();
            m_usedEvents.Clear();
        }

        private void SelectEvents(float time)
        {
            // Selection is redone on every Apply, so time can move backwards.
            m_usedEvents.Clear();
            TimelineEvent latestEnded = null;
            TimelineEvent nextStarting = null;
            for (int i = 0; i < m_events.Count; i++)
            {
                TimelineEvent evt = m_events[i];
                if (evt.IsActiveAt(time))
                {
                    m_usedEvents.Add(evt);
                }
                else if (evt.activeEndTime < time)
                {
                    // The comparison is strict, so on a tie the first in the list stays.
                    if (latestEnded == null || evt.activeEndTime > latestEnded.activeEndTime)
                    {
                        latestEnded = evt;
                    }
                }
                else if (nextStarting == null || evt.activeStartTime < nextStarting.activeStartTime)
                {
                    nextStarting = evt;
                }
            }
            // The fallbacks are used only when no event is active.
            if (m_usedEvents.Count == 0)
            {
                if (latestEnded != null)
                {
                    m_usedEvents.Add(latestEnded);
                }
                else if (nextStarting != null)
                {
                    m_usedEvents.Add(nextStarting);
                }
            }
        }
    }
}
