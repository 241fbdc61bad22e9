/*
 * Mirrors the player's tracked head pose onto the third-person character's head while eye tracking
 * and an active free-roam or customization follow camera allow it. LateUpdate smooths the head
 * angles and adds them to the head parent, scaled by a weight that fades toward zero when
 * mirroring should stop. A coroutine restores the captured rotation at frame end.
 */
using UnityEngine;
using System.Collections;
using TobiiIntegration;
using CharacterAddons;
using Tobii.Gaming;
using Tobii.Gaming.Internal;

public class HeadPoseMirroring : MonoBehaviour
{
	private float _roll;
	private float _pitch;
	private float _yaw;
	private float _headMirroringScalar = 0f;
	private float DisableTimeout = 10f;
	public bool IsEnabled { get; private set; }
	/// <summary>
	/// Null arguments fall back to identity and this object's transform; the assignment waits until
	/// the end of the frame.
	/// </summary>
	protected IEnumerator ResetCameraLocal(Quaternion? rotation = null, Transform transformToRotate = null)
	{
		transformToRotate = transformToRotate ? transformToRotate : transform;
		rotation = rotation ?? Quaternion.identity;
		yield return new WaitForEndOfFrame();
		transformToRotate.localRotation = rotation.Value;
	}
    private void LateUpdate()
    {
		var cameraStatus = T_A6E913D1.Instance.m_followCamera 
			&& T_A6E913D1.Instance.m_followCamera.m_isCameraDriver 
			&& !T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked 
			&& (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam || T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kCustomization) 
			&& (!T_A6E913D1.Instance.m_followCamera.isFreeroamStart || T_A6E913D1.Instance.m_followCamera.m_isFreelook);
		// Recomputed every frame, so this turns false as soon as any condition fails.
		IsEnabled = Opt_GraphicsPrefs.EyeTracking.IsExtendedViewAvailable() && TobiiHost.GetInstance().IsUpdating && !T_A6E913D1.Instance.Paused && cameraStatus;
		if (IsEnabled && T_A6E913D1.Instance.m_followCamera.Character != null && !T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked)
		{
			var thirdPersonCharacterAddon = T_A6E913D1.Instance.m_followCamera.Character.GetComponent<ThirdPersonCharacterAddon>();
			// Captures the rotation before this frame's offsets, so the relative Rotate calls
			// below do not compound across frames.
			StartCoroutine(ResetCameraLocal(thirdPersonCharacterAddon.headParentXform.localRotation, thirdPersonCharacterAddon.headParentXform));
			var recentHeadPose = TobiiAPI.GetHeadPose();
			if(recentHeadPose.IsRecent())
			{
				// At 60 fps the factor is about 0.083, so each axis moves roughly 8% toward the
				// sample; unscaled time ignores time scale.
				_roll = Mathf.LerpAngle(_roll, recentHeadPose.Rotation.eulerAngles.z, Time.unscaledDeltaTime * 5f);
				_pitch = Mathf.LerpAngle(_pitch, recentHeadPose.Rotation.eulerAngles.x, Time.unscaledDeltaTime * 5f);
				_yaw = Mathf.LerpAngle(_yaw, recentHeadPose.Rotation.eulerAngles.y, Time.unscaledDeltaTime * 5f);
			}
			eGameMode eCurrentMode = eGameMode.kLoading;
			T_C3DD66D9 mainCharacter = null;
			T_884A92DB followCamera = null;
			if (T_A6E913D1.Instance != null)
			{
				if (T_A6E913D1.Instance.m_gameModeManager != null)
				{
					eCurrentMode = T_A6E913D1.Instance.m_gameModeManager.CurrentMode;
				}
				mainCharacter = T_A6E913D1.Instance.m_mainCharacter;
				followCamera = T_A6E913D1.Instance.m_followCamera;
			}
			// The weight fades out when an idle or walk extra is set, or no head pose arrived
			// within DisableTimeout.
			if (followCamera == null || followCamera.isFreeroamStart || eCurrentMode != eGameMode.kFreeRoam || mainCharacter == null || mainCharacter.m_idleExtraIndex != -1 || mainCharacter.m_walkExtraIndex != -1 || !recentHeadPose.IsRecent(DisableTimeout))
			{
				_headMirroringScalar = Mathf.Lerp(_headMirroringScalar, 0f, Time.unscaledDeltaTime * 5f);
			}
			else
			{
				_headMirroringScalar = Mathf.Lerp(_headMirroringScalar, 1f, Time.unscaledDeltaTime * 5f);
			}
			thirdPersonCharacterAddon.headParentXform.Rotate(_pitch * _headMirroringScalar, 0f, 0f, Space.Self);
			// Yaw turns around the world vertical axis; pitch and roll use the head's own axes.
			thirdPersonCharacterAddon.headParentXform.Rotate(0f, _yaw * _headMirroringScalar, 0f, Space.World);
			thirdPersonCharacterAddon.headParentXform.Rotate(0f, 0f, _roll * _headMirroringScalar, Space.Self );
		}
    }
}
