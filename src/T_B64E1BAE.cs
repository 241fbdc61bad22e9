using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The modal popup window ("ModalPopup"): a title, a message and one or two buttons. T_7240AD8F
/// sets it up and opens it; the yes or no input chooses a button, which closes the popup and runs
/// that button's callback. Close callbacks run once whenever it closes.
/// </summary>
public class T_B64E1BAE : T_7D0B406F
{
	public T_A243E23D m_title;
	public T_A243E23D m_message;
	public T_A243E23D m_yesLabel;
	public T_A243E23D m_noLabel;

	private Action m_yesCallback;
	private Action m_noCallback;
	private eGameInput m_yesInput = eGameInput.kMenuSelect;
	private eGameInput m_noInput = eGameInput.kNone;
	private bool m_keepOpen;
	private List<Action> m_onCloseCallbacks = new List<Action>();

	public override void Awake()
	{
		base.Awake();
		m_blockPause = true;
	}

	public void Setup(string title, string message, string yesText, string noText, Action yesCallback, Action noCallback, eGameInput yesInput, eGameInput noInput, bool keepOpen)
	{
		m_title.text = title;
		m_message.text = message;
		m_yesLabel.text = yesText;
		// A popup without a second text has one button.
		m_noLabel.text = noText;
		m_noLabel.gameObject.SetActive(!string.IsNullOrEmpty(noText));
		m_yesCallback = yesCallback;
		m_noCallback = noCallback;
		m_yesInput = yesInput;
		m_noInput = string.IsNullOrEmpty(noText) ? eGameInput.kNone : noInput;
		m_keepOpen = keepOpen;
	}

	public void AddOnCloseCallback(Action callback)
	{
		m_onCloseCallbacks.Add(callback);
	}

	public void Update()
	{
		if (!AcceptingInput)
		{
			return;
		}
		if (T_A6E913D1.Instance.m_inputManager.GetInputState(m_yesInput, true, true, true) == eInputState.kDown)
		{
			YesPressed();
		}
		else if (m_noInput != eGameInput.kNone && T_A6E913D1.Instance.m_inputManager.GetInputState(m_noInput, true, true, true) == eInputState.kDown)
		{
			NoPressed();
		}
	}

	public void YesPressed()
	{
		Choose(m_yesCallback);
	}

	public void NoPressed()
	{
		Choose(m_noCallback);
	}

	private void Choose(Action callback)
	{
		if (!m_keepOpen)
		{
			CloseWindow();
		}
		if (callback != null)
		{
			callback();
		}
	}

	public override void _Close()
	{
		base._Close();
		// Taken off first, so a callback that opens another popup keeps its own close callbacks.
		List<Action> callbacks = new List<Action>(m_onCloseCallbacks);
		m_onCloseCallbacks.Clear();
		for (int i = 0; i < callbacks.Count; i++)
		{
			callbacks[i]();
		}
	}
}
