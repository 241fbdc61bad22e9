/*
 * Drives an actor's additive facial emotion poses. The constructor finds the face root, takes the
 * actor's single emotion set, and registers each pose clip as a looping additive state on layer
 * 61. A pose named like the neutral face instead goes on layer 1 in Blend mode. It records where
 * each pose sits in the shared animations list and limits every pose to the face hierarchy. Each
 * pass, ResetSortedWeightObjects clears the per-pose entries, then HandleEmotionEvent adds each
 * event's share. ProcessWeights then writes the strongest entries back into the animations within
 * a budget.
 */
using System;
using System.Collections.Generic;
using _1A25B0A83;
using _169E4A3E;
using UnityEngine;

namespace _15C6DD6D9
{
    public class T_F181330C
    {
        /// <summary>
        /// Index into the animations list of the neutral pose, or -1 when no pose name contains the
        /// neutral name.
        /// </summary>
        public int m_neutralFaceIndex = -1;

        /// <summary>
        /// Filled by each event's GetEmotionWeights, one slot per pose in emotion-set order.
        /// </summary>
        private float[] m_emotionWeights;
        /// <summary>
        /// One entry per pose. ProcessWeights sorts them by weight, so they only line up with pose
        /// slots again after ResetSortedWeightObjects sets every entry back to (-1, 0).
        /// </summary>
        private List<T_F181330C.WeightEntry> m_sortedWeights;
        /// <summary>
        /// Maps a registered pose to its index in the animations list. Unused slots stay -1.
        /// </summary>
        private int[] m_poseAnimIndices;
        private bool m_canAnimateFace = true;
        private const int c_emotionLayer = 61;
        /// <summary>
        /// Counts registered poses. Skipped poses leave no gap, so registered indices are packed at
        /// the front of m_poseAnimIndices.
        /// </summary>
        private int m_poseCount;
        public const string c_faceRootPath = "Joint_GRP/Bind_Joint_GRP/Bind_Root/Bind_Spine/Bind_Spine1/Bind_Spine2/Bind_Neck/Bind_Head/HeadJointFix/Face_Root";
        public static int c_neutralFaceLayer = 1;
        public static float c_neutralFaceLayerWeight = 0.04f;
        public static string c_neutralFacePoseName = "E_Face_Neutral";
        private UnityEngine.GameObject m_gameObject;
        private UnityEngine.Animation m_animation;
        /// <summary>
        /// Cap on animations that may carry weight at once; ProcessWeights fills what remains of it
        /// with poses.
        /// </summary>
        public static int MAX_NUM_ANIMS_ALLOWED = 32;
        /// <summary>
        /// Scratch list reused by GetEmotionSet and emptied after each use.
        /// </summary>
        private List<DialogNodes.EmotionPoseAnimationSet> m_emotionSets = new List<DialogNodes.EmotionPoseAnimationSet>();
        private Actor m_actorModel;

        public T_F181330C(ref List<AnimInfo> animations, UnityEngine.GameObject gameObject, UnityEngine.Animation animation, Actor actorModel)
        {
            m_gameObject = gameObject;
            m_animation = animation;
            m_actorModel = actorModel;

            var faceRootPath = c_faceRootPath;
            UnityEngine.Transform transform = null;
            // A face-rig component with a face root overrides the fixed default path.
            var faceRig = m_gameObject.GetComponent<T_FBE2EFC2>();
            if (faceRig == null || faceRig.m_faceRoot == null)
            {
                transform = m_gameObject.transform.Find(c_faceRootPath);
            }
            else
            {
                faceRootPath = T_FBE2EFC2.GetFullTransformPath(faceRig.m_faceRoot);
                transform = faceRig.m_faceRoot;
            }
            if (transform == null)
            {
                // With no face root the arrays are never allocated. HandleEmotionEvent then
                // returns early, and ProcessWeights and ResetSortedWeightObjects skip work on the
                // null list.
                m_canAnimateFace = false;
                T_EF48DC26.WarningMsg(@"Cannot animate this character's face since it can't find the corresponding face root: " + faceRootPath);
                return;
            }
            // Throws unless the actor has exactly one emotion set.
            var emotionSet = GetEmotionSet();
            m_poseAnimIndices = new int[emotionSet.poseAnimations.Length];
            m_emotionWeights = new float[emotionSet.poseAnimations.Length];
            m_sortedWeights = new List<WeightEntry>(emotionSet.poseAnimations.Length);
            for (var i = 0; i < m_poseAnimIndices.Length; i++)
            {
                m_poseAnimIndices[i] = -1;
                m_emotionWeights[i] = 0;
                m_sortedWeights.Add(new WeightEntry());
                m_sortedWeights[i].SetValues(-1, 0);
            }

            foreach (var pose in emotionSet.poseAnimations)
            {
                // A bad pose disables face animation, but the loop still registers the remaining
                // poses.
                if (pose.poseAnim == null)
                {
                    T_EF48DC26.WarningMsg(@"An emotion pose has a null poseAnim; AnimationWeightPointer.nodeName: " + pose.nodeName);
                    m_canAnimateFace = false;
                }
                else if (pose.poseAnim.clip == null)
                {
                    T_EF48DC26.WarningMsg("A Face Pose doesn't have a clip, do you need to redo the Meta file?  Animation name: " + pose.nodeName);
                    m_canAnimateFace = false;
                }
                else
                {
                    // Reuses an existing state for this clip name, and adds the clip only when
                    // none exists.
                    var state = m_animation[pose.poseAnim.clipName];
                    if (state == null)
                    {
                        m_animation.AddClip(pose.poseAnim.clip, pose.poseAnim.clipName);
                    }
                    state = m_animation[pose.poseAnim.clipName];
                    state.layer = c_emotionLayer;
                    state.blendMode = UnityEngine.AnimationBlendMode.Additive;
                    state.wrapMode = UnityEngine.WrapMode.Loop;
                    // Defaults to the slot the new entry will take when appended.
                    var animIndex = animations.Count;
                    var newAnim = new AnimInfo(pose.poseAnim.clipName, state)
                    {
                        m_stAnim = pose.poseAnim,
                        m_animType = AnimationType.kEmotion
                    };
                    var found = false;
                    // An existing entry with the same name is converted in place into an emotion
                    // pose and reused, so a clip is never listed twice.
                    for (var j = 0; j < animations.Count; j++)
                    {
                        if (animations[j].m_name.Equals(pose.poseAnim.clipName))
                        {
                            animations[j].m_state.layer = c_emotionLayer;
                            animations[j].m_state.blendMode = UnityEngine.AnimationBlendMode.Additive;
                            animations[j].m_state.wrapMode = UnityEngine.WrapMode.Loop;
                            animations[j].m_stAnim = pose.poseAnim;
                            animations[j].m_animType = AnimationType.kEmotion;
                            found = true;
                            animIndex = j;
                            break;
                        }
                    }
                    if (!found)
                    {
                        animations.Add(newAnim);
                    }
                    m_poseAnimIndices[m_poseCount] = animIndex;
                    m_poseCount++;
                    // A substring match, so any clip name containing the neutral name counts, and
                    // the last such pose wins. Its state is moved to layer 1 with ordinary
                    // blending.
                    if (pose.poseAnim.clipName.Contains(c_neutralFacePoseName))
                    {
                        m_neutralFaceIndex = animIndex;
                        state.layer = c_neutralFaceLayer;
                        state.blendMode = UnityEngine.AnimationBlendMode.Blend;
                    }
                }
            }
            for (var i = 0; i < m_poseAnimIndices.Length; i++)
            {
                if (m_poseAnimIndices[i] >= 0)
                {
                    var index = m_poseAnimIndices[i];
                    var anim = animations[index];
                    // Restricts each registered pose to the face root and the transforms beneath
                    // it, so body animation is left alone.
                    anim.m_state.AddMixingTransform(transform);
                }
            }
        }

        public void SetNeutralAnimationEnabled(bool enabled, ref List<AnimInfo> animations)
        {
            // Forces the neutral pose to full weight and enables it. An index of -1 or one past
            // the list end logs an error instead.
            if (m_neutralFaceIndex >= 0 && m_neutralFaceIndex < animations.Count && animations[m_neutralFaceIndex].m_state != null)
            {
                animations[m_neutralFaceIndex].m_weight = 1f;
                animations[m_neutralFaceIndex].m_state.weight = 1f;
                animations[m_neutralFaceIndex].m_state.enabled = true;
            }
            else
            {
                T_EF48DC26.ErrorMsg(string.Format("Actor \"{0}\" attempted to enable its neutral face emotion at index {1} and was unable to find its animation state",
                    m_actorModel.nodeName, m_neutralFaceIndex));
            }
        }

        public void ResetSortedWeightObjects()
        {
            // Must run before a pass of HandleEmotionEvent calls, because those calls add to any
            // weight already held.
            if (m_sortedWeights != null)
            {
                for (var i = 0; i < m_sortedWeights.Count; i++)
                {
                    m_sortedWeights[i].SetValues(-1, 0);
                }
            }
        }

        public float HandleEmotionEvent(ref List<AnimInfo> animations, ActorEmotionEvent emotionEvent, float time, float remainingWeight)
        {
            if (!m_canAnimateFace)
            {
                return remainingWeight;
            }
            emotionEvent.GetEmotionWeights(time, m_emotionWeights);
            // The event's share is crossFade × blend × remainingWeight. For example, 1 × 0.5 × 0.8
            // = 0.4, and 0.4 is left for later events.
            var eventWeight = (emotionEvent.crossFade * emotionEvent.blend);
            eventWeight *= remainingWeight;
            // Events with no positive share change nothing and leave the remaining weight as it
            // was.
            if (eventWeight <= 0f)
            {
                return remainingWeight;
            }
            for (var i = 0; i < m_poseAnimIndices.Length; i++)
            {
                if (m_poseAnimIndices[i] >= 0)
                {
                    var index = m_poseAnimIndices[i];
                    // Skips poses whose recorded index no longer fits the animations list.
                    if (index < animations.Count && i < m_sortedWeights.Count)
                    {
                        // A pose weight of 0.6 with a share of 0.4 adds 0.24 to whatever earlier
                        // events gave this pose.
                        var weight = m_emotionWeights[i] * eventWeight;
                        if (m_sortedWeights[i].m_animIndex >= 0)
                        {
                            weight += m_sortedWeights[i].m_weight;
                        }
                        // Only this event's weight is scaled by its share; each pose's sum is
                        // capped at 1, and the neutral face is always 1.
                        weight = Mathf.Min(weight, 1f);
                        if (index == m_neutralFaceIndex)
                        {
                            weight = 1.0f;
                        }
                        m_sortedWeights[i].SetValues(index, weight);
                    }
                }
            }
            // Can reach zero or below, after which later events return early.
            return remainingWeight - eventWeight;
        }

        public void ProcessWeights(ref List<AnimInfo> animations, int usedAnimCount)
        {
            if (m_sortedWeights == null)
            {
                return;
            }
            // With 30 animations already used, only the two heaviest entries are written. At 32 or
            // more, none are.
            var available = (MAX_NUM_ANIMS_ALLOWED - usedAnimCount);
            // Sorts heaviest first. Empty entries still use up budget slots if they sort inside
            // them.
            m_sortedWeights.Sort((first, second) => second.m_weight.CompareTo(first.m_weight));
            for (var i = 0; i < available && i < m_sortedWeights.Count; i++)
            {
                if (m_sortedWeights[i].m_animIndex >= 0)
                {
                    // Entries beyond the budget are not written, so those animations keep whatever
                    // weight they already had.
                    animations[m_sortedWeights[i].m_animIndex].m_weight = m_sortedWeights[i].m_weight;
                }
            }
        }

        private DialogNodes.EmotionPoseAnimationSet GetEmotionSet()
        {
            if (m_actorModel == null)
            {
                throw new InvalidOperationException("null actor model");
            }
            m_emotionSets.Clear();
            m_actorModel.GetChildrenOfType(m_emotionSets);
            // Zero sets and more than one set both throw.
            if (m_emotionSets.Count != 1)
            {
                throw new InvalidOperationException("actor model should have either 1 or 0 child EmotionSet");
            }
            var emotionSet = m_emotionSets[0];
            if (emotionSet == null)
            {
                throw new InvalidOperationException("unable to cast to EmotionSet");
            }
            // Emptied again so the scratch list does not keep holding the set.
            m_emotionSets.Clear();
            return emotionSet;
        }

        /// <summary>
        /// One pose's accumulated weight for a pass. An animation index of -1 marks an empty entry.
        /// </summary>
        private class WeightEntry
        {
            public int m_animIndex;
            public float m_weight;

            public WeightEntry()
            {
                m_animIndex = -1;
                m_weight = 0;
            }

            public void SetValues(int animIndex, float weight)
            {
                m_animIndex = animIndex;
                m_weight = weight;
            }
        }
    }
}
