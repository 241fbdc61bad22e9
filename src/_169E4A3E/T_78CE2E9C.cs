using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using _169E4A3E._157877B0D;
using _1A25B0A83._163338D28;

namespace _169E4A3E
{
    /// <summary>
    /// Root of every serialized data object. An object is known by its uniqueId, under which the
    /// readers register it, so that pointer properties naming that id can be fixed up.
    /// </summary>
    public class T_78CE2E9C
    {
        /// <summary>
        /// The project the object was loaded from; not serialized.
        /// </summary>
        public T_C03E2C0 m_owningProject;

        public string nodeName { get; set; }

        /// <summary>
        /// Null until GenerateUniqueId or a reader sets it.
        /// </summary>
        public string uniqueId { get; set; }

        /// <summary>
        /// Gives the object a new id every time it is called.
        /// </summary>
        public void GenerateUniqueId()
        {
            uniqueId = Guid.NewGuid().ToString();
        }

        public virtual void PostCreate()
        {
        }

        public virtual void PostLoad(Transform parent)
        {
        }

        /// <summary>
        /// Runs once pointers are fixed up, so behaviour components that refer to other objects
        /// are set up here.
        /// </summary>
        public virtual void PostLoadLate()
        {
            SetupBehaviorComponents();
        }

        public virtual void UnloadEarly()
        {
        }

        public virtual void Unload()
        {
            T_FC8F80C9.UnregisterObject(this);
        }

        public virtual void PropertyChanged(string propertyName)
        {
        }

        public virtual void ClientSetAttribute(string propertyName)
        {
        }

        public virtual void SetAttribute(string propertyName, object value, int index)
        {
            PropertyInfo propertyInfo = _13CE0A9D8(GetType(), propertyName);
            if (propertyInfo == null)
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("SetAttribute: {0} has no property {1}", GetType().Name, propertyName));
                return;
            }
            SetSimpleAttribute(propertyName, propertyInfo, value, index);
        }

        /// <summary>
        /// An index of 0 or more sets that element of a list or array property; a negative index
        /// sets the property itself. The value is converted to the property's type first.
        /// </summary>
        public virtual void SetSimpleAttribute(string propertyName, PropertyInfo propertyInfo, object value, int index)
        {
            if (index >= 0)
            {
                IList list = propertyInfo.GetValue(this, null) as IList;
                if (list == null)
                {
                    return;
                }
                Type elementType = list.GetType().IsArray ? list.GetType().GetElementType() : list.GetType().GetGenericArguments()[0];
                list[index] = _ConvertValue(value, elementType);
            }
            else
            {
                propertyInfo.SetValue(this, _ConvertValue(value, propertyInfo.PropertyType), null);
            }
            PropertyChanged(propertyName);
        }

        public virtual void SetAttributeKeyed(string propertyName, object value)
        {
            SetAttribute(propertyName, value, -1);
        }

        /// <summary>
        /// Returns true when the object took the keyed value itself; the base takes none.
        /// </summary>
        public virtual bool SetAttributeKeyed(string propertyName, T_9A08F5D2.T_F0F4282F keyValue, T_9A08F5D2 keyedProperty)
        {
            return false;
        }

        protected virtual void SetupBehaviorComponents()
        {
        }

        /// <summary>
        /// Finds a property by its plain name, or failing that by its scrambled name.
        /// </summary>
        public static PropertyInfo _13CE0A9D8(Type type, string propertyName)
        {
            PropertyInfo propertyInfo = type.GetProperty(propertyName);
            if (propertyInfo == null)
            {
                propertyInfo = type.GetProperty(T_EEDA808A.ScrambleGenericName(propertyName));
            }
            return propertyInfo;
        }

        private static object _ConvertValue(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            return Convert.ChangeType(value, type);
        }
    }
}
