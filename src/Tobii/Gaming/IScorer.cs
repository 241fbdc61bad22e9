/*
 * Internal scoring contract: from recent gaze points and a camera it returns the focused object or
 * all objects in gaze, and Reconfigure sets a maximum distance and layer mask.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Tobii.Gaming
{
    namespace Internal
    {
        interface IScorer
        {
            FocusedObject GetFocusedObject(IEnumerable<GazePoint> lastGazePoints, Camera camera);
            IEnumerable<GameObject> GetObjectsInGaze(IEnumerable<GazePoint> lastGazePoints, Camera camera);
            FocusedObject GetFocusedObject();
            void Reconfigure(float maximumDistance, int layerMask);
            void RemoveObject(GameObject gameObject);
            void Reset();
        }
    }
}
