/*
 * Fires a sound cue once when the timeline event starts, optionally following an actor, and stops
 * it when playback halts. Started builds or refreshes the play parameters, works out how far into
 * the cue to begin, and starts a voice only when no live one is held. The constructor registers
 * for play-mode changes and the finalizer removes that registration. PlayModeChanged sends a stop
 * that is not a pause to Ended, which stops the live voice but keeps the token.
 */
using UnityEngine;

namespace _15C6DD6D9
{
    public class SoundCueEvent : _169E4A3E.T_5CE5BCCD
    {
        public SoundCueEvent()
        {
            T_14474339.GetTimeline(base.mode).RegisterForPlayModeChange(new T_156BDACC.PlayModeChangedFunc(this.PlayModeChanged));
        }

        public float volume { get; set; }

        public float pitch { get; set; }

        public bool loop { get; set; }

        public string Cue_Name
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

        public bool is3D
        {
            get
            {
                return this.m_is3D;
            }
            set
            {
                this.m_is3D = value;
            }
        }

        public string Sheet_Name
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

        public string Selector
        {
            get
            {
                return this.m_selector;
            }
            set
            {
                this.m_selector = value;
            }
        }

        public string Label
        {
            get
            {
                return this.m_label;
            }
            set
            {
                this.m_label = value;
            }
        }

        public bool exemption
        {
            get
            {
                return this.m_exemption;
            }
            set
            {
                this.m_exemption = value;
            }
        }

        ~SoundCueEvent()
        {
            T_14474339.GetTimeline(base.mode).UnregisterForPlayModeChange(new T_156BDACC.PlayModeChangedFunc(this.PlayModeChanged));
        }

        public override void Started()
        {
            base.Started();
            // Nothing happens without an audio manager or a cue name.
            if (CriAudioManager.Singleton == null || string.IsNullOrEmpty(this.Cue_Name))
            {
                return;
            }
            GameObject gameObject = _18F920CC7.Instance;
            if (_18F920CC7 is Actors.ActorInstance)
            {
                Transform transform = _18F920CC7.Instance.transform.Find("Reference/Hips");
                if (transform != null)
                {
                    gameObject = transform.gameObject;
                }
            }
            T_156BDACC timeline = T_14474339.GetTimeline(base.mode);
            // While the timeline is not playing, only cues that CriAudioManager.IsExemptCue
            // accepts may start.
            if (timeline.Playing || CriAudioManager.IsExemptCue(this.Cue_Name))
            {
                string sheetName = this.Sheet_Name;
                if (string.IsNullOrEmpty(sheetName))
                {
                    sheetName = "SFX";
                }
                if (!this.m_playParamsCreated)
                {
                    // The defaulted sheetName is checked, so an empty sheet still builds params.
                    // The log texts don't match the conditions they report.
                    if (string.IsNullOrEmpty(sheetName))
                    {
                        Debug.Log("wav is null");
                    }
                    else if (string.IsNullOrEmpty(this.Cue_Name))
                    {
                        Debug.Log("wav.waveFile is null");
                    }
                    else
                    {
                        this.m_playParams = new CriAudioManager.CriPlayParams(this.Cue_Name, sheetName, gameObject, CriAudioManager.ePriorityLevel.High, this.volume, 0, this.pitch, this.is3D, null, 0f, this.m_selector, this.m_label, null);
                        this.m_playParamsCreated = true;
                    }
                }
                else
                {
                    // Later starts reuse the same params object and overwrite its target and
                    // tuning values; Selector and Label are read only when the object is first
                    // created.
                    this.m_playParams.ClipName = this.Cue_Name;
                    this.m_playParams.cueSheet = sheetName;
                    this.m_playParams.FollowObject = gameObject;
                    this.m_playParams.VolumeModifier = this.volume;
                    this.m_playParams.LoopCount = 0;
                    this.m_playParams.Pitch = this.pitch;
                    this.m_playParams.SpatialBlend = this.is3D;
                }
                float currentTime = timeline.CurrentTime;
                long startOffset = 0L;
                // The offset is measured from activeStartTime, not startTime. A start 1.5 s after
                // activeStartTime begins the cue 1500 ms in, while anything within 80 ms begins at
                // zero.
                if ((double)((currentTime - this.activeStartTime) * 1000f) > 80.0)
                {
                    startOffset = (long)((currentTime - this.activeStartTime) * 1000f);
                }
                if (currentTime >= this.activeStartTime && CriAudioManager.Singleton)
                {
                    long length = CriAudioManager.Singleton.getLength(this.m_cueName, this.m_sheetName);
                    // A negative length lets the cue play whatever the offset; otherwise the cue
                    // is skipped once the offset reaches the length.
                    if (length < 0L || startOffset < length)
                    {
                        // An existing live voice is left alone, so a repeated Started does not
                        // layer a second copy.
                        if (this.m_token == null || this.m_token.GetVoice(this.m_tokenID) == null)
                        {
                            // Cues accepted by IsExemptCue also play during traversal skipping.
                            if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_graphManager != null && (!T_A6E913D1.Instance.m_graphManager.TraversalSkipping || CriAudioManager.IsExemptCue(this.m_cueName)))
                            {
                                this.m_tokenID = CriAudioManager.Singleton.PlaySound(this.m_playParams, ref this.m_token, this.m_tokenID, startOffset, 0.1f, this.m_exemption);
                            }
                        }
                    }
                }
            }
        }

        public override void PlayModeChanged(T_156BDACC.TimelineInfo timelineInfo)
        {
            if (!timelineInfo.IsPlaying() && T_A6E913D1.Instance != null && !T_A6E913D1.Instance.Paused)
            {
                this.Ended();
            }
        }

        /// <summary>
        /// Stops the voice only if GetVoice still returns it, passing 0.3f, and leaves m_token and
        /// m_tokenID set.
        /// </summary>
        public void Ended()
        {
            if (this.m_token != null && this.m_token.GetVoice(this.m_tokenID) != null)
            {
                this.m_token.GetVoice(this.m_tokenID).Stop(this.m_tokenID, 0.3f);
            }
        }

        private bool m_is3D;

        private CriAudioManager.CriPlayParams m_playParams;

        private CriAudioManager.PlayToken m_token;

        private uint m_tokenID;

        private bool m_playParamsCreated;

        /// <summary>
        /// Passed to PlaySound as its last argument; it is separate from the IsExemptCue checks on
        /// the cue name.
        /// </summary>
        private bool m_exemption;

        private string m_cueName = string.Empty;

        private string m_sheetName = string.Empty;

        private string m_selector = string.Empty;

        private string m_label = string.Empty;
    }
}
