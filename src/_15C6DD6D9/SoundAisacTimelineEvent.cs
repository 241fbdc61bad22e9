/*
 * Timeline event that drives one AISAC control on a CRI sound cue. Each update inside the active
 * window, while the timeline plays, sends aisacValue to CriAudioManager.Singleton. When the event
 * ends, every curve keyed on aisacValue is sampled at the active end time and sent again, so the
 * control finishes on its end value even if no update fell exactly on the end. Nothing is sent
 * while the singleton is null.
 */
using System;
using _169E4A3E;
using _169E4A3E._157877B0D;

namespace _15C6DD6D9
{
    
    public class SoundAisacTimelineEvent : TimelineEvent
    {
        private String m_soundReference = String.Empty;
        private String m_soundCueSheetReference = String.Empty;
        private String m_aisacName = String.Empty;
        private float m_aisacValue;
        /// <summary>
        /// Last value sent; it starts at 1 and is overwritten by each update and by Ended.
        /// </summary>
        private float m_lastAisacValue = 1f;
        public String soundReference
        {
            get
            {
                return m_soundReference;
            }
            set
            {
                m_soundReference = value;
            }
        }
        public String SoundCueSheetReference
        {
            get
            {
                return m_soundCueSheetReference;
            }
            set
            {
                m_soundCueSheetReference = value;
            }
        }
        public String aisacName
        {
            get
            {
                return m_aisacName;
            }
            set
            {
                m_aisacName = value;
            }
        }


        public float aisacValue
        {
            get
            {
                return m_aisacValue;
            }
            set
            {
                // Assignments are ignored while aisacName is empty, so the name must be set before
                // the value.
                if(!String.IsNullOrEmpty(m_aisacName))
                {
                    // Clamped into 0..1: 1.3 becomes 1 and -0.2 becomes 0.
                    if(value < 0)
                    { 
                        value = 0f;
                    }
                    else if(value > 1)
                    {
                        value = 1f;
                    }
                    m_aisacValue = value;
                }
            }
        }

        protected override void UpdateTime(T_156BDACC.TimelineInfo info)
        {
            base.UpdateTime(info);
            if(CriAudioManager.Singleton == null)
            {
                return;
            }

            if(info.IsPlaying() && IsActiveAt(info.CurrentTime))
            {
                if(CriAudioManager.Singleton != null && m_soundReference != null && m_soundCueSheetReference != null)
                {
                    CriAudioManager.Singleton.setSoundAisac(m_soundReference, m_soundCueSheetReference, m_aisacName, m_aisacValue);
                    m_lastAisacValue = m_aisacValue;
                }
            }
        }

        /// <summary>
        /// Called when the playhead passes activeEndTime or when the event is disabled. The loop
        /// does not stop at the first match, so every T_B624DE1 keyed on "aisacValue" sends its
        /// value.
        /// </summary>
        public override void Ended()
        {
            base.Ended();
            if(CriAudioManager.Singleton != null && keyedProperties != null)
            {
                for(int i = 0; i < keyedProperties.Count; i++)
                {
                    if(keyedProperties[i] is T_B624DE1)
                    {  
                        T_B624DE1 fplay = (T_B624DE1)keyedProperties[i];
                        if(fplay.property.Equals("aisacValue"))
                        {
                            m_lastAisacValue = fplay.fVal.EvaluateCurve(activeEndTime);
                            if(m_soundReference != null && m_soundCueSheetReference != null)
                            {
                                CriAudioManager.Singleton.setSoundAisac(m_soundReference, m_soundCueSheetReference, m_aisacName, m_lastAisacValue);
                            }
                        }
                    }
                }
            }
        }
    }
}
