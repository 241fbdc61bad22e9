using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Key-rebinding widget for one game input: a click starts capturing, the next key or mouse
/// button pressed becomes the input's key, and SaveBinding stores it in the settings.
/// </summary>
public class T_55D727DD : MonoBehaviour
{
	/// <summary>
	/// s_AllKeys holds every widget from Awake to OnDestroy. s_OpenKeys holds only the enabled
	/// ones.
	/// </summary>
	public static List<T_55D727DD> s_AllKeys = new List<T_55D727DD>();
	public static List<T_55D727DD> s_OpenKeys = new List<T_55D727DD>();

	public eGameInput m_input = eGameInput.kMovementYPositive;
	public UILabel m_label;

	private bool m_capturing = false;
	private int m_captureFrame = -1;

	/// <summary>
	/// Every KeyCode value is read once for all widgets. Mouse buttons are KeyCodes too, so they
	/// can be bound.
	/// </summary>
	private static KeyCode[] s_keyCodes = (KeyCode[])System.Enum.GetValues(typeof(KeyCode));

	public static void Refresh()
	{
		for (int i = 0; i < s_AllKeys.Count; i++)
		{
			s_AllKeys[i].UpdateLabel();
		}
	}

	public static bool IsKeybinding()
	{
		for (int i = 0; i < s_AllKeys.Count; i++)
		{
			if (s_AllKeys[i].m_capturing)
			{
				return true;
			}
		}

		return false;
	}

	private void Awake()
	{
		s_AllKeys.Add(this);
	}

	private void OnEnable()
	{
		s_OpenKeys.Add(this);
		UpdateLabel();
	}

	private void OnDisable()
	{
		// Disabling the widget cancels a capture in progress, and no key is bound.
		m_capturing = false;
		s_OpenKeys.Remove(this);
	}

	private void OnDestroy()
	{
		s_AllKeys.Remove(this);
		s_OpenKeys.Remove(this);
	}

	/// <summary>
	/// Sent by the widget's button; the press that started the capture is not taken as the key.
	/// </summary>
	public void OnClick()
	{
		m_capturing = true;
		// Update skips this frame, so the mouse press that clicked the button is not taken as the
		// key.
		m_captureFrame = Time.frameCount;
	}

	private void Update()
	{
		if (!m_capturing || Time.frameCount == m_captureFrame)
		{
			return;
		}

		for (int i = 0; i < s_keyCodes.Length; i++)
		{
			// KeyCode.None is skipped. If several keys go down in one frame, the first in enum
			// order wins.
			if (s_keyCodes[i] != KeyCode.None && Input.GetKeyDown(s_keyCodes[i]))
			{
				T_9005A419 binding = GetBinding();
				if (binding != null)
				{
					// This replaces the whole key list with the one key. The change is kept in the
					// settings only when SaveBinding runs.
					binding.m_key = new List<KeyCode> { s_keyCodes[i] };
				}

				m_capturing = false;
				UpdateLabel();
				// The rebinding screen is found among the parents. If there is none, only the
				// widget leaves capture.
				T_7D601BE screen = GetComponentInParent<T_7D601BE>();
				if (screen != null)
				{
					screen.StopRebinding();
				}
				return;
			}
		}
	}

	public void reset()
	{
		m_capturing = false;
		UpdateLabel();
	}

	public void SaveBinding()
	{
		T_9005A419 binding = GetBinding();
		if (binding == null)
		{
			return;
		}

		// An input not listed here is never stored in the settings.
		switch (m_input)
		{
			case Opt_GraphicsPrefs.KeyBindings.c_ForwardInput:
				Opt_GraphicsPrefs.KeyBindings.SetForward(binding);
				break;
			case Opt_GraphicsPrefs.KeyBindings.c_LeftInput:
				Opt_GraphicsPrefs.KeyBindings.SetLeft(binding);
				break;
			case Opt_GraphicsPrefs.KeyBindings.c_RightInput:
				Opt_GraphicsPrefs.KeyBindings.SetRight(binding);
				break;
			case Opt_GraphicsPrefs.KeyBindings.c_BackInput:
				Opt_GraphicsPrefs.KeyBindings.SetBack(binding);
				break;
			case Opt_GraphicsPrefs.KeyBindings.c_JogInput:
				Opt_GraphicsPrefs.KeyBindings.SetJog(binding);
				break;
			case Opt_GraphicsPrefs.KeyBindings.c_SkipCutsceneInput:
				Opt_GraphicsPrefs.KeyBindings.SetSkipCutscene(binding);
				break;
			case Opt_GraphicsPrefs.KeyBindings.c_OpenObjectiveReminderInput:
				Opt_GraphicsPrefs.KeyBindings.SetCheckReminder(binding);
				break;
			case Opt_GraphicsPrefs.KeyBindings.c_OpenJournalInput:
				Opt_GraphicsPrefs.KeyBindings.SetOpenJournal(binding);
				break;
			case Opt_GraphicsPrefs.KeyBindings.c_InteractInput:
				Opt_GraphicsPrefs.KeyBindings.SetInteract(binding);
				break;
		}
	}

	private T_9005A419 GetBinding()
	{
		if (T_A6E913D1.Instance == null || T_A6E913D1.Instance.m_inputManager == null)
		{
			return null;
		}

		return T_A6E913D1.Instance.m_inputManager.GetKeyBinding(m_input);
	}

	private void UpdateLabel()
	{
		if (m_label == null)
		{
			return;
		}

		T_9005A419 binding = GetBinding();
		// The bound keys show as their KeyCode names joined by commas. With no binding the label
		// is empty.
		m_label.text = (binding != null) ? string.Join(", ", binding.m_key) : string.Empty;
	}
}
