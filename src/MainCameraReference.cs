/*
 * Holds a static T_C3DD66D9 reference on a component that requires a Camera.
 */
using UnityEngine;
using _15C6DD6D9;

[RequireComponent(typeof(Camera))]
public class MainCameraReference : MonoBehaviour
{
    public static T_C3DD66D9 m_main = null;
}
