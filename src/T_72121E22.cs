/*
 * Shows the interact-to-leave prompt while something is inside its trigger, using the configured
 * text, key and sheet. Start fills in the hotspot from this object when none is assigned. The
 * prompt appears only when the hotspot has a live hotspot object and exactly one active verb;
 * otherwise the trigger logs which requirement failed. Leaving the trigger hides the prompt.
 */
using UnityEngine;
using _1A25B0A83;

public class T_72121E22 : MonoBehaviour
{
	public string m_text;
	public string m_textKey;
	public string m_textSheet;
	public ST_Hotspot m_hotspot;

	public void Start()
	{
		if (m_hotspot == null)
		{
			m_hotspot = GetComponent<ST_Hotspot>();
		}

		if (m_hotspot == null)
		{
			T_EF48DC26.ErrorMsg("InteractToLeaveArea: No ST_Hotspot component was set or found on the game object, please add one.");
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if (m_hotspot != null &&
			m_hotspot.m_hotspotObj != null &&
			m_hotspot.m_activeVerbs.Count == 1)
		{
			T_A6E913D1.Instance.m_dawnUI.ShowInteractToLeave(true, m_text, m_textKey, m_textSheet, m_hotspot);
		}

		string errorMsg = string.Empty;
		if (m_hotspot == null)
		{
			errorMsg = "no hotspot is attached";
		}
		else if (m_hotspot.m_hotspotObj == null)
		{
			errorMsg = "attached hotspot is not active in freeroam";
		}
		else if (m_hotspot.m_activeVerbs.Count == 0)
		{
			errorMsg = "no verbs are active on this hotspot";
		}
		else if (m_hotspot.m_activeVerbs.Count > 1)
		{
			errorMsg = "more than one verb is active, this is ambiguous, ensure that only one verb is active.";
		}

		if (!string.IsNullOrEmpty(errorMsg))
		{
			T_EF48DC26.ErrorMsg(string.Format("InteractToLeave: Trigger entered, but {0}", errorMsg));
		}
	}

	public void OnTriggerExit(Collider other)
	{
		// Hides the prompt when any collider leaves, with no check of which one.
		T_A6E913D1.Instance.m_dawnUI.ShowInteractToLeave(false, string.Empty, string.Empty, string.Empty, null);
	}
}
