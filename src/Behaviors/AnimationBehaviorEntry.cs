using System;
using System.Collections.Generic;
using UnityEngine;

namespace Behaviors
{
    /// <summary>
    /// Behaviour entry that plays one clip of the actor's Animation. Its instance can blend the
    /// recorded starting pose of chosen bones into the clip over a manual blend-in time.
    /// </summary>
    [Serializable]
    public class AnimationBehaviorEntry : BehaviorEntry
    {
        public string m_clipName;

        private Animation m_animation;

        public class BlendingInstance : ActiveInstance
        {
            public Dictionary<string, Vector3> m_boneNameToLocalPositions = new Dictionary<string, Vector3>();

            public Dictionary<string, Quaternion> m_boneNameToLocalRotations = new Dictionary<string, Quaternion>();

            public Dictionary<string, Transform> m_transformsToBlend = new Dictionary<string, Transform>();

            public float m_manualBlendInTime;

            private AnimationState m_state;

            public BlendingInstance(AnimationBehaviorEntry entry, AnimationState state) : base(entry)
            {
                m_state = state;
            }

            public override void Activate()
            {
                base.Activate();
                if (m_state != null)
                {
                    m_state.enabled = true;
                    m_state.weight = 1f;
                }
            }

            public override void Deactivate()
            {
                base.Deactivate();
                if (m_state != null)
                {
                    m_state.enabled = false;
                    m_state.weight = 0f;
                }
            }

            /// <summary>
            /// The clip advances with the time; while within the blend-in time each recorded bone
            /// is moved from its starting pose toward the clip's pose.
            /// </summary>
            public override void UpdateTime(float deltaTime)
            {
                base.UpdateTime(deltaTime);
                // Checked after the base update. An inactive instance neither advances the clip
                // nor blends.
                if (!m_active)
                {
                    return;
                }
                if (m_state != null)
                {
                    m_state.time += deltaTime;
                }
                // A blend-in of zero or less skips blending. Once m_time reaches the blend-in
                // time, the bones are left at the clip's pose.
                if (m_manualBlendInTime > 0f && m_time < m_manualBlendInTime)
                {
                    float t = m_time / m_manualBlendInTime;
                    foreach (KeyValuePair<string, Transform> bone in m_transformsToBlend)
                    {
                        // t runs from 0 to 1 over the blend-in, so each bone starts at its
                        // recorded pose and reaches its current pose at the end. For example, a
                        // blend-in of 0.5 s at m_time 0.25 gives t 0.5, halfway. Every key of
                        // m_transformsToBlend must also be in both pose dictionaries, or the
                        // lookup throws.
                        bone.Value.localPosition = Vector3.Lerp(m_boneNameToLocalPositions[bone.Key], bone.Value.localPosition, t);
                        bone.Value.localRotation = Quaternion.Slerp(m_boneNameToLocalRotations[bone.Key], bone.Value.localRotation, t);
                    }
                }
            }
        }

        public AnimationState GetActiveAnimState()
        {
            // With no Animation or no clip name the state is null. The instance then only tracks
            // time and never touches a clip.
            if (m_animation == null || string.IsNullOrEmpty(m_clipName))
            {
                return null;
            }
            return m_animation[m_clipName];
        }

        public override ActiveInstance CreateInstance(T_C96F59DF behavior)
        {
            // The Animation is looked up again for every instance, so the entry keeps the one from
            // the last behaviour it was instanced for.
            m_animation = behavior.GetComponentInParent<Animation>();
            return new BlendingInstance(this, GetActiveAnimState());
        }
    }
}
