using UnityEngine;

/// <summary>
/// On the main camera: while enabled the camera draws nothing but a plain background colour, so
/// brightness can be judged against it; disabling it puts the camera back as it was.
/// </summary>
public class MainMenuBackgroundColor : MonoBehaviour
{
	public Color m_color = Color.gray;

	private CameraClearFlags m_clearFlags;
	private Color m_backgroundColor;
	private int m_cullingMask;

	private void OnEnable()
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null)
		{
			m_clearFlags = cam.clearFlags;
			m_backgroundColor = cam.backgroundColor;
			m_cullingMask = cam.cullingMask;
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.backgroundColor = m_color;
			cam.cullingMask = 0;
		}
	}

	private void OnDisable()
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null)
		{
			cam.clearFlags = m_clearFlags;
			cam.backgroundColor = m_backgroundColor;
			cam.cullingMask = m_cullingMask;
		}
	}
}
