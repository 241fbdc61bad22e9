// Stand-in for the Tobii Unity SDK's extended view scripts: the view turns with the tracked head; with no tracker it stays straight.
using Tobii.Gaming;
using Tobii.Gaming.Internal;
using UnityEngine;

public abstract class ExtendedViewBase : MonoBehaviour
{
	public float HeadRotationScale = 1f;
	public float MaxYaw = 180f;
	public float MaxPitch = 90f;

	private Camera m_camera;

	public bool IsEnabled { get { return enabled && TobiiHost.GetInstance().IsUpdating; } }
	public float Yaw { get; protected set; }
	public float Pitch { get; protected set; }

	public Camera CameraWithExtendedView
	{
		get
		{
			if (!m_camera) m_camera = GetComponent<Camera>();
			return m_camera;
		}
	}

	// Finds the extended view on the main camera, looking again only when the main camera changed or the view is gone.
	public static void GrabExtendedView<T>(Camera mainCamera, ref Camera cachedCamera, ref T extendedView) where T : ExtendedViewBase
	{
		ExtendedViewBase current = extendedView;
		if (mainCamera == cachedCamera && current) return;
		cachedCamera = mainCamera;
		extendedView = mainCamera ? mainCamera.GetComponent<T>() : null;
	}

	protected virtual void Update()
	{
		HeadPose pose = TobiiAPI.GetHeadPose();
		if (IsEnabled && pose.IsRecent())
		{
			Vector3 euler = pose.Rotation.eulerAngles;
			Yaw = Mathf.Clamp(Mathf.DeltaAngle(0f, euler.y) * HeadRotationScale, -MaxYaw, MaxYaw);
			Pitch = Mathf.Clamp(Mathf.DeltaAngle(0f, euler.x) * HeadRotationScale, -MaxPitch, MaxPitch);
		}
		else
		{
			Yaw = 0f;
			Pitch = 0f;
		}
	}
}

public class ExtendedViewFirstPerson : ExtendedViewBase { }

public class ExtendedViewThirdPerson : ExtendedViewBase { }

namespace TobiiIntegration
{
	public static class ExtendedViewSupport
	{
		public static bool IsExtendedViewAvailable() { return TobiiHost.GetInstance().IsUpdating; }
	}
}

namespace CharacterAddons
{
	public class ThirdPersonCharacterAddon : MonoBehaviour
	{
		public Transform headParentXform;
	}
}
