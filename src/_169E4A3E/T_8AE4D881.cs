using UnityEngine;

namespace _169E4A3E
{
    /// <summary>
    /// Put on a scene object's GameObject so the GameObject can be traced back to its scene object.
    /// </summary>
    public class T_8AE4D881 : MonoBehaviour
    {
        public T_4B84CB26 SceneObject { get; set; }
    }
}
