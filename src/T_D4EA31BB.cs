using UnityEngine;

/// <summary>
/// The 3D UI camera: registers itself so the free roam window can match its field of view to the
/// main camera.
/// </summary>
public class T_D4EA31BB : MonoBehaviour
{
	public static T_D4EA31BB s_ui3DCamera;

	public Camera m_camera;

	private void Awake()
	{
		s_ui3DCamera = this;
		if (m_camera == null)
		{
			m_camera = GetComponent<Camera>();
		}
	}
}
