using System;
using UnityEngine;

/// <summary>
/// The interaction choice buttons around the interact cursor, one per eInteractMenu direction:
/// interact shows their keys and the action input of a set-up direction chooses it; m_choiceMadeCallback fires at once and
/// m_choiceDoneCallback once the button's chosen tween has finished.
/// </summary>
public class UIChoiceMenu : MonoBehaviour
{
	public T_B611E532[] m_choices;
	public bool m_reqMouseClick;
	public Action<eInteractMenu> m_choiceMadeCallback;
	public Action<eInteractMenu> m_choiceDoneCallback;

	private bool m_acceptingInput = true;

	void Awake()
	{
		for (int i = 0; i < m_choices.Length; i++)
		{
			m_choices[i].m_tweenFinished = ChoiceDone;
		}
	}

	public void UpdateAcceptingInput(bool accepting)
	{
		m_acceptingInput = accepting;
		for (int i = 0; i < m_choices.Length; i++)
		{
			m_choices[i].AcceptingInput = accepting;
		}
	}

	void Update()
	{
		if (!m_acceptingInput || T_A6E913D1.Instance == null || T_A6E913D1.Instance.m_inputManager == null)
		{
			return;
		}

		if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteract, true, true, true) == eInputState.kDown)
		{
			StartInteracting();
		}

		// kActionUp..kActionLeft follow the same clockwise order as eInteractMenu.
		for (int i = 0; i < m_choices.Length; i++)
		{
			if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kActionUp + i, true, true, true) == eInputState.kDown)
			{
				MakeChoice((eInteractMenu)i);
				break;
			}
		}
	}

	/// <summary>
	/// The interact input is down on this menu: the player is in the hotspot's range and the keys
	/// of the set-up choices show.
	/// </summary>
	public void StartInteracting()
	{
		T_408CFC35.s_inHotspotRange = true;
		for (int i = 0; i < m_choices.Length; i++)
		{
			if (m_choices[i].enabled)
			{
				m_choices[i].ShowKey(true, false);
			}
		}
	}

	public void MakeChoice(eInteractMenu choice)
	{
		T_B611E532 button = m_choices[(int)choice];
		if (!m_acceptingInput || !button.enabled)
		{
			return;
		}

		if (m_choiceMadeCallback != null)
		{
			m_choiceMadeCallback(choice);
		}
		button.Chosen();
	}

	private void ChoiceDone(eInteractMenu choice)
	{
		if (m_choiceDoneCallback != null)
		{
			m_choiceDoneCallback(choice);
		}
	}
}
