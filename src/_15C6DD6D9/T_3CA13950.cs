/*
 * Plays a voice clip as a scene action through the audio manager and tracks it with a play token
 * and a voice id. Trigger may stop a priority ambient owned by another T_311FD922, releases any
 * voice the token still holds, then calls PlayAudio. PlayAudio builds high-priority play
 * parameters from voClip, the cue sheet the subclass returns and OwnerObject for positional sound.
 * IsComplete polls the voice on each call and frees the token once the voice has finished. Pause,
 * Resume and Stop pass through to the token while one is held.
 */
using System;
using UnityEngine;
using _18B699770;
using _169E4A3E;
using _1A25B0A83;

namespace _15C6DD6D9
{
    [Serializable]
    public abstract class T_3CA13950 : Game.SceneAction
    {
        /// <summary>
        /// Null means nothing is playing, so IsComplete reports done at once for an action that
        /// never played.
        /// </summary>
        protected CriAudioManager.PlayToken m_token;
        /// <summary>
        /// Passed back into PlaySound and replaced by its return value, then used to look up the
        /// voice on the token.
        /// </summary>
        protected uint m_voiceId;

        /// <summary>
        /// Chooses the cue sheet that PlayAudio puts into the play parameters.
        /// </summary>
        protected abstract string GetCueSheet();

        [field: NonSerialized]
        [_169E4A3E.T_F7663028]
        public DialogNodes.MediaAssetNode voClip { get; set; }

        [field: NonSerialized]
        [_169E4A3E.T_F7663028]
        public _169E4A3E.T_4B84CB26 OwnerObject { get; set; }


        public override bool IsComplete()
        {
            // While paused the action never completes, even if the token is null or the voice has
            // ended.
            if (paused) return false;

            bool isdone = m_token == null;
            bool needsstop = false;

            if (m_token != null)
            {
                // The token is freed here, on the first poll that sees the voice done, so the
                // completion check itself releases the sound.
                if (CriSoundInstance.isDonePlaying(m_token.GetVoice(m_voiceId)))
                {
                    isdone = true;
                    needsstop = true;
                }
            }

            if (isdone)
            {
                if (needsstop)
                {
                    CriAudioManager.FreeToken(ref m_token, m_voiceId);
                }
            }
            return isdone;
        }

        /// <summary>
        /// Pausing holds the voice where it is, so after Resume the clip continues and IsComplete
        /// reports done only once it has played out.
        /// </summary>
        public override void Pause()
        {
            base.Pause();
            if (m_token != null)
            {
                CriAudioManager.Singleton.PauseSound(ref m_token, m_voiceId);
            }
        }

        public override void Resume()
        {
            base.Resume();
            if (m_token != null)
            {
                CriAudioManager.Singleton.UnpauseSound(ref m_token, m_voiceId);
            }
        }

        public override void Stop()
        {
            // Freeing before base.Stop releases the voice even when the action is stopped partway
            // through the clip.
            if (m_token != null)
            {
                CriAudioManager.FreeToken(ref m_token, m_voiceId);
            }
            base.Stop();
        }

        public override bool Trigger()
        {
            var owner = this.GetAncestorOfType<T_311FD922>() as T_311FD922;

            // A running priority ambient owned by a different T_311FD922 ancestor is stopped so
            // that it does not play over this line. One owned by the same ancestor is left
            // running.
            if (owner != null && T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_ambientManager != null && T_A6E913D1.Instance.m_ambientManager.RunningPriorityAmbient && T_A6E913D1.Instance.m_ambientManager.CurrentPriorityAmbient != owner)
            {
                T_A6E913D1.Instance.m_ambientManager.StopPriorityAmbient();
            }

            // A token that still holds a voice means an earlier play was not freed, so it is
            // released with a warning before playing again.
            if (m_token != null && m_token.GetVoice(m_voiceId) != null)
            {
                T_EF48DC26.WarningMsg("Error in AudioObject.Trigger - audio object is already playing.");
                CriAudioManager.FreeToken(ref m_token, m_voiceId);
            }

            return PlayAudio();
        }

        protected bool PlayAudio()
        {
            if (voClip != null)
            {
                CriAudioManager.CriPlayParams pars = CriAudioManager.CriPlayParams.DefaultPerams();
                pars.Priority = CriAudioManager.ePriorityLevel.High;
                pars.ClipName = voClip.nodeName;
                pars.cueSheet = GetCueSheet();
                // The cue sheet has already been fetched by this point. An empty node name aborts
                // with an error and plays no sound.
                if (String.IsNullOrEmpty(pars.ClipName))
                {
                    T_EF48DC26.ErrorMsg("Error in AudioObject.PlayAudio - Audio clip was null.");
                    return false;
                }

                // With an owner the sound follows its instance and is spatialised; without one it
                // plays with no follow object and no spatial blend.
                if (OwnerObject != null)
                {
                    pars.FollowObject = OwnerObject.Instance;
                    pars.SpatialBlend = true;
                }
                else
                {
                    pars.FollowObject = null;
                    pars.SpatialBlend = false;
                }

                // The as cast leaves AudioClip null when voClip is not a DialogLineNode.
                var asclip = voClip as DialogNodes.DialogLineNode;

                pars.AudioClip = asclip;

                // The returned id replaces m_voiceId, and IsComplete, Pause and Resume later look
                // up that id on the token.
                m_voiceId = CriAudioManager.Singleton.PlaySound(
                  pars,
                  ref m_token,
                  m_voiceId,
                  0,
                  -1f,
                  false
                );

                return true;
            }

            // No voClip means nothing plays and Trigger returns false.
            return false;
        }
    }
}
