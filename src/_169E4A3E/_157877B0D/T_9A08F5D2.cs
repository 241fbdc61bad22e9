using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace _169E4A3E._157877B0D
{
    /// <summary>
    /// A keyed (animated) property of a timeline event: the name of the property it drives and the
    /// frame value it gives at a time local to its event. Each subclass keys one value type and
    /// says so through its Implements*Frame method.
    /// </summary>
    public class T_9A08F5D2
    {
        /// <summary>
        /// One sampled value of a keyed property. Only the member of the property's value type is
        /// meaningful; the holder is reused from key to key.
        /// </summary>
        public class T_F0F4282F
        {
            public List<float> m_listFloat = new List<float>();
            public Vector3 m_vector;
            public float m_float;
            public bool m_bool;
            public Quaternion m_quat = Quaternion.identity;
            public int m_int;
            public uint m_uint;
            public Color32 m_color;

            /// <summary>
            /// Writes the value to the property of the same name on the target object.
            /// </summary>
            public void Set(T_9A08F5D2 keyedProperty, T_78CE2E9C target)
            {
                PropertyInfo propertyInfo = T_78CE2E9C._13CE0A9D8(target.GetType(), keyedProperty.property);
                if (propertyInfo == null)
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("KeyedProperty: {0} has no property {1}", target.GetType().Name, keyedProperty.property));
                    return;
                }
                propertyInfo.SetValue(target, Convert(GetValue(keyedProperty), propertyInfo.PropertyType), null);
            }

            /// <summary>
            /// Writes the value to the property of the same name on a component of the instance.
            /// </summary>
            public void SetExtraKeyable(T_9A08F5D2 keyedProperty, T_8EA9939C keyableProperty, Component component)
            {
                PropertyInfo propertyInfo = T_78CE2E9C._13CE0A9D8(component.GetType(), keyableProperty.propertyName);
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(component, Convert(GetValue(keyedProperty), propertyInfo.PropertyType), null);
                }
            }

            public object GetValue(T_9A08F5D2 keyedProperty)
            {
                if (keyedProperty.ImplementsFloatListFrame())
                {
                    return m_listFloat;
                }
                if (keyedProperty.ImplementsVector3Frame())
                {
                    return m_vector;
                }
                if (keyedProperty.ImplementsFloatFrame())
                {
                    return m_float;
                }
                if (keyedProperty.ImplementsBoolFrame())
                {
                    return m_bool;
                }
                if (keyedProperty.ImplementsQuatFrame())
                {
                    return m_quat;
                }
                if (keyedProperty.ImplementsIntFrame())
                {
                    return m_int;
                }
                if (keyedProperty.ImplementsUIntFrame())
                {
                    return m_uint;
                }
                return m_color;
            }

            /// <summary>
            /// Copies every value but the list, which callers may have handed on.
            /// </summary>
            public void CopyFrom(T_F0F4282F other)
            {
                m_vector = other.m_vector;
                m_float = other.m_float;
                m_bool = other.m_bool;
                m_quat = other.m_quat;
                m_int = other.m_int;
                m_uint = other.m_uint;
                m_color = other.m_color;
            }

            private static object Convert(object value, Type type)
            {
                if (type.IsInstanceOfType(value))
                {
                    return value;
                }
                if (value is Color32 && type == typeof(Color))
                {
                    return (Color)(Color32)value;
                }
                if (type.IsEnum)
                {
                    return Enum.ToObject(type, value);
                }
                return System.Convert.ChangeType(value, type);
            }
        }

        private static T_F37E1BA3 s_builder = new T_F37E1BA3(true);

        private static T_F37E1BA3 s_listBuilder = new T_F37E1BA3(false);

        public string property { get; set; }

        /// <summary>
        /// A value set from outside (an edit while the timeline holds), used instead of the keys
        /// by an overriding pass.
        /// </summary>
        public object m_tempOverrideValue;

        /// <summary>
        /// List values are not carried by a builder; every other value type is.
        /// </summary>
        public static T_F37E1BA3 GetBuilder(Type propertyType)
        {
            if (typeof(T_A9D5F2ED).IsAssignableFrom(propertyType))
            {
                return s_listBuilder;
            }
            return s_builder;
        }

        public virtual void PostCreate()
        {
        }

        public virtual void PostLoad(Transform parent)
        {
        }

        public virtual void PostLoadLate()
        {
        }

        public virtual void Unload()
        {
            m_tempOverrideValue = null;
        }

        public object GetFrame(float localTime, float fadeIn)
        {
            if (ImplementsFloatListFrame())
            {
                return GetFloatListFrame(localTime, fadeIn);
            }
            if (ImplementsVector3Frame())
            {
                return GetVector3Frame(localTime, fadeIn);
            }
            if (ImplementsFloatFrame())
            {
                return GetFloatFrame(localTime, fadeIn);
            }
            if (ImplementsBoolFrame())
            {
                return GetBoolFrame(localTime, fadeIn);
            }
            if (ImplementsQuatFrame())
            {
                return GetQuatFrame(localTime, fadeIn);
            }
            if (ImplementsIntFrame())
            {
                return GetIntFrame(localTime, fadeIn);
            }
            if (ImplementsUIntFrame())
            {
                return GetUIntFrame(localTime, fadeIn);
            }
            return GetColor32Frame(localTime, fadeIn);
        }

        public virtual bool ImplementsBoolFrame()
        {
            return false;
        }

        public virtual bool ImplementsIntFrame()
        {
            return false;
        }

        public virtual bool ImplementsUIntFrame()
        {
            return false;
        }

        public virtual bool ImplementsFloatFrame()
        {
            return false;
        }

        public virtual bool ImplementsFloatListFrame()
        {
            return false;
        }

        public virtual bool ImplementsVector3Frame()
        {
            return false;
        }

        public virtual bool ImplementsQuatFrame()
        {
            return false;
        }

        public virtual bool ImplementsColor32Frame()
        {
            return false;
        }

        public virtual bool GetBoolFrame(float localTime, float fadeIn)
        {
            return false;
        }

        public virtual int GetIntFrame(float localTime, float fadeIn)
        {
            return 0;
        }

        public virtual uint GetUIntFrame(float localTime, float fadeIn)
        {
            return 0;
        }

        public virtual float GetFloatFrame(float localTime, float fadeIn)
        {
            return 0f;
        }

        public virtual List<float> GetFloatListFrame(float localTime, float fadeIn)
        {
            return new List<float>();
        }

        public virtual Vector3 GetVector3Frame(float localTime, float fadeIn)
        {
            return Vector3.zero;
        }

        public virtual Quaternion GetQuatFrame(float localTime, float fadeIn)
        {
            return Quaternion.identity;
        }

        public virtual Color32 GetColor32Frame(float localTime, float fadeIn)
        {
            return new Color32(0, 0, 0, 0);
        }

        protected static float Evaluate(T_AC451CA3 curve, float localTime)
        {
            return (curve != null) ? curve.EvaluateCurve(localTime) : 0f;
        }
    }
}
