using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One input binding: the game input it serves and the pad keys, keyboard keys and mouse inputs
/// bound to it. A list given as null is kept as an empty list.
/// </summary>
public class T_9005A419
{
	public eGameInput m_input;
	public List<eJoystickKey> m_joystick;
	public List<KeyCode> m_key;
	public List<eMouseInput> m_mouse;

	public T_9005A419(List<eJoystickKey> joystick, List<KeyCode> key, List<eMouseInput> mouse)
	{
		m_joystick = (joystick != null) ? joystick : new List<eJoystickKey>();
		m_key = (key != null) ? key : new List<KeyCode>();
		m_mouse = (mouse != null) ? mouse : new List<eMouseInput>();
	}
}
