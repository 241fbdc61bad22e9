/*
 * Each frame, copies the rotation of the camera in T_7240AD8F.s_ui3DCamera onto this object.
 */
using UnityEngine;

public class FaceUICamera : MonoBehaviour {
	
	public void Update()
	{
        transform.rotation = T_7240AD8F.s_ui3DCamera.transform.rotation;
	}
}
