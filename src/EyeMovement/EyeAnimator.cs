/*
 * Holds a character's eye settings (blink interval bounds, darting, pupil size, nervousness) and
 * its current look mode with its target. Each setter only stores its value. The three look calls
 * switch the mode and set or clear the target together, so LookAtTarget is cleared whenever the
 * mode leaves kLookAtPoint.
 */
using UnityEngine;

namespace EyeMovement
{
    /// <summary>
    /// Eye behaviour of a character: blinking within a time range, darting, pupil size and
    /// nervousness, and where the eyes look (straight ahead, at a point, or idly around).
    /// </summary>
    public class EyeAnimator : MonoBehaviour
    {
        public enum eLookMode
        {
            kStraight,
            kLookAtPoint,
            kLookAroundIdly
        }

        /// <summary>
        /// Blink interval bounds, 3 and 15 unless changed; SetBlinkMinTime and SetBlinkMaxTime
        /// replace each end separately.
        /// </summary>
        private float m_blinkMinTime = 3f;
        private float m_blinkMaxTime = 15f;
        private float m_nervousness;
        private float m_pupil;
        private bool m_blinkEnabled = true;
        private bool m_dartEnabled = true;
        private eLookMode m_lookMode = eLookMode.kStraight;
        private Transform m_lookAtTarget;
        /// <summary>
        /// Starts at -1, the same open-ended value StartLookatPoint accepts as a negative duration.
        /// </summary>
        private float m_lookAtDuration = -1f;
        private float m_lookAtSpeed;

        public eLookMode LookMode
        {
            get { return m_lookMode; }
        }

        public Transform LookAtTarget
        {
            get { return m_lookAtTarget; }
        }

        public void SetBlinkMinTime(float time)
        {
            m_blinkMinTime = time;
        }

        public void SetBlinkMaxTime(float time)
        {
            m_blinkMaxTime = time;
        }

        public void SetNervousness(float nervousness)
        {
            m_nervousness = nervousness;
        }

        public void SetPupil(float dilation)
        {
            m_pupil = dilation;
        }

        public void SetBlinkEnabled(bool enable)
        {
            m_blinkEnabled = enable;
        }

        public void SetDartEnabled(bool enable)
        {
            m_dartEnabled = enable;
        }

        /// <summary>
        /// A negative duration keeps looking at the point until told otherwise.
        /// </summary>
        public void StartLookatPoint(Transform target, float duration, float speed)
        {
            m_lookMode = eLookMode.kLookAtPoint;
            m_lookAtTarget = target;
            // Duration and speed are kept after the mode changes; only the next StartLookatPoint
            // call replaces them.
            m_lookAtDuration = duration;
            m_lookAtSpeed = speed;
        }

        public void StartLookAroundIdly()
        {
            m_lookMode = eLookMode.kLookAroundIdly;
            // Dropping the target means LookAtTarget no longer reports the earlier point once the
            // eyes look around idly.
            m_lookAtTarget = null;
        }

        public void ResetStraightTarget()
        {
            m_lookMode = eLookMode.kStraight;
            m_lookAtTarget = null;
        }
    }
}
