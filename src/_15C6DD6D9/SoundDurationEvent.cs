/*
 * Plays a media asset as a sound for the span of a timeline event, looping it to fill that span
 * when looping is set. UpdateTime starts a voice when the timeline is playing inside the active
 * span, keeps pushing tuning values to it afterward, and frees it when the span is left or
 * playback stops without a pause. PostCreate and PostLoadLate register for play-mode changes, and
 * UnloadEarly removes the registration. Play parameters are built once and refreshed after that; a
 * wav change forces a rebuild and frees the current voice.
 */
using UnityEngine;

namespace _15C6DD6D9
{
    public class SoundDurationEvent : SoundEventBase
    {
        public SoundDurationEvent()
        {
        }

        public bool looping { get; set; }

        [_169E4A3E.T_F7663028]
        public DialogNodes.MediaAssetNode wav { get; set; }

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

        public override void PostCreate()
        {
            base.PostCreate();
            T_14474339.GetTimeline(base.mode).RegisterForPlayModeChange(new T_156BDACC.PlayModeChangedFunc(this.PlayModeChanged));
        }

        public override void PostLoadLate()
        {
            base.PostLoadLate();
            T_14474339.GetTimeline(base.mode).RegisterForPlayModeChange(new T_156BDACC.PlayModeChangedFunc(this.PlayModeChanged));
        }

        public override void UnloadEarly()
        {
            base.UnloadEarly();
            T_14474339.GetTimeline(base.mode).UnregisterForPlayModeChange(new T_156BDACC.PlayModeChangedFunc(this.PlayModeChanged));
        }

        protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.UpdateTime(timelineInfo);
            if (CriAudioManager.Singleton == null)
            {
                return;
            }
            if (timelineInfo.IsPlaying())
            {
                if (this.wav == null)
                {
                    return;
                }
                if (this.IsActiveAt(timelineInfo.CurrentTime))
                {
                    if (this.m_token == null)
                    {
                        // The loop count is the number of passes needed to cover the event: a 10 s
                        // event over a 3 s asset gives Ceil(3.33) = 4. Without looping the count
                        // is forced to 0.
                        int loopCount = (int)Mathf.Ceil(this.duration / this.wav.duration);
                        if (!this.looping)
                        {
                            loopCount = 0;
                        }
                        // The asset's nodeName is the cue unless Cue_Name overrides it, and an
                        // empty Sheet_Name becomes "SFX".
                        string cueName = this.wav.nodeName;
                        if (!string.IsNullOrEmpty(this.Cue_Name))
                        {
                            cueName = this.Cue_Name;
                        }
                        string sheetName = this.Sheet_Name;
                        if (string.IsNullOrEmpty(sheetName))
                        {
                            sheetName = "SFX";
                        }
                        if (!this.m_playParamsCreated)
                        {
                            // Only spatial3DBlend values above 0.5 select 3D.
                            bool spatialBlend = (this.spatial3DBlend > 0.5f) ? true : false;
                            if (this.wav != null && this.wav.waveFile != null && this.wav.parent.nodeName != null)
                            {
                                // The voice follows the Instance of _18F920CC7 directly, without
                                // the hips lookup MonologueDurationEvent uses.
                                this.m_playParams = new CriAudioManager.CriPlayParams(cueName, sheetName, _18F920CC7.Instance, CriAudioManager.ePriorityLevel.High, this.volume, loopCount, this.pitch, spatialBlend, this.aisacName, this.aisacValue, string.Empty, string.Empty, null);
                            }
                            this.m_playParamsCreated = true;
                        }
                        else
                        {
                            this.m_playParams.ClipName = cueName;
                            this.m_playParams.cueSheet = sheetName;
                            this.m_playParams.FollowObject = _18F920CC7.Instance;
                            this.m_playParams.VolumeModifier = this.volume;
                            this.m_playParams.LoopCount = loopCount;
                            this.m_playParams.Pitch = this.pitch;
                            this.m_playParams.SpatialBlend = ((this.spatial3DBlend > 0.5f) ? true : false);
                            this.m_playParams.AisacName = this.aisacName;
                            this.m_playParams.AisacValue = this.aisacValue;
                        }
                        // The offset is in milliseconds from startTime and is kept only past 80
                        // ms: 2.3 s in gives 2300, and 0.04 s in gives 0.
                        long startOffset = 0L;
                        if ((double)((timelineInfo.CurrentTime - this.startTime) * 1000f) > 80.0)
                        {
                            startOffset = (long)((timelineInfo.CurrentTime - this.startTime) * 1000f);
                        }
                        // An offset past the asset's length starts nothing; the token stays null,
                        // so this check runs again on each update.
                        if (startOffset > CriAudioManager.Singleton.getLength(this.m_playParams.ClipName, this.m_playParams.cueSheet))
                        {
                            return;
                        }
                        // Nothing is played during traversal skipping.
                        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_graphManager != null && !T_A6E913D1.Instance.m_graphManager.TraversalSkipping)
                        {
                            this.m_tokenID = CriAudioManager.Singleton.PlaySound(this.m_playParams, ref this.m_token, this.m_tokenID, startOffset, 0.1f, false);
                            return;
                        }
                    }
                    else
                    {
                        // With a voice held, only the tuning values are updated, and they are
                        // pushed to the voice if it is still live; loop count and cue stay as
                        // first set.
                        this.m_playParams.Pitch = this.pitch;
                        this.m_playParams.VolumeModifier = this.volume;
                        this.m_playParams.SpatialBlend = ((this.spatial3DBlend > 0.5f) ? true : false);
                        this.m_playParams.AisacName = this.aisacName;
                        this.m_playParams.AisacValue = this.aisacValue;
                        if (this.m_token.GetVoice(this.m_tokenID) != null)
                        {
                            this.m_token.GetVoice(this.m_tokenID).setNewValues(this.m_tokenID, this.m_playParams);
                            return;
                        }
                    }
                }
                else if (this.m_token != null)
                {
                    // Leaving the span while the timeline is playing releases the token at once,
                    // without calling Ended.
                    CriAudioManager.FreeToken(ref this.m_token, this.m_tokenID);
                    this.m_token = null;
                    return;
                }
            }
            else if (T_A6E913D1.Instance != null && !T_A6E913D1.Instance.Paused)
            {
                // When playback has stopped and the game is not paused, Ended frees the token; a
                // pause keeps it.
                this.Ended();
            }
        }

        public override void PlayModeChanged(T_156BDACC.TimelineInfo timelineInfo)
        {
            if (!timelineInfo.IsPlaying() && T_A6E913D1.Instance != null && !T_A6E913D1.Instance.Paused)
            {
                this.Ended();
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
                // A new asset invalidates the cached params and drops the current voice, so the
                // next active update starts the new one.
                this.m_playParamsCreated = false;
                if (this.m_token != null)
                {
                    CriAudioManager.FreeToken(ref this.m_token, this.m_tokenID);
                    this.m_token = null;
                }
            }
            base.PropertyChanged(propertyName);
        }

        public override void Started()
        {
            base.Started();
            // This only warns; UpdateTime already returns early while wav is null.
            if (this.wav == null)
            {
                _1A25B0A83.T_EF48DC26.WarningMsg("No Wav File set on this SoundDurationEvent: " + this.nodeName);
            }
        }

        /// <summary>
        /// Releases the token after base.Ended. It is called from play-mode changes, from inactive
        /// time changes and from the stopped branch of UpdateTime.
        /// </summary>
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
