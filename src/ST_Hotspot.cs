/*
 * Connects a trigger collider in the world to a graph object (T_244D769F) and exposes that
 * object's verbs. AttachToHotspotObject sorts the object's available verbs into three lists. Menu
 * verbs are placed in four slots, sub-collider trigger verbs fire through Interact(string), and
 * untagged trigger verbs fire on entry. DetachFromHotspotObject clears those lists and disables
 * every collider. Physics trigger callbacks register this hotspot with T_F8FE3E1C once readiness
 * allows, and raise context-trigger events on the attached object. Start fills m_subColliders
 * before any re-attach, because verb sorting matches trigger verbs against sub-collider tags.
 */
using UnityEngine;
using XInputDotNetPure;
using System;
using System.Collections;
using System.Collections.Generic;

using Log = _1A25B0A83.T_EF48DC26;
using CrossApp.GraphEvents.Hotspot;

[RequireComponent(typeof(TagComponent))]
[RequireComponent(typeof(Collider))]
public class ST_Hotspot : MonoBehaviour
{
	/// <summary>
	/// Menu verbs, at most four, each holding a verbPosition from 0 to 3 that AttachToHotspotObject
	/// makes unique.
	/// </summary>
	public List<_15C6DD6D9.T_6160F3EF> m_activeVerbs = new List<_15C6DD6D9.T_6160F3EF>();
	/// <summary>
	/// Trigger verbs whose tagReference matches an ST_HotspotSubCollider tag; Interact(string)
	/// fires each one and removes it, so each fires once.
	/// </summary>
	public List<_15C6DD6D9.T_6160F3EF> m_nonInteractVerbs = new List<_15C6DD6D9.T_6160F3EF>();
	/// <summary>
	/// Untagged trigger verbs; FireLocalTrigger consumes them from the front, one per trigger
	/// entry.
	/// </summary>
	public List<_15C6DD6D9.T_6160F3EF> m_localTriggerVerbs = new List<_15C6DD6D9.T_6160F3EF>();
	public T_A8FCC1F5 m_highlight;
	[HideInInspector]
	public ChoiceWidget m_nameUI;
	
	public GameObject m_pointAt;
	public GameObject m_lookAt;

	public float m_choiceScale = 1.0f;
	public float m_arrowScale = 1.0f;
	[Tooltip("Offsets the interact and name UI from the pointAt transform in screen space")]
	public float m_UIOffsetHorizontal;
	[Tooltip("This is the maximum distance between the camera and the hotspot that will cause the hotspot to show its interact UI")]
	public float m_interactDistanceOverride = 2.0f;
	
	/// <summary>
	/// Filled at runtime from the TagComponent in Awake and replaced by AttachToHotspotObject;
	/// NonSerialized keeps these out of the saved scene.
	/// </summary>
	[NonSerialized]
	public string m_friendlyName;
	[NonSerialized]
	public string m_nameKey;
	[NonSerialized]
	public string m_localizationSheet;

	public int m_arrow;
	public eUIPivot m_pivot;
	
	[Tooltip("Linking a ParallelHighlight component to this hotspot puts the ParallelHighlight into Send Mode and allows " +
		"the highlight action of this hotspot to be broadcast to other ParallelHighlight components elsewhere in Unity.")]
	public T_FD3AF1C2 m_parallelHighlight;

	/// <summary>
	/// Used for 360 hotspots where the angle will determine what verb to use when interact is called
	/// </summary>
	public float m_LeftInteractAngle;
	public float m_RightInteractAngle;
	/// <summary>
	/// Angle interaction is active only when the two angles differ. Leaving both equal, for example
	/// both 0, makes GetAngleInteractValid accept any angle.
	/// </summary>
	public bool usesAngleInteract { get { return m_LeftInteractAngle != m_RightInteractAngle; } }

	/// <summary>
	/// Null while detached; trigger entry and exit then skip behaviour events and local triggers.
	/// </summary>
	public T_244D769F m_hotspotObj;
	private Collider m_collider;

	private List<ST_HotspotSubCollider> m_subColliders = new List<ST_HotspotSubCollider>();
	/// <summary>
	/// Set when attaching leaves no menu verb. Select then hides the name UI and both highlights,
	/// and Interact(eInteractMenu) returns at once.
	/// </summary>
	private bool m_isOnlyTrigger;
	/// <summary>
	/// Recomputed by UpdateTriggerReadiness and gates every AddTrigger call in the trigger
	/// callbacks.
	/// </summary>
	private bool m_canAddTrigger = false;

	private _15C6DD6D9.T_6160F3EF m_pendingExitVerb = null;

	/// <summary>
	/// Scratch lists reused for CheckBehaviorEvents. Every caller clears them before and after, so
	/// no results carry over between calls.
	/// </summary>
	private List<HotspotContextTriggerBegin> m_contextTriggerEvents = new List<HotspotContextTriggerBegin>();
	private List<HotspotContextTriggerEnd> m_contextTriggerExitEvents = new List<HotspotContextTriggerEnd>();
	private List<HotspotInteract> m_interactEvents = new List<HotspotInteract>();
	/// <summary>
	/// FormatDisplayName upper-cases the character after any of these: space, underscore, hyphen.
	/// </summary>
	private string m_namePartitions = " _-";

	public bool isOnlyTrigger { get { return m_isOnlyTrigger; } set { } }

	/// <summary>
	/// Subscribes FreeRoamReady to T_F8FE3E1C.OnReady and copies the friendly name from the
	/// required TagComponent. A zero or negative interact distance falls back to 2. Select(false)
	/// then shows the name UI and clears highlights.
	/// </summary>
	public void Awake()
	{
		T_F8FE3E1C.OnReady += FreeRoamReady;
		m_friendlyName = GetComponent<TagComponent>().m_friendlyName;
		if(m_interactDistanceOverride <= 0.0f)
		{
			m_interactDistanceOverride = 2.0f;
		}
		Select(false);
	}

	public void Start()
	{
		// NameToLayer returns -1 when the layer is absent from project settings. In that case the
		// object's layer is left unchanged and only a warning is logged.
		int hotspotLayer = LayerMask.NameToLayer("WorldInteraction");
		if (hotspotLayer == -1)
		{
			Log.WarningMsg("ST_Hotspot.Start(): Could not find required \"WorldInteraction\" layer to enforce layer of ST_Hotspot.");
		}
		else
		{
			gameObject.layer = hotspotLayer;
		}

		m_collider = gameObject.GetComponent<Collider>();
		// Fills the existing list with sub-colliders on this object and its children. This must
		// happen before the re-attach below, which matches trigger verbs against their tags.
		gameObject.GetComponentsInChildren<ST_HotspotSubCollider>(m_subColliders);
		if (m_subColliders == null)
		{
			m_subColliders = new List<ST_HotspotSubCollider>();
		}

		// With a hotspot object already assigned and a T_BBB6DDD9 as the current graph node,
		// detaching and re-attaching rebuilds the verb lists now that sub-colliders are known. The
		// object is saved first because Detach nulls m_hotspotObj.
		if(m_hotspotObj != null && T_A6E913D1.Instance.m_graphManager.CurrentGraphNode is _15C6DD6D9._14FDF87F1.T_BBB6DDD9)
		{
			T_244D769F nodeObj = m_hotspotObj;
			DetachFromHotspotObject();
			AttachToHotspotObject(nodeObj);
		}
		else
		{
			// Without an attached object, the collider stays off until AttachToHotspotObject
			// enables it. The walk test world is the exception and keeps it on.
			if (m_collider != null)
            {
				if (T_A6E913D1.Instance == null || !T_A6E913D1.Instance.IsUnityWalkTestWorld())
                {
					m_collider.enabled = false;
                }
            }
			//tell our subchildren who we are
			for(int i = 0; i < m_subColliders.Count; ++i)
			{
				m_subColliders[i].m_owningHotspot = this;
			}
		}
		if(m_pointAt == null)
		{
			Log.ErrorMsg(string.Format("ST_Hotspot Setup Error, hotspot {0} does not have a 'Point At' object. Please fix this.", name));
		}
	}

	/// <summary>
	/// Handler for T_F8FE3E1C.OnReady. It allows registration only when an object is attached and
	/// never clears the flag itself.
	/// </summary>
	public void FreeRoamReady()
	{
		if(m_hotspotObj != null)
		{
			m_canAddTrigger = true;
		}
	}

	/// <summary>
	/// Registration is allowed once T_F8FE3E1C.s_namePoolReady is set and either an object is
	/// attached or the walk test world is active. Otherwise the flag is cleared, and outside the
	/// walk test world the collider is disabled, which stops further trigger callbacks for it.
	/// </summary>
	private void UpdateTriggerReadiness()
    {
		if(T_F8FE3E1C.s_namePoolReady)
        {
			if (m_hotspotObj != null || T_A6E913D1.Instance.IsUnityWalkTestWorld())
			{
				m_canAddTrigger = true;
				return;
			}
        }
		m_canAddTrigger = false;
		if (m_collider != null && !T_A6E913D1.Instance.IsUnityWalkTestWorld())
		{
			m_collider.enabled = false;
		}
	}

	/// <summary>
	/// Order matters here. Readiness is refreshed, begin events are raised and one local trigger
	/// verb may fire before the collider is checked. If the collider is disabled by then, for
	/// instance by UpdateTriggerReadiness while the name pool is not ready, no registration
	/// happens.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		UpdateTriggerReadiness();
		if (m_hotspotObj != null)
		{
			m_contextTriggerEvents.Clear();
			m_hotspotObj.CheckBehaviorEvents<HotspotContextTriggerBegin>(m_contextTriggerEvents);
			m_contextTriggerEvents.Clear();
			FireLocalTrigger();
			if (m_collider != null && !m_collider.enabled)
			{
				return;
			}
		}

		if (m_canAddTrigger)
		{
			// Avoids registering twice, for example when a second collider enters while the first
			// is still inside.
			if (!T_F8FE3E1C.HasTrigger(this))
			{
				T_F8FE3E1C.AddTrigger(this, false);
			}
		}
		else
		{
			Log.Msg("ST_Hotspot.OnTriggerEnter, Cannot add trigger to freeroam, FreeRoamWindow not ready or no associated HotspotObject");
		}
	}

	/// <summary>
	/// Retries every physics step while something stays inside. A hotspot that became ready after
	/// the entry is therefore still registered without a new OnTriggerEnter.
	/// </summary>
	public void OnTriggerStay(Collider other)
	{
		if (!T_F8FE3E1C.HasTrigger(this))
		{
			UpdateTriggerReadiness();
			if(m_canAddTrigger)
			{
				T_F8FE3E1C.AddTrigger(this, false);
			}
		}
	}

	/// <summary>
	/// Unregisters only when registration is allowed and present, then raises context-trigger end
	/// events for an attached object.
	/// </summary>
	public void OnTriggerExit(Collider other)
	{
		if(m_canAddTrigger && T_F8FE3E1C.HasTrigger(this))
		{
			T_F8FE3E1C.RemoveTrigger(this, false);
		}
		if (m_hotspotObj != null)
		{
			m_contextTriggerExitEvents.Clear();
			m_hotspotObj.CheckBehaviorEvents<HotspotContextTriggerEnd>(m_contextTriggerExitEvents);
			m_contextTriggerExitEvents.Clear();
		}
	}

	/// <summary>
	/// Selecting hides the name UI and turns on the highlight and parallel highlight; deselecting
	/// reverses this. A trigger-only hotspot always hides the name and clears both highlights,
	/// whatever is passed.
	/// </summary>
	public void Select(bool selected, bool instant = false)
	{
		if(m_nameUI != null)
		{
			if(m_isOnlyTrigger)
			{
				m_nameUI.Visible(false, false);
			}
			else
			{
				m_nameUI.Visible(!selected, instant);
			}
		}

		if(m_highlight != null)
		{
			if (m_isOnlyTrigger)
			{
				m_highlight.UISelect(false);
			}
			else
			{
				m_highlight.UISelect(selected);
			}
		}

		if (m_parallelHighlight != null)
		{
			m_parallelHighlight.m_send = true;
			if(m_isOnlyTrigger)
			{
				m_parallelHighlight.Trigger(false);
			}
			else
			{
				m_parallelHighlight.Trigger(selected);
			}
		}
	}

	/// <summary>
	/// Raises HotspotInteract events, turns on continuous play, then interacts with the first menu
	/// verb whose verbPosition equals the cast menu position. For example, position 2 picks the
	/// verb that AttachToHotspotObject placed in slot 2. An error is logged when no slot matches.
	/// </summary>
	public void Interact(eInteractMenu menuPosition)
	{
		if (T_A6E913D1.Instance.IsUnityWalkTestWorld() || m_isOnlyTrigger)
		{
			return;
		}

		if (m_hotspotObj != null)
		{
			m_interactEvents.Clear();
			m_hotspotObj.CheckBehaviorEvents<HotspotInteract>(m_interactEvents);
			m_interactEvents.Clear();
		}

		T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode = true;
		for(int i = 0; i < m_activeVerbs.Count; ++i)
		{
			if(m_activeVerbs[i].verbPosition == (int)menuPosition)
			{
				m_hotspotObj.Interact(m_activeVerbs[i], this, true);
				// Speak verbs also increment the current model's counter and the i32_Tnpcs float.
				// That float is read with a default of 0, so the first speak stores 1.0.
				if(m_activeVerbs[i].localizationKey == "VERB_SPEAK")
                {
					T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().m_npcsTalkedToSinceLastBoundary++;
					float numNPCsTalkedTo = T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Tnpcs", 0f);
					T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("i32_Tnpcs", 1.0f + numNPCsTalkedTo);
				}
				return;
			}
		}

		Log.ErrorMsg("Error in ST_Hotspot.Interact(), could not find verb matching interacted position.");
	}

	/// <summary>
	/// Called by sub-colliders with their tag. Fires the first non-interact verb whose tagReference
	/// equals tagName and removes it. Returns false in the walk test world or when no such verb
	/// remains, which makes the sub-collider disable itself.
	/// </summary>
	public bool Interact(string tagName)
	{
		if(T_A6E913D1.Instance.IsUnityWalkTestWorld())
		{
			return false;
		}

		if (m_hotspotObj != null)
		{
			m_interactEvents.Clear();
			m_hotspotObj.CheckBehaviorEvents<HotspotInteract>(m_interactEvents);
			m_interactEvents.Clear();
		}

		T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode = true;
		for (int i = 0; i < m_nonInteractVerbs.Count; ++i)
		{
			if(m_nonInteractVerbs[i].tagReference.Equals(tagName))
			{
				m_hotspotObj.Interact(m_nonInteractVerbs[i], this, true);
				m_nonInteractVerbs.RemoveAt(i);
				return true;
			}
		}
			
		return false;
	}

	/// <summary>
	/// Starts the coroutine on T_A6E913D1.Instance rather than on this component. It therefore
	/// keeps running even if this hotspot's object is deactivated during the m_ambientLookHoldTime
	/// wait.
	/// </summary>
	public void FinishedPointAtAmbient()
	{
		T_A6E913D1.Instance.StartCoroutine(ReleaseAmbientAfterDelay(T_A6E913D1.Instance.m_followCamera.m_ambientLookHoldTime));
	}

	/// <summary>
	/// After the delay, clears the UI-hide, interaction-block and isDebug flags and stops camera
	/// pointing. If a T_BBB6DDD9 node with a free-roam object is current and s_isFreeLook is set,
	/// it re-adds all of that object's hotspots.
	/// </summary>
	private IEnumerator ReleaseAmbientAfterDelay(float delay)
	{
		yield return T_DAEEFD72.Seconds(delay);

		T_F8FE3E1C.s_hideUI = false;
		T_A6E913D1.Instance.m_followCamera.StopPointingAt(null);
		T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = false;
		T_A6E913D1.Instance.m_gameModeManager.isDebug = false;

		_15C6DD6D9._14FDF87F1.T_BBB6DDD9 freeRoamGraph = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as _15C6DD6D9._14FDF87F1.T_BBB6DDD9;
		if(freeRoamGraph != null
			&& freeRoamGraph.freeroamObject != null
			&& T_F8FE3E1C.s_isFreeLook)
		{
			T_F8FE3E1C.AddAllTriggers(freeRoamGraph.freeroamObject.GetAssociatedSTHotspots());
		}
	}

	/// <summary>
	/// Removes, then re-adds this hotspot with the second argument true and clears interaction
	/// blocking. Camera pointing stops only when specificTween is -1.
	/// </summary>
	public void ReleaseAmbientLock()
	{
		T_F8FE3E1C.RemoveTrigger(this, true);
		T_F8FE3E1C.AddTrigger(this, true);
		T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = false;
		T_A6E913D1.Instance.m_gameModeManager.isDebug = false;
		if(T_A6E913D1.Instance.m_followCamera.specificTween == -1)
		{
			T_A6E913D1.Instance.m_followCamera.StopPointingAt(null);
		}
	}

	/// <summary>
	/// Runs the pending exit verb once, passing false as the last argument, then clears it.
	/// </summary>
	public void FinishedExitCameraTween()
	{
		if(m_pendingExitVerb == null)
		{
			return;
		}
		m_hotspotObj.Interact(m_pendingExitVerb, this, false);
		m_pendingExitVerb = null;
	}

	/// <summary>
	/// Returns the one-based index of child in parent.m_children, so the first child gives 1, or -1
	/// when the child is absent.
	/// </summary>
	private int IndexOfChild(_169E4A3E.T_C03E2C0 parent, _169E4A3E.T_C03E2C0 child)
	{
		for(int i = 0; i < parent.m_children.Count; ++i)
		{
			if (child == parent.m_children[i])
			{
				return i+1;
			}
		}
		return -1;
	}

	/// <summary>
	/// Copies name and localization data from the object, then sorts its available verbs. Verbs
	/// flagged kTrigger leave the menu list. They go to m_nonInteractVerbs when a sub-collider tag
	/// matches, which also enables that sub-collider. They go to m_localTriggerVerbs when they have
	/// no tag. Tagged triggers without a matching sub-collider are dropped.
	/// </summary>
	public void AttachToHotspotObject(T_244D769F hotspotObj)
	{
		m_hotspotObj = hotspotObj;
		m_friendlyName = FormatDisplayName(hotspotObj.nodeName);
		m_nameKey = hotspotObj.localizationKey;
		m_localizationSheet = hotspotObj.LocalizationSheet;

		List<_15C6DD6D9.T_6160F3EF> verbList = new List<_15C6DD6D9.T_6160F3EF>();
		hotspotObj.AvailableVerbHelper(hotspotObj, 0, verbList);
		//populate our trigger-only list and non interact list, remove from regular verb list
		for (int i = verbList.Count-1; i >= 0; --i)
        {
			if(verbList[i].storyVerb != null
				&& (verbList[i].storyVerb.flags & Core.StoryData.StoryVerb.StoryVerbFlag.kTrigger) != 0)
            {
				//find if there is a hotspot subobject for this trigger verb
				bool foundSubobject = false;
				for(int j = 0; j < m_subColliders.Count; ++j)
				{
					if(m_subColliders[j].m_tagName.Equals(verbList[i].tagReference))
                    {
						m_subColliders[j].Enable(true);
						foundSubobject = true;
						break;
                    }
				}
				if(foundSubobject)
				{
					m_nonInteractVerbs.Add(verbList[i]);
				}
				else if(String.IsNullOrEmpty(verbList[i].tagReference))
				{
					m_localTriggerVerbs.Add(verbList[i]);
				}
				verbList.RemoveAt(i);
            }
        }

		// Trigger-only when no menu verb is left but at least one trigger verb was kept.
		m_isOnlyTrigger = false;
		if(verbList.Count == 0)
		{
			if(m_nonInteractVerbs.Count > 0
                || m_localTriggerVerbs.Count > 0)
            {
				m_isOnlyTrigger = true;
            }
		}

		// Five or more menu verbs abort here, before m_activeVerbs is filled or the collider is
		// enabled.
		if (verbList.Count > 4)
		{
			Log.ErrorMsg("Error in ST_Hotspot.AttachToHotspotObj, Too many active verbs have been assigned to hotspot: " + hotspotObj.nodeName);
			return;
		}

		// Slot table indexed by verbPosition, so each position must be between 0 and 3.
		_15C6DD6D9.T_6160F3EF[] usedVerbs = new _15C6DD6D9.T_6160F3EF[4];
		for (int i = 0; i < verbList.Count; ++i)
		{
			// On a collision the verb moves forward to the next free slot, wrapping past 3. For
			// example, with slots 1 and 2 taken, a verb wanting 1 tries 2 and then lands in 3.
			if(usedVerbs[verbList[i].verbPosition] != null)
			{
				//We've collided with another verb, so find nearest open verb Slot
				int finalPos = verbList[i].verbPosition;
				int numSearches = 0;
				while(usedVerbs[finalPos] != null)
				{
					finalPos = (finalPos + 1) % 4;
					++numSearches;
					if(numSearches > 5)
                    {
						Log.ErrorMsg("Error in ST_Hotspot.AttachToHotspotObj, More verbs than verb slots(4): " + hotspotObj.nodeName);
						break;
                    }
				}
				verbList[i].verbPosition = finalPos;
			}

			// The display name comes from the story verb's node name when present, otherwise from
			// the verb's own name, formatted either way.
			if(verbList[i].storyVerb != null && !String.IsNullOrEmpty(verbList[i].storyVerb.nodeName))
			{
				verbList[i].nodeName = FormatDisplayName(verbList[i].storyVerb.nodeName);
			}
			else
			{
				verbList[i].nodeName = FormatDisplayName(verbList[i].nodeName);
			}
			m_activeVerbs.Add(verbList[i]);
			usedVerbs[verbList[i].verbPosition] = verbList[i];
		}

		if (m_collider != null)
        {
			m_collider.enabled = true;
        }

		// In the walk test world an empty menu gets a placeholder verb in slot 2; elsewhere an
		// empty menu marks the hotspot trigger-only.
		if(T_A6E913D1.Instance.IsUnityWalkTestWorld())
        {
			if(m_activeVerbs.Count < 1)
            {
				_15C6DD6D9.T_6160F3EF dummyVerb = new _15C6DD6D9.T_6160F3EF();
				dummyVerb.verbPosition = 2;
				dummyVerb.nodeName = "Dummy Verb";
				m_activeVerbs.Add(dummyVerb);
			}
        }
        else 
		if(m_activeVerbs.Count < 1)
        {
			m_isOnlyTrigger = true;
        }
    }

	/// <summary>
	/// Reverses AttachToHotspotObject. Empties all three verb lists, resets state, and disables the
	/// main collider and every sub-collider.
	/// </summary>
	public void DetachFromHotspotObject()
	{
		m_activeVerbs.Clear();
		m_nonInteractVerbs.Clear();
		m_localTriggerVerbs.Clear();
		m_hotspotObj = null;
		m_isOnlyTrigger = false;
		m_pendingExitVerb = null;
		if (m_collider != null)
        {
			m_collider.enabled = false;
        }
		for(int i = 0; i < m_subColliders.Count; ++i)
        {
			m_subColliders[i].Enable(false);
        }
	}

	/// <summary>
	/// Returns empty for null or empty input, and "RV" for "rv" in any case. Otherwise it
	/// upper-cases the first letter, lower-cases the rest, and upper-cases the letter after a
	/// partition character. For example, "OLD_barn door" becomes "Old_Barn Door".
	/// </summary>
	private string FormatDisplayName(string rawName)
	{
		string str = rawName;
		if(str == null || str.Length < 1)
		{
			return string.Empty;
		}

		if (rawName.Equals("rv", StringComparison.CurrentCultureIgnoreCase))
		{
			return "RV";
		}


		str = str.Substring(0, 1).ToUpper() + str.Substring(1).ToLowerInvariant();
		for (int i = 1; i < str.Length-2;++i)
		{
			if(m_namePartitions.Contains(str.Substring(i, 1)))
			{
				str = str.Substring(0, i+1) + str.Substring(i+1, 1).ToUpper() + str.Substring(i+2);
			}
		}

		return str;
	}

	/// <summary>
	/// Fires at most one local trigger verb per call: the first in the list, which is then removed.
	/// Nothing fires in the walk test world, with an empty list, or without a current T_BBB6DDD9
	/// node, the last of which is logged.
	/// </summary>
	private void FireLocalTrigger()
	{
		if (T_A6E913D1.Instance.IsUnityWalkTestWorld()
			|| m_localTriggerVerbs.Count == 0)
		{
			return;
		}

		_15C6DD6D9._14FDF87F1.T_BBB6DDD9 freeRoamGraph = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as _15C6DD6D9._14FDF87F1.T_BBB6DDD9;
		if (freeRoamGraph == null)
		{
			Log.ErrorMsg("Error in ST_HotspotSubCollider: No freeroamGraph is currently active!");
			return;
		}

		T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode = true;
		if (m_localTriggerVerbs.Count > 0)
		{
			_15C6DD6D9.T_6160F3EF trigger = m_localTriggerVerbs[0];
			m_localTriggerVerbs.RemoveAt(0);
			m_hotspotObj.Interact(trigger, this, true);
		}
	}

	/// <summary>
	/// Normalises all three angles with T_D3A1C202.NormalizeAngle over 360, then requires the angle
	/// to lie strictly between left and right. When left is greater, the range wraps past zero.
	/// With normalised left 300 and right 60, angles 350 and 10 pass while 180 fails.
	/// </summary>
	public bool GetAngleInteractValid(float angle)
	{
		if (!usesAngleInteract)
		{
			return true;
		}

		float leftAngle = T_D3A1C202.NormalizeAngle(m_LeftInteractAngle, 360.0f);
		float rightAngle = T_D3A1C202.NormalizeAngle(m_RightInteractAngle, 360.0f);
		angle = T_D3A1C202.NormalizeAngle(angle, 360.0f);
		if (leftAngle > rightAngle)
		{
			//the valid range wraps around zero
			return !(angle < leftAngle && angle > rightAngle);
		}
		return angle > leftAngle && angle < rightAngle;
	}
}
