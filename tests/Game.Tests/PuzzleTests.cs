using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using JALVEVIA;
using JALVEVIA._14FDF87F1;
using _15C6DD6D9;
using _15C6DD6D9._14FDF87F1;
using _169E4A3E;
using _169E4A3E._165972D5F;

public class PuzzleTests : EngineTest
{
	private readonly T_A6E913D1 m_master;
	private readonly GraphManager m_graph;

	public PuzzleTests()
	{
		m_master = StoryWorld.Boot();
		m_graph = m_master.m_graphManager;
		var camera = new GameObject("camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
	}

	private static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	// A serialized field as the scene sets it.
	private static void Serialized(object component, string field, object value)
	{
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
	}

	private static T_6C7B7218 Digit(Component menu, int index)
	{
		var go = new GameObject("digit" + index);
		go.transform.SetParent(menu.transform, false);
		var up = Child<BoxCollider>(go.transform, "up");
		var down = Child<BoxCollider>(go.transform, "down");
		return Place<T_6C7B7218>(go, d =>
		{
			d.m_upButton = up;
			d.m_downButton = down;
			d.m_numberLabel = Child<T_A243E23D>(go.transform, "number");
		});
	}

	// The code lock window as the UI bundle instantiates it, with one digit per code number.
	private static T_90FC9D2C LockWindow(int digits)
	{
		var go = new GameObject("LockWindow(Clone)");
		go.AddComponent<UIPanel>();
		var menuGo = new GameObject("digits");
		menuGo.transform.SetParent(go.transform, false);
		var numbers = new T_6C7B7218[digits];
		for (int i = 0; i < digits; i++) numbers[i] = Digit(menuGo.transform, i);
		var menu = Place<T_51AF6A60>(menuGo, m => m.m_buttons = new List<T_9E2FDFCF>(numbers));
		var options = Place<MenuButtonBar>(Child<Transform>(go.transform, "options").gameObject, b => b.m_buttons = new T_9E2FDFCF[0]);
		return Place<T_90FC9D2C>(go, w =>
		{
			w.m_locked = Child<UITexture>(w, "locked");
			w.m_unlocked = Child<UITexture>(w, "unlocked");
			w.m_numberMenu = menu;
			w.m_numbers = numbers;
			w.m_options = options;
		});
	}

	private static void Dial(T_90FC9D2C window, params int[] code)
	{
		for (int i = 0; i < code.Length; i++)
		{
			window.m_numberMenu.SelectedButton = window.m_numbers[i];
			for (int n = 0; n < code[i]; n++) window.UpPressed();
		}
	}

	// The lock puzzle: a node that opens the lock window over the paused game, with a success and
	// a hint branch chosen by the story state.
	private (T_3A8494D node, T_11784259 puzzle, StepNode opened, StepNode hint) LockPuzzle(params Game.SceneAction[] failureFeedback)
	{
		var puzzle = new T_11784259 { nodeName = "lock", code = new List<int> { 1, 2, 3 }, successVariable = "lock_ok", attemptVariable = "lock_tries", failsForHintSeq = 3 };
		var feedback = new T_216EE4F2 { nodeName = "buzz" };
		feedback.m_children.AddRange(failureFeedback);
		puzzle.m_children.Add(feedback);
		var node = new T_3A8494D { nodeName = "lockNode", puzzle = puzzle };
		var opened = new StepNode("opened");
		var hint = new StepNode("hint");
		StoryWorld.Connect(node, opened, new STConditionalCommand { leftVariable = "lock_ok", rightVal = 1 });
		StoryWorld.Connect(node, hint);
		StoryWorld.Project(node, opened, hint);
		return (node, puzzle, opened, hint);
	}

	// PUZ-2: dialling the right code and applying it unlocks the puzzle: the success variable is
	// set after the unlock delay, the window closes, the game resumes and the graph takes the
	// success branch.
	[Fact]
	public void RightCodeUnlocksThePuzzle()
	{
		GameStateModel model = StoryWorld.State(("lock_ok", 0), ("lock_tries", 0));
		T_90FC9D2C window = LockWindow(3);
		var puzzle = LockPuzzle();
		m_graph.JumpToModeObject(puzzle.puzzle);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(window));
		Assert.True(m_master.Paused);
		Assert.True(window.m_locked.gameObject.activeSelf);

		Dial(window, 1, 2, 3);
		Assert.Equal(new[] { 1, 2, 3 }, System.Array.ConvertAll(window.m_numbers, n => n.CurrentNumber));
		window.ApplyPressed();
		Assert.True(window.m_unlocked.gameObject.activeSelf);
		Frames(10, 0.1f);
		Assert.Equal(0, model.GetVal("lock_ok"));
		Frames(7, 0.1f);
		Assert.Equal(1, model.GetVal("lock_ok"));
		Frames(1, 0.1f);
		Assert.Same(puzzle.opened, m_graph.CurrentGraphNode);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(window));
		Assert.False(m_master.Paused);
	}

	// A wrong code counts an attempt and plays the failure feedback; the failure that reaches the
	// hint count leaves the puzzle by the hint branch instead.
	[Fact]
	public void WrongCodesPlayFeedbackThenTheHint()
	{
		GameStateModel model = StoryWorld.State(("lock_ok", 0), ("lock_tries", 0), ("buzzes", 0));
		T_90FC9D2C window = LockWindow(3);
		var puzzle = LockPuzzle(new T_E4069C34 { executable = new STModifyValueCommand { variable = "buzzes", thisOp = STModifyValueCommand.eValueOp.kAdd, opVal = 1 } });
		m_graph.JumpToModeObject(puzzle.puzzle);

		Dial(window, 4);
		window.ApplyPressed();
		Frames(2);
		window.ApplyPressed();
		Frames(2);
		Assert.Equal(2, model.GetVal("lock_tries"));
		Assert.Equal(2, model.GetVal("buzzes"));
		Assert.Same(puzzle.node, m_graph.CurrentGraphNode);
		window.ApplyPressed();
		Frames(2);
		Assert.Equal(3, model.GetVal("lock_tries"));
		Assert.Equal(2, model.GetVal("buzzes"));
		Assert.Same(puzzle.hint, m_graph.CurrentGraphNode);
		Assert.False(m_master.Paused);

		// Leaving the puzzle any other way, here by clearing the graph, closes its window too.
		m_graph.JumpToModeObject(puzzle.puzzle);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(window));
		m_graph.Clear();
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(window));
		Assert.False(m_master.Paused);
	}

	// PUZ-1: holding the telescope on the target at the right angle completes the puzzle: the
	// free-roam node leaves toward the sequence named in the puzzle. Looking away restarts the
	// hold, and story events turn the telescope and hide the puzzle.
	[Fact]
	public void TelescopeHeldOnTheTargetCompletesThePuzzle()
	{
		GameStateModel model = StoryWorld.State(("lens", 0));
		var scope = new GameObject("scope");
		scope.transform.localRotation = Quaternion.Euler(0f, 0f, 29f);
		Place<TelescopeController>(new GameObject("telescope"), t => t.m_bottle = scope);
		var target = new GameObject("target");
		target.transform.position = new Vector3(0f, 0f, 5f);
		target.AddComponent<BoxCollider>();
		TelescopePuzzle puzzle = Place<TelescopePuzzle>(target, p =>
		{
			Serialized(p, "m_targetZRotation", 30f);
			Serialized(p, "m_errorRange", 2f);
			Serialized(p, "m_hoverTime", 1f);
			Serialized(p, "m_nodeName", "LookDone");
			Serialized(p, "m_lensAngleVariable", "lens");
		});

		var look = new T_BBB6DDD9 { nodeName = "look" };
		var elsewhere = new T_F45060BF { nodeName = "elsewhere", sequence = new T_58A5E6E2 { nodeName = "Elsewhere", sequenceEndTime = 5f } };
		var done = new T_F45060BF { nodeName = "done", sequence = new T_58A5E6E2 { nodeName = "LookDone", sequenceEndTime = 5f } };
		StoryWorld.Connect(look, elsewhere);
		StoryWorld.Connect(look, done);
		StoryWorld.Project(look, elsewhere, done);
		m_graph.JumpToModeObject(look.modeObject);

		Frames(6, 0.1f);
		Assert.Equal(1, model.GetVal("lens"));
		target.GetComponent<BoxCollider>().enabled = false;
		Frames(1, 0.1f);
		target.GetComponent<BoxCollider>().enabled = true;
		Frames(6, 0.1f);
		Assert.Same(look, m_graph.CurrentGraphNode);
		Frames(6, 0.1f);
		Assert.Same(done, m_graph.CurrentGraphNode);

		m_master.m_eventManager.FireCallbacks("telescope", "rotate 45 2");
		Frames(25, 0.1f);
		Assert.Equal(344f, scope.transform.localEulerAngles.z, 1);
		m_master.m_eventManager.FireCallbacks("telescopepuzzleenabled", "false");
		Assert.False(puzzle.gameObject.activeSelf);

		// Under player control, a turn the story starts after this frame's input was read is
		// cancelled next frame by the idle keys, and the free-roam window takes input again.
		var roam = new GameObject("FreeRoamWindow");
		roam.SetActive(false);
		T_F8FE3E1C window = roam.AddComponent<T_F8FE3E1C>();
		T_E7B3064D.Singleton.RegisterWindow(window);
		window.AcceptingInput = true;
		m_master.m_eventManager.FireCallbacks("telescope", "control User");
		m_master.StartCoroutine(RotateAfterInput());
		Frames(1);
		Assert.False(window.AcceptingInput);
		Frames(1);
		Assert.True(window.AcceptingInput);

		System.Collections.IEnumerator RotateAfterInput()
		{
			yield return null;
			m_master.m_eventManager.FireCallbacks("telescope", "rotate 45 2");
		}
	}
}
