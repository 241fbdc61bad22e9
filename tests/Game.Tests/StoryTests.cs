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
		// A game master of an earlier test is gone, but its handler on this static event is not.
		T_E7B3064D.s_uiSceneLoaded = null;
		var gm = new GameObject("GameMaster");
		gm.SetActive(false);
		T_A6E913D1 master = gm.AddComponent<T_A6E913D1>();
		master.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame;
		gm.SetActive(true);
		return master;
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

	// A scene project whose graph holds the nodes, each with its mode object under the project, put
	// through the load call a loaded project gets.
	public static T_8BE82202 Project(params T_F21F6473[] nodes)
	{
		var project = new T_8BE82202 { nodeName = "e1_s01" };
		var graph = new T_645A627 { nodeName = "graph", graphNodes = nodes.ToList(), graphEntry = nodes.FirstOrDefault() };
		project.m_children.Add(graph);
		foreach (var node in nodes)
		{
			if (node.modeObject == null) node.modeObject = new T_F53DDC15 { nodeName = node.nodeName + "_mode" };
			project.m_children.Add(node.modeObject);
		}
		project.PostLoad(null);
		return project;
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
		var max = new StoryCharacter { nodeName = "max" };
		var story = new ExportedStoryGraph();
		story.characters.Add(max);
		story.items.Add(new StoryItem { nodeName = "photo" });
		GameStateModel model = StoryWorld.State(story, ("trust", 1));
		var states = m_master.m_gameStateManager;

		states.ExecuteCommand(new STModifyValueCommand { variable = "trust", thisOp = STModifyValueCommand.eValueOp.kAdd, opVal = 2 });
		Assert.Equal(3, model.GetVal("trust"));
		states.ExecuteCommand(new STModifyValueCommand { variable = "trust", thisOp = STModifyValueCommand.eValueOp.kSub, opVal = 5 });
		Assert.Equal(-2, model.GetVal("trust"));
		states.ExecuteCommand(new STSetObjectiveCommand { textKey = "OBJ_X" });
		Assert.Equal("OBJ_X", model.GetCurrentObjective());
		states.ExecuteCommand(new STItemCommand { thisOp = STItemCommand.eItemOp.kGive, giveObject = "photo", giveTarget = "max" });
		Assert.Equal("max", model.GetOwner("photo"));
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
		var max = new StoryCharacter { nodeName = "max" };
		var story = new ExportedStoryGraph();
		story.characters.Add(max);
		story.items.Add(new StoryItem { nodeName = "photo", initalOwnedBy = max });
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

		Assert.True(states.EvaluateConditional(new STCheckInventoryCommand { person = "Max", item = "photo" }));
		Assert.True(states.EvaluateConditional(new STCheckInventoryCommand { person = "chloe", item = "photo", thisOp = STCheckInventoryCommand.eInventoryOp.kDoesntHave }));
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
}
