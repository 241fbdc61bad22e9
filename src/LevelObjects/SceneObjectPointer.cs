/*
 * Component that ties a GameObject to a _169E4A3E.T_4B84CB26 scene object and a sub-object index,
 * plus a lookup from a collider to the nearest such component.
 */
using UnityEngine;

namespace LevelObjects
{
    public class SceneObjectPointer : MonoBehaviour
    {
        /// <summary>
        /// Stays -1 until a caller sets SubObjectIndex.
        /// </summary>
        int m_subObjectIndex = -1;

        public _169E4A3E.T_4B84CB26 SceneObject { get; set; }

        public int SubObjectIndex
        {
            get
            {
                return m_subObjectIndex;
            }
            set
            {
                m_subObjectIndex = value;
            }
        }

        /// <summary>
        /// Returns null for a null collider. Otherwise it checks the collider's own GameObject
        /// first, then its parents, and returns null if none has the component.
        /// </summary>
        public static SceneObjectPointer GetSceneObjectPointerForCollider(Collider collider)
        {
            if (collider == null)
            {
                return null;
            }

            SceneObjectPointer pointer = collider.gameObject.GetComponent<SceneObjectPointer>();
            if (pointer != null)
            {
                return pointer;
            }

            pointer = collider.gameObject.GetComponentInParent<SceneObjectPointer>();
            return pointer;
        }
    }
}
