using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Drives traversal of story graph nodes: entering, exiting, skipping and instant traversal along a
/// path.
/// </summary>
public class GraphManager
{
	private bool m_exitQueued;
	private _169E4A3E._165972D5F.T_F21F6473 m_currentGraphNode;
	private bool m_traversalSkipping;
	private _169E4A3E.T_F53DDC15 m_currentMode;
	private _169E4A3E._165972D5F.T_F21F6473 m_nextNode;
	public List<_169E4A3E._165972D5F.T_F21F6473> m_visitedGraphObjects = new List<_169E4A3E._165972D5F.T_F21F6473>();
	public bool m_continuousPlayMode 
	{
		get;
		set;
	}
	public bool ExitQueued
	{
		get
		{
			return m_exitQueued;
		}
	}
	private bool CanSkip
	{
		get
		{
			if (T_A6E913D1.Instance != null)
			{
				// Skipping needs collectable mode and an unpaused, skippable sequence node outside
				// backtalk, blocking nodes and the customization window.
				bool collectableMode = T_A6E913D1.Instance.m_gameModeManager != null && T_A6E913D1.Instance.m_gameModeManager.collectableMode;
				bool inSequence = !T_A6E913D1.Instance.Paused && m_currentGraphNode is _15C6DD6D9._14FDF87F1.T_F45060BF;
				bool inBacktalk = T_A6E913D1.Instance.m_backtalkManager.InBacktalk || (m_currentGraphNode != null && (m_currentGraphNode is JALVEVIA._14FDF87F1.T_4A9FCA5A || m_currentGraphNode.GetPrevious() is JALVEVIA._14FDF87F1.T_4A9FCA5A));
				bool inBlockingNode = m_currentGraphNode is JALVEVIA._14FDF87F1.T_20C23D;
				bool customizationOpen = T_E7B3064D.Singleton.IsWindowOpen("CustomizationWindow");
				bool sequenceSkippable = m_currentGraphNode is _15C6DD6D9._14FDF87F1.T_F45060BF && !((_15C6DD6D9._14FDF87F1.T_F45060BF)m_currentGraphNode).sequence.cantSkip;
				if (collectableMode)
				{
					if (inSequence && !inBacktalk && !inBlockingNode && !customizationOpen && sequenceSkippable)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
	public _169E4A3E._165972D5F.T_F21F6473 CurrentGraphNode
	{
		get
		{
			return m_currentGraphNode;
		}
		private set
		{
			if (m_currentGraphNode != value)
			{
				// A pending exit belongs to the old node, so it is cleared on every change.
				m_exitQueued = false;
				_169E4A3E._165972D5F.T_F21F6473 node;
				// In continuous play, nodes that report SkipNode are passed over and told so; the
				// node actually entered may differ from the value assigned.
				for (node = value; m_continuousPlayMode && node != null && node.SkipNode(); node = node.GetNext(true))
				{
					node.OnNodeSkipped();
				}
				if (m_currentGraphNode != null)
				{
					// The old node exits before the new one enters, and the old node is passed to
					// Enter.
					m_currentGraphNode.Exit();
				}
				_169E4A3E._165972D5F.T_F21F6473 previousNode = m_currentGraphNode;
				// Reaching a T_9C232202 node clears the visit history unless coming from a
				// T_81B3D2BE node.
				if (node is _15C6DD6D9._14FDF87F1.T_9C232202 && !(m_currentGraphNode is Game.SceneNodes.ProjectJumpNode))
				{
					m_visitedGraphObjects.Clear();
				}
				m_currentGraphNode = node;
				// Moving the node to the end keeps each node once, most recent last.
				if (m_visitedGraphObjects.Contains(m_currentGraphNode))
				{
					m_visitedGraphObjects.Remove(m_currentGraphNode);
				}
				m_visitedGraphObjects.Add(m_currentGraphNode);
				if (m_currentGraphNode != null)
				{
					m_currentMode = m_currentGraphNode.modeObject;
					// A node that declines to enter makes the graph advance at once, which can
					// recurse through this setter.
					if (!m_currentGraphNode.Enter(previousNode))
					{
						GoToNextNode();
					}
				}
			}
		}
	}
	public bool TraversalSkipping
	{
		get
		{
			return m_traversalSkipping;
		}
	}
	public _169E4A3E.T_F53DDC15 currentMode
	{
		get
		{
			return m_currentMode;
		}
		set
		{
			m_currentMode = value;
		}
	}
	public _169E4A3E._165972D5F.T_F21F6473 NextNode
	{
		get
		{
			return m_nextNode;
		}
		set
		{
			m_nextNode = value;
		}
	}
	public bool EnterSceneInPoint()
	{
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_levelManager != null)
		{
			_15C6DD6D9.T_8BE82202 project = T_A6E913D1.Instance.m_levelManager.GetFirstLoadedScene();
			if (project != null && project.SceneGraph != null)
			{
				_169E4A3E._165972D5F.T_F21F6473 entryNode = project.SceneGraph.graphEntry;
				if (entryNode != null)
				{
					Debug.Log("Entering scene graph entry point " + entryNode.nodeName + " in project " + project.nodeName);
					CurrentGraphNode = entryNode;
					return true;
				}
			}
		}
		return false;
	}
	public void SkipPressed()
	{
		if (CanSkip)
		{
			_15C6DD6D9.T_58A5E6E2 sequence = GetCurrentMode<_15C6DD6D9.T_58A5E6E2>();
			if (sequence != null)
			{
				T_156BDACC timeline = T_14474339.GetTimeline(sequence);
				if (timeline != null)
				{
					// Sounds advance by the time skipped, e.g. end 12s at current 9.5s advances
					// them 2.5s, so audio stays in step with the timeline.
					float endTime = sequence.sequenceEndTime;
					float remaining = endTime - timeline.CurrentTime;
					CriAudioManager.Singleton.AdvanceAllSounds(remaining);
					timeline.SetTime(endTime);
					// Forces a full evaluation so state from the skipped part is applied in this
					// one update.
					_169E4A3E.T_4B84CB26.s_forceFullEvaluate = true;
					T_14474339.UpdateCurrentTimelinesForFrame();
					T_A6E913D1.Instance.StartCoroutine(SkipFadeRoutine());
				}
			}
			if (T_A6E913D1.Instance.m_rumbleManager != null)
			{
				T_A6E913D1.Instance.m_rumbleManager.ClearAllRumbles(0f);
			}
		}
	}
	/// <summary>
	/// Holds a black fade for two frames, then clears it, covering the jump to the sequence end.
	/// </summary>
	private System.Collections.IEnumerator SkipFadeRoutine()
	{
		T_A6E913D1.Instance.m_dawnUI.UpdateFade(1f, Color.black);
		yield return null;
		T_A6E913D1.Instance.m_dawnUI.UpdateFade(1f, Color.black);
		yield return null;
		T_A6E913D1.Instance.m_dawnUI.UpdateFade(0f, Color.black);
	}
	public void JumpToModeObject(_169E4A3E.T_F53DDC15 modeObject)
	{
		_169E4A3E._165972D5F.T_F21F6473 node = FindGraphNode(modeObject);
		CurrentGraphNode = node;
		// With no graph node for the mode object, the mode is still set so GetCurrentMode can
		// return it.
		if (modeObject != null && CurrentGraphNode == null)
		{
			m_currentMode = modeObject;
		}
		else if (modeObject == null)
		{
			m_currentMode = null;
		}
	}
	private _169E4A3E._165972D5F.T_F21F6473 FindGraphNode(_169E4A3E.T_F53DDC15 modeObject)
	{
		if (modeObject != null)
		{
			_15C6DD6D9.T_8BE82202 project = modeObject.GetAncestorOfType<_15C6DD6D9.T_8BE82202>();
			if (project != null)
			{
				_169E4A3E._165972D5F.T_645A627 graph = project.SceneGraph;
				if (graph != null && graph.graphNodes != null && modeObject != null)
				{
					for (int i = 0; i < graph.graphNodes.Count; i++)
					{
						_169E4A3E._165972D5F.T_F21F6473 node = graph.graphNodes[i];
						if (node != null && node.modeObject == modeObject)
						{
							return node;
						}
					}
				}
			}
		}
		return null;
	}
	public void SetNextAndExitCurrent(_169E4A3E._165972D5F.T_F21F6473 nextNode)
	{
		// Only queues in continuous play; the switch happens on the next Update.
		if (m_continuousPlayMode && nextNode != null)
		{
			NextNode = nextNode;
			m_exitQueued = true;
		}
	}
	public bool ExitCurrentNode()
	{
		// Queues an exit only when a next node exists; returns whether one was queued.
		if (m_continuousPlayMode && CurrentGraphNode != null)
		{
			_169E4A3E._165972D5F.T_F21F6473 next = CurrentGraphNode.GetNext(false);
			if (next != null)
			{
				m_exitQueued = true;
				return true;
			}
			return false;
		}
		return false;
	}
	public void Update()
	{
		if (m_continuousPlayMode && CurrentGraphNode != null)
		{
			if (m_exitQueued || CurrentGraphNode.ShouldExit())
			{
				GoToNextNode();
			}
			else
			{
				CurrentGraphNode.Update();
			}
		}
	}
	private void GoToNextNode()
	{
		// An explicit NextNode wins over the graph's own next node and is used once.
		if (NextNode != null)
		{
			CurrentGraphNode = NextNode;
			NextNode = null;
		}
		else if (CurrentGraphNode != null)
		{
			_169E4A3E._165972D5F.T_F21F6473 next = CurrentGraphNode.GetNext(true);
			if (next != null)
			{
				CurrentGraphNode = next;
			}
			else
			{
				_1A25B0A83.T_EF48DC26.ErrorMsg("Error in GraphManager.GoToNextNode - could not find a valid next node in the graph.");
			}
		}
		else
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg("Error in GraphManager.GoToNextNode - could not find a current node.");
		}
	}
	public T GetCurrentMode<T>() where T : _169E4A3E.T_F53DDC15
	{
		// A running continuous timeline's owning sequence takes priority over the current node.
		if (T_14474339.continuousTimeline != null && T_14474339.continuousTimeline.OwningSequence != null && T_14474339.continuousTimeline.OwningSequence is T)
		{
			return T_14474339.continuousTimeline.OwningSequence as T;
		}
		if (CurrentGraphNode != null)
		{
			if (CurrentGraphNode.modeObject is T)
			{
				return CurrentGraphNode.modeObject as T;
			}
		}
		else if (m_currentMode != null)
		{
			return m_currentMode as T;
		}
		return default(T);
	}
	public T GetNextOfType<T>() where T : _169E4A3E._165972D5F.T_F21F6473
	{
		// Reads from the shared instance's graph manager, not necessarily this one.
		_169E4A3E._165972D5F.T_F21F6473 node = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode;
		T found = null;
		while (node != null)
		{
			found = node as T;
			if (found != null)
			{
				return found;
			}
			node = node.GetNext(false);
		}
		return null;
	}
	/// <summary>
	/// Total sequence time covered by the last instant traversal; sounds are set to it afterwards.
	/// </summary>
	public static float m_totalTraversalTime = 0f;
	public void TraverseImmediatelyAlongPath(List<_169E4A3E._165972D5F.T_F21F6473> path)
	{
		m_totalTraversalTime = 0f;
		if (path == null || path.Count == 0)
		{
			return;
		}
		T_14474339.UpdateCurrentTimelinesForFrame();
		// Stays true during the walk so other code can tell it is an instant traversal; the
		// finally block always resets it.
		m_traversalSkipping = true;
		bool executeModeHeader = true;
		try
		{
			if (path.Count > 0)
			{
				_169E4A3E.T_4B84CB26.s_forceFullEvaluate = true;
				for (int i = 0; i < path.Count; i++)
				{
					_15C6DD6D9._14FDF87F1.T_F45060BF sequenceNode = path[i] as _15C6DD6D9._14FDF87F1.T_F45060BF;
					_15C6DD6D9._14FDF87F1.T_BBB6DDD9 visitNode = path[i] as _15C6DD6D9._14FDF87F1.T_BBB6DDD9;
					if (sequenceNode != null && sequenceNode.sequence != null)
					{
						_15C6DD6D9.T_8BE82202 project = (sequenceNode.sequence.m_owningProject == null) ? null : (sequenceNode.sequence.m_owningProject as _15C6DD6D9.T_8BE82202);
						if (project != null && !project.IsActiveProject)
						{
							project.SetActiveProject(sequenceNode.sequence);
						}
						T_14474339.StartTimelineFor(sequenceNode.sequence, sequenceNode.sequence.sequenceStartTime, false, false, false);
						T_156BDACC timeline = T_14474339.GetTimeline(sequenceNode.sequence);
						if (timeline != null && !timeline.IsMainTimeline())
						{
							Actors.ActorInstance.s_ForceSampleThisFrame = true;
							// Setting the previous time one frame before the start and the time
							// one frame past the end makes the whole range evaluate once.
							timeline.SetPreviousTime(sequenceNode.sequence.sequenceStartTime - PrototyperClient.FrameRateInv);
							timeline.SetTime(sequenceNode.sequence.sequenceEndTime + PrototyperClient.FrameRateInv);
							T_14474339.EndTimeline(timeline, true);
							m_totalTraversalTime += sequenceNode.sequence.sequenceEndTime - sequenceNode.sequence.sequenceStartTime;
							T_14474339.PostTimelineUpdatesForTime(0.01f);
						}
					}
					else if (visitNode != null)
					{
						// Mode headers are suppressed while visiting nodes; the final setting is
						// read after the loop.
						T_A6E913D1.Instance.m_gameModeManager.SetExecuteModeHeader(false);
						visitNode.Visited();
					}
				}
				executeModeHeader = T_A6E913D1.Instance.m_gameModeManager.ShouldExecuteModeHeader();
				_169E4A3E.T_4B84CB26.s_forceFullEvaluate = false;
			}
		}
		catch (Exception ex)
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg("GraphManager.TraverseImmediatelyAlongPath: Failed due to an exception: " + ex.Message);
			_1A25B0A83.T_EF48DC26.ErrorMsg(ex.StackTrace);
		}
		finally
		{
			m_traversalSkipping = false;
			m_visitedGraphObjects.Clear();
			// After traversal, the visit history is exactly the given path, even if an exception
			// stopped it midway.
			m_visitedGraphObjects.AddRange(path);
			T_A6E913D1.Instance.m_gameModeManager.SetExecuteModeHeader(executeModeHeader);
			CriAudioManager.Singleton.SetTimeAllSounds(m_totalTraversalTime);
			T_F8FE3E1C freeRoamWindow = T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
			if (freeRoamWindow != null)
			{
				freeRoamWindow.ClearGraffitiNotification();
			}
		}
	}
	public void SkipNextOrCurrentNode()
	{
		// Assumes a current node exists; a queued or ready exit advances first.
		if (m_exitQueued || CurrentGraphNode.ShouldExit())
		{
			GoToNextNode();
		}
		if (CurrentGraphNode is _15C6DD6D9._14FDF87F1.T_F45060BF)
		{
			_15C6DD6D9.T_58A5E6E2 sequence = ((_15C6DD6D9._14FDF87F1.T_F45060BF)CurrentGraphNode).sequence;
			if (sequence != null)
			{
				T_156BDACC timeline = T_14474339.GetTimeline(sequence);
				if (timeline != null)
				{
					_169E4A3E.T_4B84CB26.s_forceFullEvaluate = true;
					// Stops one frame before the end so the sequence finishes on its own next
					// frame.
					float skipTime = sequence.sequenceEndTime - PrototyperClient.FrameRateInv;
					timeline.SetTime(skipTime);
					T_14474339.UpdateCurrentTimelinesForFrame();
					_169E4A3E.T_4B84CB26.s_forceFullEvaluate = false;
				}
			}
		}
	}
	public void Clear()
	{
		if (m_visitedGraphObjects != null)
		{
			m_visitedGraphObjects.Clear();
		}
		// Passing null clears both the current node and the mode.
		JumpToModeObject(null);
		NextNode = null;
	}
}
