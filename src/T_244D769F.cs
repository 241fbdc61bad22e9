using UnityEngine;
using System.Collections.Generic;
using System;
using _15C6DD6D9;
using _15C6DD6D9._14FDF87F1;
using _169E4A3E;
using _1A25B0A83;

public class T_244D769F : T_C03E2C0
{
	public string localizationKey { get; set; } = null;
	/// <summary>
	/// Projects that are not T_1C4E8E29 fall back to the "global" sheet.
	/// </summary>
	public string LocalizationSheet => m_owningProject is T_1C4E8E29 ? (m_owningProject as T_1C4E8E29).localizationSheet : "global";
	public string tagReference { get; set; }

	public ST_Hotspot stHotspot { get; set; }
	private bool _active = true;

	public bool active
	{
		get
		{
			return _active;
		}
		set
		{
			_active = value;
		}
	}

	static T_64B68373 _tutorialWindow = null;
	public static T_64B68373 TutorialWindow
	{
		get
		{
			if (_tutorialWindow == null)
			{
				// The window lookup is cached after the first hit, while a null result is looked
				// up again on the next call.
				_tutorialWindow = T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow");
			}

			return _tutorialWindow;

		}
	}

	/// <summary>
	/// Gathers this hotspot's behaviour events of type T into events and triggers each of them.
	/// </summary>
	public void CheckBehaviorEvents<T>(List<T> events) where T : T_311FD922
	{
		GetChildrenOfType(events);
		for (int i = 0; i < events.Count; i++)
		{
			events[i].Trigger();
		}
	}

	public void ActivateHotspot(bool activate)
	{
		if (stHotspot == null)
		{
			T_EF48DC26.ErrorMsg("Error in HotspotObject.ActivateHotspot(), Attempted to activate hotspot when none is attached");
			return;
		}

		var colliderComponent = stHotspot.gameObject.GetComponent<Collider>();
		if (colliderComponent != null)
		{
			colliderComponent.enabled = activate;
		}
		else
		{
			T_EF48DC26.ErrorMsg("Error in HotspotObject.ActivateHotspot(), ST_Hotspot object does not have collider attached to activate");
		}
	}

	public bool Enabled
	{
		get
		{
			// Unlike ActivateHotspot, this does not check stHotspot for null. A missing collider
			// reads as disabled, and setting the value then does nothing.
			Collider col = stHotspot.gameObject.GetComponent<Collider>();
			if (null == col)
			{
				return false;
			}
			return col.enabled;
		}

		set
		{
			Collider col = stHotspot.gameObject.GetComponent<Collider>();
			if (null == col)
			{
				return;
			}
			col.enabled = value;
		}
	}

	public void Interact(T_6160F3EF verb, ST_Hotspot stObject, bool incrementNumInteractions = true)
	{
		// Interaction is only valid while the current graph node is a freeroam node.
		var freeroamNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as T_BBB6DDD9;
		if (freeroamNode == null)
		{
			T_EF48DC26.ErrorMsg("Error in ST_Hotspot.Interact(), Could not get current freeroam object in graph. The hotspot should not be interactable if the freeroam is not the current node in the graph");
			return;
		}

		if (TutorialWindow != null && TutorialWindow.isActiveAndEnabled)
		{
			// The tutorial gets a separate flag for the "VERB_LOOK" verb, matched without regard
			// to case.
			if (!string.IsNullOrEmpty(verb.localizationKey) && verb.localizationKey.Equals("VERB_LOOK", StringComparison.InvariantCultureIgnoreCase))
			{
				TutorialWindow.SetInteracting(true, true);
			}
			else
			{
				TutorialWindow.SetInteracting(true, false);
			}
		}


		//Consume any conditionals before doing entry / exit
		//This is because we consume these after the graph hands off execution, since they are executed as 'OnExit' conditionals
		//If they are OnExit conditionals, the system has exited its original node and things like VarChanged do not trigger
		//If objects would both enter and exit they will check for conditionals, moving them to 'OnEnter', but that isn't the case for objects/verbs
		//If the same verb is run twice during the freeroam we end up in a state of double increment if we dont consume the conditional before entering during that second occurrance
		var condNode = verb.GetAncestorOfType<T_9C3E8EFE>();
		// Conditionals are consumed on every ancestor, up to the root, not only the nearest one.
		while (condNode != null)
		{
			condNode.conditional?.Consume();
			condNode = condNode.parent != null ? condNode.parent.GetAncestorOfType<T_9C3E8EFE>() : null;
		}

		if (verb.exitTarget != null)
		{
			if (stObject != null)
			{
				stObject.Select(false, false);
			}

			// An exit target takes priority. The verb's entry child is not run, and the freeroam
			// node leaves toward that target.
			freeroamNode.m_exitGraphObject = verb.exitTarget;

		}
		else
		{
			var entry = verb.GetChild(typeof(T_311FD922)) as T_311FD922;
			if (entry != null)
			{
				if (stObject != null)
				{
					if (!verb.ignoreLookAt)
					{
						// Before the camera points at the object, the UI is hidden, camera input
						// is blocked and isDebug is set on the game mode manager.
						T_F8FE3E1C.s_hideUI = true;

						if (stObject.m_lookAt != null)
						{
							T_A6E913D1.Instance.m_followCamera.PointAt(stObject.m_lookAt.transform.position, stObject.FinishedPointAtAmbient);
						}
						else if (stObject.m_pointAt != null)
						{
							T_A6E913D1.Instance.m_followCamera.PointAt(stObject.m_pointAt.transform.position, stObject.FinishedPointAtAmbient);
						}
						else
						{
							T_EF48DC26.ErrorMsg(string.Format("HotspotObject Error: Hotspot {0} has no ui anchor object in its 'Point At' or 'Look At' Fields!", stObject.name));
						}

						T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = true;
						T_A6E913D1.Instance.m_gameModeManager.isDebug = true;
					}
					else
					{
						T_F8FE3E1C fr = T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
						if (fr != null)
						{
							fr.ResetInteractUI();
						}
					}
				}

				bool foundCamNode = false;
				// The search stops at the first T_7203ACD9 node. It tells the entry handler
				// whether the entry brings its own camera.
				foreach (var node in entry.LazyTraversal(entry))
				{
					if (node is T_7203ACD9)
					{
						foundCamNode = true;
						break;
					}
				}

				freeroamNode.freeroamObject.HandleEntryObject(entry, foundCamNode);
			}
			else
			{
				T_EF48DC26.ErrorMsg("Error in ST_Hotspot.Interact(), there is no exitTarget assigned to the interacted verb, nothing will happen when this verb is interacted.");
			}
		}

		// When requested, the interaction is counted on every path that gets past the freeroam
		// check, even when nothing runs.
		if (incrementNumInteractions)
			T_745393DF.AddInteractToNumInteractions();
	}

	/// <summary>
	/// This walks the tree depth first and adds active verbs in tree order. It goes into a
	/// conditional's children only if the conditional is active and evaluates true, and stops on
	/// returning to a T_244D769F.
	/// </summary>
	public List<T_6160F3EF> AvailableVerbHelper(T_C03E2C0 curParent, int childIndex, List<T_6160F3EF> selectedVerbs)
	{
		if (curParent.m_children == null || curParent.m_children.Count <= childIndex)
		{
			//no more children for this object, terminate this branch of the tree
			if (curParent is T_244D769F)
			{
				//we have reached our final node
				return selectedVerbs;
			}
			else
			{
				int nextChildInParent = findIndexOfChild(curParent.parent, curParent);

				// Since the returned index is the child's index plus one, 0 never comes back. Here
				// -1 is logged but still passed on, and it then fails the count check above.
				if (nextChildInParent <= 0)
				{
					T_EF48DC26.ErrorMsg("ST_Hotspot.AvailableVerbHelper: Could not find current parent in parent.parent's context!");
				}

				//stop processing this hotspot - we will never hit a fork in the tree
				return AvailableVerbHelper(curParent.parent, nextChildInParent, selectedVerbs);
			}

		}
		else
		{
			T_9C3E8EFE cnd = curParent.m_children[childIndex] as T_9C3E8EFE;
			T_6160F3EF vrb = curParent.m_children[childIndex] as T_6160F3EF;

			if (vrb != null)
			{
				if (vrb.active)
				{
					selectedVerbs.Add(vrb);
				}
				return AvailableVerbHelper(curParent, childIndex + 1, selectedVerbs);
			}
			else if (cnd != null && cnd.active)
			{
				//test conditional, if correct, process it's children, else skip this node
				if (T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(cnd.conditional))
				{
					//if correct, children of conditional will be processed on next loop (we don't process children here)
					return AvailableVerbHelper(cnd, 0, selectedVerbs);
				}
				else
				{
					//skip doing the children of this conditional
					return AvailableVerbHelper(curParent, childIndex + 1, selectedVerbs);
				}

			}
			else
			{
				// Children of any node that is neither a verb nor an active conditional are not
				// looked at.
				return AvailableVerbHelper(curParent, childIndex + 1, selectedVerbs);
			}
		}
	}

	int findIndexOfChild(T_C03E2C0 parent, T_C03E2C0 child)
	{
		for (int i = 0; i < parent.m_children.Count; ++i)
		{
			if (child == parent.m_children[i])
			{
				//shift index by 1 to not enter this graph twice
				return i + 1;
			}
		}

		//return -1 as an error
		return -1;
	}
}
