using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using _15C6DD6D9;
using _169E4A3E;
using _169E4A3E._157877B0D;
using LB.TimelineMarkers;

public class TimelineTests : EngineTest
{
	public TimelineTests()
	{
		// The boot scene's GameMaster object carries the timeline manager.
		StoryWorld.Boot();
		// Several tests assert on logged messages, so logging has to be on.
		Debug.logger.logEnabled = true;
	}

	// A loaded scene project: its nodes created under it, made the active project.
	private static T_8BE82202 Project(params T_C03E2C0[] children)
	{
		var project = new T_8BE82202 { nodeName = "scene" };
		// The children are added before PostCreate; tests read a child's Instance right after this
		// returns.
		project.m_children.AddRange(children);
		project.IsActiveProject = true;
		project.PostCreate();
		return project;
	}

	/// <summary>
	/// Each sequence gets its own empty event map, which the tests fill per scene object.
	/// </summary>
	private static T_58A5E6E2 Sequence(string name, float end)
	{
		return new T_58A5E6E2 { nodeName = name, sequenceEndTime = end, timelineEventsPerSceneObject = new Dictionary<T_4B84CB26, List<T_198FE454>>() };
	}

	/// <summary>
	/// Two keys with the same tangent, so the curve is a straight line. t1 must differ from t0, or
	/// the slope divides by zero; every call here passes t1 &gt; t0. Example: Line(0, 1, 2, 3) has
	/// slope 1 and is worth 2 at t = 1.
	/// </summary>
	private static T_AC451CA3 Line(float t0, float v0, float t1, float v1)
	{
		float slope = (v1 - v0) / (t1 - t0);
		return new T_AC451CA3 { x = new[] { t0, t1 }, fx = new[] { v0, v1 }, fx1 = new[] { slope, slope } };
	}

	/// <summary>
	/// A time step from previous to current while the sequence plays; callers change PlayState when
	/// they need a pause.
	/// </summary>
	private static T_156BDACC.TimelineInfo Info(T_58A5E6E2 seq, float previous, float current)
	{
		return new T_156BDACC.TimelineInfo { PreviousTime = previous, CurrentTime = current, PlayState = TimelineGamePlayState.Play, OwningSeq = seq };
	}

	/// <summary>
	/// Counts Started calls so TL-6 can check how often a start crossing fires.
	/// </summary>
	private class CountingEvent : T_198FE454
	{
		public int m_started;
		public override void Started() { m_started++; }
	}

	/// <summary>
	/// A scene object with a float property named "intensity", which keyed "intensity" properties
	/// write.
	/// </summary>
	private class Dimmer : T_4B84CB26
	{
		public float intensity { get; set; }
	}

	// TL-1
	[Fact]
	public void TimelineManagerRunsASequenceTimelineAndReusesItOnceEnded()
	{
		// A default timeline exists before any sequence is started.
		Assert.NotNull(T_14474339.GetTimeline());
		T_58A5E6E2 seq = Sequence("seq", 10f);
		Project(seq);
		T_14474339.UpdateTimelines(TimelineGamePlayState.Play, 0f, true);
		T_14474339.StartTimelineFor(seq, 0f, false);
		T_156BDACC timeline = T_14474339.GetTimeline(seq);
		// A started sequence gets its own timeline, apart from the default one, and it is
		// registered.
		Assert.NotSame(T_14474339.GetTimeline(), timeline);
		Assert.Contains(timeline, T_14474339.RegisteredTimelines);

		Frames(3, 0.5f);
		// Three frames of 0.5 s give 1.5.
		Assert.Equal(1.5f, timeline.CurrentTime, 3);

		T_14474339.EndTimelineFor(seq, true);
		// Once the sequence has ended, the lookup falls back to the default timeline.
		Assert.Same(T_14474339.GetTimeline(), T_14474339.GetTimeline(seq));
		T_58A5E6E2 next = Sequence("next", 10f);
		Project(next);
		T_14474339.StartTimelineFor(next, 0f, false);
		// The ended timeline object is handed to the next sequence started, not a new one.
		Assert.Same(timeline, T_14474339.GetTimeline(next));

		T_14474339.UpdateTimelines(TimelineGamePlayState.Pause);
		float paused = timeline.CurrentTime;
		Frames(2, 0.5f);
		// While paused, frames leave the time unchanged.
		Assert.Equal(paused, timeline.CurrentTime);

		T_14474339.StartTimelineFor(null, 0f, false);
		// A null sequence is logged, not thrown.
		Assert.Contains("StartTimelineFor() : No sequence to start timeline with!", PlayerLoop.Log);
	}

	// TL-2
	[Fact]
	public void StoryTimelineBroadcastsEachStepAndEndsAtTheSequenceEnd()
	{
		T_58A5E6E2 seq = Sequence("walk", 2f);
		Project(seq);
		var timeline = new T_156BDACC(null);
		timeline.StartTimeline(seq, TimelineGamePlayState.Play, false, 0f);
		var seen = new List<(float, float)>();
		timeline.RegisterForTimeChange(info => seen.Add((info.PreviousTime, info.CurrentTime)));

		// Three half-second steps broadcast 0.5, 1 and 1.5; the third reports 1 as its previous
		// time.
		for (int i = 0; i < 3; i++) timeline.SetTime(timeline.CurrentTime + 0.5f);
		Assert.Equal(new[] { 0.5f, 1f, 1.5f }, seen.ConvertAll(s => s.Item2));
		Assert.Equal(1f, seen[2].Item1);

		// Reaching the end time of 2 disables the timeline without another broadcast.
		timeline.SetTime(2f);
		Assert.Equal(3, seen.Count);
		Assert.False(timeline.Enabled);
		Assert.Contains("walk has ended.", PlayerLoop.Log);
	}

	[Fact]
	public void StoryTimelineLoopsBackToTheSequenceStartAndReportsPlayStateChanges()
	{
		T_58A5E6E2 seq = Sequence("loop", 2f);
		seq.sequenceStartTime = 0.5f;
		Project(seq);
		var timeline = new T_156BDACC(null);
		// Starts stopped, looping, at the sequence start of 0.5.
		timeline.StartTimeline(seq, TimelineGamePlayState.Stop, true, 0.5f);
		var states = new List<TimelineGamePlayState>();
		timeline.RegisterForPlayModeChange(info => states.Add(info.PlayState));
		timeline.UpdateSceneTime(1f, TimelineGamePlayState.Play);
		// The second Play is no change, so only Play and Pause are reported.
		timeline.UpdateSceneTime(1f, TimelineGamePlayState.Play);
		timeline.UpdateSceneTime(1f, TimelineGamePlayState.Pause);
		Assert.Equal(new[] { TimelineGamePlayState.Play, TimelineGamePlayState.Pause }, states.ToArray());
		Assert.Contains("Started playing loop", PlayerLoop.Log);
		Assert.Contains("Paused loop", PlayerLoop.Log);

		timeline.UpdateSceneTime(1f, TimelineGamePlayState.Play);
		// 2.2 is past the end of 2, so a looping timeline jumps to the start time of 0.5 and stays
		// enabled.
		timeline.SetTime(2.2f);
		Assert.True(timeline.Enabled);
		Assert.Equal(0.5f, timeline.CurrentTime);
		Assert.True(timeline.Loop);
	}

	// TL-3
	[Fact]
	public void RecordingTimelineWritesOneNumberedScreenshotPerFrameStep()
	{
		T_58A5E6E2 seq = Sequence("rec", 10f);
		Project(seq);
		T_14474339.StartTimelineFor(seq, 0f, false);
		T_156BDACC timeline = T_14474339.GetTimeline(seq);
		timeline.UpdateSceneTime(0f, TimelineGamePlayState.Play);
		timeline.Recording = true;
		Assert.Contains(PlayerLoop.Log, l => l.StartsWith("<color=green>Recording to ") && l.EndsWith("Screenshots</color>"));

		// 150 frames of 0.05 s; the shots are numbered from Screenshot_00000.png.
		Frames(150, 0.05f);
		string[] shots = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Screenshots"));
		Assert.NotEmpty(shots);
		Assert.Contains(shots, s => Path.GetFileName(s) == "Screenshot_00000.png");
		Assert.True(timeline.CurrentTime > 0.1f);
	}

	// TL-4
	[Fact]
	public void SceneObjectMovesItsInstanceToTheKeyedPosition()
	{
		var crate = new T_8F250E48 { nodeName = "crate" };
		T_58A5E6E2 seq = Sequence("seq", 5f);
		var slide = new OwnerKeyedTimelineEvent { owner = crate, mode = seq, startTime = 0f, duration = 1f };
		// Slope 1 from (0, 0) to (1, 1), so t = 0.5 places x at 0.5.
		slide.AddKeyedProperty(new T_431E2107 { property = "localPosition", x = Line(0f, 0f, 1f, 1f) });
		seq.timelineEventsPerSceneObject[crate] = new List<T_198FE454> { slide };
		Project(seq, crate);
		crate.TimeChanged(Info(seq, 0.4f, 0.5f));
		Assert.Equal(0.5f, crate.Instance.transform.localPosition.x, 3);

		// A NaN component resets the whole position to zero and logs it.
		crate.localPosition = new Vector3(float.NaN, 0f, 0f);
		Assert.Equal(Vector3.zero, crate.Instance.transform.localPosition);
		Assert.Contains("SceneObject.localPosition.set -  value contained invalid Vector3 (NaN or infinity) - value reset to 0/0/0", PlayerLoop.Log);
	}

	// TL-5
	[Fact]
	public void OverlappingKeysOfOnePropertyBlendIntoOneValue()
	{
		var dimmer = new Dimmer { nodeName = "dimmer" };
		T_58A5E6E2 seq = Sequence("seq", 5f);
		var low = new OwnerKeyedTimelineEvent { owner = dimmer, mode = seq, startTime = 0f, duration = 2f, blend = 0.5f };
		low.AddKeyedProperty(new T_B624DE1 { property = "intensity", fVal = Line(0f, 0f, 2f, 0f) });
		var high = new OwnerKeyedTimelineEvent { owner = dimmer, mode = seq, startTime = 0f, duration = 2f, blend = 0.5f };
		high.AddKeyedProperty(new T_B624DE1 { property = "intensity", fVal = Line(0f, 10f, 2f, 10f) });
		seq.timelineEventsPerSceneObject[dimmer] = new List<T_198FE454> { low, high };
		Project(seq, dimmer);
		dimmer.TimeChanged(Info(seq, 0.9f, 1f));
		// Two events of blend 0.5 on the same property: 0.5 × 0 + 0.5 × 10 = 5.
		Assert.Equal(5f, dimmer.intensity, 3);
	}

	[Fact]
	public void EndedAndUpcomingKeysHoldTheirLastAndFirstValues()
	{
		var dimmer = new Dimmer { nodeName = "dimmer" };
		T_58A5E6E2 seq = Sequence("seq", 9f);
		var rise = new OwnerKeyedTimelineEvent { owner = dimmer, mode = seq, startTime = 2f, duration = 2f };
		// The curve runs in event-local time (0 to 2) while the event covers 2 to 4 on the
		// sequence.
		rise.AddKeyedProperty(new T_B624DE1 { property = "intensity", fVal = Line(0f, 1f, 2f, 3f) });
		seq.timelineEventsPerSceneObject[dimmer] = new List<T_198FE454> { rise };
		Project(seq, dimmer);
		dimmer.TimeChanged(Info(seq, 0.5f, 1f));
		// At t = 1 the event has not started yet, so the first key value of 1 holds.
		Assert.Equal(1f, dimmer.intensity, 3);
		// Each frame the main timeline's pass starts the blend afresh.
		dimmer.ResetRemainingKeyWeightPerProperty();
		dimmer.TimeChanged(Info(seq, 5.5f, 6f));
		// At t = 6 the event ended at 4, so the last key value of 3 holds.
		Assert.Equal(3f, dimmer.intensity, 3);
	}

	// TL-6
	[Fact]
	public void EventStartsOnceOnEachForwardCrossingOfItsStart()
	{
		T_58A5E6E2 seq = Sequence("seq", 5f);
		var evt = new CountingEvent { startTime = 1f, mode = seq };
		evt.TimeChanged(Info(seq, 0f, 0.5f));
		// Only the step that crosses the start time of 1 calls Started.
		evt.TimeChanged(Info(seq, 0.5f, 1.2f));
		evt.TimeChanged(Info(seq, 1.2f, 2f));
		Assert.Equal(1, evt.m_started);
		// A backward jump does not start the event; the next forward crossing does.
		evt.TimeChanged(Info(seq, 2f, 0.2f));
		// Landing exactly on the start time counts as crossing it.
		evt.TimeChanged(Info(seq, 0.2f, 1f));
		Assert.Equal(2, evt.m_started);
		// A step from another sequence is ignored.
		evt.TimeChanged(Info(Sequence("other", 5f), 0f, 1.5f));
		Assert.Equal(2, evt.m_started);
	}

	[Fact]
	public void DurationEventActiveWindowAndKeyedPropertyList()
	{
		var evt = new TimelineEvent { startTime = 1f, duration = 1f };
		// (1.5 − 1) / 1 = 0.5.
		Assert.Equal(0.5f, evt.CalculateNormalizedTime(1.5f));
		Assert.False(evt.IsActiveAt(2.5f));
		// The end time itself, 1 + 1 = 2, is still inside the window.
		Assert.True(evt.IsActiveAt(2f));
		evt.endOffset = 0.5f;
		// With an endOffset of 0.5, a time of 1.9 already falls outside the window.
		Assert.False(evt.IsActiveAt(1.9f));
		var key = new T_B624DE1 { property = "blend" };
		evt.AddKeyedProperty(key);
		// Adding the same key twice keeps one entry and logs the duplicate.
		evt.AddKeyedProperty(key);
		Assert.Single(evt.keyedProperties);
		Assert.Contains("This KeyedProperty is already part of the keyedProperties list for this TimelineEvent", PlayerLoop.Log);
		Assert.Same(key, evt.FindKeyedProperty("blend"));
	}

	// TL-12
	[Fact]
	public void DebugNoteShowsWhileTheTimeIsInsideTheAction()
	{
		var client = new GameObject("StoryTeller").AddComponent<PrototyperClient>();
		T_58A5E6E2 seq = Sequence("seq", 5f);
		var note = new T_30AB365F { startTime = 1f, duration = 1f, noteText = "hello", mode = seq };
		var holder = new T_4B84CB26 { nodeName = "notes" };
		seq.timelineEventsPerSceneObject[holder] = new List<T_198FE454> { note };
		Project(seq, holder);
		holder.TimeChanged(Info(seq, 1.4f, 1.5f));
		holder.TimeChanged(Info(seq, 1.5f, 1.6f));
		// The note is shown only while the time is between 1 and 2.
		Assert.Equal(new[] { note }, client.ActiveNotes);
		holder.TimeChanged(Info(seq, 2.4f, 2.5f));
		Assert.Empty(client.ActiveNotes);
		holder.TimeChanged(Info(seq, 1.4f, 1.5f));
		// Disabling the note hides it even inside its window.
		note.Enable(false);
		Assert.Empty(client.ActiveNotes);
	}

	// TL-11
	[Fact]
	public void LightObjectMirrorsItsKeyedColorAndIntensity()
	{
		var lamp = new T_933DDD42 { nodeName = "lamp" };
		T_58A5E6E2 seq = Sequence("seq", 5f);
		var glow = new OwnerKeyedTimelineEvent { owner = lamp, mode = seq, startTime = 0f, duration = 2f };
		glow.AddKeyedProperty(new T_7A74A665 { property = "color", r = Line(0f, 255f, 2f, 255f), g = Line(0f, 128f, 2f, 128f), b = Line(0f, 0f, 2f, 0f), a = Line(0f, 255f, 2f, 255f) });
		glow.AddKeyedProperty(new T_B624DE1 { property = "intensity", fVal = Line(0f, 2f, 2f, 2f) });
		seq.timelineEventsPerSceneObject[lamp] = new List<T_198FE454> { glow };
		Project(seq, lamp);
		lamp.TimeChanged(Info(seq, 0.9f, 1f));
		Light light = lamp.Instance.GetComponent<Light>();
		// Channels are keyed 0 to 255: 255 gives 1 and 128 gives 128 / 255 ≈ 0.502.
		Assert.Equal(1f, light.color.r, 3);
		Assert.Equal(0.502f, light.color.g, 3);
		Assert.Equal(0f, light.color.b, 3);
		Assert.Equal(2f, light.intensity);
	}

	// TL-13
	[Fact]
	public void LightProbeEventSwitchesEverySkinnedMeshUnderItsTarget()
	{
		var body = new T_8F250E48 { nodeName = "body" };
		T_58A5E6E2 seq = Sequence("seq", 5f);
		var probes = new LightProbeUsageEvent { targetObject = body, mode = seq, startTime = 1f, lightProbeUsage = LightProbeUsageEvent.eLightProbeUsage.kOff };
		Project(seq, body);
		var skin = new[] { new GameObject("torso").AddComponent<SkinnedMeshRenderer>(), new GameObject("hair").AddComponent<SkinnedMeshRenderer>() };
		skin[0].transform.SetParent(body.Instance.transform);
		// The hair mesh sits two levels below the target, and it is switched as well.
		skin[1].transform.SetParent(skin[0].transform);
		probes.PostLoadLate();
		probes.TimeChanged(Info(seq, 0.9f, 1f));
		Assert.All(skin, s => Assert.Equal(UnityEngine.Rendering.LightProbeUsage.Off, s.lightProbeUsage));
	}

	// TL-7
	[Fact]
	public void SequenceTakesItsBoundsFromItsStartAndEndMarkers()
	{
		T_58A5E6E2 seq = Sequence("seq", 0f);
		var director = new T_4B84CB26 { nodeName = "director" };
		seq.m_children.Add(director);
		var start = new T_687B366D { owner = director, mode = seq, startTime = 0.5f };
		seq.timelineEventsPerSceneObject[director] = new List<T_198FE454>
		{
			start,
			new T_58D8C982 { owner = director, mode = seq, startTime = 3f },
			new TimelineEvent { owner = director, mode = seq, startTime = 1f, duration = 5f },
		};
		Project(seq);
		// The start marker is read already when the project is created, and PostLoadLate keeps it.
		Assert.Equal(0.5f, seq.sequenceStartTime);
		seq.PostLoadLate();
		Assert.Equal(0.5f, seq.sequenceStartTime);
		// The end marker gives the end time. The longest event (1 + 5 = 6) gives the max time.
		// Without a continuous marker the continuous end stays −1.
		Assert.Equal(3f, seq.sequenceEndTime);
		Assert.Equal(6f, seq.sequenceMaxTime);
		Assert.Equal(-1f, seq.sequenceContinuousEndTime);
		start.startTime = 0.25f;
		// Moving the start marker takes effect through PropertyChanged.
		start.PropertyChanged("startTime");
		Assert.Equal(0.25f, seq.sequenceStartTime);
	}
	// TL-8: a command marker runs its command as the time crosses it, except during a continuous
	// run, whose part before the continuous end point has been passed already.
	[Fact]
	public void CommandMarkerRunsItsCommandUnlessTheContinuousRunPassedIt()
	{
		GameStateModel model = StoryWorld.State(("x", 0));
		T_58A5E6E2 seq = Sequence("seq", 5f);
		var set = new T_728B452F { mode = seq, startTime = 1f, executable = new STModifyValueCommand { variable = "x", opVal = 1 } };
		set.TimeChanged(Info(seq, 0.5f, 0.9f));
		Assert.Equal(0, model.GetVal("x"));
		set.TimeChanged(Info(seq, 0.9f, 1f));
		Assert.Equal(1, model.GetVal("x"));

		model.SetValue("x", 0);
		// The continuous end of 2 lies past the marker at 1, so during the continuous run the
		// marker counts as passed.
		seq.sequenceContinuousEndTime = 2f;
		seq.BeginContinuous();
		set.TimeChanged(Info(seq, 0.9f, 1f));
		Assert.Equal(0, model.GetVal("x"));
	}

	// A checkpoint marker saves the story state under its name at the current graph node, and
	// crossing it again keeps the first save.
	[Fact]
	public void CheckpointMarkerSavesItsCheckpointOnce()
	{
		StoryWorld.State(("x", 0));
		T_A6E913D1.Instance.m_gameDataManager.currentOutfitObject = new JALVEVIA.T_50C082ED { nameKey = "OUTFIT" };
		var beat = new StepNode("beat");
		StoryWorld.Project(beat);
		T_A6E913D1.Instance.m_graphManager.JumpToModeObject(beat.modeObject);
		T_58A5E6E2 seq = Sequence("seq", 5f);
		var checkpoint = new T_15BE0465 { mode = seq, startTime = 1f, identifier = "E1_S01_A" };
		checkpoint.TimeChanged(Info(seq, 0.9f, 1f));
		Assert.True(T_A6E913D1.Instance.m_gameStateManager.CurrentModelHasCheckpoint("E1_S01_A"));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Checkpointing Game: E1_S01_A"));

		// A second crossing only logs; the first save is kept.
		checkpoint.TimeChanged(Info(seq, 0.9f, 1f));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("already has checkpoint data matching the identifier E1_S01_A"));
	}

	// TL-9: on the main timeline the latest camera marker started takes the scene camera, with the
	// audio listener on the camera or (by default) the character; a behaviour marker starts its
	// sequence's timeline, which a later camera marker or entering free roam ends.
	[Fact]
	public void CameraAndBehaviourMarkersFollowTheMainTimeline()
	{
		StoryWorld.Audio();
		// A camera switch fades through the transition window of the UI bundle.
		Place<T_9A8C5124>(new GameObject("TransitionWindow"), w => w.m_fade = new GameObject("Fade").AddComponent<UISprite>());
		// The StoryTeller base camera with its client (camera manager).
		var client = new GameObject("StoryTeller", typeof(Camera)).AddComponent<PrototyperClient>();
		var director = new T_91B65A8C { nodeName = "director" };
		var camA = new CameraTimelineObject { nodeName = "camA" };
		var camB = new CameraTimelineObject { nodeName = "camB" };
		T_58A5E6E2 idle = Sequence("idle", 5f);
		T_58A5E6E2 fidget = Sequence("fidget", 5f);
		T_58A5E6E2 seq = Sequence("seq", 10f);
		seq.timelineEventsPerSceneObject[director] = new List<T_198FE454>
		{
			new T_934A6E80 { owner = director, mode = seq, startTime = 0f, cam = camA, listenerType = T_934A6E80.ListenerMode.Camera },
			new T_B33477CE { owner = director, mode = seq, startTime = 1f, sequence = idle },
			new T_934A6E80 { owner = director, mode = seq, startTime = 2f, cam = camB },
			new T_B33477CE { owner = director, mode = seq, startTime = 3f, sequence = fidget },
		};
		StoryWorld.Project(seq, idle, fidget, director, camA, camB).SetActiveProject(seq);
		T_A6E913D1.Instance.m_graphManager.JumpToModeObject(seq);
		T_156BDACC main = T_14474339.GetTimeline();

		main.SetTime(0.5f);
		Assert.Same(camA, client.camMgr.activeCamera);
		// The first camera marker asks for a Camera listener.
		Assert.Equal(CriAudioManager.eCameraMode.Camera, CriAudioManager.Singleton.cameraMode);
		main.SetTime(1.5f);
		// The behaviour marker at 1 gave idle its own timeline.
		Assert.NotSame(main, T_14474339.GetTimeline(idle));
		main.SetTime(2.5f);
		Assert.Same(camB, client.camMgr.activeCamera);
		// The camera marker at 2 sets no listener mode, so the default Character applies.
		Assert.Equal(CriAudioManager.eCameraMode.Character, CriAudioManager.Singleton.cameraMode);
		// That camera marker ended idle's timeline, so the lookup falls back to the main one.
		Assert.Same(main, T_14474339.GetTimeline(idle));

		main.SetTime(3.5f);
		Assert.NotSame(main, T_14474339.GetTimeline(fidget));
		T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
		// Entering free roam ends the behaviour timeline started at 3.
		Assert.Same(main, T_14474339.GetTimeline(fidget));
	}

	/// <summary>
	/// Each fade child gets its own TweenAlpha, so a marker's duration can be read back from it.
	/// </summary>
	private static T_2C4BC087 Fade(Component window, string name)
	{
		var fade = UiWorld.Child<T_2C4BC087>(window, name);
		fade.m_tween = fade.gameObject.AddComponent<TweenAlpha>();
		return fade;
	}

	// TL-10: a presentation marker fades the game logo in on the overlay window over its duration;
	// the wardrobe marker shows the wardrobe's hidden UI again.
	[Fact]
	public void PresentationMarkersDriveTheOverlayAndWardrobeWindows()
	{
		var overlay = UiWorld.Window<T_94BAC810>("ImageOverlayWindow", w =>
		{
			w.m_consequences = Fade(w, "consequences");
			w.m_endCard = Fade(w, "endCard");
			w.m_gameLogo = Fade(w, "gameLogo");
			w.m_introDaltalorLogo = Fade(w, "daltalor");
			w.m_introIdolLogo = Fade(w, "idol");
			w.m_introE3IdolLogo = Fade(w, "e3Idol");
			w.m_introGameLogo = Fade(w, "introLogo");
			w.m_episodeTitle = UiWorld.Label(w, "title");
		});
		var wardrobe = UiWorld.Window<CustomizationWindow>("CustomizationWindow", w =>
		{
			w.m_backButton = UiWorld.Button(w, "back");
			w.m_selectButton = UiWorld.Button(w, "select");
			w.m_doneButton = UiWorld.Button(w, "done");
			w.m_buttonTable = UiWorld.Child<UITable>(w, "buttons");
			w.m_hoverEffect = UiWorld.Child<HoverEffect>(w, "hover");
		});
		T_58A5E6E2 seq = Sequence("seq", 5f);
		var logo = new T_D957619D { mode = seq, startTime = 1f, action = T_D957619D.eOverlayAction.kLogoIn, actionDuration = 1f };
		logo.TimeChanged(Info(seq, 0.9f, 1f));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Overlay Information Marker reached: kLogoIn - 1"));
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen("ImageOverlayWindow"));
		Assert.True(overlay.m_gameLogo.m_playForward);
		// The marker's actionDuration of 1 becomes the tween duration.
		Assert.Equal(1f, overlay.m_gameLogo.m_tween.duration);

		// The wardrobe's hover effect is hidden before its marker is crossed.
		Assert.False(wardrobe.m_hoverEffect.gameObject.activeSelf);
		new T_D99F44CE { mode = seq, startTime = 1f }.TimeChanged(Info(seq, 0.9f, 1f));
		Assert.True(wardrobe.m_hoverEffect.gameObject.activeSelf);
	}

	// TL-14: a particle effect spawned for an owner follows the named bone under the owner's
	// instance, plays with the timeline, pauses with it and, once its time is over, stops and is
	// hidden.
	[Fact]
	public void ParticleEffectFollowsItsBoneAndPlaysWithTheTimeline()
	{
		var max = new T_8F250E48 { nodeName = "max" };
		T_58A5E6E2 seq = Sequence("seq", 5f);
		Project(seq, max);
		var arm = new GameObject("Arm");
		arm.transform.SetParent(max.Instance.transform);
		var hand = new GameObject("Hand");
		hand.transform.SetParent(arm.transform);
		hand.transform.position = new Vector3(1f, 2f, 3f);
		var prefab = new GameObject("sparks").AddComponent<ParticleSystem>();
		var sparks = new ParticleEffectEvent { owner = max, mode = seq, startTime = 1f, duration = 1f, killParticlesAtEnd = true, attachmentPoint = "Hand", localScale = Vector3.one, localRotation = Quaternion.identity };
		sparks.ParticlesModel = new T_42DA86BF { m_prefabAsset = new Projects.ReferencedAsset { m_asset = prefab.gameObject } };
		seq.timelineEventsPerSceneObject[max] = new List<T_198FE454> { sparks };
		// The spawned copy is the one ParticleSystem in the scene other than the prefab.
		ParticleSystem system = System.Array.Find(Object.FindObjectsOfType<ParticleSystem>(), p => p != prefab);

		// 0.9 to 1.1 crosses the start at 1.
		max.TimeChanged(Info(seq, 0.9f, 1.1f));
		Assert.True(system.isPlaying);
		Assert.Equal(new Vector3(1f, 2f, 3f), system.transform.localPosition);

		T_156BDACC.TimelineInfo paused = Info(seq, 1.1f, 1.2f);
		paused.PlayState = TimelineGamePlayState.Pause;
		// The same time step with a paused state pauses the system rather than stopping it.
		max.TimeChanged(paused);
		Assert.True(system.isPaused);

		// 2.5 is past the end at 2, and with killParticlesAtEnd the system stops and is hidden.
		max.TimeChanged(Info(seq, 2f, 2.5f));
		Assert.False(system.isPlaying || system.isPaused);
		Assert.False(system.gameObject.activeSelf);
	}
}
