using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// Pushes camera-object values onto Unity cameras: pose and lens on the camera (or on the VR parent
/// it is wrapped in), depth of field, colour correction, colour strokes, vignette and chromatic
/// aberration on its post-processing profile, and the global fog. Each camera's own values are kept
/// the first time it is changed: a "use custom" flag that is off puts them back, and
/// ResetAffectedCameras restores every changed camera when the scene unloads.
/// </summary>
public static class T_421B9CDF
{
	private class CameraState
	{
		public Camera m_camera;
		public float m_fieldOfView;
		public float m_nearClip;
		public float m_farClip;
		public bool m_orthographic;
		public float m_orthographicSize;
		public PostProcessingProfile m_profile;
		public bool m_dofEnabled;
		public DepthOfFieldModel.Settings m_dof;
		public UserLutModel.Settings m_userLut;
		public ColorStrokesModel.Settings m_colorStrokes;
		public VignetteModel.Settings m_vignette;
		public ChromaticAberrationModel.Settings m_chromaticAberration;
	}

	/// <summary>
	/// Parent the main camera is wrapped in (VR): pose values move the parent, not the camera.
	/// </summary>
	public static GameObject cameraParentObject;

	/// <summary>
	/// Share of the lens field of view that is shown (surround view narrows it).
	/// </summary>
	public static float SurroundViewFOVPercent = 1.0f;

	/// <summary>
	/// Holds each changed camera until ResetAffectedCameras clears the list.
	/// </summary>
	private static List<CameraState> s_affectedCameras = new List<CameraState>();

	private static bool s_fogAffected;
	private static Color s_fogColor;
	private static float s_fogMinDistance;
	private static float s_fogMaxDistance;

	private const float c_filmWidth = 36.0f;

	/// <summary>
	/// The record is made on the first call only. Later calls return it unchanged, so the kept
	/// values are the camera's own from before any change. Every setter must call this before
	/// writing anything.
	/// </summary>
	private static CameraState GetState(Camera camera)
	{
		for (int i = 0; i < s_affectedCameras.Count; i++)
		{
			if (s_affectedCameras[i].m_camera == camera)
			{
				return s_affectedCameras[i];
			}
		}
		CameraState state = new CameraState();
		state.m_camera = camera;
		state.m_fieldOfView = camera.fieldOfView;
		state.m_nearClip = camera.nearClipPlane;
		state.m_farClip = camera.farClipPlane;
		state.m_orthographic = camera.orthographic;
		state.m_orthographicSize = camera.orthographicSize;
		PostProcessingProfile profile = GetProfile(camera);
		// A camera with no profile keeps only its lens values. Its m_profile stays null, so a
		// reset skips post-processing for it.
		if (profile != null)
		{
			state.m_profile = profile;
			state.m_dofEnabled = profile.depthOfField.enabled;
			state.m_dof = profile.depthOfField.settings;
			state.m_userLut = profile.userLut.settings;
			state.m_colorStrokes = profile.colorStrokes.settings;
			state.m_vignette = profile.vignette.settings;
			state.m_chromaticAberration = profile.chromaticAberration.settings;
		}
		s_affectedCameras.Add(state);
		return state;
	}

	private static PostProcessingProfile GetProfile(Camera camera)
	{
		PostProcessingBehaviour postFX = camera.GetComponent<PostProcessingBehaviour>();
		return postFX != null ? postFX.profile : null;
	}

	// The camera's profile, with its own values kept before the first change.
	private static PostProcessingProfile GetAffectedProfile(Camera camera)
	{
		if (camera == null)
		{
			return null;
		}
		PostProcessingProfile profile = GetProfile(camera);
		if (profile != null)
		{
			// This call is made only for its side effect: the camera's values are recorded before
			// the caller's first write.
			GetState(camera);
		}
		return profile;
	}

	private static Transform GetPoseTransform(Camera camera)
	{
		Transform target = camera.transform;
		// The parent takes the pose only when the camera is its direct child. Any other camera
		// moves its own transform.
		if (cameraParentObject != null && target.parent == cameraParentObject.transform)
		{
			target = cameraParentObject.transform;
		}
		return target;
	}

	#region Pose and lens
	/// <summary>
	/// Pose setters record nothing, so ResetAffectedCameras does not put position or rotation back.
	/// </summary>
	public static void SetCameraPosition(Camera camera, Vector3 position)
	{
		if (camera == null)
		{
			return;
		}
		GetPoseTransform(camera).localPosition = position;
	}

	public static void SetCameraRotation(Camera camera, Quaternion rotation)
	{
		if (camera == null)
		{
			return;
		}
		GetPoseTransform(camera).localRotation = rotation;
	}

	public static void SetCameraLookAt(Camera camera, Vector3 target)
	{
		if (camera == null)
		{
			return;
		}
		GetPoseTransform(camera).LookAt(target);
	}

	public static void SetCameraViewRect(Camera camera, Rect rect)
	{
		if (camera == null)
		{
			return;
		}
		// The view rect is not recorded either, so a reset leaves it.
		camera.rect = rect;
	}

	/// <summary>
	/// The focal length is in millimetres on a 36 mm wide frame of the given width in pixels; the
	/// vertical field of view follows from the camera's aspect, narrowed by SurroundViewFOVPercent.
	/// </summary>
	public static void SetCameraFOVFromFocalLength(Camera camera, float focalLength, float width)
	{
		// A focal length of zero or less leaves the field of view as it was.
		if (camera == null || focalLength <= 0.0f)
		{
			return;
		}
		GetState(camera);
		// For example, 50 mm at width 1920 gives 50 * 1920 / 36 ≈ 2666.7 px. With a 16:9 aspect,
		// halfHeight = 540, so the field of view is 2 * atan(540 / 2666.7) ≈ 22.9°, times
		// SurroundViewFOVPercent.
		float focalPixels = focalLength * width / c_filmWidth;
		float halfHeight = 0.5f * width / camera.aspect;
		camera.fieldOfView = 2.0f * Mathf.Atan(halfHeight / focalPixels) * Mathf.Rad2Deg * SurroundViewFOVPercent;
	}

	public static void SetCameraNearClip(Camera camera, float nearClip)
	{
		if (camera == null)
		{
			return;
		}
		GetState(camera);
		camera.nearClipPlane = nearClip;
	}

	public static void SetCameraFarClip(Camera camera, float farClip)
	{
		if (camera == null)
		{
			return;
		}
		GetState(camera);
		camera.farClipPlane = farClip;
	}

	public static void SetCameraOrthographicSize(Camera camera, float size)
	{
		if (camera == null)
		{
			return;
		}
		GetState(camera);
		camera.orthographicSize = size;
	}

	public static void SetCameraViewValues(Camera camera, float focalLength, float farClip, float nearClip, bool orthographic, float orthographicSize, float width)
	{
		if (camera == null)
		{
			return;
		}
		// The record must be taken before orthographic is written, so a reset restores the
		// camera's own projection. The setters below find the same record and add nothing.
		GetState(camera);
		camera.orthographic = orthographic;
		SetCameraOrthographicSize(camera, orthographicSize);
		SetCameraNearClip(camera, nearClip);
		SetCameraFarClip(camera, farClip);
		SetCameraFOVFromFocalLength(camera, focalLength, width);
	}

	/// <summary>
	/// The camera draws no fade of its own: the UI fade (DawnUI.UpdateFade), which the camera
	/// object updates with the same value, covers the screen.
	/// </summary>
	public static void SetCameraFadeValue(Camera camera, float value, Color color)
	{
	}
	#endregion

	#region Depth of field
	public static void SetCameraDOFActive(Camera camera, bool active)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			profile.depthOfField.enabled = active;
		}
	}

	public static void SetMainCameraDOFActive(bool active)
	{
		// When there is no main camera, GetAffectedProfile returns null and nothing changes.
		SetCameraDOFActive(MainCameraUtility.main, active);
	}

	public static void SetCameraDOFVisualizeActive(Camera camera, bool visualize)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			DepthOfFieldModel.Settings settings = profile.depthOfField.settings;
			settings.visualize = visualize;
			profile.depthOfField.settings = settings;
		}
	}

	public static void SetCameraDOFFocalDist(Camera camera, float focalDistance)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			DepthOfFieldModel.Settings settings = profile.depthOfField.settings;
			settings.focusDistance = focalDistance;
			profile.depthOfField.settings = settings;
		}
	}

	public static void SetCameraDOFFocalLength(Camera camera, float focalLength)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			DepthOfFieldModel.Settings settings = profile.depthOfField.settings;
			settings.focalLength = focalLength;
			profile.depthOfField.settings = settings;
		}
	}

	public static void SetCameraDOFAperture(Camera camera, float aperture)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			DepthOfFieldModel.Settings settings = profile.depthOfField.settings;
			settings.aperture = aperture;
			profile.depthOfField.settings = settings;
		}
	}

	public static void SetCameraDOFKernelSize(Camera camera, int kernelSize)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			DepthOfFieldModel.Settings settings = profile.depthOfField.settings;
			settings.kernelSize = (DepthOfFieldModel.KernelSize)kernelSize;
			profile.depthOfField.settings = settings;
		}
	}

	public static void SetCameraDOFRenderBeforeAlpha(Camera camera, bool renderBeforeAlpha)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			DepthOfFieldModel.Settings settings = profile.depthOfField.settings;
			settings.renderBeforeAlpha = renderBeforeAlpha;
			profile.depthOfField.settings = settings;
		}
	}

	public static void SetCameraDOFValues(Camera camera, bool active, bool visualize, float focalDistance, float focalLength, float aperture, int kernelSize, bool renderBeforeAlpha)
	{
		SetCameraDOFActive(camera, active);
		SetCameraDOFVisualizeActive(camera, visualize);
		SetCameraDOFFocalDist(camera, focalDistance);
		SetCameraDOFFocalLength(camera, focalLength);
		SetCameraDOFAperture(camera, aperture);
		SetCameraDOFKernelSize(camera, kernelSize);
		SetCameraDOFRenderBeforeAlpha(camera, renderBeforeAlpha);
	}
	#endregion

	#region Colour correction
	public static void SetCameraCCDebug(Camera camera, bool debug)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			UserLutModel.Settings settings = profile.userLut.settings;
			settings.debug = debug;
			profile.userLut.settings = settings;
		}
	}

	public static void SetCameraCCFallofStart(Camera camera, float falloffStart)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			UserLutModel.Settings settings = profile.userLut.settings;
			settings.falloffStart = falloffStart;
			profile.userLut.settings = settings;
		}
	}

	public static void SetCameraCCFallofWidth(Camera camera, float falloffWidth)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			UserLutModel.Settings settings = profile.userLut.settings;
			settings.falloffWidth = falloffWidth;
			profile.userLut.settings = settings;
		}
	}

	public static void SetCameraCCFallofWeight(Camera camera, float weight)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			UserLutModel.Settings settings = profile.userLut.settings;
			settings.weight = weight;
			profile.userLut.settings = settings;
		}
	}

	public static void SetCameraCCValues(Camera camera, bool debug, float falloffStart, float falloffWidth, float weight)
	{
		SetCameraCCDebug(camera, debug);
		SetCameraCCFallofStart(camera, falloffStart);
		SetCameraCCFallofWidth(camera, falloffWidth);
		SetCameraCCFallofWeight(camera, weight);
	}

	/// <summary>
	/// The player's brightness setting, in the colour grading of the main camera; a scene reset
	/// leaves it.
	/// </summary>
	public static void SetMainCameraCCBrightness(float brightness)
	{
		// This uses GetProfile, not GetAffectedProfile, so nothing is recorded and a reset leaves
		// brightness and colour grading as set.
		PostProcessingProfile profile = MainCameraUtility.main != null ? GetProfile(MainCameraUtility.main) : null;
		if (profile != null)
		{
			ColorGradingModel.Settings settings = profile.colorGrading.settings;
			settings.basic.brightnessAdjust = brightness;
			profile.colorGrading.settings = settings;
		}
	}
	#endregion

	#region Colour strokes
	public static void SetCameraColorStrokesPosition0(Camera camera, Vector3 position)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			ColorStrokesModel.Settings settings = profile.colorStrokes.settings;
			settings.lightSrcPos0 = position;
			profile.colorStrokes.settings = settings;
		}
	}

	public static void SetCameraColorStrokesSize0(Camera camera, Vector3 size)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			ColorStrokesModel.Settings settings = profile.colorStrokes.settings;
			settings.lightSrcSize0 = size;
			profile.colorStrokes.settings = settings;
		}
	}

	public static void SetCameraColorStrokesColor0(Camera camera, Color32 color)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			ColorStrokesModel.Settings settings = profile.colorStrokes.settings;
			settings.lightSrcColor0 = color;
			profile.colorStrokes.settings = settings;
		}
	}

	public static void SetCameraColorStrokesPosition1(Camera camera, Vector3 position)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			ColorStrokesModel.Settings settings = profile.colorStrokes.settings;
			settings.lightSrcPos1 = position;
			profile.colorStrokes.settings = settings;
		}
	}

	public static void SetCameraColorStrokesSize1(Camera camera, Vector3 size)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			ColorStrokesModel.Settings settings = profile.colorStrokes.settings;
			settings.lightSrcSize1 = size;
			profile.colorStrokes.settings = settings;
		}
	}

	public static void SetCameraColorStrokesColor1(Camera camera, Color32 color)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			ColorStrokesModel.Settings settings = profile.colorStrokes.settings;
			settings.lightSrcColor1 = color;
			profile.colorStrokes.settings = settings;
		}
	}

	/// <summary>
	/// With useColorStrokes off the camera gets its own strokes back.
	/// </summary>
	public static void SetCameraColorStrokesValues(Camera camera, bool useColorStrokes, Vector3 position0, Vector3 size0, Color32 color0, Vector3 position1, Vector3 size1, Color32 color1)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile == null)
		{
			return;
		}
		if (!useColorStrokes)
		{
			// GetAffectedProfile has just made sure a record exists, so this is the strokes the
			// camera had before its first change.
			profile.colorStrokes.settings = GetState(camera).m_colorStrokes;
			return;
		}
		ColorStrokesModel.Settings settings = profile.colorStrokes.settings;
		settings.lightSrcPos0 = position0;
		settings.lightSrcSize0 = size0;
		settings.lightSrcColor0 = color0;
		settings.lightSrcPos1 = position1;
		settings.lightSrcSize1 = size1;
		settings.lightSrcColor1 = color1;
		profile.colorStrokes.settings = settings;
	}
	#endregion

	#region Vignette and chromatic aberration
	public static void SetCameraVignetting(Camera camera, float vignetting)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			VignetteModel.Settings settings = profile.vignette.settings;
			settings.intensity = vignetting;
			profile.vignette.settings = settings;
		}
	}

	public static void SetCameraSmoothness(Camera camera, float smoothness)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			VignetteModel.Settings settings = profile.vignette.settings;
			settings.smoothness = smoothness;
			profile.vignette.settings = settings;
		}
	}

	public static void SetCameraChromaticAberration(Camera camera, float chromaticAberration)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile != null)
		{
			ChromaticAberrationModel.Settings settings = profile.chromaticAberration.settings;
			settings.intensity = chromaticAberration;
			profile.chromaticAberration.settings = settings;
		}
	}

	/// <summary>
	/// With useCustomVignette off the camera gets its own vignette and aberration back.
	/// </summary>
	public static void SetCameraVignetteAndChromaticAberrationValues(Camera camera, bool useCustomVignette, float vignetting, float smoothness, float chromaticAberration)
	{
		PostProcessingProfile profile = GetAffectedProfile(camera);
		if (profile == null)
		{
			return;
		}
		if (!useCustomVignette)
		{
			// This is the record from before the first change, not the previous custom values.
			CameraState state = GetState(camera);
			profile.vignette.settings = state.m_vignette;
			profile.chromaticAberration.settings = state.m_chromaticAberration;
			return;
		}
		// Each setter fetches the profile again and finds the same record.
		SetCameraVignetting(camera, vignetting);
		SetCameraSmoothness(camera, smoothness);
		SetCameraChromaticAberration(camera, chromaticAberration);
	}
	#endregion

	#region Global fog
	private static void KeepFog()
	{
		// The fog is kept once only. Later calls keep the first values until a reset clears the
		// flag.
		if (!s_fogAffected)
		{
			s_fogAffected = true;
			s_fogColor = RenderSettings.fogColor;
			s_fogMinDistance = RenderSettings.fogStartDistance;
			s_fogMaxDistance = RenderSettings.fogEndDistance;
		}
	}

	/// <summary>
	/// The fog is the scene's; with useCustomGlobalFog off the fog the scene had is put back.
	/// </summary>
	public static void SetCameraGlobalFogColor(Camera camera, Color32 color, bool useCustomGlobalFog)
	{
		KeepFog();
		// RenderSettings fog is shared by every camera, so the last call wins whichever camera it
		// names.
		RenderSettings.fogColor = useCustomGlobalFog ? (Color)color : s_fogColor;
	}

	public static void SetCameraGlobalFogMinDistance(Camera camera, float minDistance, bool useCustomGlobalFog)
	{
		KeepFog();
		RenderSettings.fogStartDistance = useCustomGlobalFog ? minDistance : s_fogMinDistance;
	}

	public static void SetCameraGlobalFogMaxDistance(Camera camera, float maxDistance, bool useCustomGlobalFog)
	{
		KeepFog();
		RenderSettings.fogEndDistance = useCustomGlobalFog ? maxDistance : s_fogMaxDistance;
	}

	public static void SetCameraGlobalFogValues(Camera camera, bool useCustomGlobalFog, Color32 color, float minDistance, float maxDistance)
	{
		SetCameraGlobalFogColor(camera, color, useCustomGlobalFog);
		SetCameraGlobalFogMinDistance(camera, minDistance, useCustomGlobalFog);
		SetCameraGlobalFogMaxDistance(camera, maxDistance, useCustomGlobalFog);
	}
	#endregion

	/// <summary>
	/// Puts back the lens and post-processing values every changed camera had and the fog the
	/// scene had, then forgets them (scene unload).
	/// </summary>
	public static void ResetAffectedCameras()
	{
		for (int i = 0; i < s_affectedCameras.Count; i++)
		{
			CameraState state = s_affectedCameras[i];
			// A destroyed camera compares equal to null and is skipped. Its record is still
			// dropped by the Clear below.
			if (state.m_camera == null)
			{
				continue;
			}
			state.m_camera.fieldOfView = state.m_fieldOfView;
			state.m_camera.nearClipPlane = state.m_nearClip;
			state.m_camera.farClipPlane = state.m_farClip;
			state.m_camera.orthographic = state.m_orthographic;
			state.m_camera.orthographicSize = state.m_orthographicSize;
			if (state.m_profile != null)
			{
				state.m_profile.depthOfField.enabled = state.m_dofEnabled;
				state.m_profile.depthOfField.settings = state.m_dof;
				state.m_profile.userLut.settings = state.m_userLut;
				state.m_profile.colorStrokes.settings = state.m_colorStrokes;
				state.m_profile.vignette.settings = state.m_vignette;
				state.m_profile.chromaticAberration.settings = state.m_chromaticAberration;
			}
		}
		// Cleared so the next scene records its cameras' own values afresh.
		s_affectedCameras.Clear();
		if (s_fogAffected)
		{
			RenderSettings.fogColor = s_fogColor;
			RenderSettings.fogStartDistance = s_fogMinDistance;
			RenderSettings.fogEndDistance = s_fogMaxDistance;
			// Cleared so the next fog change records the new scene's fog.
			s_fogAffected = false;
		}
	}
}
