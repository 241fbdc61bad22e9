/*
 * Turns raw Unity input, a controller manager and fallback mouse and keyboard sources into
 * game-level queries keyed by eGameInput. The constructor fills m_keyBindings with default
 * bindings, where each binding lists joystick, mouse and keyboard sources, and then creates the
 * controller manager. Button queries resolve an eGameInput to its binding and return the first
 * non-None state in the order joystick, mouse, keyboard. Axis queries add up joystick axes and
 * mouse deltas. BlockInput sets a shared flag that makes nearly every query report kNone or 0
 * until it is cleared, and Shutdown must come last because it nulls the binding table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InputManager{
    private eControlType m_controlType;
    private bool m_inputBlocked;
    /// <summary>
    /// Starts at (-1,-1,-1) so that the first GetMousePosition call sees it as different from any
    /// position Unity reports.
    /// </summary>
    public Vector3 m_lastMousePosition = new Vector3(-1f, -1f, -1f);
    /// <summary>
    /// Keys are the int values of eGameInput, and every lookup casts the enum to int, so an entry
    /// is found only when its key equals that cast value.
    /// </summary>
    public Dictionary<int, T_9005A419> m_keyBindings = new Dictionary<int, T_9005A419>{};
    public InputManager() {
        // Bindings are built before ControllerManager.Create runs, so a query that resolves a
        // binding can still fail if it runs before the controller singleton exists.
        LoadKeyBindings();
        InitControllers();
    }
    public bool InputBlocked {
        get {
            return m_inputBlocked;
        }
    }
    /// <summary>
    /// The known desktop control types map to Mouse and the known console types map to Controller.
    /// kUnknown and any other value defer to whatever scheme UICamera currently holds.
    /// </summary>
    public UICamera.ControlScheme CurrentScheme {
        get {
            switch (m_controlType) {
                case (eControlType.kPC):
                case (eControlType.kMac):
                case (eControlType.kLinux): {
                    return UICamera.ControlScheme.Mouse;
                }
                case (eControlType.kPS4):
                case (eControlType.kXboxOne):
                case (eControlType.kPS3):
                case (eControlType.kXbox360): {
                    return UICamera.ControlScheme.Controller;
                }
            }
            return UICamera.currentScheme;
        }
    }
    protected void InitControllers() {
        ControllerManager.Create();
    }
    /// <summary>
    /// A control type set through Debug_CyclePlatform wins. Otherwise, in controller scheme the
    /// type comes from the last controller the ControllerManager saw, and in any other scheme it
    /// falls back to kPC.
    /// </summary>
    public eControlType GetControlType() {
        if (m_controlType != eControlType.kUnknown) {
            return m_controlType;
        }
        if (UICamera.currentScheme == UICamera.ControlScheme.Controller) {
            return ControllerManager.Singleton.m_lastControlType;
        }
        return eControlType.kPC;
    }
    /// <summary>
    /// Sources are tried in the order joystick, mouse, keyboard, and the first non-None state is
    /// returned. For example, if a stick is held while the bound key was just pressed, the result
    /// is kHeld and the key's kDown is never seen. Each check flag removes one source entirely. A
    /// binding with empty lists yields kNone.
    /// </summary>
    public eInputState GetInputState(T_9005A419 binding, bool checkJoystick = true, bool checkMouse = true, bool checkKeyboard = true) {
        if (m_inputBlocked) {
            return eInputState.kNone;
        }
        if (checkJoystick) {
            for (int i = 0; i < binding.m_joystick.Count; i++) {
                eInputState joystickState = ControllerManager.Singleton.GetButtonState(binding.m_joystick[i]);
                if (joystickState != eInputState.kNone) {
                    return joystickState;
                }
            }
        }
        if (checkMouse) {
            for (int j = 0; j < binding.m_mouse.Count; j++) {
                eInputState mouseState = GetMouseInputState(binding.m_mouse[j]);
                if (mouseState != eInputState.kNone) {
                    return mouseState;
                }
            }
        }
        if (checkKeyboard) {
            for (int k = 0; k < binding.m_key.Count; k++) {
                eInputState keyState = GetKeyInputState(binding.m_key[k]);
                if (keyState != eInputState.kNone) {
                    return keyState;
                }
            }
        }
        return eInputState.kNone;
    }
    /// <summary>
    /// Unity numbers mouse buttons as 0 for left, 1 for right and 2 for middle, which is why middle
    /// maps to 2. Position inputs leave the index at -1 and skip the Unity check.
    /// </summary>
    private eInputState GetMouseInputState(eMouseInput mouseInput) {
        if (m_inputBlocked) {
            return eInputState.kNone;
        }
        int num = -1;
        switch (mouseInput) {
            case (eMouseInput.kLeftButton): {
                num = 0;
                break;
            }
            case (eMouseInput.kMiddleButton): {
                num = 2;
                break;
            }
            case (eMouseInput.kRightButton): {
                num = 1;
                break;
            }
        }
        // Down is tested before held because Unity reports both in the frame a button is pressed.
        // Checking held first would hide kDown.
        if (num >= 0) {
            if (Input.GetMouseButtonDown(num)) {
                return eInputState.kDown;
            }
            if (Input.GetMouseButton(num)) {
                return eInputState.kHeld;
            }
            if (Input.GetMouseButtonUp(num)) {
                return eInputState.kUp;
            }
        }
        // The MouseManager fallback is consulted only when Unity reports nothing for the button.
        // It can report down or held but never kUp. For position inputs it receives the
        // kNumMouseButtons sentinel that was left unchanged.
        if (T_C9B30F6A<MouseManager>.Instance != null) {
            eMouseButton mouseButton = eMouseButton.kNumMouseButtons;
            switch (mouseInput) {
                case (eMouseInput.kLeftButton): {
                    mouseButton = eMouseButton.kLeft;
                    break;
                }
                case (eMouseInput.kMiddleButton): {
                    mouseButton = eMouseButton.kMiddle;
                    break;
                }
                case (eMouseInput.kRightButton): {
                    mouseButton = eMouseButton.kRight;
                    break;
                }
            }
            if (MouseManager.IsMouseButtonDown(mouseButton)) {
                return eInputState.kDown;
            }
            if (MouseManager.IsMouseButtonHeld(mouseButton)) {
                return eInputState.kHeld;
            }
        }
        return eInputState.kNone;
    }
    /// <summary>
    /// Unity's keyboard is checked first, in the order down, held, up. The secondary T_7642E9D5
    /// instance is asked only if Unity reports no state for the key.
    /// </summary>
    private eInputState GetKeyInputState(KeyCode key) {
        if (m_inputBlocked) {
            return eInputState.kNone;
        }
        if (Input.GetKeyDown(key)) {
            return eInputState.kDown;
        }
        if (Input.GetKey(key)) {
            return eInputState.kHeld;
        }
        if (Input.GetKeyUp(key)) {
            return eInputState.kUp;
        }
        if (T_7642E9D5.s_instance != null) {
            if (T_7642E9D5.s_instance.GetKeyDown(key)) {
                return eInputState.kDown;
            }
            if (T_7642E9D5.s_instance.GetKey(key)) {
                return eInputState.kHeld;
            }
            if (T_7642E9D5.s_instance.GetKeyUp(key)) {
                return eInputState.kUp;
            }
        }
        return eInputState.kNone;
    }
    public Vector3 GetMousePosition() {
        // The cache starts at (-1,-1,-1), which Unity never reports, so the first call takes
        // Unity's position unless Unity reports the origin while the fallback is present. After
        // that, Unity's value wins whenever it moves.
        if ((m_lastMousePosition != Input.mousePosition) && ((Input.mousePosition != Vector3.zero) || (T_C9B30F6A<MouseManager>.Instance == null))) {
            m_lastMousePosition = Input.mousePosition;
        } else if ((Input.mousePosition == Vector3.zero) && (T_C9B30F6A<MouseManager>.Instance != null)) {
            if (m_lastMousePosition != (Vector3)T_C9B30F6A<MouseManager>.Instance.GetMousePosition()) {
                m_lastMousePosition = (Vector3)T_C9B30F6A<MouseManager>.Instance.GetMousePosition();
            }
            return (Vector3)T_C9B30F6A<MouseManager>.Instance.GetMousePosition();
        }
        // Also returned unchanged when Unity's nonzero position already equals the cache.
        return Input.mousePosition;
    }
    /// <summary>
    /// Joystick axes are summed, with kNone entries skipped. For a position input the Unity mouse
    /// axis is added, and if the running total is still exactly zero it is replaced by the
    /// MouseManager delta scaled by 0.1. For example, with no stick movement, a Unity "Mouse X" of
    /// 0 and a delta x of 5, the result is 0.5. Mouse button entries add nothing, and unlike
    /// GetInputState no source can be filtered out.
    /// </summary>
    public float GetAxis(T_9005A419 binding) {
        if (m_inputBlocked) {
            return 0f;
        }
        float num = 0;
        for (int i = 0; i < binding.m_joystick.Count; i++) {
            if (binding.m_joystick[i] != eJoystickKey.kNone) {
                num += ControllerManager.Singleton.GetAxis(binding.m_joystick[i]);
            }
        }
        for (int j = 0; j < binding.m_mouse.Count; j++) {
            switch (binding.m_mouse[j]) {
                case (eMouseInput.kPositionX): {
                    float mouseX = Input.GetAxis("Mouse X");
                    if (mouseX != 0) {
                        num += mouseX;
                    }
                    // The test is on the running total, not on mouseX, so any stick input or an
                    // earlier mouse entry stops the fallback. The fallback assigns rather than
                    // adds, which is harmless here only because the total is zero.
                    if ((num == 0) && (T_C9B30F6A<MouseManager>.Instance != null)) {
                        num = MouseManager.GetMouseDeltas().x * 0.1f;
                    }
                    break;
                }
                case (eMouseInput.kPositionY): {
                    float mouseY = Input.GetAxis("Mouse Y");
                    if (mouseY != 0) {
                        num += mouseY;
                    }
                    if ((num == 0) && (T_C9B30F6A<MouseManager>.Instance != null)) {
                        num = MouseManager.GetMouseDeltas().y * 0.1f;
                    }
                    break;
                }
            }
        }
        return num;
    }
    /// <summary>
    /// Steps Unknown to PC to PS4 to XboxOne and back to PC. Mac and Linux jump to PS4, PS3 to
    /// XboxOne and Xbox360 to PC. Since CurrentScheme depends on this value, the scheme-change
    /// event is raised so listeners can read it again.
    /// </summary>
    public void Debug_CyclePlatform() {
        switch (m_controlType) {
            case (eControlType.kUnknown): {
                m_controlType = eControlType.kPC;
                break;
            }
            case (eControlType.kPC):
            case (eControlType.kMac):
            case (eControlType.kLinux): {
                m_controlType = eControlType.kPS4;
                break;
            }
            case (eControlType.kPS4):
            case (eControlType.kPS3): {
                m_controlType = eControlType.kXboxOne;
                break;
            }
            case (eControlType.kXboxOne):
            case (eControlType.kXbox360): {
                m_controlType = eControlType.kPC;
                break;
            }
        }
        if (UICamera.onSchemeChange != null) {
            UICamera.onSchemeChange();
        }
    }
    /// <summary>
    /// Besides setting the flag that every query checks, this turns off the T_7240AD8F UI camera
    /// component so it stops handling input as well. Passing false turns both back on.
    /// </summary>
    public void BlockInput(bool block) {
        m_inputBlocked = block;
        T_7240AD8F.s_uiCamera.enabled = !block;
    }
    /// <summary>
    /// Loading resets the table to the built-in defaults through RestoreDefaults.
    /// </summary>
    public void LoadKeyBindings() {
        RestoreDefaults();
    }

    public void RestoreDefaults() {

        // Clearing first is required because Dictionary.Add throws on a duplicate key, so calling
        // this a second time would otherwise fail on the first entry.
        m_keyBindings.Clear();
        // Many physical keys are shared across entries, for example W for kMovementYPositive,
        // kActionUp and kMenuNavigateUp. Contexts that query different eGameInput values can
        // therefore react to the same press.
        m_keyBindings.Add(0x01, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickX}, new List<KeyCode> { KeyCode.D}, null) {m_input = eGameInput.kMovementXPositive});
        m_keyBindings.Add(0x02, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickY}, new List<KeyCode> { KeyCode.W}, null) {m_input = eGameInput.kMovementYPositive});
        m_keyBindings.Add(0x24, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickX}, new List<KeyCode> { KeyCode.A}, null) {m_input = eGameInput.kMovementXNegative});
        m_keyBindings.Add(0x25, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickY}, new List<KeyCode> { KeyCode.S}, null) {m_input = eGameInput.kMovementYNegative});
        // Mouse-position bindings carry no buttons and are meant for GetAxis. Through
        // GetInputState their mouse entries only reach the MouseManager fallback with the sentinel
        // button.
        m_keyBindings.Add(0x0A, new T_9005A419(null, null, new List<eMouseInput> { eMouseInput.kPositionX}) {m_input = eGameInput.kCameraXMouse});
        m_keyBindings.Add(0x0B, new T_9005A419(null, null, new List<eMouseInput> { eMouseInput.kPositionY}) {m_input = eGameInput.kCameraYMouse});
        m_keyBindings.Add(0x0C, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kRightStickX}, null, null) {m_input = eGameInput.kCameraXJoy});
        m_keyBindings.Add(0x0D, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kRightStickY}, null, null) {m_input = eGameInput.kCameraYJoy});
        m_keyBindings.Add(0x08, new T_9005A419(null, null, new List<eMouseInput> { eMouseInput.kPositionX}) {m_input = eGameInput.kInteractX});
        m_keyBindings.Add(0x09, new T_9005A419(null, null, new List<eMouseInput> { eMouseInput.kPositionY}) {m_input = eGameInput.kInteractY});
        m_keyBindings.Add(0x0E, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kL2}, new List<KeyCode> { KeyCode.Mouse1}, null) {m_input = eGameInput.kCheckObjective});
        m_keyBindings.Add(0x03, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kR2}, new List<KeyCode> { KeyCode.LeftShift}, null) {m_input = eGameInput.kJog});
        m_keyBindings.Add(0x04, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kR1}, new List<KeyCode> { KeyCode.Space, KeyCode.Keypad0}, null) {m_input = eGameInput.kSkipCutscene});
        m_keyBindings.Add(0x05, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kStart}, new List<KeyCode> { KeyCode.Escape}, null) {m_input = eGameInput.kOpenPause});
        m_keyBindings.Add(0x06, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kSelect}, new List<KeyCode> { KeyCode.Tab, KeyCode.End}, null) {m_input = eGameInput.kOpenJournal});
        m_keyBindings.Add(0x07, new T_9005A419(null, new List<KeyCode> { }, new List<eMouseInput> { eMouseInput.kLeftButton}) {m_input = eGameInput.kInteract});
        m_keyBindings.Add(0x0F, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kR3}, new List<KeyCode> { }, new List<eMouseInput> { eMouseInput.kMiddleButton}) {m_input = eGameInput.kResetCamera});
        m_keyBindings.Add(0x10, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction2}, new List<KeyCode> { KeyCode.W}, null) {m_input = eGameInput.kActionUp});
        m_keyBindings.Add(0x11, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction3}, new List<KeyCode> { KeyCode.D}, null) {m_input = eGameInput.kActionRight});
        m_keyBindings.Add(0x12, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction4}, new List<KeyCode> { KeyCode.S}, null) {m_input = eGameInput.kActionDown});
        m_keyBindings.Add(0x13, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction1}, new List<KeyCode> { KeyCode.A}, null) {m_input = eGameInput.kActionLeft});
        m_keyBindings.Add(0x14, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickY, eJoystickKey.kDPadUp}, new List<KeyCode> { KeyCode.UpArrow, KeyCode.W}, null) {m_input = eGameInput.kMenuNavigateUp});
        m_keyBindings.Add(0x15, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickY, eJoystickKey.kDPadDown}, new List<KeyCode> { KeyCode.DownArrow, KeyCode.S}, null) {m_input = eGameInput.kMenuNavigateDown});
        m_keyBindings.Add(0x16, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickX, eJoystickKey.kDPadRight}, new List<KeyCode> { KeyCode.RightArrow, KeyCode.D}, null) {m_input = eGameInput.kMenuNavigateRight});
        m_keyBindings.Add(0x17, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickX, eJoystickKey.kDPadLeft}, new List<KeyCode> { KeyCode.LeftArrow, KeyCode.A}, null) {m_input = eGameInput.kMenuNavigateLeft});
        // kMenuNavigateX lists a stick axis and a single D-pad direction. Through GetAxis the two
        // values are summed as returned by ControllerManager.
        m_keyBindings.Add(0x1E, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickX, eJoystickKey.kDPadLeft}, null, null) {m_input = eGameInput.kMenuNavigateX});
        m_keyBindings.Add(0x1F, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kLeftStickY, eJoystickKey.kDPadUp}, null, null) {m_input = eGameInput.kMenuNavigateY});
        m_keyBindings.Add(0x18, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction4}, new List<KeyCode> { KeyCode.Return, KeyCode.KeypadEnter}, null) {m_input = eGameInput.kMenuSelect});
        // Back can come from the Action3 button, from Escape, Backspace or KeyCode.Mouse3 through
        // the key path, or from the right mouse button through the mouse path.
        m_keyBindings.Add(0x19, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction3}, new List<KeyCode> { KeyCode.Escape, KeyCode.Backspace, KeyCode.Mouse3}, new List<eMouseInput> { eMouseInput.kRightButton}) {m_input = eGameInput.kMenuBack});
        m_keyBindings.Add(0x1D, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction4}, new List<KeyCode> { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space}, null) {m_input = eGameInput.kReadPoster});
        m_keyBindings.Add(0x1B, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kL1}, new List<KeyCode> { KeyCode.Keypad7}, null) {m_input = eGameInput.kMenuTabLeft});
        m_keyBindings.Add(0x1C, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kR1}, new List<KeyCode> { KeyCode.Keypad4}, null) {m_input = eGameInput.kMenuTabRight});
        // Left click is listed twice: once as KeyCode.Mouse0 through Unity's key functions, and
        // once as eMouseInput.kLeftButton, which can also fall back to MouseManager.
        m_keyBindings.Add(0x2E, new T_9005A419(null, new List<KeyCode> { KeyCode.Mouse0}, new List<eMouseInput> { eMouseInput.kLeftButton}) {m_input = eGameInput.kMenuClicked});
        m_keyBindings.Add(0x20, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction4}, new List<KeyCode> { KeyCode.Space}, null) {m_input = eGameInput.kBTTutorialContinue});
        m_keyBindings.Add(0x21, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction3}, new List<KeyCode> { KeyCode.Space}, null) {m_input = eGameInput.kZenMomentBack});
        // Every stick, trigger, D-pad and mouse-position source is listed. GetAxis on this entry
        // therefore returns the sum of all of them, and any one of them being active makes the
        // value nonzero.
        m_keyBindings.Add(0x22, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kDPadLeft, eJoystickKey.kDPadRight, eJoystickKey.kDPadUp, eJoystickKey.kDPadDown, eJoystickKey.kL2, eJoystickKey.kR2, eJoystickKey.kLeftStickX, eJoystickKey.kLeftStickY, eJoystickKey.kRightStickX, eJoystickKey.kRightStickY}, null, new List<eMouseInput> { eMouseInput.kPositionX, eMouseInput.kPositionY}) {m_input = eGameInput.kZenAxisTriggers});
        m_keyBindings.Add(0x23, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction4}, null, new List<eMouseInput> { eMouseInput.kLeftButton}) {m_input = eGameInput.kInteractToLeave});
        m_keyBindings.Add(0x26, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction2}, new List<KeyCode> { KeyCode.Keypad3}, null) {m_input = eGameInput.kRefreshChoices});
        m_keyBindings.Add(0x27, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction1}, new List<KeyCode> { KeyCode.LeftArrow, KeyCode.RightArrow}, null) {m_input = eGameInput.kSwapMajorMinor});
        m_keyBindings.Add(0x28, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction2}, null, null) {m_input = eGameInput.kEpisodeTrailer});
        m_keyBindings.Add(0x29, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction1}, null, null) {m_input = eGameInput.kEpisodeChoices});
        m_keyBindings.Add(0x2A, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kStart}, null, null) {m_input = eGameInput.kStartZenPlaylist});
        m_keyBindings.Add(0x2B, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction3}, new List<KeyCode> { KeyCode.Space}, null) {m_input = eGameInput.kSkipVideo});
        m_keyBindings.Add(0x2C, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction2}, new List<KeyCode> { KeyCode.Delete, KeyCode.X}, null) {m_input = eGameInput.kDeleteSave});
        m_keyBindings.Add(0x2D, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction2}, null, null) {m_input = eGameInput.kApplySettings});
        m_keyBindings.Add(0x2F, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kL1}, new List<KeyCode> { KeyCode.Q}, null) {m_input = eGameInput.kOpenBurner});
        m_keyBindings.Add(0x30, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kAction2}, null, null) {m_input = eGameInput.kPostersMode});
        m_keyBindings.Add(0x31, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kL1}, new List<KeyCode> { KeyCode.A}, null) {m_input = eGameInput.kTelescopeLeft});
        m_keyBindings.Add(0x32, new T_9005A419(new List<eJoystickKey> { eJoystickKey.kR1}, new List<KeyCode> { KeyCode.D}, null) {m_input = eGameInput.kTelescopeRight});
    }

    public void SaveKeyBindings() {
    }
    /// <summary>
    /// kAny bypasses the table and uses Unity's any-key flags, so controller buttons reported only
    /// through ControllerManager are not seen, and a release is never reported. An input with no
    /// entry yields kNone without an error.
    /// </summary>
    public eInputState GetInputState(eGameInput input, bool checkJoystick = true, bool checkMouse = true, bool checkKeyboard = true) {
        if (m_inputBlocked) {
            return eInputState.kNone;
        }
        if (input == eGameInput.kAny) {
            if (Input.anyKeyDown) {
                return eInputState.kDown;
            }
            if (Input.anyKey) {
                return eInputState.kHeld;
            }
        } else if (m_keyBindings.ContainsKey((int)input)) {
            T_9005A419 binding = m_keyBindings[(int)input];
            return GetInputState(binding, checkJoystick, checkMouse, checkKeyboard);
        }
        return eInputState.kNone;
    }
    /// <summary>
    /// Unlike GetInputState this does not test m_inputBlocked itself, but the binding overload it
    /// calls returns 0 while input is blocked. Unknown inputs give 0.
    /// </summary>
    public float GetAxis(eGameInput input) {
        float value = 0;
        if (m_keyBindings.ContainsKey((int)input)) {
            value = GetAxis(m_keyBindings[(int)input]);
        }
        return value;
    }
    public Vector3 GetAxisVector3(eGameInput inputX, eGameInput inputY, eGameInput inputZ) {
        return new Vector3(GetAxis(inputX), GetAxis(inputY), GetAxis(inputZ));
    }
    /// <summary>
    /// Adds the axis value to an amount picked by the button state. With the defaults of 1, a
    /// trigger axis reading of 0.3 together with a held LeftShift on kJog gives 1.3. A key that is
    /// not pressed adds nothing, so a pure key binding gives 0 or 1.
    /// </summary>
    public float GetAxisAndKeyValue(eGameInput input, float downValue = 1, float heldValue = 1, float upValue = 1) {
        float value = GetAxis(input);
        switch (GetInputState(input)) {
            case (eInputState.kDown): {
                value += downValue;
                break;
            }
            case (eInputState.kHeld): {
                value += heldValue;
                break;
            }
            case (eInputState.kUp): {
                value += upValue;
                break;
            }
        }
        return value;
    }
    /// <summary>
    /// Any nonzero axis reads as kHeld, so analog sources never produce kDown or kUp here. Only
    /// when the axis is exactly 0 is the button state returned.
    /// </summary>
    public eInputState GetAxisAndKeyState(eGameInput input) {
        float value = GetAxis(input);
        if (value != 0) {
            return eInputState.kHeld;
        }
        return GetInputState(input);
    }
    /// <summary>
    /// Only inputs that already have an entry are replaced. An unknown input is ignored silently,
    /// and no entry is ever added here.
    /// </summary>
    public void SetNewKeyBinding(eGameInput input, T_9005A419 binding) {
        if (m_keyBindings.ContainsKey((int)input)) {
            m_keyBindings[(int)input] = null;
            m_keyBindings[(int)input] = binding;
        }
    }
    /// <summary>
    /// Returns the stored object itself, so changing its lists changes the live binding. Returns
    /// null for inputs that have no entry.
    /// </summary>
    public T_9005A419 GetKeyBinding(eGameInput input) {
        T_9005A419 binding = null;
        if (m_keyBindings.ContainsKey((int)input)) {
            m_keyBindings.TryGetValue((int)input, out binding);
        }
        return binding;
    }
    /// <summary>
    /// Only the first keyboard key of the binding is compared, against every other entry's key
    /// list, and entries are compared by reference. With the defaults, kActionUp's first key W also
    /// appears in kMovementYPositive, so the result is true. Joystick and mouse sources are not
    /// considered.
    /// </summary>
    public bool MappingAlreadyUsed(eGameInput input) {
        if (m_keyBindings.ContainsKey((int)input)) {
            T_9005A419 binding = m_keyBindings[(int)input];
            // Several defaults are built with null lists; the binding keeps those as empty lists.
            if (binding.m_key.Count == 0) {
                return false;
            }
            foreach(var pair in m_keyBindings) {
                T_9005A419 otherBinding = pair.Value;
                if ((object)otherBinding != (object)binding) {
                    if (otherBinding.m_key.Contains(binding.m_key[0])) {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Bindings are saved before the table is cleared. Afterwards m_keyBindings is null, so any
    /// later lookup in this class throws a NullReferenceException.
    /// </summary>
    public void Shutdown() {
        SaveKeyBindings();
        m_keyBindings.Clear();
        m_keyBindings = null;
    }
}
