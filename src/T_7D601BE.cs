/*
 * Drives a key-rebinding panel with a button menu. Starting a rebind records which button is being
 * rebound and blocks menu input; StopRebinding reverses this. Reset restores the input manager
 * defaults and resets every key, then refreshes the panel. Back is refused while a key is being
 * bound. Otherwise it saves each open key's binding, saves through T_4374D5FF, hides the panel and
 * signals a control scheme change.
 */
using UnityEngine;

public class T_7D601BE : MonoBehaviour
{
	private void Awake()
	{
		// Inactive children are included, so sprites that are hidden at start are tinted too.
		UISprite[] componentsInChildren = GetComponentsInChildren<UISprite>(true);
		if (componentsInChildren != null && componentsInChildren.Length > 0)
		{
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].color = m_UISpriteColor;
			}
		}
	}

	public void Setup()
	{
		base.gameObject.SetActive(true);
		m_buttons.gameObject.SetActive(true);
		T_55D727DD.Refresh();
	}

	private void StartRebinding(bool rebinding)
	{
		// A false argument does nothing.
		if (rebinding)
		{
			m_isRebinding = rebinding;
			m_rebindingIndex = m_buttons.SelectedButtonIndex;
			// The rebound button is made the UI camera's selected object, and menu navigation is
			// turned off until StopRebinding.
			UICamera.selectedObject = m_buttons.SelectedButton.gameObject;
			m_buttons.UpdateAcceptingInput(false);
		}
	}

	public void StopRebinding()
	{
		m_isRebinding = false;
		m_buttons.UpdateAcceptingInput(true);
		// An index of -1 means no rebind is in progress.
		m_rebindingIndex = -1;
	}

	public void OnPress()
	{
		StartRebinding(true);
	}

	public void ResetChangesPressed()
	{
		T_A6E913D1.Instance.m_inputManager.RestoreDefaults();
		for (int i = 0; i < T_55D727DD.s_AllKeys.Count; i++)
		{
			T_55D727DD.s_AllKeys[i].reset();
		}
		Setup();
	}

	public void Back()
	{
		if (!T_55D727DD.IsKeybinding())
		{
			for (int i = 0; i < T_55D727DD.s_OpenKeys.Count; i++)
			{
				T_55D727DD.s_OpenKeys[i].SaveBinding();
			}
			T_4374D5FF.Save();
			base.gameObject.SetActive(false);
			m_buttons.gameObject.SetActive(true);
			UICamera.onSchemeChange.Invoke();
		}
	}

	public T_51AF6A60 m_buttons;

	private bool m_isRebinding;

	private int m_rebindingIndex = -1;

	public Color m_UISpriteColor = Color.white;
}
