using UnityEngine;

/// <summary>
/// Keeps a UI widget over a world object: the object's screen point on the game camera is placed
/// under the UI camera, then moved by m_offset in the widget's parent space.
/// </summary>
public class WorldAnchor : MonoBehaviour
{
	public GameObject m_anchorObj;
	public Vector3 m_offset;

	void LateUpdate()
	{
		UpdatePosition();
	}

	public void UpdatePosition()
	{
		Camera gameCamera = MainCameraUtility.main;
		Camera uiCamera = UICamera.mainCamera;
		if (m_anchorObj == null || gameCamera == null || uiCamera == null)
		{
			return;
		}

		Vector3 screenPoint = gameCamera.WorldToScreenPoint(m_anchorObj.transform.position);
		screenPoint.z = uiCamera.nearClipPlane;
		transform.position = uiCamera.ScreenToWorldPoint(screenPoint);

		Vector3 localPosition = transform.localPosition + m_offset;
		localPosition.z = 0f;
		transform.localPosition = localPosition;
	}
}
