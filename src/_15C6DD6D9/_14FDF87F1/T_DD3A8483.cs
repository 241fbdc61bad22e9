/*
 * Defines graph nodes for cutscene sequences, dialog choices, free roam, posters and scene
 * checkpoints, plus a small settings class. Each node keeps its payload in the inherited
 * modeObject through a typed property and switches game mode or UI in OnEnter. ShouldExit reports
 * when a node may be left, and some nodes pick the following node in GetNext. The dialog choice
 * node looks back through GetPrevious to a preceding sequence node to continue or end that
 * sequence's continuous timeline. The non-empty _191A4D8E6 overrides undo state that OnEnter set
 * up.
 */
using _16E58E206;
using _16E58E206._14FDF87F1;
using _169E4A3E;
using _169E4A3E._165972D5F;
using _1A25B0A83;
using System;
using System.Collections.Generic;

using UnityEngine;

namespace _15C6DD6D9._14FDF87F1 
{
	public class T_F45060BF : _169E4A3E._165972D5F.T_F21F6473 
	{
		[T_4AB6F8E1]
		[T_F7663028]
		public T_58A5E6E2 sequence {
			get { return modeObject as T_58A5E6E2; }
			set { modeObject = value; }
		}
		protected override bool OnEnter() {
			if (sequence == null) {
				T_EF48DC26.ErrorMsg("Error in SequenceGraphObject.OnEnter - tried to activate a sequence that was null.");
				return false;
			}

			sequence.EndContinuous();
			T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kCutscene);

			// Setup timeline to start at the beginning of the sequence.
			T_14474339.GetTimeline(sequence).SetPreviousTime(sequence.sequenceStartTime - PrototyperClient.FrameRateInv);
			// The previous time is set one frame before the start so that the first step lands on
			// sequenceStartTime. s_initializing is raised only around this SetTime call and
			// cleared right after it.
			T_4B84CB26.s_initializing = true;
			T_14474339.GetTimeline(sequence).SetTime(sequence.sequenceStartTime);
			T_4B84CB26.s_initializing = false;
			T_14474339.GetTimeline(sequence).UpdateSceneTime(sequence.sequenceStartTime, T_14474339.GetTimeline(sequence).PlayState);
			T_14474339.UpdateCurrentTimelinesForFrame();
			return base.OnEnter();
		}


		override public bool SkipNode() {
			// A null sequence is skipped, and so is one whose start and end times are equal.
			if (sequence != null) {
				// disable sequences that are meant to be skipped
				if (sequence.sequenceStartTime == sequence.sequenceEndTime) {
					return true;
				}

				return false;
			}
			return true;
		}

		override public void OnNodeSkipped() {
			if (sequence != null && sequence.timelineEventsPerSceneObject != null) {
				// Walks every scene object's event list and calls Started() on each T_728B452F
				// event, so those events still get that call even though the sequence does not
				// play.
				foreach (List<T_198FE454> value in sequence.timelineEventsPerSceneObject.Values) {
					for (int i = 0; i < value.Count; ++i) {
						if (value[i] is T_728B452F) {
							value[i].Started();
						}
					}
				}
			}
			base.OnNodeSkipped();
		}


		override public bool ShouldExit() {
			if (sequence == null) {
				return false;
			}

			return false;
		}

		override protected void _191A4D8E6() {
		}

		override public void Update() {
			base.Update();
		}


	}
}

namespace _16E58E206 
{
	public class T_DFD666E2 : _19480244B.T_E1C2C083 {
		public string name { get; set; }
		public int weightDecay { get; set; }
		public bool updateOnStart { get; set; }
	}
}

namespace _15C6DD6D9._14FDF87F1 
{
	public class T_74A043F9 : _169E4A3E._165972D5F.T_F21F6473 {
		public T_5B75ACD9 m_choiceMade;
		public bool m_useFallbackExit;

		[T_4AB6F8E1]
		[T_F7663028]
		public T_A6A72625 dialogChoice {
			get { return modeObject as T_A6A72625; }
			set { modeObject = value; }
		}

		public bool autoComplete {
			get {
				return dialogChoice.autoComplete;
			}
			set {

			}
		}

		override public bool ShouldExit() {
			// Exit is allowed when the fallback was requested and a fallback node exists, or when
			// the recorded choice belongs to this dialog's choice list; a choice from another
			// dialog does not count.
			return (m_useFallbackExit && dialogChoice != null && dialogChoice.fallbackGraphObject != null)
				|| (m_choiceMade != null && dialogChoice.m_choices.Contains(m_choiceMade));
		}

		override protected bool OnEnter() {
			m_useFallbackExit = false;

			if (T_A6E913D1.Instance.m_backtalkManager.InBacktalk == false) {
				// Outside backtalk the previous choice is cleared; during backtalk it is kept and
				// interruption is allowed.
				m_choiceMade = null;
			}
			else {
				T_A6E913D1.Instance.m_backtalkManager.AllowInterrupt();
			}

			T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kDialog);
			T_A6E913D1.Instance.m_dawnUI.SetDialogChoices(this);
			// If an exit condition already holds once the choices are shown, entry returns false
			// before the sequence restart, the major-choice effect and the base entry.
			if (ShouldExit()) {
				return false;
			}

			// Start prematurely if we're in a sequence
			var previousSequence = GetPrevious() as T_F45060BF;
			if (previousSequence != null && previousSequence.sequence != null) {
				if (previousSequence.sequence.isContinuous) {
					T_14474339.StartTimelineFor(previousSequence.sequence, previousSequence.sequence.sequenceContinuousEndTime, false, true, false);
				}
			}

			if (dialogChoice != null && dialogChoice.isMajorChoice) {
				UnityStandardAssets._1CC59503E.T_9DE30DF7 effects = MainCameraUtility.main.gameObject.GetComponent<UnityStandardAssets._1CC59503E.T_9DE30DF7>();
				if (effects != null) {
					effects.StartEffect(new CriAudioManager.CriPlayParams("MajorChoice", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null));
				}
			}

			return base.OnEnter();
		}

		override protected void _191A4D8E6() {
			m_choiceMade = null;
			if (T_A6E913D1.Instance.m_backtalkManager.InBacktalk) {
				T_A6E913D1.Instance.m_backtalkManager.ResetChoices();
			}

			if (dialogChoice != null && dialogChoice.isMajorChoice) {
				UnityStandardAssets._1CC59503E.T_9DE30DF7 effects = MainCameraUtility.main.gameObject.GetComponent<UnityStandardAssets._1CC59503E.T_9DE30DF7>();
				if (effects != null) {
					effects.StopEffect();
				}
			}

			var previousSequence = GetPrevious() as T_F45060BF;
			if (previousSequence != null && previousSequence.sequence != null) {
				// End this immediately
				previousSequence.sequence.EndContinuous();
			}
			// continuousTimeline is static, so clearing it affects every node, not only this one.
			T_14474339.continuousTimeline = null;
		}

		override public T_F21F6473 GetNext(bool leaving) {
			// The fallback takes precedence over a recorded choice. The same checks as ShouldExit
			// apply, plus the choice must have a non-null graphObject.
			if (m_useFallbackExit && dialogChoice != null && dialogChoice.fallbackGraphObject != null) {
				return dialogChoice.fallbackGraphObject;
			}
			else if (dialogChoice != null && m_choiceMade != null && dialogChoice.m_choices.Contains(m_choiceMade) && m_choiceMade.graphObject != null) {
				// Side effects run only when leaving is true, so a call with leaving false neither
				// consumes the conditional nor reports a minor choice.
				if (leaving) //We are actual leaving, want to consume a conditional
				{
					if (m_choiceMade.isMinorChoice) {
						T_A6E913D1.Instance.m_dawnUI.MinorChoiceMade();
					}
					T_A6E913D1.Instance.m_gameStateManager.ConsumeConditional(m_choiceMade.conditional);
				}
				return m_choiceMade.graphObject;
			}
			else {
				T_EF48DC26.ErrorMsg("Error in DialogChoiceGraphObject.GetNext() - invalid choice or output connection when leaving a dialog choice.");
				return base.GetNext(leaving);
			}
		}
	}
}

namespace _15C6DD6D9._14FDF87F1 
{

	public class T_BBB6DDD9 : _169E4A3E._165972D5F.T_F21F6473 {
		public T_F21F6473 m_exitGraphObject;
		bool first_time = false;
		public void Visited() { first_time = true; }
		public override bool ShouldExit() { return m_exitGraphObject != null ? true : false; }

		[T_4AB6F8E1]
		[T_F7663028]
		public T_A0855345 freeroamObject {
			get { return modeObject as T_A0855345; }
			set { modeObject = value; }
		}
		override protected bool OnEnter() {
			// SetExecuteModeHeader(true) runs only on the first entry. Visited() sets the same
			// flag, so after it even the first entry skips the header.
			if (!first_time && T_A6E913D1.Instance.m_gameModeManager != null)
			{
				T_A6E913D1.Instance.m_gameModeManager.SetExecuteModeHeader(true);
				first_time = true;
			}

			// Clearing the exit target keeps ShouldExit false until m_exitGraphObject is assigned
			// again.
			m_exitGraphObject = null;
			T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
			if (freeroamObject != null) {
				freeroamObject.Activate();
			}
			return base.OnEnter();
		}

		override protected void _191A4D8E6() {
		}

		override public T_F21F6473 GetNext(bool leaving) {
			// The exit target is returned only when outputConnections is non-null; otherwise an
			// error is logged and base.GetNext decides.
			if (outputConnections != null && m_exitGraphObject != null) {
				return m_exitGraphObject;
			}
			else {
				T_EF48DC26.ErrorMsg("Error in FreeroamGraphObject.GetNext() - invalid choice or output connection when leaving a freeroam.");
				return base.GetNext(leaving);
			}
		}
	}
}

namespace _15C6DD6D9._14FDF87F1 
{

	public class T_292E8302 : _169E4A3E._165972D5F.T_F21F6473 {
		public bool m_posterClosed;

		[T_4AB6F8E1]
		[T_F7663028]
		public T_951AB390 posters {
			get { return modeObject as T_951AB390; }
			set { modeObject = value; }
		}

		override protected bool OnEnter() {
			m_posterClosed = false;
			// Pauses with blur on entry, passing the previous node; _191A4D8E6 reverses this with
			// the same arguments except false.
			T_A6E913D1.Instance.PauseAndBlur(true, GetPrevious(), true);
			return base.OnEnter();
		}

		override public bool ShouldExit() {
			// m_posterClosed is reset on both entry and exit, so only a close set while the node
			// is active allows leaving.
			return m_posterClosed;
		}

		override protected void _191A4D8E6() {
			m_posterClosed = false;
			T_A6E913D1.Instance.PauseAndBlur(false, GetPrevious(), true);
		}
	}

	public class T_9C232202 : _169E4A3E._165972D5F.T_F21F6473 {
		public bool enterScene { get; set; }
		public static bool s_skipCheckpointLogic = false;

		override public bool SkipNode() {
			if (T_A6E913D1.Instance.m_levelManager != null) {
				// Skips when no level load is in progress and the previous node is a project jump
				// or a level exit.
				return !T_A6E913D1.Instance.m_levelManager.LoadInProgress && (GetPrevious() is Game.SceneNodes.ProjectJumpNode || GetPrevious() is Game.SceneNodes.LevelExitNode);
			}

			return false;
		}

		override public void OnNodeSkipped() {
			base.OnNodeSkipped();
			// Runs OnEnter even when skipped, so the checkpoint and preload work is not lost.
			OnEnter();
		}

		override protected bool OnEnter() {
			var owningScene = m_owningProject as T_8BE82202;
			var firstScene = T_A6E913D1.Instance.m_levelManager.GetFirstLoadedScene();
			if (firstScene == owningScene) {
				if (T_A6E913D1.Instance != null) {
					if (T_A6E913D1.Instance.m_gameStateManager != null && T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel() != null) {

						if ( T_A6E913D1.Instance.m_gameModeManager != null && T_A6E913D1.Instance.m_gameModeManager.collectableMode == false )
						{
							T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetTraversalFinalNode();
						}
					}
				}
			}

			CheckpointEventLogger.PerformCheckpoint();
			CameraTimelineObject.m_sceneTransition = false;
			if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameModeManager != null && T_A6E913D1.Instance.m_gameModeManager.collectableMode == false)
			{
				var scene = m_owningProject as T_8BE82202;
				// If this scene is the last loaded one and the graph exits to a LevelExitNode,
				// that exit is preloaded now.
				if (scene != null && T_A6E913D1.Instance.m_levelManager.GetLastLoadedScene() == scene && containingGraph != null &&
					containingGraph.graphExit != null && containingGraph.graphExit is Game.SceneNodes.LevelExitNode)
				{
					var graphExit = containingGraph.graphExit as Game.SceneNodes.LevelExitNode;
					graphExit.PreLoad();
				}

				if (s_skipCheckpointLogic == false)
				{
					T_8BE82202 checkpointScene = m_owningProject as T_8BE82202;
					if (checkpointScene == null)
					{
						checkpointScene = containingGraph.parent as T_8BE82202;
					}

					var checkpointName = T_A6E913D1.Instance.m_gameDataManager.currentScene.nodeName;

					var isFirstScene = (firstScene == checkpointScene);

					if (isFirstScene == false && checkpointScene != null)
					{
						// Non-first scenes append the single character just before ".dpf". For
						// "Intro_2.dpf" the index is 7 and Substring(6, 1) gives "2". The name
						// must contain ".dpf" after at least one character, or Substring throws.
						var extensionIndex = checkpointScene.nodeName.LastIndexOf(".dpf");
						checkpointName += checkpointScene.nodeName.Substring(extensionIndex - 1, 1);
					}

					var hasCheckpoint = T_A6E913D1.Instance.m_gameStateManager.CurrentModelHasCheckpoint(checkpointName);

					// An existing checkpoint in the first scene resyncs state from the model and
					// refreshes inventory textures. A missing checkpoint is created, and an
					// existing one in a later scene is left alone.
					if (hasCheckpoint && isFirstScene == true)
					{
						// Force the gameStateManager sync up with the current model.
						T_A6E913D1.Instance.m_gameStateManager.SetGraphFromModel();

						var inventoryWindow = T_E7B3064D.Singleton.GetWindow<InventorySlotWindow>("InventoryWindow");
						if (inventoryWindow != null) {
							inventoryWindow.RefreshItemTextures();
						}
					}
					else if (hasCheckpoint == false ) //Checkpoint doesn't exist
					{
						T_A6E913D1.Instance.m_gameStateManager.SceneCheckpointCurrentModel(checkpointName, uniqueId, isFirstScene, true);
					}
				}
			}

			// The skip flag is static and cleared after every entry, so setting it suppresses the
			// checkpoint logic for one entry only.
			s_skipCheckpointLogic = false;

			return base.OnEnter();
		}

		override public bool ShouldExit() {
			// Always exits, so the node passes straight through after its entry work.
			return true;
		}

		override protected void _191A4D8E6() {
		}
	}
}
