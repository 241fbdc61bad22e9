using System.Runtime.InteropServices;
using _15C6DD6D9;
using Tobii.Gaming.Internal;
using UnityEngine;
using Xunit;

// Reads the head's yaw after the head pose mirroring has turned it, before the end of the frame.
public class HeadYawProbe : MonoBehaviour
{
	public Transform m_head;
	public float m_yaw;

	private void LateUpdate()
	{
		m_yaw = Mathf.DeltaAngle(0f, m_head.localEulerAngles.y);
	}
}

public class EyeTrackingTests : EngineTest
{
	public override void Dispose()
	{
		TobiiHost.ConnectForTest(false);
		base.Dispose();
	}

	// Free roam with the follow camera driving the main camera: the boot scene's cameras, the
	// StoryTeller client, the GameMaster, the timelines and the UI's fade window, and the main
	// character, whose head the tracker can turn.
	private static T_884A92DB FreeRoam(out Transform head)
	{
		var camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		Place<PrototyperClient>(new GameObject("StoryTellerCamera", typeof(Camera))).gameObject.AddComponent<T_9D30EC99>();
		T_E7B3064D.s_uiSceneLoaded = null; // a fresh process: no handler of an earlier GameMaster
		new GameObject("GameMaster").AddComponent<T_A6E913D1>();
		Debug.logger.logEnabled = true;
		new GameObject("Timelines").AddComponent<T_14474339>();
		Place<T_9A8C5124>(new GameObject("TransitionWindow"), w => w.m_fade = new GameObject("Fade").AddComponent<UISprite>());
		var bob = new GameObject("Bob").AddComponent<T_C3DD66D9>();
		head = new GameObject("HeadParent").transform;
		head.SetParent(bob.transform);
		bob.gameObject.AddComponent<CharacterAddons.ThirdPersonCharacterAddon>().headParentXform = head;
		T_A6E913D1.Instance.SetMainCharacter(bob);
		T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
		T_884A92DB follow = new GameObject("FollowCamera").AddComponent<T_884A92DB>();
		Frames(3);
		var driven = new CameraTimelineObject();
		driven.InitValues();
		follow.SetDrivenCam(driven);
		return follow;
	}

	private static void TrackedFrames(int count, float headYaw)
	{
		for (int i = 0; i < count; i++)
		{
			TobiiHost.FeedForTest(new Vector2(0.5f, 0.5f), Vector3.zero, Quaternion.Euler(0f, headYaw, 0f));
			Frames(1);
		}
	}

	// EYE-1: in a locked free-roam view the follow camera looks around by the player's head yaw,
	// scaled by the field of view, while extended view is switched on.
	[Fact]
	public void HeadYawTurnsTheLockedFollowCamera()
	{
		Transform head;
		T_884A92DB follow = FreeRoam(out head);
		Camera.main.gameObject.AddComponent<ExtendedViewThirdPerson>();
		Opt_GraphicsPrefs.EyeTracking.SetEyetrackingEnabled(1);
		Opt_GraphicsPrefs.EyeTracking.SetEViewEnabled(0);
		follow.LockCameraToPoint(follow.transform.position);
		TobiiHost.ConnectForTest(true);
		TrackedFrames(30, 15f);
		Vector3 straight = follow.transform.forward;

		Opt_GraphicsPrefs.EyeTracking.SetEViewEnabled(1);
		TrackedFrames(60, 15f);
		float expected = 15f * Camera.main.fieldOfView / 40f;
		Assert.Equal(expected, Vector3.Angle(straight, follow.transform.forward), 1);
	}

	// EYE-4: with extended view on, the follow camera puts head pose mirroring on the main camera,
	// which turns the character's head by the player's head pose, fresh each frame.
	[Fact]
	public void HeadPoseTurnsTheCharactersHead()
	{
		Transform head;
		FreeRoam(out head);
		Opt_GraphicsPrefs.EyeTracking.SetEyetrackingEnabled(1);
		Opt_GraphicsPrefs.EyeTracking.SetEViewEnabled(1);
		TrackedFrames(2, 20f);
		HeadPoseMirroring mirroring = Camera.main.GetComponent<HeadPoseMirroring>();
		Assert.NotNull(mirroring);
		HeadYawProbe probe = mirroring.gameObject.AddComponent<HeadYawProbe>();
		probe.m_head = head;
		TrackedFrames(2, 20f);
		Assert.False(mirroring.IsEnabled);
		Assert.Equal(0f, probe.m_yaw, 3);

		TobiiHost.ConnectForTest(true);
		TrackedFrames(40, 20f);
		Assert.True(mirroring.IsEnabled);
		Assert.Equal(20f, probe.m_yaw, 0);
		Assert.Equal(Quaternion.identity, head.localRotation);

		Opt_GraphicsPrefs.EyeTracking.SetEViewEnabled(0);
		TrackedFrames(1, 20f);
		Assert.False(mirroring.IsEnabled);
	}

	// The options window's eye-tracking page as its prefab builds it: a menu of four on/off
	// selectors and two sensitivity sliders.
	private static EyetrackingSettings SettingsPage()
	{
		var page = new GameObject("EyetrackingSettings");
		page.SetActive(false);
		var menu = new GameObject("Buttons").AddComponent<T_51AF6A60>();
		menu.transform.SetParent(page.transform);
		menu.m_buttons = new System.Collections.Generic.List<T_9E2FDFCF>();
		System.Func<string, MenuOptionSelector> selector = name =>
		{
			var item = Place<MenuOptionSelector>(new GameObject(name), o =>
			{
				o.m_label = new GameObject("Label").AddComponent<T_A243E23D>();
				o.m_leftArrow = new GameObject("Left").AddComponent<UISprite>();
				o.m_rightArrow = new GameObject("Right").AddComponent<UISprite>();
				o.m_optionText = new[] { "Off", "On" };
				o.m_optionTextKeys = new string[0];
			});
			item.transform.SetParent(menu.transform);
			menu.m_buttons.Add(item);
			return item;
		};
		System.Func<string, SliderButton> slider = name =>
		{
			var item = Place<SliderButton>(new GameObject(name), b => b.m_slider = new GameObject("Slider").AddComponent<UISlider>());
			item.transform.SetParent(menu.transform);
			menu.m_buttons.Add(item);
			return item;
		};
		var settings = page.AddComponent<EyetrackingSettings>();
		settings.m_buttons = menu;
		settings.m_EyetrackingEnabled = selector("Eyetracking");
		settings.m_EViewEnabled = selector("ExtendedView");
		settings.m_WorldInteractionEnabled = selector("WorldInteraction");
		settings.m_JournalInteractionEnabled = selector("JournalInteraction");
		settings.m_EViewGazeSensitivity = slider("GazeSensitivity");
		settings.m_EViewHeadSensitivity = slider("HeadSensitivity");
		page.SetActive(true);
		return settings;
	}

	// EYE-5: the settings page stores the player's choices, restores the defaults, and takes no
	// input while no tracker is connected.
	[Fact]
	public void SettingsPageStoresChoicesAndNeedsATracker()
	{
		EyetrackingSettings settings = SettingsPage();
		settings.Setup();
		Assert.False(settings.m_EViewEnabled.AcceptingInput);

		settings.m_EViewEnabled.SetCurrentOption(0);
		settings.m_EViewGazeSensitivity.SetValue(0.2f);
		Assert.Equal(0, Opt_GraphicsPrefs.EyeTracking.GetEViewEnabled());
		Assert.False(Opt_GraphicsPrefs.EyeTracking.IsExtendedViewAvailable());
		Assert.Equal(0.2f, Opt_GraphicsPrefs.EyeTracking.GetGazeViewSensitivity());

		settings.ResetToDefault();
		Assert.Equal(1, Opt_GraphicsPrefs.EyeTracking.GetEViewEnabled());
		Assert.Equal(0.5f, Opt_GraphicsPrefs.EyeTracking.GetGazeViewSensitivity());
		Assert.Equal(1f, Opt_GraphicsPrefs.EyeTracking.GetHeadViewSensitivity());

		TobiiHost.ConnectForTest(true);
		settings.Setup();
		Assert.True(settings.m_EViewEnabled.AcceptingInput);
		Assert.True(settings.Back());
		Assert.False(settings.gameObject.activeSelf);
	}

	// EYE-6: the settings button opens the tracker maker's page through the engine.
	[Fact]
	public void UrlButtonOpensTheTobiiPage()
	{
		Debug.logger.logEnabled = true;
		var opener = new GameObject("settings").AddComponent<TobiiURLOpener>();
		opener.OpenTobiiURL();
		Assert.Contains("Application.OpenURL: http://www.tobiigaming.com/discover", PlayerLoop.Log);
	}

	// EYE-7: the interop structs keep their native layout (timestamp first, then the values).
	[Fact]
	public void InteropStructsKeepTheirNativeLayout()
	{
		Assert.Equal(16, Marshal.SizeOf<Tobii.GameIntegration.GazePoint>());
		Assert.Equal(32, Marshal.SizeOf<Tobii.GameIntegration.HeadPose>());
		Assert.Equal(8, (int)Marshal.OffsetOf<Tobii.GameIntegration.GazePoint>("X"));
		Assert.Equal(20, (int)Marshal.OffsetOf<Tobii.GameIntegration.HeadPose>("Position"));
	}
}
