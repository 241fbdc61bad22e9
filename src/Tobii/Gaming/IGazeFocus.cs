/*
 * Internal interface exposing the gaze camera and current focused object.
 */
using UnityEngine;

namespace Tobii.Gaming
{
    namespace Internal
    {
        interface IGazeFocus
        {
            UnityEngine.Camera Camera { get; set; }
            FocusedObject FocusedObject { get; }
        }
    }
}
