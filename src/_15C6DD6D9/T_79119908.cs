/*
 * Holds settings as a scene object: whether to show an orbit object, speeds for zoom, move, rotate
 * and orbit, and modifiers for slow movement, planar movement and distance sensitivity.
 */
using System;
using UnityEngine;

namespace _15C6DD6D9
{
    [Serializable]
    public class T_79119908 : _169E4A3E.T_4B84CB26
    {
        [field: NonSerialized]
        public bool showOrbitObject { get; set; }
        
        [field: NonSerialized]
        public float zoomSpeed { get; set; }
        
        [field: NonSerialized]
        public float moveSpeed { get; set; }
        
        [field: NonSerialized]
        public float rotateSpeed { get; set; }
        
        [field: NonSerialized]
        public float orbitSpeed { get; set; }
        
        [field: NonSerialized]
        public float slowMoveMod { get; set; }
        
        [field: NonSerialized]
        public float planarMod { get; set; }
        
        [field: NonSerialized]
        public float distSensitivityScalar { get; set; }
    }
}
