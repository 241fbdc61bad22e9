/*
 * Plays a dialog line as a voice while the timeline is playing inside the event's active span, and
 * frees that voice when the span or playback ends. Each UpdateTime does one of two things: it
 * starts a voice when no token is held, or it pushes the current volume, pitch, spatial and aisac
 * values to the live voice. Play parameters are built once and then reused and refreshed, and a
 * change to wav clears that flag so they are rebuilt. The token and its ID are the fields
 * inherited from SoundEventBase.
 */
using UnityEngine;

namespace _15C6DD6D9
{
    public class MonologueDurationEvent : SoundEventBase
    {
        public MonologueDurationEvent()
        {
        }

        [_169E4A3E.T_F7663028]
        public DialogNodes.DialogLineNode wav { get; set; }

        public override string Cue_Name
        {
            get
            {
                return this.m_cueName;
            }
            set
            {
                this.m_cueName = value;
            }
        }

        public override string Sheet_Name
        {
            get
            {
                return this.m_sheetName;
            }
            set
            {
                this.m_sheetName = value;
            }
        }

        protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.UpdateTime(timelineInfo);
            if (CriAudioManager.Singleton == null)
            {
                return;
            }
            // The cue is the line's nodeName unless Cue_Name is non-empty, in which case Cue_Name
            // wins; an empty Sheet_Name becomes "Monologue".
            string cueName = string.Empty;
            if (this.wav != null)
            {
                cueName = this.wav.nodeName;
            }
            if (!string.IsNullOrEmpty(this.Cue_Name))
            {
                cueName = this.Cue_Name;
            }
            string sheetName = this.Sheet_Name;
            if (string.IsNullOrEmpty(sheetName))
            {
                sheetName = "Monologue";
            }
            if (timelineInfo.IsPlaying())
            {
                if (this.wav == null)
                {
                    return;
                }
                if (this.IsActiveAt(timelineInfo.CurrentTime))
                {
                    // For an Actors.ActorInstance the voice follows the "Reference/Hips" child
                    // when it exists, otherwise the whole instance object.
                    GameObject gameObject = _18F920CC7.Instance;
                    if (_18F920CC7 is Actors.ActorInstance)
                    {
                        Transform transform = _18F920CC7.Instance.transform.Find("Reference/Hips");
                        if (transform != null)
                        {
                            gameObject = transform.gameObject;
                        }
                    }
                    if (this.m_token == null)
                    {
                        if (!this.m_playParamsCreated)
                        {
                            // spatial3DBlend is reduced to a bool: only values above 0.5 count as
                            // 3D, so 0.5 itself stays 2D and 0.6 turns 3D.
                            bool spatialBlend = (this.spatial3DBlend > 0.5f) ? true : false;
                            if (this.wav != null && this.wav.waveFile != null && this.wav.parent.nodeName != null)
                            {
                                this.m_playParams = new CriAudioManager.CriPlayParams(cueName, sheetName, gameObject, CriAudioManager.ePriorityLevel.High, this.volume, 0, this.pitch, spatialBlend, this.aisacName, this.aisacValue, string.Empty, string.Empty, null);
                            }
                            this.m_playParamsCreated = true;
                        }
                        else
                        {
                            this.m_playParams.ClipName = cueName;
                            this.m_playParams.cueSheet = sheetName;
                            this.m_playParams.FollowObject = gameObject;
                            this.m_playParams.VolumeModifier = this.volume;
                            this.m_playParams.LoopCount = 0;
                            this.m_playParams.Pitch = this.pitch;
                            this.m_playParams.SpatialBlend = ((this.spatial3DBlend > 0.5f) ? true : false);
                            this.m_playParams.AisacName = this.aisacName;
                            this.m_playParams.AisacValue = this.aisacValue;
                        }
                        // Milliseconds since startTime become the start offset only past 80 ms. A
                        // late start 0.05 s in plays from the top, while one 0.25 s in begins 250
                        // ms into the clip.
                        long startOffset = 0L;
                        if ((double)((timelineInfo.CurrentTime - this.startTime) * 1000f) > 80.0)
                        {
                            startOffset = (long)((timelineInfo.CurrentTime - this.startTime) * 1000f);
                        }
                        // If the offset already runs past the clip's length, there is nothing left
                        // to hear, so no voice is started and the token stays null.
                        if (startOffset > CriAudioManager.Singleton.getLength(this.m_playParams.ClipName, this.m_playParams.cueSheet))
                        {
                            return;
                        }
                        if (timelineInfo.IsMainTimeline())
                        {
                            // On the main timeline the priority ambient is stopped before the line
                            // plays.
                            T_A6E913D1.Instance.m_ambientManager.StopPriorityAmbient();
                        }
                        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_graphManager != null)
                        {
                            // While the graph manager reports TraversalSkipping, no sound is
                            // started and the token stays null, so a later update tries again.
                            this.m_playParams.AudioClip = this.wav;
                            if (!T_A6E913D1.Instance.m_graphManager.TraversalSkipping)
                            {
                                this.m_tokenID = CriAudioManager.Singleton.PlaySound(this.m_playParams, ref this.m_token, this.m_tokenID, startOffset, 0.1f, false);
                                return;
                            }
                        }
                    }
                    else
                    {
                        this.m_playParams.Pitch = this.pitch;
                        this.m_playParams.VolumeModifier = this.volume;
                        this.m_playParams.SpatialBlend = ((this.spatial3DBlend > 0.5f) ? true : false);
                        this.m_playParams.AisacName = this.aisacName;
                        this.m_playParams.AisacValue = this.aisacValue;
                        // Only the tuning values are refreshed here; cue, sheet and follow object
                        // stay as they were when the voice started.
                        if (this.m_token.GetVoice(this.m_tokenID) != null)
                        {
                            this.m_token.GetVoice(this.m_tokenID).setNewValues(this.m_tokenID, this.m_playParams);
                            return;
                        }
                    }
                }
                else
                {
                    // When the timeline is playing but the time is outside the active span, the
                    // voice is released through Ended.
                    this.Ended();
                    return;
                }
            }
            else if (this.m_token != null && T_A6E913D1.Instance != null && !T_A6E913D1.Instance.Paused && this.m_token != null)
            {
                // When playback has stopped, the voice is freed unless T_A6E913D1.Instance reports
                // Paused, so a pause keeps it held.
                CriAudioManager.FreeToken(ref this.m_token, this.m_tokenID);
                this.m_token = null;
            }
        }

        public override void PlayModeChanged(T_156BDACC.TimelineInfo timelineInfo)
        {
            // Follows the same release rule as the stopped branch of UpdateTime: a stop frees the
            // voice, a pause does not.
            if (!timelineInfo.IsPlaying() && T_A6E913D1.Instance != null && !T_A6E913D1.Instance.Paused && this.m_token != null)
            {
                CriAudioManager.FreeToken(ref this.m_token, this.m_tokenID);
                this.m_token = null;
            }
        }

        public override void TimeChangedNotActive(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.TimeChangedNotActive(timelineInfo);
            this.Ended();
        }

        public override void PropertyChanged(string propertyName)
        {
            if (propertyName == "wav")
            {
                // Forces the next start to rebuild the play parameters for the new line.
                this.m_playParamsCreated = false;
                if (this.m_token != null)
                {
                    CriAudioManager.FreeToken(ref this.m_token, this.m_tokenID);
                }
            }
            base.PropertyChanged(propertyName);
        }

        public override void Started()
        {
            base.Started();
            if (this.wav == null)
            {
                // This only warns; UpdateTime returns early while wav is null, so no voice is
                // made.
                _1A25B0A83.T_EF48DC26.WarningMsg("No Wav File set on this SoundDurationEvent: " + this.nodeName);
            }
        }

        public override void Ended()
        {
            base.Ended();
            if (this.m_token != null)
            {
                CriAudioManager.FreeToken(ref this.m_token, this.m_tokenID);
                this.m_token = null;
            }
        }

        private CriAudioManager.CriPlayParams m_playParams;

        private bool m_playParamsCreated;

        private string m_cueName = string.Empty;

        private string m_sheetName = string.Empty;
    }
}
