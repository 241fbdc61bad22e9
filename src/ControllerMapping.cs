/*
 * Holds one input device's layout: the joystick position it came from, its type, the KeyCode for
 * each logical button and the axis number for each analogue input.
 */
using UnityEngine;

public class ControllerMapping
{
    /// <summary>
    /// Stays -1 for the keyboard mapping; joystick mappings store their index in the reported name
    /// list.
    /// </summary>
    public int m_joystickNum = -1;
    public eControlType m_controlType;

    // Assigned Keys
    public KeyCode m_start;
    public KeyCode m_select;

    public KeyCode m_dPadUp;
    public KeyCode m_dPadRight;
    public KeyCode m_dPadLeft;
    public KeyCode m_dPadDown;

    public KeyCode m_r1;
    public KeyCode m_r2;
    public KeyCode m_r3;
    public KeyCode m_l1; 
    public KeyCode m_l2;
    public KeyCode m_l3;

    public KeyCode m_action1;
    public KeyCode m_action2;
    public KeyCode m_action3;
    public KeyCode m_action4;

    public KeyCode m_platformBtn;

    // Assigned Axis
    public int m_leftStickX = -1;
    /// <summary>
    /// Axis fields default to -1, which GetAxis skips because it reads only axis numbers above
    /// zero.
    /// </summary>
    public int m_leftStickY = -1;

    public int m_rightStickX = -1;
    public int m_rightStickY = -1;

    public int m_l2Axis = -1;
    public int m_r2Axis = -1;

    public int m_dpadX = -1;
    public int m_dpadY = -1;
};
