using System.Collections.Generic;
using UnityEngine;

namespace Actors
{
    /// <summary>
    /// Lip sync of an actor: one face pose per viseme of the actor's viseme lists, weighted each
    /// frame by the dialogue's viseme weights. Weights are indexed in viseme order.
    /// </summary>
    public class VisemeHandler
    {
        public delegate void VisemeWeightsGetter(float time, float[] weights);

        /// <summary>
        /// Viseme poses play additively above the emotion poses.
        /// </summary>
        private const int c_visemeLayer = 62;

        private List<int> m_visemeAnimIndices = new List<int>();

        private float[] m_weights;

        private List<DialogNodes.VisemeList> m_visemeLists = new List<DialogNodes.VisemeList>();

        /// <summary>
        /// A viseme without a clip keeps its place in the order with no pose.
        /// </summary>
        public VisemeHandler(ref List<AnimInfo> animations, GameObject instance, Animation animation, Actor actorModel)
        {
            m_visemeLists.Clear();
            actorModel.GetChildrenOfType(m_visemeLists);
            for (int i = 0; i < m_visemeLists.Count; i++)
            {
                if (m_visemeLists[i].Visemes == null)
                {
                    continue;
                }
                foreach (DialogNodes.Viseme viseme in m_visemeLists[i].Visemes)
                {
                    m_visemeAnimIndices.Add(AddVisemeClip(animations, animation, viseme));
                }
            }
            m_visemeLists.Clear();
            m_weights = new float[m_visemeAnimIndices.Count];
        }

        private static int AddVisemeClip(List<AnimInfo> animations, Animation animation, DialogNodes.Viseme viseme)
        {
            if (viseme == null || viseme.Animation == null || viseme.Animation.clip == null)
            {
                return -1;
            }
            string clipName = viseme.Animation.clipName;
            for (int j = 0; j < animations.Count; j++)
            {
                if (animations[j].m_name == clipName)
                {
                    return j;
                }
            }
            if (animation[clipName] == null)
            {
                animation.AddClip(viseme.Animation.clip, clipName);
            }
            AnimationState state = animation[clipName];
            state.layer = c_visemeLayer;
            state.blendMode = AnimationBlendMode.Additive;
            AnimInfo animInfo = new AnimInfo(clipName, state);
            animInfo.m_stAnim = viseme.Animation;
            animInfo.m_animType = AnimationType.kEmotion;
            animations.Add(animInfo);
            return animations.Count - 1;
        }

        /// <summary>
        /// Each viseme pose takes the dialogue's weight for it times weight, unless its slot
        /// already has more this frame.
        /// </summary>
        public void HandleDialog(ref List<AnimInfo> animations, ref float weight, VisemeWeightsGetter getVisemeWeights, float time)
        {
            for (int i = 0; i < m_weights.Length; i++)
            {
                m_weights[i] = 0f;
            }
            getVisemeWeights(time, m_weights);
            for (int i = 0; i < m_visemeAnimIndices.Count; i++)
            {
                int index = m_visemeAnimIndices[i];
                if (index >= 0 && index < animations.Count)
                {
                    animations[index].m_weight = Mathf.Max(animations[index].m_weight, m_weights[i] * weight);
                }
            }
        }
    }
}
