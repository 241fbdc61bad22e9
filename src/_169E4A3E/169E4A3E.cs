/*
 * Base timeline event that adds timing, keyed properties and blending to T_198FE454. The window
 * runs from startTime for duration. startOffset and endOffset narrow it into the active window,
 * which IsActiveAt, ActiveWithin and the Ended hook use. PostCreate, PostLoad, PostLoadLate and
 * Unload run the base step first and then pass on to each keyed property. Keyed values are written
 * back through attribute setters and resolved through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using _169E4A3E._157877B0D;
using _1A25B0A83;
using _1A25B0A83._163338D28;

namespace _169E4A3E
{
    public class TimelineEvent : T_198FE454
    {
        /// <summary>
        /// These are properties of the event itself; OwnerKeyedTimelineEvent keeps these two names
        /// on the event rather than on its owner.
        /// </summary>
        public const String c_crossfadePropertyName = "crossFade";
        public const String c_blendPropertyName = "blend";


        private bool m_activeOnly;
        public bool m_blendOverride;
        float m_blend = 1.0f;
        float m_crossFade = 1.0f;
        public Single duration {get; set; }
        public Single minVal {get; set;}
        public Single maxVal {get; set;}
        public Single startOffset {get; set;}
        public Single endOffset {get; set;}
        public List<T_9A08F5D2> keyedProperties {get; set;}
        /// <summary>
        /// For example, startTime 2, duration 5, a base active start of 2, startOffset 0.5 and
        /// endOffset 1 give endTime 7 and an active window of 2.5 to 6.
        /// </summary>
        public Single endTime {get {return startTime + duration; } }
        public override Single activeStartTime {get {return base.activeStartTime + startOffset; } }
        public Single activeEndTime {get {return endTime - endOffset; } }
        public Boolean activeOnly {
            get { return m_activeOnly; }
            set { m_activeOnly = value; }
        }
        public float blend {
            // m_blendOverride forces reads to 0 without changing the stored value, which the
            // setter clamps to 0..1, so 1.5 is kept as 1.
            get { 
                return(m_blendOverride) ? 0f : m_blend;
            }
            set { m_blend = Mathf.Clamp01(value);}
        }
        public float crossFade {
            get {
                return m_crossFade; 
            }
            set { m_crossFade = value;}
        }


        /// <summary>
        /// Hook called when time crosses activeEndTime and when the event is disabled.
        /// </summary>
        public virtual void Ended()
        {}
        public override void PostCreate()
        {
            base.PostCreate();

            if(keyedProperties != null)
            {
                foreach(T_9A08F5D2 keyedProperty in keyedProperties)
                {
                    keyedProperty.PostCreate();
                }
            }
        }

        public override void PostLoad(Transform parent)
        {
            base.PostLoad(parent);

            if(keyedProperties != null)
            {
                foreach(T_9A08F5D2 keyedProperty in keyedProperties)
                {
                    keyedProperty.PostLoad(parent);
                }
            }
        }

        public override void PostLoadLate()
        {
            base.PostLoadLate();

            if(keyedProperties != null)
            {
                foreach(T_9A08F5D2 keyedProperty in keyedProperties)
                {
                    keyedProperty.PostLoadLate();
                }
            }
        }

        public override void Unload()
        {
            base.Unload();

            if(keyedProperties != null)
            {
                for(int i = 0; i < keyedProperties.Count; i++)
                {
                    keyedProperties[i].Unload();
                }

                // The list is emptied but kept, so later AddKeyedProperty calls reuse it.
                keyedProperties.Clear();
            }
        }

        public override void TimeChanged(T_156BDACC.TimelineInfo info)
        {
            if(m_isExiting)
            {
                return;
            }
            base.TimeChanged(info);

            // Fires only on a forward step across the end. With activeEndTime 6, a step from 5.9
            // to 6.05 calls Ended. Landing exactly on 6 waits for the next step, and moving
            // backward never fires it.
            if(info.PreviousTime <= activeEndTime && info.CurrentTime > activeEndTime)
            {
                Ended();
            }
        }


        public virtual void TimeChangedNotActive(T_156BDACC.TimelineInfo info)
        {}

        /// <summary>
        /// Fraction of the window elapsed: with startTime 2 and duration 5, time 4.5 gives 0.5. A
        /// zero duration yields 0/0, which is NaN.
        /// </summary>
        public float CalculateNormalizedTime(Single time)
        {
            float relativeTime = CalculateRelativeTime(time);
            
            relativeTime /= duration;
            return relativeTime;
        }

        public float CalculateRelativeTime(Single time)
        {
            // Clamps into startTime..endTime before subtracting, so with a window of 2..7, time 1
            // gives 0 and time 9 gives 5.
            Single relativeTime = Mathf.Max(startTime, time);

            relativeTime = Mathf.Min(relativeTime, endTime);
            relativeTime -= startTime;

            return relativeTime;
        }

        public Boolean IsActiveAt(Single time)
        {
            // Inside the strict window, or at either boundary as matched by T_EBF8CB7E.FloatEqual
            // with .0001.
            return (activeStartTime < time || T_EBF8CB7E.FloatEqual(activeStartTime, time, .0001f)) 
                && (time < activeEndTime || T_EBF8CB7E.FloatEqual(time, activeEndTime, .0001f));
        }

        public bool ActiveWithin(float rangeStart, float rangeEnd)
        {
            // Overlap test: the range may end exactly at the active start, but the active end must
            // lie past the range start. With a window of 2.5..6, range 0..2.5 overlaps and range
            // 6..8 does not.
            return activeStartTime <= rangeEnd && activeEndTime > rangeStart;
        }

        public void AddKeyedProperty(T_9A08F5D2 keyedProperty)
        {
            // The list is created on first use, and a property already in it (per List.Contains)
            // is rejected with an error.
            if(keyedProperties == null)
            {
                keyedProperties = new List<T_9A08F5D2>();
            }

            if(keyedProperties.Contains(keyedProperty))
            {
                T_EF48DC26.ErrorMsg("This KeyedProperty is already part of the keyedProperties list for this TimelineEvent");
                return;
            }

            keyedProperties.Add(keyedProperty);
        }

        public void RemoveKeyedProperty(T_9A08F5D2 keyedProperty)
        {
            if(keyedProperties != null && keyedProperties.Contains(keyedProperty))
            {
                keyedProperties.Remove(keyedProperty);
                return;
            }

            // Reached when the list is null or the property is absent; it only logs.
            T_EF48DC26.ErrorMsg("Specified object not in keyedProperty List");
        }

        public virtual void UpdateKeyedProperty(String attributeName, object value, Int32 index)
        {
            SetAttribute(attributeName, value, index);
        }

        public virtual void UpdateKeyedProperty(String propertyName, PropertyInfo propertyInfo, object value, Int32 index)
        {
            SetSimpleAttribute(propertyName, propertyInfo, value, index);
        }

        public virtual PropertyInfo GetKeyablePropertyInfo(String propertyName)
        {
            // Finds a public property on the runtime type, then retries with the name from
            // T_EEDA808A.ScrambleGenericName, and returns null if neither exists.
            PropertyInfo prop = GetType().GetProperty(propertyName);

            if(prop == null)
            {
                prop = GetType().GetProperty(T_EEDA808A.ScrambleGenericName(propertyName));
            }

            return prop;
        }

        public virtual Type GetTypeToKey(String propertyName)
        {
            return GetType();
        }

        protected override void UpdateTime(T_156BDACC.TimelineInfo info)
        {
            // Exiting or disabled events do not advance.
            if(m_isExiting)
            {
                return;
            }

            if(!enabled)
            {
                return;
            }

            base.UpdateTime(info);
        }

        public override void Enable(Boolean enable)
        {
            base.Enable(enable);
            if(!enable)
            {
                // Disabling finishes the event as if its end had passed.
                Ended();
            }
        }

        public T_9A08F5D2 FindKeyedProperty(String propertyName)
        {
            if(keyedProperties != null)
            {
                for(int i = 0; i < keyedProperties.Count; i++)
                {
                    // Returns the first property whose name matches by ordinal string equality, or
                    // null if there is none.
                    if(keyedProperties[i].property == propertyName)
                    {
                        return keyedProperties[i];
                    }
                }
            }

            return null;
        }

        public override void ClientSetAttribute(String propertyName)
        {
            base.ClientSetAttribute(propertyName);
            
            // The same two-name lookup must find the property. Its current value is then stored as
            // m_tempOverrideValue on the first keyed property with that name.
            Type type = GetType();
            PropertyInfo extrapolationProp = type.GetProperty(propertyName);
            if(extrapolationProp == null)
            {
                extrapolationProp = type.GetProperty(T_EEDA808A.ScrambleGenericName(propertyName));
            }
            object currentAttributeValue = extrapolationProp.GetValue(this, null);

            if(keyedProperties != null && keyedProperties.Count > 0)
            {
                for(int i = 0; i < keyedProperties.Count; i++)
                {
                    if(keyedProperties[i].property == propertyName)
                    {
                        keyedProperties[i].m_tempOverrideValue = currentAttributeValue;
                        break;
                    }
                }
            }
        }
    }

    public class DefaultTimelineEvent : TimelineEvent
    {
        
    }
}
