using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Applies a stored pose once. ApplyAnimationPosition enables the component, and the next
/// LateUpdate writes the pose and disables it.
/// </summary>
public class DemoRenderContainer : MonoBehaviour
{
	private Transform _mRenderRoot;
	private Vector3 _mLocalPosition;
	private Quaternion _mLocalRotation;

	public DemoRenderContainer(Transform render_transform)
	{
		_mRenderRoot = render_transform;
	}
	public void SetRootTransform(Transform render_transform)
	{
		_mRenderRoot = render_transform;
	}
	public void ApplyAnimationPosition(Vector3 local_pos, Quaternion local_rot)
	{
		_mLocalPosition = local_pos;
		_mLocalRotation = local_rot;
	    enabled = true;
	}

	public Vector3 GetAppliedPosition()
	{
		return _mLocalPosition;
	}

	public Quaternion GetAppliedRotation()
	{
		return _mLocalRotation;
	}

	public void LateUpdate()
	{
		if (_mRenderRoot != null)
		{
			_mRenderRoot.localPosition = _mLocalPosition;
			_mRenderRoot.localRotation = _mLocalRotation;
		}

		// Disabled even when no root is set, so a later root needs another ApplyAnimationPosition
		// call.
		enabled = false;
	}
}
