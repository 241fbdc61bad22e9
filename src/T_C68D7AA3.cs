using UnityEngine;

/// <summary>
/// FreeRoamWindow's 'interact to leave' prompt: shows the label and the interact-to-leave key for a
/// hotspot with one active verb; pressing that key interacts with the verb.
/// </summary>
public class T_C68D7AA3 : MonoBehaviour
{
	public T_A243E23D m_label;
	public UISprite m_icon;

	private ST_Hotspot m_hotspot;

	public void Setup(string labelText, string labelKey, string labelSheet, ST_Hotspot hotspot)
	{
		m_hotspot = hotspot;
		m_label.text = labelText;
		m_label.textKey = labelKey;
		m_label.textSheet = labelSheet;
		if (m_icon != null)
		{
			T_408CFC35.SetSprite(m_icon, eGameInput.kInteractToLeave, true);
		}
		gameObject.SetActive(true);
	}

	public void Clear()
	{
		m_hotspot = null;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (m_hotspot != null && m_hotspot.m_activeVerbs.Count == 1 && !T_A6E913D1.Instance.Paused &&
			T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteractToLeave, true, true, true) == eInputState.kDown)
		{
			m_hotspot.Interact((eInteractMenu)m_hotspot.m_activeVerbs[0].verbPosition);
		}
	}
}
