/*
 * Holds the sound settings and voice token shared by the duration-based sound events, and frees
 * any held token when the event unloads early. Here Cue_Name and Sheet_Name read as empty and
 * ignore writes, so a subclass needs its own overrides to store them. evaluateDuringSkip is false
 * for all of these events.
 */
using UnityEngine;

namespace _15C6DD6D9
{
    public abstract class SoundEventBase : _169E4A3E.TimelineEvent
    {
        protected SoundEventBase()
        {
        }

        public float volume { get; set; }

        public float pitch { get; set; }

        public float pan { get; set; }

        public float spatial3DBlend { get; set; }

        public override bool evaluateDuringSkip
        {
            get
            {
                return false;
            }
        }

        public virtual string Cue_Name
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public virtual string Sheet_Name
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public string aisacName
        {
            get
            {
                return this.m_aisacName;
            }
            set
            {
                this.m_aisacName = value;
            }
        }

        public float aisacValue
        {
            get
            {
                return this.m_aisacValue;
            }
            set
            {
                // aisacValue is stored only while an aisac name is set, and it is clamped to 0..1:
                // 1.7 becomes 1 and -0.2 becomes 0.
                if (!string.IsNullOrEmpty(this.m_aisacName))
                {
                    if (value < 0f)
                    {
                        value = 0f;
                    }
                    else if (value > 1f)
                    {
                        value = 1f;
                    }
                    this.m_aisacValue = value;
                }
            }
        }

        public override void UnloadEarly()
        {
            // The token is freed before base.UnloadEarly runs.
            if (this.m_token != null)
            {
                CriAudioManager.FreeToken(ref this.m_token, this.m_tokenID);
            }
            base.UnloadEarly();
        }

        /// <summary>
        /// Has the same value as the 80 ms start-offset threshold the subclasses compare against.
        /// </summary>
        public const long c_TIME_OFFSET_MAX = 80L;

        public const float c_FADE_OFFSET_FAILURE = 0.1f;

        /// <summary>
        /// Public, so each subclass reads and writes this one token and its ID;
        /// CriAudioManager.FreeToken and PlaySound take the token by ref.
        /// </summary>
        public CriAudioManager.PlayToken m_token;

        public uint m_tokenID;

        private float m_aisacValue;

        private string m_aisacName = string.Empty;
    }
}
