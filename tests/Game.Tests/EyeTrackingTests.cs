using System.Runtime.InteropServices;
using _15C6DD6D9;
using _15C6DD6D9._14FDF87F1;
using _169E4A3E;
using Tobii.Gaming.Internal;
using OSuite;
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
		// The wardrobe's bonus outfit state lives for the process.
		CustomizationWindow.s_DLCOutfitSelect = false;
		CustomizationWindow.s_DLCChoiceValue = 3;
		CustomizationWindow.s_DLCOutfitValue = int.MinValue;
		CustomizationWindow.s_returnedFromDLC = false;
		T_F8FE3E1C.RemoveAllTriggers();
		base.Dispose();
	}

	// Free roam with the follow camera driving the main camera: the boot scene's cameras, the
	// StoryTeller client, the GameMaster, the timelines and the UI's fade window, and the main
	// character, whose head the tracker can turn.
	private static T_884A92DB FreeRoam(out Transform head)
	{
		var camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		CameraTests.StoryTeller();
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

	// The free-roam window as its prefab builds it: the interact popup with one choice, the name
	// label template of the hotspots' pool, and its notifications.
	private static T_F8FE3E1C FreeRoamWindow()
	{
		var atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		atlas.spriteList.Add(new UISpriteData { name = "Point_Arrow_Line_Quarter_Circle_01", width = 64, height = 64 });
		var window = UiWorld.Window<T_F8FE3E1C>("FreeRoamWindow", w =>
		{
			System.Func<string, T_2C4BC087> fade = name =>
			{
				var tween = UiWorld.Child<UISprite>(w, name).gameObject.AddComponent<TweenAlpha>();
				tween.enabled = false;
				var resetter = tween.gameObject.AddComponent<T_2C4BC087>();
				resetter.m_tween = tween;
				return resetter;
			};
			var popup = UiWorld.Child<Transform>(w, "Interact");
			var choice = Place<T_B611E532>(new GameObject("Choice"), c =>
			{
				c.m_label = UiWorld.Label(w, "ChoiceLabel");
				c.m_controllerBtn = UiWorld.Child<UISprite>(w, "ChoiceKey");
				c.m_controllerBtnAnim = c.m_controllerBtn.gameObject.AddComponent<UISpriteAnimation>();
				c.m_chosenTween = UiWorld.TweenGroup(w, "Chosen", 0.2f);
				c.m_fadeOutTween = fade("ChoiceFade");
			});
			var menu = Place<UIChoiceMenu>(new GameObject("Choices"), m => m.m_choices = new[] { choice });
			menu.transform.SetParent(popup, false);
			w.m_interactUI = Place<UIChoiceHotSpot>(popup.gameObject, u =>
			{
				u.m_choiceUI = menu;
				u.m_anchor = popup.gameObject.AddComponent<WorldAnchor>();
				u.m_arrow = UiWorld.Child<UISprite>(popup, "Arrow");
				u.m_arrow.atlas = atlas;
				u.m_arrowAnim = u.m_arrow.gameObject.AddComponent<UISpriteAnimation>();
				u.m_circleAnim = UiWorld.Child<UISpriteAnimation>(popup, "Circle");
			});
			var names = UiWorld.Child<Transform>(w, "Names");
			w.m_nameUI = Place<ChoiceWidget>(new GameObject("Name"), n =>
			{
				n.transform.SetParent(names, false);
				n.m_widget = n.gameObject.AddComponent<UISprite>();
				n.m_anchor = n.gameObject.AddComponent<WorldAnchor>();
				n.m_name = UiWorld.Label(n, "Label");
				n.m_nameJitter = UiWorld.Child<T_46F34931>(n, "Jitter");
				n.m_arrow = UiWorld.Child<UISprite>(n, "Arrow");
				n.m_arrow.atlas = atlas;
				n.m_arrowAnim = n.m_arrow.gameObject.AddComponent<UISpriteAnimation>();
				n.m_tweenResetter = fade("NameFade");
			});
			w.m_smsNotification = UiWorld.TweenGroup(w, "Sms", 0.2f);
			w.m_graffitiAlertNotification = UiWorld.TweenGroup(w, "Graffiti", 0.2f);
			w.m_burnerSMS = UiWorld.TweenGroup(w, "Burner", 0.2f);
			w.m_smsButton = UiWorld.Child<UISprite>(w, "SmsKey");
			w.m_graffitiButton = UiWorld.Child<UISprite>(w, "GraffitiKey");
			w.m_burnerButton = UiWorld.Child<UISprite>(w, "BurnerKey");
			w.m_smsSender = UiWorld.Label(w, "Sender");
			w.m_smsJournal = UiWorld.Label(w, "SmsJournal");
			w.m_graffitiJournal = UiWorld.Label(w, "GraffitiJournal");
			w.m_smsTables = new[] { UiWorld.Child<UITable>(w, "SmsTable0"), UiWorld.Child<UITable>(w, "SmsTable1") };
			w.m_graffitiTable = UiWorld.Child<UITable>(w, "GraffitiTable");
			w.m_burnerTable = UiWorld.Child<UITable>(w, "BurnerTable");
			w.m_interactToLeave = UiWorld.Child<T_C68D7AA3>(w, "Leave");
			w.m_interactToLeave.m_label = UiWorld.Label(w, "LeaveLabel");
		});
		return window;
	}

	private static ST_Hotspot Hotspot(string name, Vector3 position)
	{
		var go = new GameObject(name, typeof(BoxCollider), typeof(TagComponent));
		go.transform.position = position;
		return Place<ST_Hotspot>(go, h => { h.m_pointAt = go; h.m_interactDistanceOverride = 50f; });
	}

	// EYE-2: with world interaction on, the hotspot the player looks at gets the interact popup,
	// after the gaze has dwelt on it; without a fresh gaze point the one ahead of the camera does.
	[Fact]
	public void GazePicksTheHotspotToInteractWith()
	{
		Transform head;
		T_884A92DB follow = FreeRoam(out head);
		Camera.main.gameObject.AddComponent<ExtendedViewFirstPerson>();
		Opt_GraphicsPrefs.EyeTracking.SetEyetrackingEnabled(1);
		Opt_GraphicsPrefs.EyeTracking.SetWorldInteractionEnabled(1);
		TobiiHost.ConnectForTest(true);
		T_F8FE3E1C window = FreeRoamWindow();
		window.OpenWindow();
		Frames(2);
		Vector3 ahead = follow.transform.position + follow.transform.forward * 6f;
		ST_Hotspot front = Hotspot("Front", ahead);
		ST_Hotspot side = Hotspot("Side", ahead + follow.transform.right * 2f);
		Frames(1);
		T_F8FE3E1C.AddTrigger(front);
		T_F8FE3E1C.AddTrigger(side);

		Vector3 gaze = Camera.main.ScreenToViewportPoint(Camera.main.WorldToScreenPoint(side.transform.position));
		for (int i = 0; i < 10; i++)
		{
			TobiiHost.FeedForTest(gaze, Vector3.zero, Quaternion.identity);
			Frames(1);
		}
		Assert.Same(side, window.m_interactUI.hotSpotObj);

		Frames(15);
		Assert.Same(front, window.m_interactUI.hotSpotObj);
	}

	// The wardrobe window as its prefab builds it: the select, back and done buttons and the hover
	// label that names the highlighted outfit.
	private static CustomizationWindow WardrobeWindow()
	{
		return UiWorld.Window<CustomizationWindow>("CustomizationWindow", w =>
		{
			w.m_backButton = UiWorld.Button(w, "Back");
			w.m_selectButton = UiWorld.Button(w, "Select");
			w.m_doneButton = UiWorld.Button(w, "Done");
			w.m_buttonTable = UiWorld.Child<UITable>(w, "Buttons");
			w.m_hoverEffect = Place<HoverEffect>(new GameObject("Hover"), h =>
			{
				h.transform.SetParent(w.transform, false);
				h.m_anchor = h.gameObject.AddComponent<WorldAnchor>();
				h.m_label = UiWorld.Label(h, "Label");
				h.m_background = UiWorld.Child<UISprite>(h, "Background");
			});
		});
	}

	// The game data: an episode and the outfits the player owns, named OUTFIT_<NAME>, with values
	// from 1 on.
	private static void WriteOutfits(params string[] names)
	{
		var outfits = new System.Text.StringBuilder();
		for (int i = 0; i < names.Length; i++)
		{
			outfits.Append(",{\"$type\":\"JALVEVIA.T_50C082ED\",\"nodeName\":\"" + names[i] + "\",\"nameKey\":\"OUTFIT_" + names[i].ToUpper() +
				"\",\"bundleName\":\"" + names[i].ToLower() + "\",\"variableValue\":" + (i + 1) + "}");
		}
		WriteGameData("{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E1\"}" + outfits);
	}

	// The wardrobe hotspot 6 ahead of the camera carries the container, whose character faces the
	// camera's way; outfit i (value i + 1) lies offsets[i] along the camera's right axis.
	private static JALVEVIA._14FDF87F1.T_425E4DF5 Wardrobe(float[] offsets, out CustomizationObject[] outfits)
	{
		Transform view = Camera.main.transform;
		var wardrobeObject = new GameObject("Wardrobe", typeof(BoxCollider));
		wardrobeObject.transform.position = view.position + view.forward * 6f;
		Place<TagComponent>(wardrobeObject, t => t.m_friendlyName = "Wardrobe");
		ST_Hotspot wardrobe = Place<ST_Hotspot>(wardrobeObject, h => h.m_pointAt = wardrobeObject);
		CustomizationContainer container = wardrobeObject.AddComponent<CustomizationContainer>();
		container.m_charTransformObj = new GameObject("Character");
		container.m_charTransformObj.transform.rotation = view.rotation;
		outfits = new CustomizationObject[offsets.Length];
		for (int i = 0; i < offsets.Length; i++)
		{
			int value = i + 1;
			outfits[i] = Place<CustomizationObject>(new GameObject("Outfit" + i), o => { o.m_outfitVariable = value; o.m_AnchorObj = o.gameObject; });
			outfits[i].transform.SetParent(wardrobe.transform, false);
			outfits[i].transform.position = wardrobe.transform.position + view.right * offsets[i];
		}
		var freeLook = new CameraTimelineObject();
		freeLook.InitValues();
		return new JALVEVIA._14FDF87F1.T_425E4DF5 { nodeName = "wardrobe", Hotspot = new T_244D769F { stHotspot = wardrobe }, FreeLookCam = freeLook };
	}

	// The wardrobe node, entered through the graph of a project that also holds the other nodes,
	// hands the container to the window.
	private static void Enter(JALVEVIA._14FDF87F1.T_425E4DF5 node, params T_C03E2C0[] others)
	{
		var contents = new System.Collections.Generic.List<T_C03E2C0> { node };
		contents.AddRange(others);
		StoryWorld.Project(contents.ToArray());
		T_A6E913D1.Instance.m_graphManager.JumpToModeObject(node.modeObject);
		Frames(2);
	}

	// EYE-3: the wardrobe's graph node hands its container to the window, which highlights the
	// outfit the player looks at even while the camera faces another one.
	[Fact]
	public void GazeHighlightsTheOutfitLookedAt()
	{
		WriteOutfits("Hoodie", "Punk");
		Transform head;
		FreeRoam(out head);
		StoryWorld.State();
		Camera.main.gameObject.AddComponent<ExtendedViewFirstPerson>();
		Opt_GraphicsPrefs.EyeTracking.SetEyetrackingEnabled(1);
		Opt_GraphicsPrefs.EyeTracking.SetWorldInteractionEnabled(1);
		TobiiHost.ConnectForTest(true);
		CustomizationWindow window = WardrobeWindow();
		window.OpenWindow();

		// Outfit 1 lies ahead of the camera, outfit 0 far to its left.
		Transform view = Camera.main.transform;
		CustomizationObject[] outfits;
		Enter(Wardrobe(new[] { -6f, 0f }, out outfits));
		Vector3 facing = view.forward;
		Assert.True(outfits[1].m_isSelected);

		Vector3 gaze = Camera.main.ScreenToViewportPoint(Camera.main.WorldToScreenPoint(outfits[0].transform.position));
		for (int i = 0; i < 2; i++)
		{
			TobiiHost.FeedForTest(gaze, Vector3.zero, Quaternion.identity);
			Frames(1);
		}
		Assert.True(outfits[0].m_isSelected);
		Assert.False(outfits[1].m_isSelected);
		Assert.Equal("OUTFIT_HOODIE", window.m_hoverEffect.m_label.text);
		Assert.Equal(facing, view.forward);
	}

	// UI-21: the window lists the outfits left to right along the character's right axis and
	// highlights the one ahead of the camera; picking it plays the changing sequence and swaps the
	// outfit, and closing the wardrobe logs the outfit to the online service.
	[Fact]
	public void WardrobeListsOutfitsLeftToRightAndLogsThePick()
	{
		WriteOutfits("Hoodie", "Punk", "Jacket");
		// Steam runs and signs the player in to the online service, which takes the analytics.
		OnlineSuite.Service = new LocalService();
		T_745393DF.m_userFuncBlocked = false;
		new GameObject("steam").AddComponent<T_BED54664>();
		Transform head;
		FreeRoam(out head);
		// The graph plays on by itself, as the hotspot's interaction leaves it.
		T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode = true;
		StoryWorld.State();
		CustomizationWindow window = WardrobeWindow();
		window.OpenWindow();

		// The camera looks at x = 1; the outfits are found in the order x = 0, 1, -1.
		var changing = new T_F45060BF { nodeName = "changing", sequence = new T_58A5E6E2 { nodeName = "Changing", sequenceEndTime = 5f } };
		CustomizationObject[] outfits;
		JALVEVIA._14FDF87F1.T_425E4DF5 node = Wardrobe(new[] { -1f, 0f, -2f }, out outfits);
		node.sequenceChanging = changing;
		Enter(node, changing);
		var listed = (System.Collections.Generic.List<CustomizationObject>)typeof(CustomizationWindow)
			.GetField("CustomizableNodes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);
		Assert.Equal(new[] { outfits[2], outfits[0], outfits[1] }, listed);
		Assert.True(listed[2].m_isSelected);

		window.OnSelect();
		Frames(1);
		Assert.Same(changing, T_A6E913D1.Instance.m_graphManager.CurrentGraphNode);
		Assert.Equal(2, T_A6E913D1.Instance.m_gameDataManager.GetCurrentOutfitID());
		window.DoChangeOutfit();
		window.OnDone(false);
		Frames(3);
		Metric metric = null;
		foreach (Metric m in OnlineSuite.Service.Metrics)
		{
			if (m.Name == "customize") metric = m;
		}
		Assert.Equal("OUTFIT_PUNK", metric.Properties["s_outfit"]);
	}

	// UI-21: a bonus outfit whose dialog choice index the node has no slot for is left out of the
	// list; a bonus outfit with an open choice is named by the bonus group and, when picked, hands
	// the graph to its dialog choice while the camera waits.
	[Fact]
	public void BonusOutfitPickGoesToItsDialogChoice()
	{
		WriteOutfits("Hoodie", "Punk", "Jacket");
		Transform head;
		T_884A92DB follow = FreeRoam(out head);
		T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode = true;
		StoryWorld.State();
		CustomizationWindow window = WardrobeWindow();
		window.OpenWindow();

		// Ahead of the camera a bonus outfit with no choice slot (index 3), a little to its left
		// one with the first slot.
		CustomizationObject[] outfits;
		JALVEVIA._14FDF87F1.T_425E4DF5 node = Wardrobe(new[] { 0f, -0.5f, 2f }, out outfits);
		outfits[0].isDLCItem = true;
		outfits[0].DLCDialogChoiceObjectIndex = 3;
		outfits[1].isDLCItem = true;
		var bonus = StoryWorld.DialogNode("bonus", StoryWorld.Choice("Take", null, T_5B75ACD9.eChoicePositions.kLeft));
		node.DLCDialogChoice01 = bonus;
		Enter(node, bonus);
		Assert.False(outfits[0].m_isSelected);
		Assert.True(outfits[1].m_isSelected);
		Assert.Equal(CustomizationWindow.c_dlcOutfitGroupNameKey, window.m_hoverEffect.m_label.text);

		window.OnSelect();
		Assert.Same(bonus, T_A6E913D1.Instance.m_graphManager.NextNode);
		Assert.True(follow.m_isInteractionBlocked);
	}
}
