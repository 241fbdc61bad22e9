/*
 * Timeline event that moves its owning object along a path while active, optionally turning it to
 * face the path's tangent. Progress is the fraction of the event's duration already elapsed. The
 * resulting world position is converted into the parent's local space before it is written as
 * localPosition.
 */
using _169E4A3E;
using _1A25B0A83;
using UnityEngine;

namespace _15C6DD6D9
{
    public class T_98E8F2F9 : TimelineEvent
    {
        [T_F7663028]
        public T_2C991095 pathToFollow
        {
            get; set;
        }

        public bool rotateToTangent
        {
            get; set;
        }

        public void GetPositionAndRotationAtTime(T_156BDACC.TimelineInfo timelineInfo, out Vector3 out_position, out Vector3 out_forward)
        {
            base.UpdateTime(timelineInfo);
            out_position = Vector3.zero;
            out_forward = Vector3.zero;

            // Outside the active range, or when no path is set, both outputs stay zero.
            if (!IsActiveAt(timelineInfo.CurrentTime)|| pathToFollow == null)
                return;

            // For example, start 4 s, duration 2 s and time 5 s give progress 0.5.
            var progress = (timelineInfo.CurrentTime - startTime) / duration;
            out_position = pathToFollow.GetPointPosWorldSpace(progress, out out_forward);
        }

        protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.UpdateTime(timelineInfo);

            if(!IsActiveAt(timelineInfo.CurrentTime) || pathToFollow == null)
                return;

            Vector3 nextPos;
            Vector3 nextForward;
            GetPositionAndRotationAtTime(timelineInfo, out nextPos, out nextForward);
            T_4B84CB26 go = owner as T_4B84CB26;
            if (go.Instance != null && go.Instance.transform.parent != null)
                nextPos = go.Instance.transform.parent.InverseTransformPoint(nextPos);
            go.SetAttribute("localPosition", nextPos, -1);
            if(rotateToTangent && go.Instance != null)
            {
                go.Instance.transform.forward = nextForward;
                // Assigning forward lets the transform work out the matching localRotation, which
                // is then stored as an attribute.
                go.SetAttribute("localRotation", go.Instance.transform.localRotation, -1);
            }
        }
    }
}
