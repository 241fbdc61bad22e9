using System.Collections.Generic;
using System.Linq;
using Core.StoryData;
using UnityEngine;
using Xunit;
using _15C6DD6D9;
using _15C6DD6D9._14FDF87F1;
using _169E4A3E;
using _169E4A3E._165972D5F;

// What the story, backtalk and puzzle tests share: the booted game master, a story state and a
// loaded scene project holding a graph.
internal static class StoryWorld
{
	public static T_A6E913D1 Boot()
	{
		// The boot scene's game master also carries the timeline manager.
		T_A6E913D1 master = EngineTest.BootGameMaster(go => go.AddComponent<T_14474339>());
		T_14474339.PurgeTimeChangedEventsFromAll();
		return master;
	}

	// CRI started (the prefab Resources/Audio/CriAudio_Init does that in the game) and the audio
	// manager, listening through the main camera.
	public static CriAudioManager Audio()
	{
		var camera = new GameObject("camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		new GameObject("CriWareInitializer").AddComponent<CriWareInitializer>().Initialize();
		return new GameObject("AudioManager").AddComponent<CriAudioManager>();
	}

	// Binds a story state with the given variables, as the initial story data does.
	public static GameStateModel State(params (string name, int value)[] variables)
	{
		return State(new ExportedStoryGraph(), variables);
	}

	public static GameStateModel State(ExportedStoryGraph story, params (string name, int value)[] variables)
	{
		foreach (var v in variables) story.variables.Add(new StoryVariable { nodeName = v.name, initialValue = v.value });
		story.PostLoad(null);
		T_A6E913D1.Instance.m_gameStateManager.BuildFromStoryExport(story);
		return T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
	}

	// A scene project whose graph holds the nodes, each with its mode object under the project, and
	// the other objects as its children, put through the load call a loaded project gets.
	public static T_8BE82202 Project(params T_C03E2C0[] contents)
	{
		var project = new T_8BE82202 { nodeName = "e1_s01" };
		List<T_F21F6473> nodes = contents.OfType<T_F21F6473>().ToList();
		project.m_children.Add(new T_645A627 { nodeName = "graph", graphNodes = nodes, graphEntry = nodes.FirstOrDefault() });
		foreach (T_C03E2C0 item in contents)
		{
			var node = item as T_F21F6473;
			if (node == null)
			{
				project.m_children.Add(item);
				continue;
			}
			if (node.modeObject == null) node.modeObject = new T_F53DDC15 { nodeName = node.nodeName + "_mode" };
			project.m_children.Add(node.modeObject);
		}
		project.PostLoad(null);
		return project;
	}

	private static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	// One direction's button as the dialog prefab carries it, with a short chosen tween.
	private static T_B611E532 ChoiceButton(Component menu, eInteractMenu direction)
	{
		var go = new GameObject(direction.ToString());
		go.transform.SetParent(menu.transform, false);
		var chosen = Child<T_4609CBAE>(go.transform, "chosen");
		var tween = chosen.gameObject.AddComponent<TweenAlpha>();
		tween.duration = 0.2f;
		chosen.m_tweens = new UITweener[] { tween };
		var fade = Child<T_2C4BC087>(go.transform, "fade");
		fade.m_tween = fade.gameObject.AddComponent<TweenAlpha>();
		return EngineTest.Place<T_B611E532>(go, b =>
		{
			b.m_joyButton = direction;
			b.m_label = Child<T_A243E23D>(go.transform, "label");
			b.m_controllerBtn = Child<UISprite>(go.transform, "key");
			b.m_controllerBtnAnim = Child<UISpriteAnimation>(go.transform, "keyAnim");
			b.m_chosenTween = chosen;
			b.m_fadeOutTween = fade;
		});
	}

	private static UIChoiceMenu ChoiceMenu(Component window, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(window.transform, false);
		T_B611E532[] buttons = new[] { eInteractMenu.kUp, eInteractMenu.kRight, eInteractMenu.kDown, eInteractMenu.kLeft }.Select(d => ChoiceButton(go.transform, d)).ToArray();
		return EngineTest.Place<UIChoiceMenu>(go, m => m.m_choices = buttons);
	}

	// The dialog window as the UI bundle instantiates it: it registers itself by name.
	public static DialogWindow Dialog(int backtalkVersion = 1)
	{
		var go = new GameObject("DialogWindow(Clone)");
		go.AddComponent<UIPanel>();
		return EngineTest.Place<DialogWindow>(go, w =>
		{
			w.m_choiceUI = ChoiceMenu(w, "choices");
			w.m_btChoiceUI = ChoiceMenu(w, "backtalkChoices");
			w.m_btParent = new GameObject("backtalk");
			w.m_btParent.transform.SetParent(w.transform, false);
			w.m_btTimer = Child<UISlider>(w, "meter");
			w.m_btTimerSprite = Child<UISprite>(w, "timer");
			w.m_btTarget = Child<UISlider>(w, "target");
			w.m_btPoints = Child<UILabel>(w, "points");
			w.m_btPointsLost = Child<UILabel>(w, "pointsLost");
			w.m_fadingWidget = Child<UIWidget>(w, "fade");
			w.m_btVersion = backtalkVersion;
		});
	}

	public static T_5B75ACD9 Choice(string text, T_F21F6473 leadsTo, T_5B75ACD9.eChoicePositions position, STConditionalBase conditional = null)
	{
		return new T_5B75ACD9 { nodeName = text, text = text, graphObject = leadsTo, preferredChoice = position, conditional = conditional };
	}

	// A dialog-choice node whose choices are children of its mode object.
	public static T_74A043F9 DialogNode(string name, params T_5B75ACD9[] choices)
	{
		var mode = new T_A6A72625 { nodeName = name + "_choice" };
		mode.m_children.AddRange(choices);
		return new T_74A043F9 { nodeName = name, dialogChoice = mode };
	}

	public static T_7808CA07 Connect(T_F21F6473 from, T_F21F6473 to, STConditionalBase conditional = null)
	{
		var connection = new T_7808CA07 { to = to, conditional = conditional };
		from.AddOutputConnection(connection);
		return connection;
	}
}

// A graph node whose leaving and skipping the test decides.
internal class StepNode : T_F21F6473
{
	public bool m_exit;
	public bool m_skip;
	public int m_entered;
	public int m_exited;
	public int m_skipped;

	public StepNode(string name) { nodeName = name; }

	protected override bool OnEnter() { m_entered++; return base.OnEnter(); }
	protected override void _191A4D8E6() { m_exited++; }
	public override bool ShouldExit() { return m_exit; }
	public override bool SkipNode() { return m_skip; }
	public override void OnNodeSkipped() { m_skipped++; }
}

public class StoryTests : EngineTest
{
	private readonly T_A6E913D1 m_master;
	private readonly GraphManager m_graph;

	public StoryTests()
	{
		m_master = StoryWorld.Boot();
		m_graph = m_master.m_graphManager;
		StoryWorld.State(("x", 0));
	}

	// STORY-1: the graph is entered at a node, and each update that finds the node ready to leave
	// exits it and enters the node its connection leads to.
	[Fact]
	public void GraphAdvancesFromNodeToNodeAlongItsConnections()
	{
		var a = new StepNode("a");
		var b = new StepNode("b");
		StoryWorld.Connect(a, b);
		StoryWorld.Project(a, b);

		m_graph.JumpToModeObject(a.modeObject);
		Assert.Same(a, m_graph.CurrentGraphNode);
		Assert.Same(a.modeObject, m_graph.currentMode);
		Frames(1);
		Assert.Same(a, m_graph.CurrentGraphNode);

		a.m_exit = true;
		Frames(1);
		Assert.Same(b, m_graph.CurrentGraphNode);
		Assert.Equal(1, a.m_exited);
		Assert.Same(a, b.GetPrevious());
		Assert.Equal(new T_F21F6473[] { a, b }, m_graph.m_visitedGraphObjects);
	}

	// STORY-5: commands run through the story state change it: values, the objective, who holds an
	// item, and an unlocked journal page.
	[Fact]
	public void StoryCommandsChangeTheStoryState()
	{
		var lead = new StoryCharacter { nodeName = "bob" };
		var story = new ExportedStoryGraph();
		story.characters.Add(lead);
		story.items.Add(new StoryItem { nodeName = "photo" });
		GameStateModel model = StoryWorld.State(story, ("trust", 1));
		var states = m_master.m_gameStateManager;

		states.ExecuteCommand(new STModifyValueCommand { variable = "trust", thisOp = STModifyValueCommand.eValueOp.kAdd, opVal = 2 });
		Assert.Equal(3, model.GetVal("trust"));
		states.ExecuteCommand(new STModifyValueCommand { variable = "trust", thisOp = STModifyValueCommand.eValueOp.kSub, opVal = 5 });
		Assert.Equal(-2, model.GetVal("trust"));
		states.ExecuteCommand(new STSetObjectiveCommand { textKey = "OBJ_X" });
		Assert.Equal("OBJ_X", model.GetCurrentObjective());
		states.ExecuteCommand(new STItemCommand { thisOp = STItemCommand.eItemOp.kGive, giveObject = "photo", giveTarget = "bob" });
		Assert.Equal("bob", model.GetOwner("photo"));
		states.ExecuteCommand(new STItemCommand { thisOp = STItemCommand.eItemOp.kDrop, giveObject = "photo" });
		Assert.Equal("", model.GetOwner("photo"));

		var page = new T_6483A877 { nodeName = "Page1" };
		DiaryTab.s_journalData["p1"] = page;
		states.ExecuteCommand(new STShowCommand { groupType = STShowCommand.eStoryGroupType.kJournal, dataScriptName = "page1" });
		Assert.True(page.ShouldShow);
		DiaryTab.s_journalData.Remove("p1");

		states.ExecuteCommand(new STShowCommand { groupType = STShowCommand.eStoryGroupType.kJournal });
		Assert.Contains(PlayerLoop.Log, l => l.Contains("STShowCommand.Do - Has no dataScriptName to fire off."));
	}

	// STORY-6: the keyword command sets the mode header, sets flags and hands any other keyword on to
	// the event manager as a named callback with the remaining words.
	[Fact]
	public void GeneralCommandRunsItsKeyword()
	{
		GameStateModel model = StoryWorld.State();
		var states = m_master.m_gameStateManager;
		string fired = null;
		m_master.m_eventManager.RegisterCallback("telescope", args => fired = args);

		states.ExecuteCommand(new STGeneralCommand { flags = new List<string> { "setflag", "met_bob", "true" } });
		Assert.True(model.GetFlag("met_bob"));
		states.ExecuteCommand(new STGeneralCommand { flags = new List<string> { "setflag", "met_bob", "maybe" } });
		Assert.True(model.GetFlag("met_bob"));

		m_master.m_gameModeManager.SetExecuteModeHeader(false);
		states.ExecuteCommand(new STGeneralCommand { flags = new List<string> { "modeheader" } });
		Assert.True(m_master.m_gameModeManager.ShouldExecuteModeHeader());
		m_master.m_gameModeManager.SetExecuteModeHeader(false);
		states.ExecuteCommand(new STModeHeader());
		Assert.True(m_master.m_gameModeManager.ShouldExecuteModeHeader());

		states.ExecuteCommand(new STGeneralCommand { flags = new List<string> { "telescope", "rotate", "45", "2" } });
		Assert.Equal("rotate 45 2", fired);
	}

	// STORY-7: conditionals decide branches; a chain is an else-if, compounds short-circuit, and a
	// single-use conditional passes once it is consumed no more.
	[Fact]
	public void ConditionalsDecideBranches()
	{
		var lead = new StoryCharacter { nodeName = "bob" };
		var story = new ExportedStoryGraph();
		story.characters.Add(lead);
		story.items.Add(new StoryItem { nodeName = "photo", initalOwnedBy = lead });
		GameStateModel model = StoryWorld.State(story, ("a", 3), ("b", 5));
		var states = m_master.m_gameStateManager;

		var atLeast3 = new STConditionalCommand { leftVariable = "a", thisOp = STConditionalCommand.eCompareOp.kGE, rightVal = 3 };
		Assert.True(states.EvaluateConditional(atLeast3));
		model.SetValue("a", 2);
		Assert.False(states.EvaluateConditional(atLeast3));
		Assert.True(states.EvaluateConditional(new STConditionalCommand { leftVariable = "a", thisOp = STConditionalCommand.eCompareOp.kLT, rightVariable = "b" }));

		// The else link passes only when the link before it fails.
		var orElse = new STConditionalBase { prev = atLeast3 };
		Assert.True(states.EvaluateConditional(orElse));
		model.SetValue("a", 4);
		Assert.False(states.EvaluateConditional(orElse));

		var once = new STSingleUseConditional { flag = "seen_once" };
		var and = new STCompoundConditional { compoundOp = STCompoundConditional.eCompoundOp.kAnd, lhs = new STConditionalCommand { leftVariable = "a", rightVal = 0 }, rhs = once };
		Assert.False(states.EvaluateConditional(and));
		var or = new STCompoundConditional { compoundOp = STCompoundConditional.eCompoundOp.kOr, lhs = atLeast3, rhs = once };
		Assert.True(states.EvaluateConditional(or));
		Assert.True(states.EvaluateConditional(once));
		states.ConsumeConditional(once);
		Assert.False(states.EvaluateConditional(once));

		Assert.True(states.EvaluateConditional(new STCheckInventoryCommand { person = "Bob", item = "photo" }));
		Assert.True(states.EvaluateConditional(new STCheckInventoryCommand { person = "ann", item = "photo", thisOp = STCheckInventoryCommand.eInventoryOp.kDoesntHave }));
		Assert.Same(atLeast3, states.EvaluateMultipleConditionals(new STConditionalCommand { leftVariable = "b", rightVal = 0 }, atLeast3));
	}

	// STORY-8: an expression compares a story variable with a number.
	[Fact]
	public void ExpressionComparesAVariableWithANumber()
	{
		StoryWorld.State(("x", 4));
		Assert.True(new ExpressionEval("x", 4, ExpressionEval.eOperator.Equals).Eval());
		Assert.True(new ExpressionEval("x", 5, ExpressionEval.eOperator.LessThan).Eval());
		Assert.False(new ExpressionEval("x", 4, ExpressionEval.eOperator.NotEqual).Eval());
		Assert.False(new ExpressionEval("x", 4, ExpressionEval.eOperator.GreaterThan).Eval());
		Assert.True(new ExpressionEval(null, 0, ExpressionEval.eOperator.Truth).Eval());
	}

	// A story object waiting for a tag.
	private class TagReceiver : T_C03E2C0
	{
		public readonly List<(T_78CE2E9C, GameObject)> m_linked = new List<(T_78CE2E9C, GameObject)>();
		public override bool LinkUpTaggedObject(T_78CE2E9C taggedObject, GameObject taggedGameObject)
		{
			m_linked.Add((taggedObject, taggedGameObject));
			return true;
		}
	}

	// STORY-9: tagged scene objects register under their names; a story object asking for a tag
	// that is not there yet is linked up once it registers.
	[Fact]
	public void StoryObjectsAreLinkedToTaggedSceneObjects()
	{
		var tags = m_master.m_tagManager;
		var receiver = new TagReceiver();
		var waiting = new T_C03E2C0();
		Assert.Null(tags.GetTag(receiver, waiting, "desk"));
		Assert.Null(tags.GetTag(receiver, waiting, "desk"));

		var desk = new GameObject("desk");
		TagComponent deskTag = Place<TagComponent>(desk, t => t.m_friendlyName = "desk");
		Assert.Equal(new[] { ((T_78CE2E9C)waiting, desk) }, receiver.m_linked);
		Assert.Same(deskTag, tags.GetTag(receiver, waiting, "desk"));

		Place<TagComponent>(new GameObject("door"), t => t.m_friendlyName = "door");
		Assert.Equal(2, tags.GetTagsFromPrefix("d").Count);
		Assert.False(tags.RegisterTag(deskTag));

		Place<TagComponent>(new GameObject("desk2"), t => t.m_friendlyName = "desk");
		Assert.Same(deskTag, tags.GetTag(receiver, waiting, "desk"));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("TagManager.GetRawTag() - Multiple active tags found for the name:desk"));
	}

	// STORY-2: a cutscene node plays its sequence from the start; the sequence's command runs as
	// the timeline passes it, and its end marker leaves the node.
	[Fact]
	public void CutsceneNodePlaysItsSequenceAndLeavesAtItsEnd()
	{
		GameStateModel model = StoryWorld.State(("x", 0));
		var crate = new T_8F250E48 { nodeName = "crate" };
		T_58A5E6E2 seq = Sequence("seq", 2f, crate, new T_728B452F { startTime = 1f, executable = new STModifyValueCommand { variable = "x", opVal = 1 } });
		var cutscene = new T_F45060BF { nodeName = "cutscene", sequence = seq };
		var after = new StepNode("after");
		StoryWorld.Connect(cutscene, after);
		// As a finished level load does, the first scene is made the active project.
		StoryWorld.Project(cutscene, after, crate).SetActiveProject(null);
		T_14474339.UpdateTimelines(TimelineGamePlayState.Play, 0f, true);

		m_graph.JumpToModeObject(seq);
		Assert.Same(cutscene, m_graph.CurrentGraphNode);
		Assert.Equal(eGameMode.kCutscene, m_master.m_gameModeManager.CurrentMode);
		Frames(3, 0.5f);
		Assert.Equal(1, model.GetVal("x"));
		Assert.Same(cutscene, m_graph.CurrentGraphNode);
		Frames(3, 0.5f);
		Assert.Same(after, m_graph.CurrentGraphNode);
		Assert.Equal(1, model.GetVal("x"));
	}

	// STORY-3: a dialog-choice node offers its choices on the dialog window; the one picked leads
	// on once its chosen tween has played, and its conditional is spent on leaving.
	[Fact]
	public void DialogChoiceNodeFollowsThePickedChoice()
	{
		StoryWorld.State();
		DialogWindow window = StoryWorld.Dialog();
		var stay = new StepNode("stay");
		var go = new StepNode("go");
		var once = new STSingleUseConditional { flag = "asked" };
		T_74A043F9 ask = StoryWorld.DialogNode("ask",
			StoryWorld.Choice("Stay", stay, T_5B75ACD9.eChoicePositions.kLeft),
			StoryWorld.Choice("Go", go, T_5B75ACD9.eChoicePositions.kRight, once));
		StoryWorld.Project(ask, stay, go);

		m_graph.JumpToModeObject(ask.dialogChoice);
		Assert.Same(ask, m_graph.CurrentGraphNode);
		Assert.Equal(eGameMode.kDialog, m_master.m_gameModeManager.CurrentMode);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen("DialogWindow"));
		Assert.Equal("Go", window.m_choiceUI.m_choices[(int)eInteractMenu.kRight].m_label.text);
		Assert.Equal("Stay", window.m_choiceUI.m_choices[(int)eInteractMenu.kLeft].m_label.text);
		Assert.False(window.m_choiceUI.m_choices[(int)eInteractMenu.kUp].enabled);

		window.m_choiceUI.MakeChoice(eInteractMenu.kRight);
		Frames(1);
		Assert.Same(ask, m_graph.CurrentGraphNode);
		Frames(5);
		Assert.Same(go, m_graph.CurrentGraphNode);
		Assert.True(m_master.m_gameStateManager.GetCurrentModel().GetFlag("asked"));

		// With its only choice spent, the node is refused and the graph leaves by the fallback.
		var later = new StepNode("later");
		T_74A043F9 again = StoryWorld.DialogNode("again", StoryWorld.Choice("Go", go, T_5B75ACD9.eChoicePositions.kRight, once));
		again.dialogChoice.fallbackGraphObject = later;
		StoryWorld.Project(again, later);
		m_graph.JumpToModeObject(again.dialogChoice);
		Assert.Same(later, m_graph.CurrentGraphNode);
	}

	// STORY-4: with no scene project after it in a loaded level, a level exit ends the level: at an
	// episode's end the episode is recorded finished and the end-of-episode window opens; with no
	// loadable next level play stops behind the pause window over black. A project jump whose key
	// names no loaded project is reported and the graph stays.
	[Fact]
	public void LevelExitEndsTheLevelWhenNoSceneProjectFollows()
	{
		StoryWorld.State();
		var endWindow = StoryWindow("EndOfEpisodeWindow");
		var pauseWindow = StoryWindow("PauseWindow");
		var exit = new Game.SceneNodes.LevelExitNode { nodeName = "exit", EndOfEpisode = true };
		var before = new StepNode("before") { m_exit = true };
		StoryWorld.Connect(before, exit);
		StoryWorld.Project(before, exit);
		m_graph.JumpToModeObject(before.modeObject);
		Frames(1);
		Assert.Same(exit, m_graph.CurrentGraphNode);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(endWindow));
		Assert.Equal(m_master.m_gameDataManager.currentEpisodeNumber, m_master.m_gameStateManager.GetFloatValue("f_episodesCompleted", -1f));

		var last = new Game.SceneNodes.LevelExitNode { nodeName = "last", NextLevelKey = "E9_S99" };
		StoryWorld.Project(last);
		m_graph.JumpToModeObject(last.modeObject);
		Assert.True(m_master.m_overrideBlackScreen);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(pauseWindow));
		Assert.Equal(TimelineGamePlayState.Stop, T_14474339.GetTimeline().PlayState);

		var jump = new Game.SceneNodes.ProjectJumpNode { nodeName = "jump", ProjectNameKey = "e1_s02" };
		m_graph.m_continuousPlayMode = false;
		StoryWorld.Project(jump);
		m_graph.JumpToModeObject(jump.modeObject);
		Assert.Same(jump, m_graph.CurrentGraphNode);
		Assert.False(jump.ShouldExit());
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Could not find project in level bundle matching key: e1_s02"));
	}

	private static T_7D0B406F StoryWindow(string name)
	{
		var go = new GameObject(name + "(Clone)");
		go.AddComponent<UIPanel>();
		return go.AddComponent<T_7D0B406F>();
	}

	private static T_216EE4F2 Entry(string name, params Game.SceneAction[] actions)
	{
		var entry = new T_216EE4F2 { nodeName = name };
		entry.m_children.AddRange(actions);
		entry.PostLoad(null);
		return entry;
	}

	private static T_E4069C34 SetValue(string variable, int value)
	{
		return new T_E4069C34 { executable = new STModifyValueCommand { variable = variable, opVal = value } };
	}

	// STORY-10: triggering an entry object runs its actions in order, each when the one before it
	// is complete; a run of conditional actions takes only the first branch that passes.
	[Fact]
	public void EntryObjectRunsItsActionsInTurn()
	{
		GameStateModel model = StoryWorld.State(("x", 0), ("y", 0), ("z", 0));
		var ifX = new Game.ConditionalAction { conditional = new STConditionalCommand { leftVariable = "x", thisOp = STConditionalCommand.eCompareOp.kGE, rightVal = 1 } };
		var orElse = new Game.ConditionalAction { conditional = new STConditionalBase { prev = ifX.conditional } };
		ifX.conditional.next = orElse.conditional;
		ifX.m_children.Add(SetValue("y", 1));
		orElse.m_children.Add(SetValue("y", 2));
		T_216EE4F2 entry = Entry("beat", new T_754F058A { timeDelay = 1f }, ifX, orElse, SetValue("z", 1));
		bool finished = false;
		entry.m_callback = () => finished = true;

		Assert.True(entry.Trigger());
		Frames(3, 0.25f);
		Assert.Equal(0, model.GetVal("z"));
		Assert.True(entry.isActive);
		Frames(3, 0.25f);
		Assert.Equal(2, model.GetVal("y"));
		Assert.Equal(1, model.GetVal("z"));
		Assert.True(finished);
		Assert.True(entry.Finished);
		Assert.False(entry.isActive);

		// Triggered again while paused, it starts afresh and runs to its end.
		finished = false;
		entry.m_callback = () => finished = true;
		Assert.True(entry.Trigger());
		entry.PauseEntryObject();
		Assert.True(entry.Trigger());
		Frames(8, 0.25f);
		Assert.True(finished);
		Assert.True(entry.Finished);

		// Triggered again from its own callback, the new run is not taken as finished.
		entry.m_callback = () => entry.Trigger();
		Assert.True(entry.Trigger());
		Frames(6, 0.25f);
		Assert.False(entry.Finished);
		Assert.True(entry.isActive);
		Frames(6, 0.25f);
		Assert.True(entry.Finished);
	}

	// STORY-11: one priority ambient runs at a time: a plain request made meanwhile waits until it
	// finishes, and a cancelling request stops it.
	[Fact]
	public void PriorityAmbientHoldsBackOthersUntilItFinishes()
	{
		GameStateModel model = StoryWorld.State(("a", 0), ("b", 0));
		AmbientPlaybackManager ambients = m_master.m_ambientManager;
		T_216EE4F2 first = Entry("first", new T_754F058A { timeDelay = 1f }, SetValue("a", 1));
		T_216EE4F2 second = Entry("second", SetValue("b", 1));

		ambients.HandleGenericEntryObject(first, true);
		ambients.HandleGenericEntryObject(second);
		Assert.Same(first, ambients.CurrentPriorityAmbient);
		Frames(2, 0.25f);
		Assert.Equal(0, model.GetVal("b"));
		Frames(4, 0.25f);
		Assert.Equal(1, model.GetVal("a"));
		Assert.Equal(1, model.GetVal("b"));
		Assert.Null(ambients.CurrentPriorityAmbient);
		Assert.False(ambients.RunningPriorityAmbient);

		T_216EE4F2 slow = Entry("slow", new T_754F058A { timeDelay = 5f }, SetValue("a", 2));
		T_216EE4F2 urgent = Entry("urgent", SetValue("b", 2));
		ambients.HandleGenericEntryObject(slow, true);
		Frames(1);
		ambients.HandleGenericEntryObject(urgent, true);
		Assert.False(slow.isActive);
		Frames(30, 0.25f);
		Assert.Equal(1, model.GetVal("a"));
		Assert.Equal(2, model.GetVal("b"));
	}

	// A sequence whose scene object carries the given markers, and whose end marker is at end.
	private static T_58A5E6E2 Sequence(string name, float end, T_8F250E48 owner, params T_198FE454[] markers)
	{
		var seq = new T_58A5E6E2 { nodeName = name, sequenceEndTime = end, timelineEventsPerSceneObject = new Dictionary<T_4B84CB26, List<T_198FE454>>() };
		var events = new List<T_198FE454>();
		foreach (T_198FE454 marker in markers)
		{
			marker.owner = owner;
			marker.mode = seq;
			events.Add(marker);
		}
		events.Add(new T_58D8C982 { owner = owner, mode = seq, startTime = end });
		seq.timelineEventsPerSceneObject[owner] = events;
		return seq;
	}

	// STORY-12: a zen moment replays its sequence and leaves after the set number of loops.
	[Fact]
	public void ZenMomentLoopsItsSequenceThenLeaves()
	{
		GameStateModel model = StoryWorld.State(("plays", 0));
		var bench = new T_8F250E48 { nodeName = "bench" };
		T_58A5E6E2 seq = Sequence("zen", 1f, bench, new T_728B452F { startTime = 0.5f, executable = new STModifyValueCommand { variable = "plays", thisOp = STModifyValueCommand.eValueOp.kAdd, opVal = 1 } });
		var zen = new JALVEVIA._14FDF87F1.T_20C23D { nodeName = "zen", sequence = seq, numLoops = 2 };
		var after = new StepNode("after");
		StoryWorld.Connect(zen, after);
		StoryWorld.Project(zen, after, bench).SetActiveProject(null);
		T_14474339.UpdateTimelines(TimelineGamePlayState.Play, 0f, true);

		m_graph.JumpToModeObject(seq);
		Frames(3, 0.25f);
		Assert.Equal(1, model.GetVal("plays"));
		Frames(4, 0.25f);
		Assert.Same(zen, m_graph.CurrentGraphNode);
		Frames(8, 0.25f);
		Assert.Same(after, m_graph.CurrentGraphNode);
		Assert.Equal(2, model.GetVal("plays"));
	}

	// STORY-13: a story project exported as encoded JSON is read with its tree: the graph is the
	// project's child, its entry pointer finds the node, and the node knows its graph. Binary
	// projects start with the PBL signature and carry base-128 numbers and field headers.
	[Fact]
	public void StoryProjectIsReadWithItsGraph()
	{
		string json = "{\"$type\":\"_169E4A3E.T_1C4E8E29\",\"nodeName\":\"story\",\"uniqueId\":\"story13\",\"m_children\":[" +
			"{\"$type\":\"_169E4A3E._165972D5F.T_645A627\",\"nodeName\":\"graph\",\"uniqueId\":\"graph13\",\"graphEntry\":\"start13\",\"graphNodes\":[" +
			"{\"$type\":\"_15C6DD6D9._14FDF87F1.T_9C232202\",\"nodeName\":\"start\",\"uniqueId\":\"start13\"}]}]}";
		string path = EngineTest.WriteEncoded(System.IO.Path.Combine(Application.streamingAssetsPath, "story.et.bytes"), json);

		T_1C4E8E29 project = GameDataManager.LoadDataProject(path);
		var graph = Assert.IsType<T_645A627>(Assert.Single(project.m_children));
		Assert.Same(project, graph.parent);
		T_F21F6473 start = Assert.Single(graph.graphNodes);
		Assert.IsType<T_9C232202>(start);
		Assert.Same(start, graph.graphEntry);
		Assert.Same(graph, start.containingGraph);
		Assert.True(project.m_isDataProject);

		Assert.True(_13CE7116D.T_D5BEB1FC.IsProtoData(new byte[] { 80, 66, 76, 170 }));
		Assert.False(_13CE7116D.T_D5BEB1FC.IsProtoData(System.Text.Encoding.UTF8.GetBytes("{ }")));
		var reader = new _13CE7116D.T_D5BEB1FC(new byte[] { 80, 66, 76, 170, 0xAC, 0x02, 0x03, 0x1A });
		Assert.True(reader.isValid);
		Assert.Equal(300, reader.ReadVarInt());
		Assert.Equal(-2, reader.ReadVarIntZ());
		reader.ReadHeaderOrZero(out int field, out _13CE7116D.WireType wire);
		Assert.Equal(3, field);
		Assert.Equal(2, (int)wire);
	}

	// In continuous play nodes that ask to be skipped (a cutscene without a sequence does) are
	// passed over and told so, and a node with nowhere to go is reported.
	[Fact]
	public void GraphPassesSkippedNodes()
	{
		var a = new StepNode("a") { m_exit = true };
		var skipped = new StepNode("skipped") { m_skip = true };
		var empty = new T_F45060BF { nodeName = "empty" };
		var c = new StepNode("c") { m_exit = true };
		StoryWorld.Connect(a, skipped);
		StoryWorld.Connect(skipped, empty);
		StoryWorld.Connect(empty, c);
		StoryWorld.Project(a, skipped, empty, c);

		m_graph.JumpToModeObject(a.modeObject);
		Frames(1);
		Assert.Same(c, m_graph.CurrentGraphNode);
		Assert.Equal(1, skipped.m_skipped);
		Assert.Equal(0, skipped.m_entered);
		Assert.Equal(new T_F21F6473[] { a, c }, m_graph.m_visitedGraphObjects);

		Frames(1);
		Assert.Same(c, m_graph.CurrentGraphNode);
		Assert.Contains("Error in GraphManager.GoToNextNode - could not find a valid next node in the graph.", PlayerLoop.Log);
	}

	// A node leaves by its first connection whose conditional passes; looking ahead spends nothing,
	// leaving spends the conditional of the connection taken.
	[Fact]
	public void NodeLeavesByItsFirstPassingConnection()
	{
		GameStateModel model = StoryWorld.State(("x", 1));
		var a = new StepNode("a");
		var gated = new StepNode("gated");
		var once = new StepNode("once");
		var otherwise = new StepNode("otherwise");
		StoryWorld.Connect(a, gated, new STConditionalCommand { leftVariable = "x", thisOp = STConditionalCommand.eCompareOp.kGE, rightVal = 2 });
		StoryWorld.Connect(a, once, new STSingleUseConditional { flag = "took_once" });
		StoryWorld.Connect(a, otherwise);

		Assert.Same(once, a.GetNext(false));
		Assert.Same(once, a.GetNext());
		Assert.Same(once, a.GetNext(true));
		Assert.Same(otherwise, a.GetNext(false));
		model.SetValue("x", 2);
		Assert.Same(gated, a.GetNext(false));
	}

	// A skipped cutscene still runs the commands its sequence carries.
	[Fact]
	public void SkippedCutsceneStillRunsItsCommands()
	{
		GameStateModel model = StoryWorld.State(("x", 0));
		var crate = new T_8F250E48 { nodeName = "crate" };
		T_58A5E6E2 seq = Sequence("skipped", 0f, crate, new T_728B452F { startTime = 0f, executable = new STModifyValueCommand { variable = "x", opVal = 7 } });
		var a = new StepNode("a") { m_exit = true };
		var cutscene = new T_F45060BF { nodeName = "cutscene", sequence = seq };
		var after = new StepNode("after");
		StoryWorld.Connect(a, cutscene);
		StoryWorld.Connect(cutscene, after);
		StoryWorld.Project(a, cutscene, after, crate);

		m_graph.JumpToModeObject(a.modeObject);
		Frames(1);
		Assert.Same(after, m_graph.CurrentGraphNode);
		Assert.Equal(7, model.GetVal("x"));
	}

	// A choice from another node is not taken, and a picked choice that leads nowhere is reported.
	[Fact]
	public void DialogNodeTakesOnlyItsOwnChoices()
	{
		StoryWorld.State();
		StoryWorld.Dialog();
		var stay = new StepNode("stay");
		T_5B75ACD9 dangling = StoryWorld.Choice("Wait", null, T_5B75ACD9.eChoicePositions.kUp);
		T_74A043F9 ask = StoryWorld.DialogNode("ask", StoryWorld.Choice("Stay", stay, T_5B75ACD9.eChoicePositions.kUp), dangling);
		StoryWorld.Project(ask, stay);
		m_graph.JumpToModeObject(ask.dialogChoice);

		ask.m_choiceMade = StoryWorld.Choice("Elsewhere", stay, T_5B75ACD9.eChoicePositions.kUp);
		Assert.False(ask.ShouldExit());
		ask.m_choiceMade = dangling;
		Assert.True(ask.ShouldExit());
		Assert.Null(ask.GetNext(true));
		Assert.Contains(PlayerLoop.Log, l => l.StartsWith("Error in DialogChoiceGraphObject.GetNext() - invalid choice or output connection"));
	}

	// Restoring a checkpoint walks the saved path at once: each cutscene's sequence is run through
	// to its end, where only commands flagged "room" run (the story state comes from the
	// checkpoint), and the path becomes the visit history.
	[Fact]
	public void SavedPathIsTraversedAtOnce()
	{
		GameStateModel model = StoryWorld.State(("x", 0));
		StoryWorld.Audio();
		string room = null;
		m_master.m_eventManager.RegisterCallback("room", args => room = args);
		var crate = new T_8F250E48 { nodeName = "crate" };
		T_58A5E6E2 seq = Sequence("walk", 2f, crate,
			new T_728B452F { startTime = 0.5f, executable = new STModifyValueCommand { variable = "x", opVal = 3 } },
			new T_728B452F { startTime = 1f, executable = new STGeneralCommand { flags = new List<string> { "room", "lights", "on" } } });
		var cutscene = new T_F45060BF { nodeName = "cutscene", sequence = seq };
		var roam = new T_BBB6DDD9 { nodeName = "roam" };
		StoryWorld.Project(cutscene, roam, crate).SetActiveProject(null);

		m_graph.TraverseImmediatelyAlongPath(new List<T_F21F6473> { cutscene, roam });
		Assert.Equal("lights on", room);
		Assert.Equal(0, model.GetVal("x"));
		Assert.Equal(new T_F21F6473[] { cutscene, roam }, m_graph.m_visitedGraphObjects);
		Assert.False(m_graph.TraversalSkipping);
	}
}
