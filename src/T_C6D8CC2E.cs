using UnityEngine;
using _15C6DD6D9;

/// <summary>
/// Camera manager of the StoryTeller client (PrototyperClient.camMgr): which camera object drives
/// the main camera, the camera mode, and the picture-in-picture camera.
/// </summary>
public class T_C6D8CC2E
{
	public enum eCameraMode
	{
		kScene
	}

	public eCameraMode camMode = eCameraMode.kScene;

	/// <summary>
	/// Camera object driving the main camera; set it through ActivateCamera to hand over control.
	/// </summary>
	public CameraTimelineObject activeCamera;

	public Camera pipCamera;

	/// <summary>
	/// Camera object whose values are also pushed to the picture-in-picture camera.
	/// </summary>
	public CameraTimelineObject pipCameraInstance;

	public static CameraTimelineObject GetActiveCameraInstance()
	{
		if (PrototyperClient.s_instance == null || PrototyperClient.s_instance.camMgr == null)
		{
			return null;
		}
		return PrototyperClient.s_instance.camMgr.activeCamera;
	}

	public CameraTimelineObject GetActiveCamera()
	{
		return activeCamera;
	}

	/// <summary>
	/// The previous camera object lets go of the main camera and the new one takes it, pushing all
	/// its values.
	/// </summary>
	public void ActivateCamera(CameraTimelineObject camera)
	{
		if (activeCamera != null && activeCamera != camera)
		{
			activeCamera.SetControlMode(CameraTimelineObject.eCameraControl.kNone);
		}
		activeCamera = camera;
		if (camera != null)
		{
			camera.SetControlMode(CameraTimelineObject.eCameraControl.kMain);
		}
	}

	public void ToggleCameraMode(eCameraMode mode, string cameraName, bool applyValues)
	{
		camMode = mode;
	}
}
