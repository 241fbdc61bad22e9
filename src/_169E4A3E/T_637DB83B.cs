using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace _169E4A3E
{
    /// <summary>
    /// JSON side of the data serializer. Only public properties with a getter and a setter are
    /// written, so fields stay runtime state. A class other than the declared one is written with
    /// its type name ("$type", the full name of a game class), and the root always is, so data can
    /// be read back without knowing its type.
    /// Properties marked T_F7663028 hold the uniqueId of the object they point at; reading them
    /// resolves the id through T_FC8F80C9 or queues a fixup. Every data object read is registered.
    /// </summary>
    public static class T_637DB83B
    {
        /// <summary>
        /// With Auto, "$type" is written only where the runtime type differs from the declared one.
        /// Ignore leaves nulls out, so on reading those properties keep the value the constructor
        /// gave them. Replace puts read collections in place of the ones the constructor made
        /// instead of adding to them.
        /// </summary>
        private static JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            NullValueHandling = NullValueHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ContractResolver = new DataContractResolver(),
            SerializationBinder = new GameTypeBinder()
        };

        public static string SerializeObject(object obj, T_30B8C6F6.eSerializeFormat format)
        {
            // The declared type is object, so under Auto the root always gets "$type".
            return JsonConvert.SerializeObject(obj, typeof(object), Formatting.None, s_settings);
        }

        public static T DeserializeJsonObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json, s_settings);
        }

        public static object DeserializeJsonObject(string json)
        {
            return JsonConvert.DeserializeObject(json, s_settings);
        }

        /// <summary>
        /// A path relative to the project's Assets folder is made absolute under dataPath; rooted
        /// paths and bare file names, which are looked up elsewhere, come back as they are.
        /// </summary>
        public static string MakeAbsoluteFilename(string filename)
        {
            if (string.IsNullOrEmpty(filename) || Path.IsPathRooted(filename))
            {
                return filename;
            }
            string path = filename.Replace('\\', '/');
            if (path.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase))
            {
                // "Assets/Data/a.json" becomes dataPath + "/Data/a.json"; the slash after Assets
                // is kept. Backslashes are turned into slashes here too.
                return Application.dataPath + path.Substring("Assets".Length);
            }
            return filename;
        }

        /// <summary>
        /// Game classes are named without their assembly.
        /// </summary>
        private class GameTypeBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The type is looked up by full name in this assembly first, whatever assembly the
                // JSON names.
                Type type = typeof(T_637DB83B).Assembly.GetType(typeName);
                return (type != null) ? type : base.BindToType(assemblyName, typeName);
            }

            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                if (serializedType.Assembly == typeof(T_637DB83B).Assembly)
                {
                    // A null assembly name makes Json.NET write the type name alone.
                    assemblyName = null;
                    typeName = serializedType.FullName;
                    return;
                }
                base.BindToName(serializedType, out assemblyName, out typeName);
            }
        }

        private class DataContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                foreach (PropertyInfo property in objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // CanWrite is also true for a private setter, so GetSetMethod() is what keeps
                    // only public setters. Indexers are left out.
                    if (property.CanRead && property.CanWrite && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                    {
                        members.Add(property);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                PropertyInfo propertyInfo = member as PropertyInfo;
                if (propertyInfo == null)
                {
                    return property;
                }
                Type type = propertyInfo.PropertyType;
                if (propertyInfo.IsDefined(typeof(T_F7663028Attribute), true))
                {
                    // A single pointer is written as its id string, and a list of pointers as a
                    // list of ids. Marked properties of other types get the default handling.
                    if (typeof(T_78CE2E9C).IsAssignableFrom(type))
                    {
                        property.PropertyType = typeof(string);
                        property.ValueProvider = new PointerValueProvider(propertyInfo);
                    }
                    else if (_IsPointerList(type))
                    {
                        property.PropertyType = typeof(List<string>);
                        property.ValueProvider = new PointerListValueProvider(propertyInfo);
                    }
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>) &&
                         typeof(T_78CE2E9C).IsAssignableFrom(type.GetGenericArguments()[0]))
                {
                    // Keys that are data objects are written as their ids.
                    property.PropertyType = typeof(Dictionary<,>).MakeGenericType(typeof(string), type.GetGenericArguments()[1]);
                    property.ValueProvider = new PointerKeyedValueProvider(propertyInfo);
                }
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (typeof(T_78CE2E9C).IsAssignableFrom(objectType))
                {
                    // The callback runs after the object's own properties are read, so nested
                    // objects are registered before the object that holds them. A pointer to an
                    // object further on in the JSON queues a fixup.
                    contract.OnDeserializedCallbacks.Add(delegate (object obj, System.Runtime.Serialization.StreamingContext context)
                    {
                        T_FC8F80C9.RegisterObject(obj as T_78CE2E9C);
                    });
                }
                return contract;
            }

            private static bool _IsPointerList(Type type)
            {
                return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) &&
                       typeof(T_78CE2E9C).IsAssignableFrom(type.GetGenericArguments()[0]);
            }
        }

        private static T_78CE2E9C _ResolvePointer(string id, T_FC8F80C9.T_475238DB fixup)
        {
            T_78CE2E9C obj = T_FC8F80C9.GetRegisteredObject(id);
            // An id that is null or empty queues no fixup and gives null. An unknown id gives null
            // now and is queued.
            if (obj == null && !string.IsNullOrEmpty(id))
            {
                fixup.m_objectId = id;
                T_FC8F80C9.AddPendingFixup(fixup);
            }
            return obj;
        }

        private class PointerValueProvider : IValueProvider
        {
            private PropertyInfo m_pi;

            public PointerValueProvider(PropertyInfo pi)
            {
                m_pi = pi;
            }

            public object GetValue(object target)
            {
                T_78CE2E9C obj = m_pi.GetValue(target, null) as T_78CE2E9C;
                // A null pointer gives null, which the settings leave out of the JSON.
                return obj != null ? obj.uniqueId : null;
            }

            public void SetValue(object target, object value)
            {
                T_78CE2E9C obj = _ResolvePointer(value as string, new T_FC8F80C9.T_475238DB { m_objTofixup = target, m_pi = m_pi });
                // A resolved object that is not of the property's type is not assigned, and the
                // property keeps what it had.
                if (obj == null || m_pi.PropertyType.IsInstanceOfType(obj))
                {
                    m_pi.SetValue(target, obj, null);
                }
            }
        }

        private class PointerListValueProvider : IValueProvider
        {
            private PropertyInfo m_pi;

            public PointerListValueProvider(PropertyInfo pi)
            {
                m_pi = pi;
            }

            public object GetValue(object target)
            {
                IList list = m_pi.GetValue(target, null) as IList;
                if (list == null)
                {
                    return null;
                }
                List<string> ids = new List<string>(list.Count);
                foreach (object item in list)
                {
                    T_78CE2E9C obj = item as T_78CE2E9C;
                    // Null items are written as null ids so that the positions stay the same.
                    ids.Add(obj != null ? obj.uniqueId : null);
                }
                return ids;
            }

            public void SetValue(object target, object value)
            {
                List<string> ids = value as List<string>;
                if (ids == null)
                {
                    m_pi.SetValue(target, null, null);
                    return;
                }
                // The list is assigned before it is filled. Each unresolved id adds a null at
                // index i, which the fixup's m_rank1Index points to.
                IList list = (IList)Activator.CreateInstance(m_pi.PropertyType);
                m_pi.SetValue(target, list, null);
                for (int i = 0; i < ids.Count; i++)
                {
                    list.Add(_ResolvePointer(ids[i], new T_FC8F80C9.T_475238DB { m_objTofixup = target, m_pi = m_pi, m_rank1Index = i }));
                }
            }
        }

        private class PointerKeyedValueProvider : IValueProvider
        {
            private PropertyInfo m_pi;

            public PointerKeyedValueProvider(PropertyInfo pi)
            {
                m_pi = pi;
            }

            public object GetValue(object target)
            {
                IDictionary dictionary = m_pi.GetValue(target, null) as IDictionary;
                if (dictionary == null)
                {
                    return null;
                }
                IDictionary byId = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(string), m_pi.PropertyType.GetGenericArguments()[1]));
                foreach (DictionaryEntry entry in dictionary)
                {
                    // Two keys with the same uniqueId collapse into one entry; the later one wins.
                    byId[((T_78CE2E9C)entry.Key).uniqueId] = entry.Value;
                }
                return byId;
            }

            /// <summary>
            /// An entry whose key is not loaded yet is added by FixupPointers.
            /// </summary>
            public void SetValue(object target, object value)
            {
                IDictionary byId = value as IDictionary;
                if (byId == null)
                {
                    m_pi.SetValue(target, null, null);
                    return;
                }
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(m_pi.PropertyType);
                foreach (DictionaryEntry entry in byId)
                {
                    // The fixup holds the new dictionary and the entry's value, so the entry can
                    // be added once its key is registered.
                    T_78CE2E9C key = _ResolvePointer((string)entry.Key, new T_FC8F80C9.T_475238DB { m_objTofixup = dictionary, m_linkedObject = entry.Value });
                    if (key != null)
                    {
                        dictionary[key] = entry.Value;
                    }
                }
                m_pi.SetValue(target, dictionary, null);
            }
        }
    }
}
