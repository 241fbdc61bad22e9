using UnityEngine;

/// <summary>
/// Marker component of the gizmo objects the focus helper shows (FocusHelper.m_gizmoObjects).
/// </summary>
public class FocusGizmo : MonoBehaviour
{
}
