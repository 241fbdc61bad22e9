using System.Collections.Generic;
using _15C6DD6D9;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class CameraTests : EngineTest
{
	public override void Dispose()
	{
		base.Dispose();
		Screen.SetResolution(1920, 1080, true);
		T_421B9CDF.SurroundViewFOVPercent = 1f;
		T_421B9CDF.ResetAffectedCameras();
	}

	internal static Camera MainCamera()
	{
		var go = new GameObject("Main Camera", typeof(Camera));
		go.tag = "MainCamera";
		go.AddComponent<PostProcessingBehaviour>().profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
		return go.GetComponent<Camera>();
	}

	// The StoryTeller part of the boot scene: the base camera with its client (camera manager),
	// the GameMaster with its orbit control, the timeline manager and the UI's fade window.
	internal static PrototyperClient StoryTeller(Camera pip = null)
	{
		var client = Place<PrototyperClient>(new GameObject("StoryTellerCamera", typeof(Camera)), c => c.m_pipCamera = pip);
		BootGameMaster();
		Debug.logger.logEnabled = true;
		new GameObject("Timelines").AddComponent<T_14474339>();
		Place<T_9A8C5124>(new GameObject("TransitionWindow"), w => w.m_fade = new GameObject("Fade").AddComponent<UISprite>());
		return client;
	}

	private static void AssertRect(Rect expected, Rect actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.width, actual.width, 3);
		Assert.Equal(expected.height, actual.height, 3);
	}

	private static float FieldOfView(float focalLength, float aspect)
	{
		return 2f * Mathf.Atan(18f / (focalLength * aspect)) * Mathf.Rad2Deg;
	}

	// CAM-3: the camera object in charge of the main camera pushes its lens, its blended fades
	// and its shake onto it.
	[Fact]
	public void CameraObjectDrivesTheMainCamera()
	{
		Camera main = MainCamera();
		PrototyperClient client = StoryTeller();
		var mode = new _169E4A3E.T_F53DDC15 { timelineEventsPerSceneObject = new Dictionary<_169E4A3E.T_4B84CB26, List<_169E4A3E.T_198FE454>>() };
		T_A6E913D1.Instance.m_graphManager.currentMode = mode;
		var camera = new CameraTimelineObject();
		camera.InitValues();
		camera.localPosition = new Vector3(1f, 2f, 3f);
		client.camMgr.ActivateCamera(camera);
		Assert.Equal(new Vector3(1f, 2f, 3f), main.transform.localPosition);
		Assert.Equal(FieldOfView(50f, main.aspect), main.fieldOfView, 3);

		camera.focalLength = 35f;
		camera.PropertyChanged(CameraTimelineObject.c_focalLengthPropertyName);
		Assert.Equal(FieldOfView(35f, main.aspect), main.fieldOfView, 3);

		camera.AddEvent(new T_54CA09FB { mode = mode, startTime = 0f, duration = 2f, fadeValue = 1f, fadeColor = new Color32(255, 0, 0, 255) });
		camera.AddEvent(new T_54CA09FB { mode = mode, startTime = 0f, duration = 2f, fadeValue = 0.5f, fadeColor = new Color32(0, 0, 255, 255) });
		camera.TimeChanged(new T_156BDACC.TimelineInfo { CurrentTime = 1f });
		Assert.Equal(0.75f, camera.fadeValue, 3);
		Assert.Equal(Color.red, camera.fadeColor);

		camera.AddEvent(new T_572354F6 { uniqueId = "shake", startTime = 0f, duration = 10f, xMagnitude = 2f, timesPerSecond = 10, crossFade = 1f });
		camera.UpdateShake(T_14474339.GetTimeline().CurrentTime, true);
		camera.ApplyPosRotValues(main);
		float shake = main.transform.localPosition.x - 1f;
		Assert.NotEqual(0f, shake);
		Assert.InRange(shake, -1f, 1f);

		// An object that is not in charge pushes nothing.
		var other = new CameraTimelineObject();
		other.focalLength = 100f;
		other.PropertyChanged(CameraTimelineObject.c_focalLengthPropertyName);
		Assert.Equal(FieldOfView(35f, main.aspect), main.fieldOfView, 3);
	}

	// The effect values a camera object pushes, and the camera's own ones it gets back.
	[Fact]
	public void CameraEffectsFallBackToTheCamerasOwnValues()
	{
		Camera main = MainCamera();
		PostProcessingProfile profile = main.GetComponent<PostProcessingBehaviour>().profile;
		profile.vignette.settings = new VignetteModel.Settings { intensity = 0.2f, smoothness = 0.3f };
		RenderSettings.fogColor = Color.gray;
		float fogEnd = RenderSettings.fogEndDistance;
		float fov = main.fieldOfView;

		T_421B9CDF.SetCameraVignetteAndChromaticAberrationValues(main, true, 0.9f, 0.1f, 0.5f);
		T_421B9CDF.SetCameraGlobalFogValues(main, true, new Color32(255, 0, 0, 255), 5f, 50f);
		T_421B9CDF.SetCameraFOVFromFocalLength(main, 20f, 1280f);
		Assert.Equal(0.9f, profile.vignette.settings.intensity);
		Assert.Equal(0.5f, profile.chromaticAberration.settings.intensity);
		Assert.Equal(Color.red, RenderSettings.fogColor);

		T_421B9CDF.SetCameraVignetteAndChromaticAberrationValues(main, false, 0.9f, 0.1f, 0.5f);
		T_421B9CDF.SetCameraGlobalFogColor(main, new Color32(255, 0, 0, 255), false);
		Assert.Equal(0.2f, profile.vignette.settings.intensity);
		Assert.Equal(Color.gray, RenderSettings.fogColor);

		T_421B9CDF.SetCameraVignetting(main, 0.7f);
		T_421B9CDF.ResetAffectedCameras();
		Assert.Equal(0.2f, profile.vignette.settings.intensity);
		Assert.Equal(fov, main.fieldOfView);
		Assert.Equal(fogEnd, RenderSettings.fogEndDistance);

		// A camera wrapped in a (VR) parent is moved through the parent.
		var parent = new GameObject("VR_Camera_Parent");
		main.transform.SetParent(parent.transform);
		T_421B9CDF.cameraParentObject = parent;
		T_421B9CDF.SetCameraPosition(main, new Vector3(0f, 1f, 0f));
		T_421B9CDF.cameraParentObject = null;
		Assert.Equal(new Vector3(0f, 1f, 0f), parent.transform.localPosition);
		Assert.Equal(Vector3.zero, main.transform.localPosition);
	}

	// CAM-4: random shake offsets stay inside the magnitude, noise shake repeats and scales with
	// the event's blend.
	[Fact]
	public void ShakeEventsMakeBoundedAndRepeatableOffsets()
	{
		MainCamera();
		StoryTeller();
		T_156BDACC timeline = T_14474339.GetTimeline();
		var random = new T_572354F6 { startTime = 0f, duration = 1f, xMagnitude = 1f, timesPerSecond = 10 };
		var noise = new T_6EDAA2CA { startTime = 0f, duration = 10f, positionShakeSpeed = 100f, positionShakeMagnitude = new Vector3(1f, 1f, 1f), blend = 1f };
		var silent = new T_572354F6 { startTime = 0f, duration = 1f, xMagnitude = 1f, timesPerSecond = 0 };
		var offsets = new List<Vector3>();
		foreach (float t in new[] { 0.15f, 0.45f, 0.85f })
		{
			timeline.SetTime(t);
			random.GenerateShakeOffsets();
			Assert.InRange(random.currentShake.x, -0.5f, 0.5f);
			Assert.Equal(0f, random.currentShake.y);
			noise.GenerateShakeOffsets();
			offsets.Add(noise.m_positionOffset);
		}
		silent.GenerateShakeOffsets();
		Assert.Equal(Vector3.zero, silent.currentShake);

		var again = new T_6EDAA2CA { startTime = 0f, duration = 10f, positionShakeSpeed = 100f, positionShakeMagnitude = new Vector3(1f, 1f, 1f), blend = 0.5f };
		timeline.SetTime(0.85f);
		again.GenerateShakeOffsets();
		Assert.NotEqual(Vector3.zero, offsets[2]);
		Assert.Equal(offsets[2] * 0.5f, again.m_positionOffset);
	}

	// CAM-5: a bezier path event gives the point of its path at the event's progress.
	[Fact]
	public void PathEventsSampleTheirBezierPath()
	{
		StoryTeller();
		var path = new _169E4A3E.T_2C991095
		{
			bezier = new List<Vector3> { new Vector3(0f, 0f, 0f), new Vector3(0f, 4f, 0f), new Vector3(4f, 4f, 0f), new Vector3(4f, 0f, 0f) }
		};
		var move = new T_BF260004 { startTime = 1f, duration = 2f, pathToFollow = path };
		Assert.Equal(new Vector3(2f, 3f, 0f), move.GetPositionAtTime(2f));
		Vector3 position, direction;
		Assert.True(move.GetPositionAndDirectionAtTime(1f, out position, out direction));
		Assert.Equal(Vector3.up, direction);
		Assert.False(new T_BF260004 { startTime = 0f, duration = 1f }.GetPositionAndDirectionAtTime(0.5f, out position, out direction));

		var follow = new T_98E8F2F9 { startTime = 1f, duration = 2f, pathToFollow = path };
		follow.GetPositionAndRotationAtTime(new T_156BDACC.TimelineInfo { CurrentTime = 5f }, out position, out direction);
		Assert.Equal(Vector3.zero, position);
		Assert.Equal(Vector3.zero, direction);
	}

	// CAM-6: every view is letter- or pillarboxed to the target ratio and the PiP view pinned
	// inside the main one.
	[Fact]
	public void AspectRatioBoxesTheViewsAndPinsThePictureInPicture()
	{
		Screen.SetResolution(1920, 1200, true);
		Camera main = MainCamera();
		Camera pip = new GameObject("PiP", typeof(Camera)).GetComponent<Camera>();
		Place<PrototyperClient>(new GameObject("StoryTellerCamera", typeof(Camera)), c => c.m_pipCamera = pip);
		var bars = new GameObject("Letterbox").AddComponent<LetterboxBars>();
		Place<CameraAspectRatio>(new GameObject("AspectRatio"));
		Frames(1);
		AssertRect(new Rect(0f, 0.05f, 1f, 0.9f), main.rect);
		AssertRect(new Rect(1f - 0.31f, 0.95f - 0.28f, 0.3f, 0.27f), pip.rect);
		Assert.True(bars.gameObject.activeSelf);

		CameraAspectRatio.SetAspectRatioMode(eAspectRatioMode.kFourByThree);
		AssertRect(new Rect(1f / 12f, 0f, 5f / 6f, 1f), main.rect);
		Frames(2);
		Assert.False(bars.gameObject.activeSelf);
	}

	// CAM-7: surround view narrows the active camera's field of view and shows its box.
	[Fact]
	public void SurroundViewNarrowsTheActiveCamera()
	{
		Camera main = MainCamera();
		PrototyperClient client = StoryTeller();
		var camera = new CameraTimelineObject();
		camera.InitValues();
		client.camMgr.ActivateCamera(camera);
		var box = new GameObject("SurroundBox");
		Place<CameraSurroundViewComponent>(new GameObject("SurroundView"), s => s.surroundViewBox = box);
		float full = main.fieldOfView;

		CameraSurroundViewComponent.SetCameraSurroundViewMode(true);
		Assert.Equal(0.8f, T_421B9CDF.SurroundViewFOVPercent);
		Assert.Equal(full * 0.8f, main.fieldOfView, 3);
		Assert.True(box.activeSelf);

		CameraSurroundViewComponent.SetCameraSurroundViewMode(false);
		Assert.Equal(full, main.fieldOfView, 3);
		Assert.False(box.activeSelf);
	}

	// CAM-8: enabling a graph mode copies its camera settings into its camera object.
	[Fact]
	public void InternalCameraModeCopiesItsSettingsWhenEnabled()
	{
		StoryTeller();
		var mode = new Graph.ModeObjectInternalCamera { focalLength = 0f, clippingFar = 0.5f, aperture = 2.8f };
		mode.Enable(true);
		Assert.Equal(0.1f, mode.m_cam.focalLength);
		Assert.Equal(1f, mode.m_cam.clippingFar);
		Assert.Equal(0.01f, mode.m_cam.clippingNear);
		Assert.Equal(2.8f, mode.m_cam.aperture);

		mode.aperture = 4f;
		mode.PropertyChanged("aperture");
		Assert.Equal(2.8f, mode.m_cam.aperture);
		T_A6E913D1.Instance.m_graphManager.currentMode = mode;
		mode.PropertyChanged("aperture");
		Assert.Equal(4f, mode.m_cam.aperture);
	}

	// CAM-9: a slave camera copies the main camera's field of view, billboards face the 3D UI
	// camera, and the main camera is found again through the one last seen.
	[Fact]
	public void CameraHelpersFollowTheMainAndUICameras()
	{
		Camera main = MainCamera();
		main.fieldOfView = 50f;
		Camera slave = new GameObject("Slave", typeof(Camera)).GetComponent<Camera>();
		Place<T_4D93A7F7>(new GameObject("SlaveFov"), s => s.m_slaveCamera = slave);
		T_7240AD8F.Create();
		T_7240AD8F.s_ui3DCamera.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		var billboard = new GameObject("Billboard").AddComponent<FaceUICamera>();
		Frames(1);
		Assert.Equal(50f, slave.fieldOfView);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), billboard.transform.rotation) < 0.01f);

		// Once no camera is tagged main, the one last found still serves as the main camera.
		main.gameObject.tag = "Untagged";
		main.fieldOfView = 40f;
		Assert.Null(Camera.main);
		Frames(1);
		Assert.Equal(40f, slave.fieldOfView);
	}

	// The follow camera of free roam, following the main character standing at the origin.
	private static T_884A92DB FollowCamera(out T_C3DD66D9 character)
	{
		character = new GameObject("Player").AddComponent<T_C3DD66D9>();
		T_A6E913D1.Instance.SetMainCharacter(character);
		T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
		return new GameObject("FollowCamera").AddComponent<T_884A92DB>();
	}

	// CAM-1: the follow camera registers with the GameMaster and settles behind its character,
	// looking at it.
	[Fact]
	public void FollowCameraSettlesBehindItsCharacter()
	{
		Camera main = MainCamera();
		StoryTeller();
		T_C3DD66D9 lead;
		T_884A92DB follow = FollowCamera(out lead);
		Frames(3);
		Assert.Same(follow, T_A6E913D1.Instance.m_followCamera);
		Assert.True(follow.transform.position.z < -0.5f);
		Assert.InRange(follow.transform.position.x, -1f, 1f);
		Assert.True(Vector3.Dot(follow.transform.forward, Vector3.forward) > 0.5f);
		Assert.Equal(follow.transform.position, main.transform.position);

		follow.enabled = false;
		Assert.Contains(PlayerLoop.Log, l => l.StartsWith("Something has disabled the Follow Camera"));
	}

	// CAM-2: pointing the driving follow camera at a point turns the main camera to it and calls
	// back once there.
	[Fact]
	public void FollowCameraPointsAtATarget()
	{
		Camera main = MainCamera();
		StoryTeller();
		T_C3DD66D9 lead;
		T_884A92DB follow = FollowCamera(out lead);
		Frames(3);
		var driven = new CameraTimelineObject();
		driven.InitValues();
		follow.SetDrivenCam(driven);
		bool arrived = false;
		Vector3 target = follow.transform.position + new Vector3(10f, 0f, 0f);
		follow.PointAt(target, () => arrived = true);
		Frames(30);
		Assert.True(arrived);
		Assert.True(Vector3.Angle(main.transform.forward, target - main.transform.position) < 2f);
	}
}
