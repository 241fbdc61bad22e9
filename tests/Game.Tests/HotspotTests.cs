using UnityEngine;
using Xunit;

public class HotspotTests : EngineTest
{
	private T_4679B25C m_manager;
	private UnityStandardAssets.ImageEffects.T_FA85E78 m_effect;

	public HotspotTests()
	{
		var camera = new GameObject("camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		m_effect = camera.AddComponent<UnityStandardAssets.ImageEffects.T_FA85E78>();
		m_manager = camera.AddComponent<T_4679B25C>();
	}

	private static Renderer Mesh(GameObject go, params Material[] materials)
	{
		var renderer = go.AddComponent<MeshRenderer>();
		renderer.materials = materials;
		return renderer;
	}

	private static Material NewMaterial()
	{
		return new Material(Shader.Find("Test"));
	}

	// HOT-6: selecting an object marks its renderers and its children's for the highlight pass and
	// turns the outline-and-hatch effect on with the object's mode and hatch scale; deselecting all
	// clears the marks and turns the effect off.
	[Fact]
	public void SelectedObjectIsHighlightedUntilDeselected()
	{
		var door = new GameObject("door");
		var doorRenderer = Mesh(door, NewMaterial());
		var handle = new GameObject("handle");
		handle.transform.SetParent(door.transform);
		var handleRenderer = Mesh(handle, NewMaterial());
		var highlight = Place<T_EE22C7E6>(door, h => h.m_hatchScale = new Vector2(2, 3));
		Frames(1);
		Assert.False(m_effect.enabled);

		highlight.UISelect(true);
		Frames(1);
		Assert.Equal(2f, doorRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.Equal(2f, handleRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.True(m_effect.enabled);
		Assert.Equal((int)T_4679B25C.HighlightMode.kOutlineHatch, m_effect.ActivePass);
		Assert.Equal(new Vector2(2, 3), m_effect.m_hatchScale);

		m_manager.DeselectAll();
		Assert.Equal(0f, doorRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.Equal(0f, handleRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.False(m_effect.enabled);
		Assert.False(highlight.m_isSelected);
	}

	// A transparent submesh (_Mode above 1) switches the effect to its transparent pass, and a mesh
	// index out of range marks submesh 0 only.
	[Fact]
	public void TransparentAndIndexedSubmeshesPickTheirPass()
	{
		var glass = new GameObject("glass");
		var opaque = NewMaterial();
		var clear = NewMaterial();
		clear.SetFloat("_Mode", 3f);
		var renderer = Mesh(glass, clear, opaque);
		var highlight = Place<T_EE22C7E6>(glass, h => { h.meshIndex = 5; h.m_highlightMode = T_4679B25C.HighlightMode.kOutline; });
		Frames(1);
		highlight.UISelect(true);
		Frames(1);

		Assert.Equal(2f, renderer.materials[0].GetFloat("_HighlightMask"));
		Assert.Equal(0f, renderer.materials[1].GetFloat("_HighlightMask"));
		Assert.Equal(5, m_effect.ActivePass);
	}

	// Characters take the character jitter, other objects the object jitter; deselecting through
	// the object (its flag off) leaves the manager with nothing selected.
	[Fact]
	public void CharactersUseTheirOwnJitterAndDeselectOnTheirFlag()
	{
		var body = new GameObject("body");
		var mesh = new GameObject("mesh");
		mesh.transform.SetParent(body.transform);
		var meshRenderer = Mesh(mesh, NewMaterial());
		var character = Place<T_58F8A8D8>(mesh);
		var prop = Place<T_EE22C7E6>(new GameObject("prop"));
		Mesh(prop.gameObject, NewMaterial());
		Frames(1);

		character.UISelect(true);
		Frames(1);
		Assert.Equal(m_manager.m_characterJitter, m_effect.m_outlineJitter);
		Assert.Equal(2f, meshRenderer.materials[0].GetFloat("_HighlightMask"));

		character.UISelect(false);
		Frames(1);
		Assert.Equal(0f, meshRenderer.materials[0].GetFloat("_HighlightMask"));
		Assert.False(m_effect.enabled);

		prop.UISelect(true);
		Frames(1);
		Assert.Equal(m_manager.m_objectJitter, m_effect.m_outlineJitter);
	}

	private static void BootGameMaster()
	{
		// The UI bundle manager lives for the process: a new boot starts without its bundles.
		if (T_1A8A2194.Instance != null)
		{
			T_1A8A2194.Instance.UnloadAll();
		}
		Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Frames(2);
	}

	private static _15C6DD6D9.T_6160F3EF Verb(string name, int position)
	{
		return new _15C6DD6D9.T_6160F3EF { nodeName = name, verbPosition = position, localizationKey = "VERB_" + name.ToUpperInvariant() };
	}

	private static T_244D769F HotspotObject(params _169E4A3E.T_C03E2C0[] children)
	{
		var hotspot = new T_244D769F { nodeName = "old_barn door" };
		foreach (var child in children)
		{
			hotspot.m_children.Add(child);
			child.parent = hotspot;
		}
		return hotspot;
	}

	// HOT-1 and HOT-2: attaching a scene hotspot to its story object offers the verbs that are
	// available now (depth first, only into conditionals that hold), each in its own slot, and
	// turns the trigger collider on.
	[Fact]
	public void HotspotOffersTheVerbsAvailableNow()
	{
		BootGameMaster();
		var a = Verb("look", 0);
		var b = Verb("take", 1);
		var c = Verb("open", 0);
		var condition = new _15C6DD6D9.T_9C3E8EFE { active = true };
		condition.m_children.Add(b);
		b.parent = condition;
		var hotspotObj = HotspotObject(a, condition, c);
		var go = new GameObject("door");
		var collider = go.AddComponent<BoxCollider>();
		var hotspot = Place<ST_Hotspot>(go);
		Frames(1);
		Assert.False(collider.enabled);

		hotspot.AttachToHotspotObject(hotspotObj);
		Assert.Equal(new[] { "Look", "Open" }, hotspot.m_activeVerbs.ConvertAll(v => v.nodeName));
		Assert.Equal(new[] { 0, 1 }, hotspot.m_activeVerbs.ConvertAll(v => v.verbPosition));
		Assert.True(collider.enabled);
	}

	// More than four verbs cannot be placed: the hotspot offers none and says why.
	[Fact]
	public void HotspotRefusesMoreVerbsThanSlots()
	{
		BootGameMaster();
		var hotspot = Place<ST_Hotspot>(new GameObject("crowded"));
		Frames(1);
		hotspot.AttachToHotspotObject(HotspotObject(Verb("a", 0), Verb("b", 1), Verb("c", 2), Verb("d", 3), Verb("e", 0)));
		Assert.Empty(hotspot.m_activeVerbs);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Too many active verbs have been assigned to hotspot: old_barn door"));
	}

	// HOT-7: the leave prompt is refused when more than one verb is active, with the reason logged.
	[Fact]
	public void InteractToLeaveNeedsExactlyOneVerb()
	{
		BootGameMaster();
		var go = new GameObject("exit");
		var hotspot = Place<ST_Hotspot>(go);
		Place<T_72121E22>(go);
		Frames(1);
		hotspot.AttachToHotspotObject(HotspotObject(Verb("leave", 0), Verb("look", 1)));
		PlayerLoop.SendMessage(go, "OnTriggerEnter", new object[] { null });
		Assert.Contains(PlayerLoop.Log, l => l.Contains("InteractToLeave: Trigger entered, but more than one verb is active"));
	}
	// HOT-8: the main character walking into a boundary turns the follow camera back the way it
	// came and blocks interaction; other bodies, and later entries, do nothing.
	[Fact]
	public void BoundaryTurnsThePlayerBack()
	{
		BootGameMaster();
		var player = new GameObject("Player");
		player.AddComponent<CapsuleCollider>();
		var character = player.AddComponent<T_C3DD66D9>();
		T_A6E913D1.Instance.SetMainCharacter(character);
		T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
		var follow = new GameObject("FollowCamera").AddComponent<T_884A92DB>();
		var boundary = new GameObject("boundary");
		var wall = boundary.AddComponent<BoxCollider>();
		Place<T_3BE79CFB>(boundary);
		Frames(2);
		Assert.True(wall.isTrigger);

		var crate = new GameObject("crate").AddComponent<BoxCollider>();
		PlayerLoop.SendMessage(boundary, "OnTriggerEnter", new object[] { crate });
		Assert.False(character.m_boundaryAnim);
		Assert.False(follow.m_isInteractionBlocked);

		player.transform.rotation = Quaternion.LookRotation(Vector3.right);
		PlayerLoop.SendMessage(boundary, "OnTriggerEnter", new object[] { player.GetComponent<Collider>() });
		Assert.True(character.m_boundaryAnim);
		Assert.True(follow.m_isInteractionBlocked);
		Assert.True(Vector3.Distance(Vector3.left, follow.centeredAimDirection) < 1e-4f);

		follow.m_isInteractionBlocked = false;
		PlayerLoop.SendMessage(boundary, "OnTriggerEnter", new object[] { player.GetComponent<Collider>() });
		Assert.False(follow.m_isInteractionBlocked);
	}

	// A verb button of the popup prefab.
	private static T_B611E532 ChoiceButton(Transform menu, eInteractMenu direction)
	{
		var go = new GameObject(direction.ToString());
		go.transform.SetParent(menu, false);
		var chosen = new GameObject("chosen").AddComponent<T_4609CBAE>();
		chosen.transform.SetParent(go.transform, false);
		chosen.m_tweens = new UITweener[] { chosen.gameObject.AddComponent<TweenAlpha>() };
		var fade = new GameObject("fade").AddComponent<T_2C4BC087>();
		fade.transform.SetParent(go.transform, false);
		fade.m_tween = fade.gameObject.AddComponent<TweenAlpha>();
		return Place<T_B611E532>(go, b =>
		{
			b.m_joyButton = direction;
			b.m_label = go.AddComponent<T_A243E23D>();
			b.m_controllerBtn = new GameObject("key").AddComponent<UISprite>();
			b.m_controllerBtnAnim = b.m_controllerBtn.gameObject.AddComponent<UISpriteAnimation>();
			b.m_chosenTween = chosen;
			b.m_fadeOutTween = fade;
		});
	}

	// HOT-5: the verb popup fills one button per active verb in its slot, places itself off the
	// arrow's end, and shows only while its anchor is in front of the camera; a choice made
	// interacts with the hotspot.
	[Fact]
	public void VerbPopupFollowsItsHotspot()
	{
		BootGameMaster();
		var pointAt = new GameObject("pointAt");
		pointAt.transform.position = new Vector3(0, 0, 5);
		var hotspot = Place<ST_Hotspot>(new GameObject("door"), h => h.m_pointAt = pointAt);
		var popupGo = new GameObject("interactUI");
		var menuGo = new GameObject("choices");
		menuGo.transform.SetParent(popupGo.transform, false);
		var buttons = new T_B611E532[4];
		for (int i = 0; i < 4; i++)
		{
			buttons[i] = ChoiceButton(menuGo.transform, (eInteractMenu)i);
		}
		var menu = Place<UIChoiceMenu>(menuGo, m => m.m_choices = buttons);
		var atlas = new GameObject("atlas").AddComponent<UIAtlas>();
		atlas.spriteList.Add(new UISpriteData { name = "Point_Arrow_Line_Quarter_Circle_01", width = 100, height = 50 });
		var arrow = new GameObject("arrow").AddComponent<UISprite>();
		arrow.atlas = atlas;
		var popup = Place<UIChoiceHotSpot>(popupGo, p =>
		{
			p.m_anchor = popupGo.AddComponent<WorldAnchor>();
			p.m_choiceUI = menu;
			p.m_arrow = arrow;
			p.m_arrowAnim = arrow.gameObject.AddComponent<UISpriteAnimation>();
			p.m_circleAnim = new GameObject("circle").AddComponent<UISpriteAnimation>();
		});
		Frames(1);
		hotspot.AttachToHotspotObject(HotspotObject(Verb("look", 0), Verb("take", 1)));

		popup.SetHotspot(hotspot);
		Assert.Same(hotspot, popup.hotSpotObj);
		Assert.Same(pointAt, popup.m_anchor.m_anchorObj);
		Assert.Equal("Look", buttons[0].m_label.text);
		Assert.Equal("Take", buttons[1].m_label.text);
		Assert.True(buttons[1].enabled);
		Assert.False(buttons[2].enabled);
		Assert.Equal(-1f, arrow.transform.localScale.x);
		Assert.Equal(136f, menu.transform.localPosition.x, 3);
		Assert.Equal(-90.6f, menu.transform.localPosition.y, 3);

		Assert.True(popup.CheckOnScreen());
		Assert.True(arrow.gameObject.activeSelf);
		pointAt.transform.position = new Vector3(0, 0, -5);
		Assert.False(popup.CheckOnScreen());
		Assert.False(arrow.gameObject.activeSelf);
		Assert.False(menu.gameObject.activeSelf);
	}
	private static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	// HOT-4: the open free-roam HUD shows a graffiti alert with the journal key in early episodes;
	// a burner message shows while the HUD takes input, and once hidden with its pending flag
	// cleared it does not come back, whereas a plain hide does.
	[Fact]
	public void FreeRoamHudShowsItsNotifications()
	{
		BootGameMaster();
		T_F8FE3E1C.s_hideUI = false;
		var go = new GameObject("FreeRoamWindow");
		var menu = Child<UIChoiceMenu>(go, "choices");
		menu.m_choices = new T_B611E532[0];
		var window = Place<T_F8FE3E1C>(go, w =>
		{
			w.m_isOpen = true;
			w.m_nameUI = Child<ChoiceWidget>(new GameObject("names"), "name");
			w.m_interactUI = Place<UIChoiceHotSpot>(menu.gameObject, p => { p.m_choiceUI = menu; p.m_anchor = menu.gameObject.AddComponent<WorldAnchor>(); });
			w.m_smsNotification = Child<T_4609CBAE>(go, "sms");
			w.m_smsButton = Child<UISprite>(go, "smsKey");
			w.m_smsSender = Child<T_A243E23D>(go, "sender");
			w.m_smsJournal = Child<T_A243E23D>(go, "smsJournal");
			w.m_smsTables = new[] { Child<UITable>(go, "smsTable0"), Child<UITable>(go, "smsTable1") };
			w.m_graffitiAlertNotification = Child<T_4609CBAE>(go, "graffiti");
			w.m_graffitiButton = Child<UISprite>(go, "graffitiKey");
			w.m_graffitiJournal = Child<T_A243E23D>(go, "graffitiJournal");
			w.m_graffitiTable = Child<UITable>(go, "graffitiTable");
			w.m_burnerSMS = Child<T_4609CBAE>(go, "burner");
			w.m_burnerButton = Child<UISprite>(go, "burnerKey");
			w.m_burnerTable = Child<UITable>(go, "burnerTable");
			w.m_interactToLeave = Child<T_C68D7AA3>(go, "leave");
		});
		try
		{
			// With no follow camera there is no saved pose to put back.
			Frames(1);
			Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("RestoreFollowCamera"));
			Assert.False(window.m_graffitiAlertNotification.gameObject.activeSelf);
			window.ShowGraffitiAlertNotification();
			Assert.True(window.m_graffitiAlertNotification.gameObject.activeSelf);
			Assert.Equal("GLOBAL_CODE_JOURNAL", window.m_graffitiJournal.textKey);

			window._113C1A8F5 = true;
			window.ShowBurnerNotification();
			Assert.True(window.m_burnerSMS.gameObject.activeSelf);
			window.HideBurner(false);
			window.CheckBurnerSMS();
			Assert.True(window.m_burnerSMS.gameObject.activeSelf);
			window.HideBurner(true);
			window.CheckBurnerSMS();
			Assert.False(window.m_burnerSMS.gameObject.activeSelf);
		}
		finally
		{
			// The name pool is static: later tests start without one, as before this HUD woke.
			typeof(T_F8FE3E1C).GetField("s_namePool", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			T_F8FE3E1C.s_namePoolReady = false;
		}
	}

	// A scene hotspot as a level scene holds it: trigger collider, tag and hotspot component.
	private static ST_Hotspot SceneHotspot(string tag)
	{
		var go = new GameObject(tag);
		go.AddComponent<BoxCollider>();
		Place<TagComponent>(go, t => t.m_friendlyName = tag);
		return Place<ST_Hotspot>(go);
	}

	// A free-roam mode whose hotspot objects name the scene hotspots by tag.
	private static _15C6DD6D9.T_A0855345 Freeroam(params string[] tags)
	{
		var freeroam = new _15C6DD6D9.T_A0855345 { nodeName = "roam_mode" };
		foreach (string tag in tags)
		{
			var hotspot = new T_244D769F { nodeName = tag, tagReference = tag };
			freeroam.m_children.Add(hotspot);
			hotspot.parent = freeroam;
		}
		return freeroam;
	}

	// HOT-3: entering free roam links its hotspot objects to the scene hotspots of the same tag (a
	// second object with a tag already linked is refused), and hands the follow camera the mode's
	// camera and lock; leaving takes both back and unlinks the hotspots.
	[Fact]
	public void FreeRoamLinksItsTaggedHotspotsAndDrivesTheFollowCamera()
	{
		T_A6E913D1 master = StoryWorld.Boot();
		StoryWorld.State();
		var client = new GameObject("StoryTeller", typeof(Camera)).AddComponent<PrototyperClient>();
		Place<T_9A8C5124>(new GameObject("TransitionWindow"), w => w.m_fade = new GameObject("Fade").AddComponent<UISprite>());
		var follow = new GameObject("FollowCamera").AddComponent<T_884A92DB>();
		ST_Hotspot door = SceneHotspot("door");
		ST_Hotspot desk = SceneHotspot("desk");
		Frames(1);
		var camera = new _15C6DD6D9.CameraTimelineObject { nodeName = "FreeroamCamera" };
		_15C6DD6D9.T_A0855345 freeroam = Freeroam("door", "desk", "door");
		freeroam.isFreeLook = true;
		freeroam.lockTypeEnum = _15C6DD6D9.T_A0855345.eLockType.kPoint;
		freeroam.freeroamCamera = camera;
		var roam = new _15C6DD6D9._14FDF87F1.T_BBB6DDD9 { nodeName = "roam", freeroamObject = freeroam };
		// Loaded as a level loads its scene projects, then made the active project.
		_15C6DD6D9.T_8BE82202 project = StoryWorld.Project(roam, camera);
		project.PostLoadLate();
		project.SetActiveProject(freeroam);

		master.m_graphManager.JumpToModeObject(freeroam);
		Assert.Equal(eGameMode.kFreeRoam, master.m_gameModeManager.CurrentMode);
		Assert.Equal(new[] { door, desk }, freeroam.GetAssociatedSTHotspots());
		Assert.Same(freeroam.m_children[0], door.m_hotspotObj);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Duplicate tag linked: door"));
		Assert.True(follow.m_isPointLocked);
		Assert.Same(camera, follow.m_camera);
		Assert.Same(camera, client.camMgr.activeCamera);

		freeroam.Enable(false);
		Assert.Null(follow.m_camera);
		Assert.False(follow.IsLocked);
		Assert.Empty(freeroam.GetAssociatedSTHotspots());
		Assert.Null(door.m_hotspotObj);
	}

	// Without a follow camera, entering free roam reports it.
	[Fact]
	public void FreeRoamWithoutFollowCameraReportsIt()
	{
		StoryWorld.Boot();
		StoryWorld.State();
		_15C6DD6D9.T_A0855345 freeroam = Freeroam("door");
		StoryWorld.Project(new _15C6DD6D9._14FDF87F1.T_BBB6DDD9 { nodeName = "roam", freeroamObject = freeroam });

		freeroam.Activate();
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Error in FreeroamObject.Enable(), tried to enable a freeroam but there is no instance of FollowCamera"));
	}
}
