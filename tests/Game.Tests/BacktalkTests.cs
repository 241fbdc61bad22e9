using System.Collections.Generic;
using UnityEngine;
using Xunit;
using JALVEVIA;
using JALVEVIA._14FDF87F1;
using _15C6DD6D9;
using _15C6DD6D9._14FDF87F1;
using _169E4A3E;
using _169E4A3E._165972D5F;

public class BacktalkTests : EngineTest
{
	private readonly T_A6E913D1 m_master;
	private readonly GraphManager m_graph;
	private readonly BacktalkManager m_backtalk;

	// The argument: its node, the choice node after it, the end node and where the end leads.
	private Narrative.Flow.CustomizationNode m_start;
	private T_74A043F9 m_ask;
	private T_F21F6473 m_retort;
	private T_4A9FCA5A m_end;
	private StepNode m_won;
	private StepNode m_lost;
	private DialogWindow m_window;

	public BacktalkTests()
	{
		m_master = StoryWorld.Boot();
		m_graph = m_master.m_graphManager;
		m_backtalk = m_master.m_backtalkManager;
		StoryWorld.State();
	}

	private static T_5B75ACD9 Answer(string text, T_F21F6473 leadsTo, T_5B75ACD9.eChoicePositions position, float value)
	{
		T_5B75ACD9 choice = StoryWorld.Choice(text, leadsTo, position);
		choice.m_children.Add(new T_B5C3F8AC { BacktalkValue = value });
		return choice;
	}

	// An argument in a scene project: the backtalk node, the choice node with a good and a bad
	// answer that both lead to the retort, and the end node with its success and fail branches.
	private T_8BE82202 Argument(int version, T_C86EEDC7 rules, T_F21F6473 retort = null, T_C03E2C0 sceneObject = null)
	{
		m_window = StoryWorld.Dialog(version);
		m_won = new StepNode("bt_succeed");
		m_lost = new StepNode("bt_fail");
		m_end = new T_4A9FCA5A { nodeName = "bt_end" };
		// Loading sorts the end node's connections into its success and fail lists by name.
		m_end.outputConnections.Add(new T_7808CA07 { to = m_lost });
		m_end.outputConnections.Add(new T_7808CA07 { to = m_won });
		m_retort = retort ?? new StepNode("retort");
		m_ask = StoryWorld.DialogNode("ask", Answer("Playground", m_retort, T_5B75ACD9.eChoicePositions.kUp, 1f), Answer("Whatever", m_retort, T_5B75ACD9.eChoicePositions.kDown, -0.5f));
		rules.nodeName = "biker";
		rules.Opponent = "biker";
		rules.BacktalkEnd = m_end;
		m_start = new Narrative.Flow.CustomizationNode { nodeName = "backtalk", backtalk = rules };
		StoryWorld.Connect(m_start, m_ask);
		var contents = new List<T_C03E2C0> { m_start, m_ask, m_retort, m_end, m_won, m_lost };
		if (sceneObject != null) contents.Add(sceneObject);
		return StoryWorld.Project(contents.ToArray());
	}

	// The answer's retort: a cutscene whose voiced line the meter follows, with what voices need
	// in the boot scene (CRI started, the audio manager, a camera to listen, subtitles).
	private T_F45060BF VoicedRetort(T_8F250E48 speaker, float lineSeconds)
	{
		string folder = System.IO.Path.Combine(Application.streamingAssetsPath, "Audio", "PC", "Global");
		System.IO.Directory.CreateDirectory(folder);
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, CriAudioManager.DIALOGUE + ".acb"), new byte[] { 0 });
		CriAtomExAcb.Declare(CriAudioManager.DIALOGUE + ".acb", new CriAtomEx.CueInfo { name = "retort01", length = (int)(lineSeconds * 1000f), type = CriAtomEx.CueType.Polyphonic });
		Subtitles(false);
		StoryWorld.Audio();

		var seq = new T_58A5E6E2 { nodeName = "retort", sequenceEndTime = 3f, timelineEventsPerSceneObject = new Dictionary<T_4B84CB26, List<T_198FE454>>() };
		var line = new T_6C80F463 { owner = speaker, mode = seq, duration = lineSeconds, wav = new DialogNodes.PrerecordedDialogLineNode { nodeName = "retort01", duration = lineSeconds, waveFile = new Projects.ReferencedAsset() } };
		seq.timelineEventsPerSceneObject[speaker] = new List<T_198FE454> { line, new T_58D8C982 { owner = speaker, mode = seq, startTime = 3f } };
		return new T_F45060BF { nodeName = "retort", sequence = seq };
	}

	// BT-1: in an argument the meter drains on its own; a good answer sets a target above it that
	// the meter climbs to over the retort's voiced line, and reaching the succeed value ends the
	// argument won. The game stays in backtalk until the graph reaches the end node, which leads on
	// by the success branch.
	[Fact]
	public void GoodAnswerDrivesTheMeterToSuccess()
	{
		var biker = new T_8F250E48 { nodeName = "biker" };
		T_8BE82202 scene = Argument(1, new T_C86EEDC7 { StartValue = 0.5f, SucceedValue = 1f, DrainRate = 0.1f }, VoicedRetort(biker, 2f), biker);
		StoryWorld.Connect(m_retort, m_end);
		scene.SetActiveProject(null);
		T_14474339.UpdateTimelines(TimelineGamePlayState.Play, 0f, true);
		m_graph.JumpToModeObject(m_start.modeObject);
		Assert.Same(m_start, m_backtalk.CurrentBTNode);
		Assert.True(m_backtalk.BacktalkRunning);
		Assert.True(m_window.m_btParent.activeSelf);
		Frames(1, 0.5f);
		Assert.Same(m_ask, m_graph.CurrentGraphNode);
		Frames(1, 0.5f);
		Assert.Equal(0.4f, m_backtalk.CurrentValue, 3);
		Assert.Equal("Playground", m_window.m_btChoiceUI.m_choices[(int)eInteractMenu.kUp].m_label.text);

		m_window.m_btChoiceUI.MakeChoice(eInteractMenu.kUp);
		Assert.Same(m_ask.dialogChoice.m_choices[0], m_ask.m_choiceMade);
		Frames(1, 0.5f);
		Assert.Same(m_retort, m_graph.CurrentGraphNode);
		Assert.Equal(0.55f, m_backtalk.CurrentValue, 3);
		Frames(1, 0.5f);
		Assert.Equal(0.7f, m_backtalk.CurrentValue, 3);
		Assert.True(m_backtalk.BacktalkRunning);
		Frames(3, 0.5f);
		Assert.False(m_backtalk.BacktalkRunning);
		Assert.True(m_backtalk.InBacktalk);
		Assert.False(m_window.m_btParent.activeSelf);
		Assert.True(m_end.m_succeeded);
		Assert.Equal(1f, m_master.m_gameStateManager.GetFloatValue("biker", 0f));
		Frames(4, 0.5f);
		Assert.Same(m_won, m_graph.CurrentGraphNode);
		Assert.False(m_backtalk.InBacktalk);
	}

	// Version 3 loses a point each time the choice timer runs out once the choices have shown, and
	// the argument is lost once the points still possible cannot reach the required ones.
	[Fact]
	public void TimedOutChoicesCostPointsUntilTheArgumentIsLost()
	{
		Argument(3, new T_C86EEDC7 { SucceedValue = 1f, DrainRate = 1f, RequiredPoints = 2, PointsPossible = 3 });
		m_graph.JumpToModeObject(m_start.modeObject);
		Assert.Equal(3, m_backtalk.Version);
		new LB.TimelineMarkers.T_7AC75CD5().Started();
		Assert.Equal("Playground", m_window.m_btChoiceUI.m_choices[(int)eInteractMenu.kUp].m_label.text);
		Frames(1, 0.5f);
		Assert.Same(m_ask, m_graph.CurrentGraphNode);
		Assert.Equal(0, m_backtalk.m_pointsLost);
		Frames(1, 0.5f);
		Assert.Equal(1, m_backtalk.m_pointsLost);
		Assert.Equal("1", m_window.m_btPointsLost.text);
		Assert.True(m_backtalk.BacktalkRunning);
		Frames(2, 0.5f);
		Assert.Equal(2, m_backtalk.m_pointsLost);
		Assert.False(m_backtalk.BacktalkRunning);
		Assert.False(m_end.m_succeeded);
	}

	// BT-3: the end node routes by the outcome to the node named for it, and reports an outcome
	// that has nowhere to go; a timeline marker allows the player to interrupt with the answer
	// already picked.
	[Fact]
	public void EndNodeRoutesByTheOutcome()
	{
		Argument(1, new T_C86EEDC7 { StartValue = 0.5f, SucceedValue = 1f });
		m_graph.JumpToModeObject(m_start.modeObject);
		m_end.m_succeeded = true;
		Assert.Same(m_won, m_end.GetNext(false));
		m_end.m_succeeded = false;
		Assert.Same(m_lost, m_end.GetNext(false));
		m_end.RemoveOutputConnection(m_end.outputConnections[0]);
		Assert.Same(m_won, m_end.GetNext(false));
		Assert.Contains("Error in BacktalkEndGraphObject.GetNext() - Unable to find suitable fail.", PlayerLoop.Log);

		// Picked while the timeline still runs the line before the choice node, the answer waits
		// for the interrupt marker, which moves the graph on to the choice node's answer.
		new LB.TimelineMarkers.T_7AC75CD5().Started();
		m_window.m_btChoiceUI.MakeChoice(eInteractMenu.kDown);
		Assert.Same(m_start, m_graph.CurrentGraphNode);
		Assert.Equal(0.5f, m_backtalk.CurrentValue, 3);
		new LB.TimelineMarkers.T_C2D90DE2().Started();
		Assert.True(m_graph.ExitQueued);
		Frames(1, 0.1f);
		Assert.Same(m_ask, m_graph.CurrentGraphNode);
		Assert.NotNull(m_ask.m_choiceMade);
		Frames(1, 0.1f);
		Assert.Same(m_retort, m_graph.CurrentGraphNode);
		Assert.True(m_window.m_btTarget.value < m_backtalk.CurrentPercent);
	}

	private static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	private static T Window<T>(string name, System.Action<T> setup) where T : T_D25B278
	{
		var go = new GameObject(name + "(Clone)");
		go.AddComponent<UIPanel>();
		return Place(go, setup);
	}

	// The main camera and the subtitle window the voiced lines show in.
	private static void Subtitles(bool withCamera = true)
	{
		if (withCamera)
		{
			var camera = new GameObject("camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
		}
		Window<T_2F0DA2D9>("SubtitleWindow", w =>
		{
			w.m_speech = Child<T_A243E23D>(w, "speech");
			w.m_speechBG = Child<UISprite>(w, "speechBG");
			w.m_skipSprite = Child<UISprite>(w, "skip");
			w.m_skipLabel = Child<T_A243E23D>(w, "skipLabel");
			w.m_cantSkip = new GameObject("cantSkip");
		});
	}

	// The backtalk tutorial window with the subtitle window it reads the spoken line from.
	private static TutorialWindow Tutorial()
	{
		Subtitles();
		return Window<TutorialWindow>("BTTutorialWindow", w =>
		{
			w.m_topLabel = Child<T_A243E23D>(w, "top");
			w.m_topIcon = Child<UISprite>(w, "topIcon");
			w.m_bottomLabel = Child<T_A243E23D>(w, "bottom");
			w.m_bottomIcon = Child<UISprite>(w, "bottomIcon");
			w.m_bottomTable = Child<UITable>(w, "table");
			w.m_callouts = new T_A243E23D[9];
			w.m_calloutTweens = new T_4609CBAE[9];
			for (int i = 0; i < 9; i++)
			{
				w.m_callouts[i] = Child<T_A243E23D>(w, "callout" + i);
				w.m_calloutTweens[i] = Child<T_4609CBAE>(w, "calloutTween" + i);
			}
			w.m_timerSprites = new UISprite[0];
			w.m_timerTweens = new T_4609CBAE[0];
			w.m_subtitle = Child<T_A243E23D>(w, "subtitle");
			w.m_playerLabel = Child<UILabel>(w, "player");
			w.m_oppLabel = Child<UILabel>(w, "opponent");
			w.m_timerLabel = Child<UILabel>(w, "timer");
			w.m_alphaWidget = Child<UIWidget>(w, "alpha");
			w.m_nameAlphaWidget = Child<UIWidget>(w, "names");
		});
	}

	private static void Continue()
	{
		PlayerLoop.PressKey(KeyCode.Space);
		Frames(1);
		PlayerLoop.ReleaseKey(KeyCode.Space);
		Frames(1);
	}

	// BT-2: a tutorial step shown from the timeline pauses the game over its callout until the
	// player continues; a reminder step is flagged seen once continued and closes the run, and a
	// step already passed is not shown again.
	[Fact]
	public void TutorialStepsPauseUntilThePlayerContinues()
	{
		Argument(3, new T_C86EEDC7 { SucceedValue = 1f, DrainRate = 1f, RequiredPoints = 2, PointsPossible = 3 });
		TutorialWindow tutorial = Tutorial();
		Frames(1);

		new LB.TimelineMarkers.T_76410BF8 { Step = JALVEVIA._19184704F.eBTTutorialStep.kStarted }.Started();
		Assert.True(m_master.Paused);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(tutorial));
		Assert.Equal("You've started a Backtalk challenge.", tutorial.m_topLabel.text);
		Assert.Equal("Continue", tutorial.m_bottomLabel.text);
		Assert.True(m_backtalk.InBacktalkTutorial);
		Continue();
		Assert.False(m_master.Paused);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(tutorial));
		Assert.Equal(JALVEVIA._19184704F.eBTTutorialStep.kStarted, m_backtalk.TutorialStep);

		m_master.m_dawnUI.ShowBTTutorialStep(JALVEVIA._19184704F.eBTTutorialStep.kStarted);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(tutorial));

		m_master.m_dawnUI.ShowBTTutorialStep(JALVEVIA._19184704F.eBTTutorialStep.kE2Reminder);
		Frames(1);
		Assert.True(m_master.Paused);
		Assert.Equal("To succeed in Backtalk, listen to your opponent and choose a related comeback.", tutorial.m_topLabel.text);
		Continue();
		Assert.False(m_master.Paused);
		Assert.Equal(JALVEVIA._19184704F.eBTTutorialStep.kE2Done, tutorial.CurrentStep);
		Assert.False(tutorial.InTutorial);
		Assert.True(m_master.m_gameStateManager.GetCurrentModel().GetFlag("BTTUTORIAL_kE2Reminder"));
	}
}
