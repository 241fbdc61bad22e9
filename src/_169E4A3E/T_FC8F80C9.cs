using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace _169E4A3E
{
    /// <summary>
    /// Registry of loaded data objects by uniqueId. Readers that meet a pointer to an id that is
    /// not registered yet queue a fixup, and FixupPointers sets those once the objects are loaded.
    /// </summary>
    public static class T_FC8F80C9
    {
        /// <summary>
        /// One pending pointer: either the property m_pi of m_objTofixup (or its element at
        /// m_rank1Index, then m_rank2Index), or, when m_objTofixup is a dictionary, the key of the
        /// entry whose value is m_linkedObject.
        /// </summary>
        public class T_475238DB
        {
            public string m_objectId;
            public object m_objTofixup;
            public object m_linkedObject;
            public PropertyInfo m_pi;
            public int m_rank1Index = -1;
            public int m_rank2Index = -1;
        }

        private static Dictionary<string, T_78CE2E9C> s_registeredObjects = new Dictionary<string, T_78CE2E9C>();

        private static List<T_475238DB> s_pendingFixups = new List<T_475238DB>();

        /// <summary>
        /// Returns null for an unknown, null or empty id.
        /// </summary>
        public static T_78CE2E9C GetRegisteredObject(string id)
        {
            T_78CE2E9C obj = null;
            if (!string.IsNullOrEmpty(id))
            {
                s_registeredObjects.TryGetValue(id, out obj);
            }
            return obj;
        }

        /// <summary>
        /// An object registered under an id already in use replaces the earlier one. Objects without
        /// an id are not registered.
        /// </summary>
        public static void RegisterObject(T_78CE2E9C obj)
        {
            if (obj == null || string.IsNullOrEmpty(obj.uniqueId))
            {
                return;
            }
            s_registeredObjects[obj.uniqueId] = obj;
        }

        /// <summary>
        /// An unloaded object gives up its id, unless another object was registered under it since.
        /// </summary>
        public static void UnregisterObject(T_78CE2E9C obj)
        {
            T_78CE2E9C registered;
            if (obj != null && !string.IsNullOrEmpty(obj.uniqueId) && s_registeredObjects.TryGetValue(obj.uniqueId, out registered) && registered == obj)
            {
                s_registeredObjects.Remove(obj.uniqueId);
            }
        }

        public static void AddPendingFixup(T_475238DB fixup)
        {
            s_pendingFixups.Add(fixup);
        }

        /// <summary>
        /// Sets every pending pointer whose object is now registered. Pointers to ids that are still
        /// unknown are logged and dropped.
        /// </summary>
        public static void FixupPointers()
        {
            List<T_475238DB> fixups = s_pendingFixups;
            s_pendingFixups = new List<T_475238DB>();
            for (int i = 0; i < fixups.Count; i++)
            {
                T_475238DB fixup = fixups[i];
                T_78CE2E9C target = GetRegisteredObject(fixup.m_objectId);
                if (target == null)
                {
                    _1A25B0A83.T_EF48DC26.WarningMsg(string.Format("T_FC8F80C9.FixupPointers: no object registered for id {0}", fixup.m_objectId));
                    continue;
                }
                try
                {
                    IDictionary dictionary = fixup.m_objTofixup as IDictionary;
                    if (dictionary != null)
                    {
                        dictionary[target] = fixup.m_linkedObject;
                    }
                    else if (fixup.m_pi != null && fixup.m_rank1Index >= 0)
                    {
                        IList list = fixup.m_pi.GetValue(fixup.m_objTofixup, null) as IList;
                        if (fixup.m_rank2Index >= 0)
                        {
                            list = list[fixup.m_rank1Index] as IList;
                            list[fixup.m_rank2Index] = target;
                        }
                        else
                        {
                            list[fixup.m_rank1Index] = target;
                        }
                    }
                    else if (fixup.m_pi != null)
                    {
                        fixup.m_pi.SetValue(fixup.m_objTofixup, target, null);
                    }
                }
                catch (Exception ex)
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("T_FC8F80C9.FixupPointers: could not set the pointer to {0}: {1}", fixup.m_objectId, ex.Message));
                }
            }
        }
    }
}
