using System;
using System.Collections.Generic;
using UnityEngine;

namespace _169E4A3E
{
    /// <summary>
    /// Node of the data tree (projects, graphs, graph nodes, story objects). Load and unload calls
    /// made on a node are passed on to its children, which are given this node as their parent.
    /// </summary>
    public class T_C03E2C0 : T_78CE2E9C
    {
        [NonSerialized]
        public T_C03E2C0 parent;

        /// <summary>
        /// Read with the data, unlike the parent, which the load calls set.
        /// </summary>
        public List<T_C03E2C0> m_children { get; set; } = new List<T_C03E2C0>();

        public override void PostCreate()
        {
            base.PostCreate();
            if (m_children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] != null)
                    {
                        m_children[i].parent = this;
                        m_children[i].PostCreate();
                    }
                }
            }
        }

        public override void PostLoad(Transform parentTransform)
        {
            base.PostLoad(parentTransform);
            if (m_children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] != null)
                    {
                        m_children[i].parent = this;
                        m_children[i].m_owningProject = (this is T_1C4E8E29) ? this : m_owningProject;
                        m_children[i].PostLoad(parentTransform);
                    }
                }
            }
        }

        public override void PostLoadLate()
        {
            base.PostLoadLate();
            if (m_children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] != null)
                    {
                        m_children[i].PostLoadLate();
                    }
                }
            }
        }

        public override void UnloadEarly()
        {
            base.UnloadEarly();
            if (m_children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] != null)
                    {
                        m_children[i].UnloadEarly();
                    }
                }
            }
        }

        public override void Unload()
        {
            base.Unload();
            if (m_children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] != null)
                    {
                        m_children[i].Unload();
                    }
                }
            }
        }

        /// <summary>
        /// Called by the tag manager once the tag an object waited for is registered; the base
        /// links nothing.
        /// </summary>
        public virtual bool LinkUpTaggedObject(T_78CE2E9C taggedObject, GameObject taggedGameObject)
        {
            return false;
        }

        /// <summary>
        /// Whether bundles named by this object are looked up on disk before the DLC registry.
        /// </summary>
        public bool OverrideDLC()
        {
            return false;
        }

        /// <summary>
        /// First direct child of the given type (or a subclass of it), or null.
        /// </summary>
        public T_C03E2C0 GetChild(Type type)
        {
            if (m_children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (type.IsInstanceOfType(m_children[i]))
                    {
                        return m_children[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// First descendant of the given type, depth first in child order, or null.
        /// </summary>
        public T_C03E2C0 GetChildRecursive(Type type)
        {
            if (m_children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] == null)
                    {
                        continue;
                    }
                    if (type.IsInstanceOfType(m_children[i]))
                    {
                        return m_children[i];
                    }
                    T_C03E2C0 found = m_children[i].GetChildRecursive(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Nearest ancestor of type T, starting at the parent; this node itself is not checked.
        /// </summary>
        public T GetAncestorOfType<T>() where T : T_C03E2C0
        {
            for (T_C03E2C0 node = parent; node != null; node = node.parent)
            {
                T found = node as T;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T_C03E2C0 GetAncestorOfBaseType(Type type)
        {
            for (T_C03E2C0 node = parent; node != null; node = node.parent)
            {
                if (type.IsInstanceOfType(node))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the direct children of type T to list, in child order.
        /// </summary>
        public void GetChildrenOfType<T>(List<T> list) where T : class
        {
            if (m_children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    T child = m_children[i] as T;
                    if (child != null)
                    {
                        list.Add(child);
                    }
                }
            }
        }

        /// <summary>
        /// Adds every descendant of type T to list, depth first in child order.
        /// </summary>
        public void GetChildrenOfTypeRecursively<T>(List<T> list) where T : class
        {
            if (m_children != null)
            {
                for (int i = 0; i < m_children.Count; i++)
                {
                    if (m_children[i] == null)
                    {
                        continue;
                    }
                    T child = m_children[i] as T;
                    if (child != null)
                    {
                        list.Add(child);
                    }
                    m_children[i].GetChildrenOfTypeRecursively(list);
                }
            }
        }
    }
}
