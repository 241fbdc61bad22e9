/*
 * Tests drive engine utilities through the EngineTest harness: attribute writes chosen by an id
 * pair, debug output routing, a timed position jitter, a weighted shuffle, named story-command
 * events, bone-list refresh, a story-variable debug window, a scene info window and a scale gizmo
 * drag. Each test builds its objects on fresh GameObjects, advances time with Frames and checks
 * the results in PlayerLoop.Log, in transforms or in model values. Private members are reached by
 * reflection, so anything they throw arrives wrapped in TargetInvocationException. Tests that need
 * the game master call Boot before building anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class UtilTests : EngineTest
{
	// UTIL-1
	[Fact]
	public void SetAttributeWritesTheFieldPickedByClassAndPropertyIds()
	{
		var wet = Place<T_6FC2A254>(new GameObject("wet"));
		// The class and property id pair used here is the one the setter accepts, so the field
		// changes and nothing is logged.
		T_65A0379D.SetAttributeFloat(wet, 1875026516u, 3840109956u, 0.4f);
		Assert.Equal(0.4f, wet.m_wetStrength);
		Assert.DoesNotContain("Unknown Class or Property", PlayerLoop.Log);

		// A wrong property id, then a wrong class id, then the right pair through the Vector2
		// setter each leave the field at 0.4 and each log one "Unknown Class or Property" line,
		// which makes three in all.
		T_65A0379D.SetAttributeFloat(wet, 1875026516u, 1u, 0.9f);
		T_65A0379D.SetAttributeFloat(wet, 7u, 3840109956u, 0.9f);
		T_65A0379D.SetAttributeVector2(wet, 1875026516u, 3840109956u, Vector2.one);
		Assert.Equal(0.4f, wet.m_wetStrength);
		Assert.Equal(3, PlayerLoop.Log.FindAll(l => l == "Unknown Class or Property").Count);
	}

	// UTIL-2
	[Fact]
	public void DebugOutputRoutesEveryChannelToTheConsole()
	{
		// The type is looked up by its name, and passing true to CreateInstance lets a non-public
		// constructor be used.
		Type type = typeof(T_65A0379D).Assembly.GetType("_1A25B0A83.DebugOutput");
		var output = (_1A25B0A83.IOutput)Activator.CreateInstance(type, true);
		var errors = 0;
		// Only entries logged with LogType.Error are counted, and exactly three of the calls below
		// must produce one.
		PlayerLoop.LogWritten += (line, logType) => { if (logType == LogType.Error) errors++; };
		output._145EFAE88("broken", true);
		output._1260ACCFA("careful", false);
		output._12C2FD698("plain", true);
		output._1CEC5F911("bright", false);
		output._140A7A799("Title", "Body");
		output._163A400F1("facts");
		output._1B86EC22A("busy");
		output._182DD07DA();
		output._1E42CA95D();
		// The fourth message is wrapped in a colour tag, the dialog writes its title and body as
		// two lines, and the last two calls add no lines at all.
		Assert.Equal(new[] { "broken", "careful", "plain", "<color=#0000f0ff>bright</color>", "Dialog: Title", "Dialog: Body", "Info: facts", "Status: busy" }, PlayerLoop.Log);
		Assert.Equal(3, errors);
	}

	// The jitter steps through its four positions on the countdown timer: a first random delay
	// under 0.3 s, then a full 0.3 s after every step.
	[Fact]
	public void JitterStepsOnTheTimerRestartedAfterEachStep()
	{
		var go = new GameObject("jitter");
		var jitter = Place<T_46F34931>(go);
		jitter.SetPosition(new Vector3(10f, 10f, 0f));
		var cycle = new[] { new Vector3(10f, 10f, 0f), new Vector3(11f, 10f, 0f), new Vector3(16f, 5f, 0f), new Vector3(5f, 5f, 0f) };
		// The start position is one of the four cycle points but not a fixed one, so the test
		// finds its index instead of assuming it.
		int index = Array.IndexOf(cycle, go.transform.localPosition);
		Assert.True(index >= 0);
		// A 0.3 s frame outlasts any first delay under 0.3 s, so exactly one step happens here.
		Frames(1, 0.3f);
		index = (index + 1) % 4;
		Assert.Equal(cycle[index], go.transform.localPosition);
		// 0.2 s is short of the restarted 0.3 s timer, but the next 0.2 s brings the total to 0.4
		// s and makes one more step.
		Frames(1, 0.2f);
		Assert.Equal(cycle[index], go.transform.localPosition);
		Frames(1, 0.2f);
		index = (index + 1) % 4;
		Assert.Equal(cycle[index], go.transform.localPosition);
	}

	private static T_A6E913D1 Boot()
	{
		return BootGameMaster();
	}

	// UTIL-3
	[Fact]
	public void WeightedShuffleDrawsEachResultAsOftenAsItsCountBeforeRefilling()
	{
		var shuffle = new WH_WeightedShuffle();
		MethodInfo pick = typeof(WH_WeightedShuffle).GetMethod("pickRandomResult", BindingFlags.NonPublic | BindingFlags.Instance);
		// With counts {2, 1}, every batch of three draws yields index 0 twice and index 1 once;
		// three rounds show that the pool refills after it empties.
		shuffle.Init(new[] { 2, 1 });
		for (int round = 0; round < 3; round++)
		{
			var drawn = new List<int>();
			for (int i = 0; i < 3; i++) drawn.Add((int)pick.Invoke(shuffle, null));
			drawn.Sort();
			Assert.Equal(new[] { 0, 0, 1 }, drawn);
		}
		// A pool whose only count is zero makes the draw index past its end, and reflection wraps
		// that IndexOutOfRangeException.
		shuffle.Init(new[] { 0 });
		var error = Assert.Throws<TargetInvocationException>(() => pick.Invoke(shuffle, null));
		Assert.IsType<IndexOutOfRangeException>(error.InnerException);
	}

	// Named events: a story command fires a name with its argument to every callback registered
	// under it; a destroyed listener has removed itself.
	[Fact]
	public void StoryCommandEventsReachTheListenersRegisteredUnderTheirName()
	{
		Boot();
		var lampA = new GameObject("lampA");
		lampA.AddComponent<Light>();
		lampA.AddComponent<T_29D26423>();
		var lampB = new GameObject("lampB");
		lampB.AddComponent<Light>().enabled = false;
		lampB.AddComponent<T_29D26423>();
		// One frame gives both listeners time to register before any command fires.
		Frames(1);
		var toggle = new STGeneralCommand { flags = new List<string> { "toggle", "lights" } };
		// The first flag names the event and the second is its argument, so both lamps flip: A
		// goes off and B comes on.
		toggle.Do(null);
		Assert.False(lampA.GetComponent<Light>().enabled);
		Assert.True(lampB.GetComponent<Light>().enabled);
		// Neither the "doors" argument nor a lone "lights" flag changes lamp A.
		new STGeneralCommand { flags = new List<string> { "toggle", "doors" } }.Do(null);
		new STGeneralCommand { flags = new List<string> { "lights" } }.Do(null);
		Assert.False(lampA.GetComponent<Light>().enabled);

		// After the destroy and one frame, the same command reaches only lamp B and turns it off.
		UnityEngine.Object.Destroy(lampA);
		Frames(1);
		toggle.Do(null);
		Assert.False(lampB.GetComponent<Light>().enabled);
	}

	// UTIL-7
	[Fact]
	public void BoneListIsRefreshedFromTheRigOnlyWhenItChanged()
	{
		var rig = new GameObject("Root");
		var hips = new GameObject("Hips");
		hips.transform.SetParent(rig.transform);
		var spine = new GameObject("Spine");
		spine.transform.SetParent(hips.transform);
		var bones = rig.AddComponent<T_FBE2EFC2>();
		// The list holds the names of the descendants of the root, in depth order, and leaves out
		// the root itself.
		bones.UpdateBoneList(true);
		Assert.Equal(new[] { "Hips", "Spine" }, bones.m_boneList);
		Assert.Equal("Root/Hips/Spine", T_FBE2EFC2.GetFullTransformPath(spine.transform));
		// Depth counts the root as 1, so Root is 1, Hips is 2 and Spine is 3.
		Assert.Equal(3, T_FBE2EFC2.GetTransformDepth(spine.transform));

		// Refreshing an unchanged rig keeps the same list object, and so does refreshing after
		// Hips is destroyed.
		List<string> kept = bones.m_boneList;
		bones.UpdateBoneList(true);
		Assert.Same(kept, bones.m_boneList);
		UnityEngine.Object.DestroyImmediate(hips);
		bones.UpdateBoneList(true);
		Assert.Same(kept, bones.m_boneList);
	}

	private static T_A243E23D Label(string name)
	{
		return new GameObject(name).AddComponent<T_A243E23D>();
	}

	// UTIL-4
	[Fact]
	public void DebugWindowListsStoryVariablesFiltersAndEditsThem()
	{
		T_A6E913D1 gm = Boot();
		Frames(1);
		GameStateModel model = StoryWorld.State(("E1_S01_door", 1), ("E2_S04_lamp", 2));
		var windowObject = new GameObject("DebugWindow");
		// The object stays inactive while every field is wired, so the component does not become
		// active until all its references are set.
		windowObject.SetActive(false);
		var window = windowObject.AddComponent<T_84399BD6>();
		window.m_stateNameLabel = Label("name");
		window.m_stateValueLabel = Label("value");
		window.m_stateInitialLabel = Label("initial");
		window.m_stateSearchLabel = new GameObject("search").AddComponent<T_B8EBF>();
		window.m_stateValueGrid = new GameObject("grid").AddComponent<UIGrid>();
		window.m_stateScrollView = new GameObject("scroll").AddComponent<UIDraggablePanel>();
		window.m_timelineNameLabel = Label("timelines");
		window.m_timelineTimeLabel = Label("time");
		window.m_timelineSpriteHighlight = new GameObject("highlight").AddComponent<UISprite>();
		window.m_mainCharWarning = new GameObject("warning").AddComponent<UISprite>();
		window.m_mainCharWarningTween = window.m_mainCharWarning.gameObject.AddComponent<TweenAlpha>();
		window.m_timelineValueGrid = new GameObject("timelineGrid").AddComponent<UIGrid>();
		window.m_timelineScrollView = new GameObject("timelineScroll").AddComponent<UIDraggablePanel>();
		windowObject.SetActive(true);
		window.OnOpen();

		Assert.Equal(new[] { "E1_S01_door", "E2_S04_lamp" }, window.m_currentEntriesDictionary.Keys.OrderBy(k => k));
		Assert.Equal("1", window.m_currentEntriesDictionary["E1_S01_door"].inputValue.value);
		// Episode 2, scene 4 puts the prefix "E2_S04_" into the search box and hides entries
		// without it.
		window.ShowEntriesForEpiScene(2, 4);
		Assert.Equal("E2_S04_", window.m_stateSearchLabel.value);
		Assert.False(window.m_currentEntriesDictionary["E1_S01_door"].entry.activeSelf);
		Assert.True(window.m_currentEntriesDictionary["E2_S04_lamp"].entry.activeSelf);
		// A free-text filter shows every entry whose name contains the text.
		window.UpdateVisibleStateLabels("door");
		Assert.True(window.m_currentEntriesDictionary["E1_S01_door"].entry.activeSelf);
		// Episode 0 shows the E2 entry again, so it is not filtered out by episode.
		window.ShowEntriesForEpisode(0);
		Assert.True(window.m_currentEntriesDictionary["E2_S04_lamp"].entry.activeSelf);

		T_B8EBF input = window.m_currentEntriesDictionary["E1_S01_door"].inputValue;
		// Submitting "5" writes 5 into the model, but the non-numeric "lots" below leaves it at 5.
		input.value = "5";
		input.Submit();
		Assert.Equal(5, model.GetVal("E1_S01_door"));
		window.SetVariableHandler("E1_S01_door", "lots");
		Assert.Equal(5, model.GetVal("E1_S01_door"));
		// A change made in the model is pushed back into the entry's text field.
		model.SetValue("E2_S04_lamp", 7);
		Assert.Equal("7", window.m_currentEntriesDictionary["E2_S04_lamp"].inputValue.value);
	}

	// UTIL-5
	[Fact]
	public void SceneInfoWindowPrintsTheTimeAndEachActorsEventsSinceTheLastPrint()
	{
		T_A6E913D1 gm = Boot();
		gm.gameObject.AddComponent<T_14474339>();
		var ui = Place<T_E7B3064D>(new GameObject("UIRoot"));
		var window = Place<T_E745DA90>(new GameObject("STInfoWindow"), w =>
		{
			w.m_seqInfo = new GameObject("seq").AddComponent<UILabel>();
			w.m_actorInfo = new GameObject("actors").AddComponent<UILabel>();
			w.m_scrollView = new GameObject("scroll").AddComponent<UIDraggablePanel>();
		});
		ui.OpenWindow("STInfoWindow", false);
		Assert.Same(window, T_E745DA90.Instance);
		var max = new Actors.ActorInstance { nodeName = "bob" };
		// Two events are owned by bob; the ownerless third one does not appear in the text.
		window.AddEvent(new _15C6DD6D9.T_A797A44A { owner = max });
		window.AddEvent(new _15C6DD6D9.T_A797A44A { owner = max });
		window.AddEvent(new _15C6DD6D9.T_A797A44A { owner = null });
		// Each frame prints the events gathered since the last print and then clears them, so the
		// next frame shows "(none)".
		Frames(1);
		Assert.Equal("bob:\n\t\t- Events: T_A797A44A T_A797A44A \n\t\t- Anims: (none)\n", window.m_actorInfo.text);
		Assert.EndsWith("00h:00m:00s:000ms", window.m_seqInfo.text);
		Frames(1);
		Assert.Equal("bob:\n\t\t- Events: (none)\n\t\t- Anims: (none)\n", window.m_actorInfo.text);

		// An event added while the window is closed does not show up after it reopens.
		ui.CloseWindow("STInfoWindow");
		window.AddEvent(new _15C6DD6D9.T_A797A44A { owner = max });
		ui.OpenWindow("STInfoWindow", false);
		Frames(1);
		Assert.DoesNotContain("T_A797A44A", window.m_actorInfo.text);
	}

	// UTIL-6
	[Fact]
	public void ScaleGizmoDragScalesTheBoundSceneObject()
	{
		var camera = new GameObject("camera").AddComponent<Camera>();
		// The gizmo needs a camera tagged MainCamera.
		camera.tag = "MainCamera";
		new GameObject("keyboard").AddComponent<T_7642E9D5>();
		var parts = new MeshFilter[4];
		for (int i = 0; i < 4; i++)
		{
			parts[i] = new GameObject("part" + i).AddComponent<MeshFilter>();
			parts[i].gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Gizmo"));
		}
		var gizmoObject = new GameObject("gizmo");
		gizmoObject.transform.position = new Vector3(0, 0, 10);
		T_EAA6F03B gizmo = Place<T_EAA6F03B>(gizmoObject, g => { g.m_axisParts = parts; g.m_selectedMaterial = new Material(Shader.Find("Selected")); });
		Frames(1);
		var sceneObject = new _169E4A3E.T_4B84CB26();
		var editor = new T_FF17406A();
		editor.BoundData(sceneObject);
		editor.Bind(sceneObject);
		gizmo.BindToScale(sceneObject);
		SmoothMousePosition.Position = Vector3.zero;
		SmoothMousePosition.Update(1f);
		gizmo.MouseDown(0);
		// A 40-pixel horizontal move at a quarter per pixel supplies 10 of the expected 11 on
		// every axis.
		SmoothMousePosition.Position = new Vector3(40, 0, 0);
		SmoothMousePosition.Update(1f);
		gizmo.MouseDrag(0);
		gizmo.MouseUp();
		// Free drags scale every axis by a quarter of the horizontal pixels.
		Assert.Equal(new Vector3(11, 11, 11), sceneObject.localScale);
	}
}
