using UnityEngine;

/// <summary>
/// Put on a character whose anim set has the objective-look clips: tracks the camera-control lock
/// input, which the controls tutorial polls.
/// </summary>
public class T_1928221C : MonoBehaviour
{
	private static bool s_cameraLocked;

	public static bool IsCameraLocked()
	{
		return s_cameraLocked;
	}

	private void Update()
	{
		s_cameraLocked = T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_inputManager != null && T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kCameraControlLock) > 0f;
	}

	private void OnDestroy()
	{
		s_cameraLocked = false;
	}
}
