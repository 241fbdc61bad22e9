/*
 * Timeline event whose keyable properties are looked up on its owner when the owner is a
 * T_4B84CB26, rather than on the event. crossFade and blend always stay on the event. After late
 * loading it records whether any keyed property animates localPosition or localRotation.
 */
using System;
using System.Reflection;
using _1A25B0A83._163338D28;

namespace _169E4A3E
{
    using _19480244B;

    public class OwnerKeyedTimelineEvent : T_152E9445
    {
        private Boolean m_keysMotionData;
        public Boolean keysMotionData {
            get { return m_keysMotionData; }
            set { m_keysMotionData = value; }
        }

        public override void PostLoadLate()
        {
            base.PostLoadLate();

            if(keyedProperties != null && keyedProperties.Count > 0)
            {
                // One match is enough, and this code only ever sets the flag to true.
                for(int i = 0; i < keyedProperties.Count; i++)
                {
                    if(keyedProperties[i].property == "localPosition" || keyedProperties[i].property == "localRotation")
                    {
                        m_keysMotionData = true;
                        break;
                    }
                }
            }
        }

        public override PropertyInfo GetKeyablePropertyInfo(String propertyName)
        {
            // An owner that is not a T_4B84CB26 falls back to the event's own type. On the owner,
            // a missing name is retried through T_EEDA808A.ScrambleGenericName, and the result can
            // still be null.
            if(propertyName != c_crossfadePropertyName && propertyName != c_blendPropertyName)
            {
                T_4B84CB26 keyOwner = owner as T_4B84CB26;
                if(keyOwner != null)
                {
                    PropertyInfo prop = keyOwner.GetType().GetProperty(propertyName);

                    if(prop == null)
                    {
                        prop = keyOwner.GetType().GetProperty(T_EEDA808A.ScrambleGenericName(propertyName));
                    }

                    return prop;
                }
            }

            return base.GetKeyablePropertyInfo(propertyName);
        }

        public override Type GetTypeToKey(String propertyName)
        {
            // Uses the same routing as GetKeyablePropertyInfo, so the type reported matches where
            // the property was looked up.
            if(propertyName != c_crossfadePropertyName && propertyName != c_blendPropertyName)
            {
                T_4B84CB26 keyOwner = owner as T_4B84CB26;

                if(keyOwner != null)
                {
                    return keyOwner.GetType();
                }
            }

            return base.GetTypeToKey(propertyName);
        }
    }
}
