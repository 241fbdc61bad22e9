/*
 * Each frame, even in edit mode, copies the main camera's field of view onto the assigned camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class T_4D93A7F7 : MonoBehaviour
{
	public Camera m_slaveCamera;
	
	void Start ()
	{
	}

	void Update ()
	{
		if(m_slaveCamera != null)
			m_slaveCamera.fieldOfView = MainCameraUtility.main.fieldOfView;
	}
}
