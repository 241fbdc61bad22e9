/*
 * Keeps a static reference to the last awoken instance, next to an inspector-assigned gizmo array.
 */
using UnityEngine;


public class FocusHelper : MonoBehaviour
{

	public static FocusHelper s_instance;

	public FocusGizmo[] m_gizmoObjects;	// gizmo objects

	void Awake()
	{
		s_instance = this;
	}

	void LateUpdate()
	{
	}
}
