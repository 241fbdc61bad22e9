/*
 * Builds a list of per-device input mappings from the joystick names Unity reports: one for each
 * recognised Xbox or PS4 pad among the first eight, plus a keyboard mapping that is always added
 * last. It answers axis and button queries by polling every mapping and combining the results.
 * Create builds the singleton and maps once; UpdateControllers then compares the name list on each
 * call and triggers a full remap when it changes. GetAxis and GetButtonState turn an eJoystickKey
 * into an axis number or KeyCode through GetAxisNum and GetKeyCode, and both record in
 * m_lastControlType which kind of device last produced input. Each remap also clears and
 * re-registers the UI axes through AddAxes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using XInputDotNetPure;

public class ControllerManager : IManagedSingleton
{
    /// <summary>
    /// Set by Create and cleared by ReleaseSingleton, so Singleton returns null before Create or
    /// after release.
    /// </summary>
    static ControllerManager s_singleton;

    /// <summary>
    /// Written by MapControls for every pad it maps, so the last recognised pad wins. GetAxis and
    /// GetButtonState also write it whenever a mapping produces input.
    /// </summary>
    public eControlType m_lastControlType;

    /// <summary>
    /// Marker axis numbers stored only in the keyboard mapping; GetAxis treats these two values as
    /// keyboard axes instead of joystick axis names. They lie outside the joystick axis numbers
    /// MapControls assigns (1 to 10), so the two kinds cannot collide.
    /// </summary>
    const int kKeyboardHorizontalAxis = 100;
    const int kKeyboardVerticalAxis = 200;

    /// <summary>
    /// Rebuilt from scratch by MapControls: joystick mappings come first in joystick order and the
    /// keyboard mapping is last. Shutdown sets it to null.
    /// </summary>
    List<ControllerMapping> m_controllers = new List<ControllerMapping>();

    /// <summary>
    /// Joystick names seen at the last remap, which UpdateControllers compares against, so
    /// MapControls must have run before the first UpdateControllers call.
    /// </summary>
    protected string[] m_joystickNames;

    public static ControllerManager Singleton
    {
        get { return s_singleton; }
    }

    /// <summary>
    /// Clearing the static lets a later Create build and register a fresh instance.
    /// </summary>
    void IManagedSingleton.ReleaseSingleton()
    {
        s_singleton = null;
    }

    /// <summary>
    /// Does nothing when an instance already exists. The new instance is mapped before it is
    /// registered, so it is ready as soon as Singleton can return it.
    /// </summary>
    public static void Create()
    {
        if (s_singleton == null)
        {
            s_singleton = new ControllerManager();
            s_singleton.MapControls();
            SingletonManager.RegisterSingleton(s_singleton);

        }
    }

    /// <summary>
    /// Remaps only when the reported names differ from the stored ones, either in count or in any
    /// name at the same position, so a reorder of the same names also triggers a remap. Each remap
    /// clears and rebuilds the UI axes.
    /// </summary>
    public void UpdateControllers()
    {
        var joystickNames = Input.GetJoystickNames ();

        if (m_joystickNames.Length != joystickNames.Length)
        {
            MapControls ();
            m_joystickNames = joystickNames;
        }
        else
        {
            for (int nameIndex = 0; nameIndex < m_joystickNames.Length; nameIndex++)
            {
                if (!m_joystickNames[nameIndex].Equals(joystickNames[nameIndex]))
                {
                    MapControls ();
                    m_joystickNames = joystickNames;
                    break;
                }
            }
        }
    }

    /*
     * This functions sets up default key assignments for controller inputs
     * based on what controls are connected to the gaming machine running
     * this content.
     */
    public void MapControls()
    {
        // Both lists are cleared first, so a remap never keeps mappings or UI axes from a device
        // that is no longer reported.
        m_controllers.Clear ();
        UICamera.ClearAllAxes ();

        var joystickNames = Input.GetJoystickNames ();
        m_joystickNames = joystickNames;
        // Only the first eight reported joysticks are considered. A name matching neither test
        // below gets no mapping, but its index still counts, so m_joystickNum keeps the position
        // Unity reported.
        for (var i = 0; i < joystickNames.Length && i < 8; i++)
        {
            ControllerMapping mapping;

            // Xbox detection ignores case, while the PS4 test below is a case-sensitive match on
            // "Wireless". A name containing both is treated as Xbox because this branch is tested
            // first.
            if (joystickNames[i].ToLowerInvariant().Contains("xbox"))
            {
                mapping = new ControllerMapping();
                mapping.m_joystickNum = i;
                mapping.m_controlType = eControlType.kXbox360;
                m_lastControlType = eControlType.kXbox360;

                // Assign keys
                mapping.m_start = KeyCode.Joystick1Button7;
                mapping.m_select = KeyCode.Joystick1Button6;
                mapping.m_l1 = KeyCode.Joystick1Button4;
                mapping.m_r1 = KeyCode.Joystick1Button5;
                mapping.m_l3 = KeyCode.Joystick1Button8;
                mapping.m_r3 = KeyCode.Joystick1Button9;

                mapping.m_action1 = KeyCode.Joystick1Button2;
                mapping.m_action2 = KeyCode.Joystick1Button3;
                mapping.m_action3 = KeyCode.Joystick1Button1;
                mapping.m_action4 = KeyCode.Joystick1Button0;

                // Buttons are first set as Joystick1 codes and then shifted i blocks on. Unity's
                // per-joystick button codes are 20 apart, so for i = 2 the start button
                // Joystick1Button7 plus 40 becomes Joystick3Button7. Pad 0 keeps the Joystick1
                // codes.
                if (i > 0)
                {
                    mapping.m_start = (KeyCode)((int)mapping.m_start + (i * 20));
                    mapping.m_select = (KeyCode)((int)mapping.m_select + (i * 20));
                    mapping.m_l1 = (KeyCode)((int)mapping.m_l1 + (i * 20));
                    mapping.m_r1 = (KeyCode)((int)mapping.m_r1 + (i * 20));
                    mapping.m_r2 = (KeyCode)((int)mapping.m_r2 + (i * 20));
                    mapping.m_l2 = (KeyCode)((int)mapping.m_l2 + (i * 20));
                    mapping.m_l3 = (KeyCode)((int)mapping.m_l3 + (i * 20));
                    mapping.m_r3 = (KeyCode)((int)mapping.m_r3 + (i * 20));

                    mapping.m_action1 = (KeyCode)((int)mapping.m_action1 + (i * 20));
                    mapping.m_action2 = (KeyCode)((int)mapping.m_action2 + (i * 20));
                    mapping.m_action3 = (KeyCode)((int)mapping.m_action3 + (i * 20));
                    mapping.m_action4 = (KeyCode)((int)mapping.m_action4 + (i * 20));
                    mapping.m_platformBtn = (KeyCode)((int)mapping.m_platformBtn + (i * 20));
                }

                // Assign axis
                mapping.m_leftStickX = 1;
                mapping.m_leftStickY = 2;
                mapping.m_rightStickX = 4;
                mapping.m_rightStickY = 5;

                // Axis numbers are later turned into input axis names of the form "Joystick" plus
                // the number, with "_" and the joystick index appended for pads after the first
                // (see GetAxis).
                mapping.m_l2Axis = 9;
                mapping.m_r2Axis = 10;

                // For Xbox mappings GetAxis does not read these two d-pad axes through the named
                // axis; it reads them through XInput.
                mapping.m_dpadX = 6;
                mapping.m_dpadY = 7;

                m_controllers.Add(mapping);

                // Registers this pad's axis numbers with UICamera; the keyboard mapping is never
                // passed here.
                AddAxes(mapping);
            }
            else if (joystickNames[i].Contains("Wireless"))
            {
                mapping = new ControllerMapping();

                mapping.m_joystickNum = i;
                mapping.m_controlType = eControlType.kPS4;
                m_lastControlType = eControlType.kPS4;

                // Unlike the Xbox layout, the PS4 layout also sets L2, R2 and the platform button.
                // GetAxisNum uses m_l2 and m_r2 to gate the PS4 trigger axes.
                mapping.m_start = KeyCode.Joystick1Button9;
                mapping.m_select = KeyCode.Joystick1Button13;
                mapping.m_l1 = KeyCode.Joystick1Button4;
                mapping.m_r1 = KeyCode.Joystick1Button5;
                mapping.m_r2 = KeyCode.Joystick1Button7;
                mapping.m_l2 = KeyCode.Joystick1Button6;
                mapping.m_l3 = KeyCode.Joystick1Button10;
                mapping.m_r3 = KeyCode.Joystick1Button11;

                mapping.m_action1 = KeyCode.Joystick1Button0;
                mapping.m_action2 = KeyCode.Joystick1Button3;
                mapping.m_action3 = KeyCode.Joystick1Button2;
                mapping.m_action4 = KeyCode.Joystick1Button1;

                mapping.m_platformBtn = KeyCode.Joystick1Button12;

                if (i > 0)
                {
                    mapping.m_start = (KeyCode)((int)mapping.m_start + (i * 20));
                    mapping.m_select = (KeyCode)((int)mapping.m_select + (i * 20));
                    mapping.m_l1 = (KeyCode)((int)mapping.m_l1 + (i * 20));
                    mapping.m_r1 = (KeyCode)((int)mapping.m_r1 + (i * 20));
                    mapping.m_r2 = (KeyCode)((int)mapping.m_r2 + (i * 20));
                    mapping.m_l2 = (KeyCode)((int)mapping.m_l2 + (i * 20));
                    mapping.m_l3 = (KeyCode)((int)mapping.m_l3 + (i * 20));
                    mapping.m_r3 = (KeyCode)((int)mapping.m_r3 + (i * 20));

                    mapping.m_action1 = (KeyCode)((int)mapping.m_action1 + (i * 20));
                    mapping.m_action2 = (KeyCode)((int)mapping.m_action2 + (i * 20));
                    mapping.m_action3 = (KeyCode)((int)mapping.m_action3 + (i * 20));
                    mapping.m_action4 = (KeyCode)((int)mapping.m_action4 + (i * 20));
                    mapping.m_platformBtn = (KeyCode)((int)mapping.m_platformBtn + (i * 20));
                }

                mapping.m_leftStickX = 1;
                mapping.m_leftStickY = 2;
                // The PS4 right stick uses axes 3 and 6 and its triggers use 4 and 5. GetAxis
                // inverts axis 6 and flips R2 for this type.
                mapping.m_rightStickX = 3;
                mapping.m_rightStickY = 6;

                mapping.m_l2Axis = 4;
                mapping.m_r2Axis = 5;

                mapping.m_dpadX = 7;
                mapping.m_dpadY = 8;

                m_controllers.Add(mapping);

                AddAxes(mapping);
            }
        }

        // The keyboard mapping is appended even when no joysticks are present. It keeps
        // m_joystickNum at -1 and every key and other axis at its default; only its left stick
        // carries the two marker axis numbers.
        ControllerMapping keyboardMapping = new ControllerMapping();

        keyboardMapping.m_controlType = eControlType.kPC;
        keyboardMapping.m_leftStickX = kKeyboardHorizontalAxis;
        keyboardMapping.m_leftStickY = kKeyboardVerticalAxis;

        m_controllers.Add(keyboardMapping);
    }

    /// <summary>
    /// Registers each of one mapping's eight axis numbers with UICamera, in the order sticks,
    /// triggers, d-pad.
    /// </summary>
    public void AddAxes(ControllerMapping mapping)
    {
        UICamera.AddAxis(mapping.m_leftStickX);

        UICamera.AddAxis(mapping.m_leftStickY);

        UICamera.AddAxis(mapping.m_rightStickX);

        UICamera.AddAxis(mapping.m_rightStickY);

        UICamera.AddAxis(mapping.m_l2Axis);

        UICamera.AddAxis(mapping.m_r2Axis);

        UICamera.AddAxis(mapping.m_dpadX);

        UICamera.AddAxis(mapping.m_dpadY);

    }

    // Axis are -1 to 1 and can be trigger by either keyboard or controller
    // Axis are mapped to constants equal to the default system values
    public float GetAxis(eJoystickKey key)
    {
        // Contributions from every mapping are summed and the total is clamped to [-1, 1] at the
        // end. A key and a stick pushed the same way therefore saturate at 1, and opposite inputs
        // cancel.
        float axisVal = 0f;
        int controllerIndex = 0;

        for (controllerIndex = 0; controllerIndex < m_controllers.Count; controllerIndex++)
        {
            int axisNum = GetAxisNum(m_controllers[controllerIndex], key);

            // Axis numbers of zero or below contribute nothing. Examples are the -1 of the
            // keyboard mapping's unset axes and a PS4 trigger whose button is not held.
            if (axisNum > 0)
            {
                float currentAxisState = 0;

                switch (axisNum)
                {
                    case kKeyboardHorizontalAxis:
                        // In the Controller scheme the "Keyboard1" input axis is read first. The
                        // game's key bindings are polled only if it gives exactly zero.
                        if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
                        {
                            currentAxisState = currentAxisState + Input.GetAxis("Keyboard1");
                        }
                        if (currentAxisState == 0f)
                        {
                            // The bindings are polled only when T_7642E9D5.s_instance exists;
                            // otherwise this axis keeps the value read above, or zero.
                            if (T_7642E9D5.s_instance != null)
                            {
                                T_9005A419 negativeBinding = T_A6E913D1.Instance.m_inputManager.GetKeyBinding(eGameInput.kMovementXNegative);
                                T_9005A419 positiveBinding = T_A6E913D1.Instance.m_inputManager.GetKeyBinding(eGameInput.kMovementXPositive);

                                // Each bound key adds its own amount: 0.5 on the frame it goes
                                // down or up, and 1 on other frames while it is held, because the
                                // down test comes first. Keys on the negative binding subtract the
                                // same amounts. With right held and left not, the sum is 1; with
                                // both held it is 0; two held right keys give 2 until the final
                                // clamp.
                                for (int positiveIndex = 0; positiveIndex < positiveBinding.m_key.Count; positiveIndex++)
                                {
                                    if (T_7642E9D5.s_instance.GetKeyDown(positiveBinding.m_key[positiveIndex]))
                                    {
                                        currentAxisState = currentAxisState + 0.5f;
                                    }
                                    else if (T_7642E9D5.s_instance.GetKey(positiveBinding.m_key[positiveIndex]))
                                    {
                                        currentAxisState = currentAxisState + 1f;
                                    }
                                    else if (T_7642E9D5.s_instance.GetKeyUp(positiveBinding.m_key[positiveIndex]))
                                    {
                                        currentAxisState = currentAxisState + 0.5f;
                                    }
                                }

                                for (int negativeIndex = 0; negativeIndex < negativeBinding.m_key.Count; negativeIndex++)
                                {
                                    if (T_7642E9D5.s_instance.GetKeyDown(negativeBinding.m_key[negativeIndex]))
                                    {
                                        currentAxisState = currentAxisState + -0.5f;
                                    }
                                    else if (T_7642E9D5.s_instance.GetKey(negativeBinding.m_key[negativeIndex]))
                                    {
                                        currentAxisState = currentAxisState + -1f;
                                    }
                                    else if (T_7642E9D5.s_instance.GetKeyUp(negativeBinding.m_key[negativeIndex]))
                                    {
                                        currentAxisState = currentAxisState + -0.5f;
                                    }
                                }
                            }
                        }
                        break;

                    // Same steps as the horizontal case, using the "Keyboard2" axis and the Y
                    // movement bindings.
                    case kKeyboardVerticalAxis:
                        if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
                        {
                            currentAxisState = currentAxisState + Input.GetAxis("Keyboard2");
                        }
                        if (currentAxisState == 0f)
                        {
                            if (T_7642E9D5.s_instance != null)
                            {
                                T_9005A419 positiveBinding = T_A6E913D1.Instance.m_inputManager.GetKeyBinding(eGameInput.kMovementYPositive);
                                T_9005A419 negativeBinding = T_A6E913D1.Instance.m_inputManager.GetKeyBinding(eGameInput.kMovementYNegative);

                                for (int positiveIndex = 0; positiveIndex < positiveBinding.m_key.Count; positiveIndex++)
                                {
                                    if (T_7642E9D5.s_instance.GetKeyDown(positiveBinding.m_key[positiveIndex]))
                                    {
                                        currentAxisState = currentAxisState + 0.5f;
                                    }
                                    else if (T_7642E9D5.s_instance.GetKey(positiveBinding.m_key[positiveIndex]))
                                    {
                                        currentAxisState = currentAxisState + 1f;
                                    }
                                    else if (T_7642E9D5.s_instance.GetKeyUp(positiveBinding.m_key[positiveIndex]))
                                    {
                                        currentAxisState = currentAxisState + 0.5f;
                                    }
                                }

                                for (int negativeIndex = 0; negativeIndex < negativeBinding.m_key.Count; negativeIndex++)
                                {
                                    if (T_7642E9D5.s_instance.GetKeyDown(negativeBinding.m_key[negativeIndex]))
                                    {
                                        currentAxisState = currentAxisState + -0.5f;
                                    }
                                    else if (T_7642E9D5.s_instance.GetKey(negativeBinding.m_key[negativeIndex]))
                                    {
                                        currentAxisState = currentAxisState + -1f;
                                    }
                                    else if (T_7642E9D5.s_instance.GetKeyUp(negativeBinding.m_key[negativeIndex]))
                                    {
                                        currentAxisState = currentAxisState + -0.5f;
                                    }
                                }
                            }
                        }
                        break;

                    default:

                        // Joystick axes are read only in the Controller scheme; otherwise this
                        // mapping contributes zero.
                        if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
                        {
                            // The name is "Joystick" plus the axis number, with "_" and the
                            // joystick index added for PS4 and Xbox 360 pads 1 to 7. For example,
                            // Xbox right stick X (4) on pad 2 reads "Joystick4_2", and on pad 0
                            // just "Joystick4".
                            var axisName = "Joystick" + axisNum;

                            float dpadOffset = 0f;

                            if (m_controllers[controllerIndex].m_joystickNum > 0 && m_controllers[controllerIndex].m_joystickNum < 8)
                            {
                                if (m_controllers[controllerIndex].m_controlType == eControlType.kPS4 || m_controllers[controllerIndex].m_controlType == eControlType.kXbox360)
                                {
                                    axisName = axisName + "_" + m_controllers[controllerIndex].m_joystickNum;
                                }
                            }

                            dpadOffset = dpadOffset + Input.GetAxis(axisName);

                            // Xbox Axis are buggy with negative values for the movement not ranging from -1 to 1
                            // rather it is 1 to 0 or possibly 0.5 to -0.5
                            // This fixes that problem.
                            if (m_controllers[controllerIndex].m_controlType == eControlType.kXbox360 || m_controllers[controllerIndex].m_controlType == eControlType.kXboxOne)
                            {
                                // For Xbox mappings, d-pad axes 6 and 7 discard the named axis
                                // value and read XInput instead. The first connected pad of the
                                // four with a pressed direction gives -1 or 1, with left and down
                                // tested before right and up. The pad the mapping belongs to is
                                // not consulted, so every Xbox mapping gets the same value.
                                if (axisNum == 6 || axisNum == 7)
                                {
                                    dpadOffset = 0;

                                    for (int gamepadIndex = 0; gamepadIndex < 4; ++gamepadIndex)
                                    {
                                        GamePadState state = GamePad.GetState((PlayerIndex)gamepadIndex);
                                        if (state.IsConnected)
                                        {
                                            if (axisNum == 6)
                                            {
                                                if (state.DPad.Left == ButtonState.Pressed)
                                                {
                                                    dpadOffset = -1.0f;
                                                    break;
                                                }
                                                else if (state.DPad.Right == ButtonState.Pressed)
                                                {
                                                    dpadOffset = 1.0f;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                if (state.DPad.Down == ButtonState.Pressed)
                                                {
                                                    dpadOffset = -1.0f;
                                                    break;
                                                }
                                                else if (state.DPad.Up == ButtonState.Pressed)
                                                {
                                                    dpadOffset = 1.0f;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            currentAxisState = currentAxisState + dpadOffset;
                        }
                        break;
                }

                // Post-processing runs only for a non-zero contribution, so an untouched axis
                // neither changes m_lastControlType nor gets transformed.
                if (currentAxisState != 0.0f )
                {
                    // Only control types ordered at or above kXbox360 in eControlType are recorded
                    // here.
                    if (m_controllers[controllerIndex].m_controlType >= eControlType.kXbox360)
                    {
                        m_lastControlType = m_controllers[controllerIndex].m_controlType;
                    }

                    if (m_controllers[controllerIndex].m_controlType == eControlType.kPS4)
                    {
                        // PS4 R2 is reported as 1 minus the raw value, so a raw 0.25 becomes 0.75.
                        // The PS4 right stick Y is sign-flipped.
                        if (key == eJoystickKey.kR2)
                        {
                            currentAxisState = 1.0f - currentAxisState;
                        }
                        else if (key == eJoystickKey.kRightStickY)
                        {
                            currentAxisState = currentAxisState * -1.0f;
                        }
                    }

                    axisVal = axisVal + currentAxisState;
                }
            }
        }

        return Mathf.Clamp(axisVal, -1.0f, 1.0f);
    }

    /// <summary>
    /// Maps a logical key to a mapping's axis number, where -1 means no axis. PS4 trigger axes are
    /// returned only while the trigger's button code is held, so GetAxis ignores them otherwise.
    /// Both d-pad directions on one axis share its number, and the sign of the value tells them
    /// apart.
    /// </summary>
    public int GetAxisNum(ControllerMapping mapping, eJoystickKey key)
    {
        switch (key)
        {
            case eJoystickKey.kLeftStickX:
                return mapping.m_leftStickX;
            case eJoystickKey.kLeftStickY:
                return mapping.m_leftStickY;
            case eJoystickKey.kRightStickX:
                return mapping.m_rightStickX;
            case eJoystickKey.kRightStickY:
                return mapping.m_rightStickY;

            case eJoystickKey.kL2:
                if (mapping.m_controlType == eControlType.kPS4)
                {
                    if (!Input.GetKey(mapping.m_l2))
                    {
                        return -1;
                    }
                }
                return mapping.m_l2Axis;

            case eJoystickKey.kR2:
                if (mapping.m_controlType == eControlType.kPS4)
                {
                    if (!Input.GetKey(mapping.m_r2))
                    {
                        return -1;
                    }
                }
                return mapping.m_r2Axis;

            case eJoystickKey.kDPadRight:
            case eJoystickKey.kDPadLeft:
                return mapping.m_dpadX;

            case eJoystickKey.kDPadUp:
            case eJoystickKey.kDPadDown:
                return mapping.m_dpadY;
        }

        // Any other key, including all face and shoulder buttons, has no axis.
        return -1;
    }

    // Return the buttons status across all possible control schemes
    public eInputState GetButtonState(eJoystickKey button)
    {
        eInputState state = eInputState.kNone;
        int controllerIndex = 0;
        for (controllerIndex = 0; controllerIndex < m_controllers.Count; controllerIndex++)
        {
            KeyCode keyCode = GetKeyCode(m_controllers[controllerIndex], button);
            if (Input.GetKeyDown(keyCode))
            {
                state = eInputState.kDown;
                m_lastControlType = m_controllers[controllerIndex].m_controlType;
            }
            else if (Input.GetKey(keyCode))
            {
                state = eInputState.kHeld;
                m_lastControlType = m_controllers[controllerIndex].m_controlType;
            }
            else if (Input.GetKeyUp(keyCode))
            {
                state = eInputState.kUp;
                m_lastControlType = m_controllers[controllerIndex].m_controlType;
            }
        }

        return state;
    }

    /// <summary>
    /// Returns the KeyCode a mapping holds for a logical button, or 0 for a button with no key
    /// field. MapControls never sets the d-pad key fields, so those return each mapping's default
    /// KeyCode.
    /// </summary>
    public KeyCode GetKeyCode(ControllerMapping mapping, eJoystickKey button)
    {

        switch (button)
        {
            case eJoystickKey.kStart:
                return mapping.m_start;
            case eJoystickKey.kSelect:
                return mapping.m_select;

            case eJoystickKey.kDPadUp:
                return mapping.m_dPadUp;
            case eJoystickKey.kDPadRight:
                return mapping.m_dPadRight;
            case eJoystickKey.kDPadDown:
                return mapping.m_dPadDown;
            case eJoystickKey.kDPadLeft:
                return mapping.m_dPadLeft;

            case eJoystickKey.kL1:
                return mapping.m_l1;
            case eJoystickKey.kL2:
                return mapping.m_l2;
            case eJoystickKey.kL3:
                return mapping.m_l3;
            case eJoystickKey.kR1:
                return mapping.m_r1;
            case eJoystickKey.kR2:
                return mapping.m_r2;
            case eJoystickKey.kR3:
                return mapping.m_r3;

            case eJoystickKey.kAction1:
                return mapping.m_action1;
            case eJoystickKey.kAction2:
                return mapping.m_action2;
            case eJoystickKey.kAction3:
                return mapping.m_action3;
            case eJoystickKey.kAction4:
                return mapping.m_action4;

            case eJoystickKey.kPlatform:
                return mapping.m_platformBtn;

        }

        return 0;
    }

    /// <summary>
    /// After this the list reference is null, so any later MapControls, GetAxis or GetButtonState
    /// call on this instance would throw; this call ends the instance's use.
    /// </summary>
    public void Shutdown()
    {
        m_controllers.Clear();
        m_controllers = null;
    }
}
