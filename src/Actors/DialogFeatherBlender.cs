using UnityEngine;

namespace Actors
{
    /// <summary>
    /// After a line of dialogue, blends the bones of the feather set from the sampled pose back
    /// to the actor's base pose, by the feather weight the actor gives each frame. The bones are
    /// those under the Animation's object, in the order the frames were captured in.
    /// </summary>
    public class DialogFeatherBlender : MonoBehaviour
    {
        private Animation m_animation;

        private DialogNodes.VisemeBoneWeights m_featherSet;

        private _15C6DD6D9.T_9DCAD687[] m_baseFrame;

        private _15C6DD6D9.T_9DCAD687[] m_currentFrame;

        private _15C6DD6D9.T_9DCAD687[] m_speechFrame;

        private float m_featherWeight;

        private float m_speechWeight = 1f;

        private bool m_feathering;

        public void SetAnimation(Animation animation)
        {
            m_animation = animation;
        }

        public void SetFeatherSet(DialogNodes.VisemeBoneWeights featherSet)
        {
            m_featherSet = featherSet;
        }

        public void SetBaseFrame(_15C6DD6D9.T_9DCAD687[] frame)
        {
            m_baseFrame = frame;
        }

        public void SetCurrentFrame(_15C6DD6D9.T_9DCAD687[] frame)
        {
            m_currentFrame = frame;
        }

        /// <summary>
        /// A null frame ends the feathering.
        /// </summary>
        public void SetSpeechFrame(_15C6DD6D9.T_9DCAD687[] frame)
        {
            m_speechFrame = frame;
            if (frame == null)
            {
                m_feathering = false;
            }
        }

        public void SetSpeechFrameWeight(float featherWeight, float speechWeight)
        {
            m_featherWeight = featherWeight;
            m_speechWeight = speechWeight;
            m_feathering = true;
        }

        private void LateUpdate()
        {
            _15C6DD6D9.T_9DCAD687[] speechFrame = (m_speechFrame != null) ? m_speechFrame : m_currentFrame;
            if (!m_feathering || m_animation == null || m_baseFrame == null || speechFrame == null || m_featherSet == null)
            {
                return;
            }
            Transform[] transforms = m_animation.gameObject.GetComponentsInChildren<Transform>();
            _15C6DD6D9.T_9DCAD687[] blended = _15C6DD6D9.T_9DCAD687.BlendArray(m_baseFrame, speechFrame, m_featherSet, m_featherWeight * m_speechWeight);
            if (blended != null && blended.Length == transforms.Length)
            {
                _15C6DD6D9.T_9DCAD687.ApplyToTransformArray(blended, transforms);
            }
        }
    }
}
