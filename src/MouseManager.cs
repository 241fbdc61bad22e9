/*
 * Tracks three mouse buttons and a smoothed cursor position each frame, and exposes button modes,
 * position and per-frame deltas. Update first retargets SmoothMousePosition when the raw cursor
 * moves, then advances its interpolation, then runs each button's Up, Press and Hold state machine
 * and recomputes position and deltas from the smoothed value. Mode changes made through
 * SetMouseMode raise OnMouseChanged, while MouseInputSuspended forces a centred, idle state
 * without raising it. IsMouseButtonDown and IsMouseButtonHeld return false when the instance, its
 * state or the button index is missing.
 */
using UnityEngine;

public class MouseManager : T_C9B30F6A< MouseManager >
{
    [System.NonSerialized]
    public bool m_dragCaptured = false;

    public MouseState m_mouseState = new MouseState();

    protected override void Awake()
    {
        base.Awake();

        ResetMouseModes();
    }

    private void Update()
    {
        // A moved cursor becomes the smoothed position's new target.
        if (Input.mousePosition != m_lastMousePosition)
        {
            m_lastMousePosition = Input.mousePosition;
            SmoothMousePosition.Position = m_lastMousePosition;
        }
        // Smoothing advances before the state update, so position and deltas use this frame's
        // interpolated value.
        SmoothMousePosition.Update(Time.deltaTime);
        UpdateMouseState();
    }

    private Vector3 m_lastMousePosition = Vector3.zero;

    public delegate void MouseStateChanged(eMouseButton button, eMouseMode mode, eMouseMode previousMode);

    public event MouseStateChanged OnMouseChanged;

    public bool MouseInputSuspended { get; set; }

    /// <summary>
    /// Seconds a button must stay in Press before it becomes Hold.
    /// </summary>
    private static float s_holdThreshold = (float)0.2;

    /// <summary>
    /// Leaves the button in kPress with zero hold time, setting the mode directly so OnMouseChanged
    /// is not raised. The button index also picks which component of the shared delta vector is
    /// zeroed: 0 clears x, 1 clears y, 2 clears z.
    /// </summary>
    public void ResetMouseMove(int buttonIndex)
    {
        m_mouseState.m_mouseModes[buttonIndex] = eMouseMode.kUp;
        m_mouseState.m_deltas[buttonIndex] = 0f;
        m_mouseState.m_holdDurations[buttonIndex] = 0f;
        m_mouseState.m_mouseModes[buttonIndex] = eMouseMode.kPress;
    }
    
    /// <summary>
    /// Sets all three buttons to kUp without raising events; Awake calls it after the base setup.
    /// </summary>
    private void ResetMouseModes()
    {
        var i = 0;
        while (i < 3)
        {
            m_mouseState.m_mouseModes[i] = eMouseMode.kUp;
            m_mouseState.m_holdDurations[i] = 0f;
            i++;
        }
    }

    protected bool IsAnyMouseButtonDown()
    {
        for (var i = 0; i < 3; i++)
        {
            if (m_mouseState.m_mouseModes[i] != eMouseMode.kUp)
                return true;
        }
        return false;
    }

    /// <summary>
    /// True in both kPress and kHold; false for an out-of-range button or a missing instance or
    /// state.
    /// </summary>
    public static bool IsMouseButtonDown(eMouseButton button)
    {
        if (Instance == null ||
            Instance.m_mouseState == null ||
            ((int)button >= Instance.m_mouseState.m_mouseModes.Length) ||
            ((int)button < 0))
            return false;
            
        return (Instance.m_mouseState.m_mouseModes[(int)button] != eMouseMode.kUp);
    }

    public static bool IsMouseButtonHeld(eMouseButton button)
    {
        if (Instance == null ||
            Instance.m_mouseState == null ||
            ((int)button >= Instance.m_mouseState.m_mouseModes.Length) ||
            ((int)button < 0))
            return false;
            
        return (Instance.m_mouseState.m_mouseModes[(int)button] == eMouseMode.kHold);
    }

    private void UpdateMouseState()
    {
    	// While suspended, the cursor is pinned to the screen centre, deltas are zero and buttons
    	// are forced Up without OnMouseChanged, so listeners get no release event for a button
    	// held at suspension.
    	if (MouseInputSuspended)
    	{
    	    m_mouseState.m_deltas = Vector3.zero;
            m_mouseState.m_position.x = Screen.width / 2;
            m_mouseState.m_position.y = Screen.height / 2;
    
            var i = 0;
            while (i < 3)
            {
                m_mouseState.m_mouseModes[i] = eMouseMode.kUp;
                m_mouseState.m_holdDurations[i] = 0f;
                i++;
            }
    
            return;
    	}
	
        UpdateMouseButton(0);
        UpdateMouseButton(1);
        UpdateMouseButton(2);
        // The previous frame's position is kept so the deltas below measure frame-to-frame
        // movement of the smoothed cursor.
        var currentPos = m_mouseState.m_position;
        m_mouseState.m_position.x = SmoothMousePosition.Position.x;
        m_mouseState.m_position.y = SmoothMousePosition.Position.y;
        m_mouseState.m_position.z = SmoothMousePosition.Position.z;
        // Any button in kPress marks a first press, and this repeats each frame until that button
        // reaches Hold or Up.
        if (m_mouseState.m_mouseModes[0] == eMouseMode.kPress ||
            m_mouseState.m_mouseModes[1] == eMouseMode.kPress ||
            m_mouseState.m_mouseModes[2] == eMouseMode.kPress)
        {
            SmoothMousePosition.s_firstPress = true;
        }

        // When the cursor was retargeted during a first press, the Position setter has set
        // s_firstPressReset. The baseline then becomes the current smoothed position, so the x and
        // y deltas are zero for that frame, and both flags are cleared.
        if (SmoothMousePosition.s_firstPress == true)
        {
            if (SmoothMousePosition.s_firstPressReset == true)
            {
                currentPos = SmoothMousePosition.Position;
                SmoothMousePosition.s_firstPress = false;
                SmoothMousePosition.s_firstPressReset = false;
            }
        }
		
        m_mouseState.m_deltas.x = m_mouseState.m_position.x - currentPos.x;
		m_mouseState.m_deltas.y = m_mouseState.m_position.y - currentPos.y;
		
        // Unlike x and y, the z delta holds the absolute smoothed z, not a difference.
        m_mouseState.m_deltas.z = m_mouseState.m_position.z;
    }

    private Vector2 GetMousePositionPvt()
    {
        if (m_mouseState == null)
            return Vector2.zero;

        return (Vector2)m_mouseState.m_position;
    }

    public Vector2 GetMousePosition()
    {
        return Instance.GetMousePositionPvt();
    }

    private Vector3 GetMouseDeltasPvt()
    {
        if (m_mouseState == null)
            return Vector3.zero;

        return m_mouseState.m_deltas;
    }

    public static Vector3 GetMouseDeltas()
    {
        return Instance.GetMouseDeltasPvt();
    }

    /// <summary>
    /// Up goes to Press on the first frame the button is down. Press adds frame time until it
    /// reaches s_holdThreshold and then goes to Hold, and release from either goes to Up. At 60
    /// frames per second, Hold comes about a dozen frames after the press.
    /// </summary>
    private void UpdateMouseButton(int buttonIndex)
    {
        if (Input.GetMouseButton(buttonIndex))
        {
            if (m_mouseState.m_mouseModes[buttonIndex] == eMouseMode.kUp)
            {
                SetMouseMode((eMouseButton)buttonIndex, eMouseMode.kPress);
            }
            else if (m_mouseState.m_mouseModes[buttonIndex] == eMouseMode.kPress)
            {
                m_mouseState.m_holdDurations[buttonIndex] += Time.deltaTime;
                if (m_mouseState.m_holdDurations[buttonIndex] >= s_holdThreshold)
                {
                    SetMouseMode((eMouseButton)buttonIndex, eMouseMode.kHold);
                }
            }
        }
        else
        {
            if (m_mouseState.m_mouseModes[buttonIndex] != eMouseMode.kUp)
            {
                SetMouseMode((eMouseButton)buttonIndex, eMouseMode.kUp);
            }
        }
    }

    /// <summary>
    /// Ignores invalid buttons and unchanged modes, so listeners see only real transitions. The
    /// event fires before the store and receives the new mode along with the previous one still
    /// stored.
    /// </summary>
    private void SetMouseMode(eMouseButton button, eMouseMode mode)
    {
        if (m_mouseState == null ||
            m_mouseState.m_mouseModes == null ||
            (int)button < 0 ||
            (int)button >= m_mouseState.m_mouseModes.Length ||
            m_mouseState.m_mouseModes[(int)button] == mode)
            return;
            
        if (OnMouseChanged != null)
        {
            OnMouseChanged(button, mode, m_mouseState.m_mouseModes[(int)button]);
        }
        m_mouseState.m_mouseModes[(int)button] = mode;
        // Hold time is cleared on entering Hold or Up, so it holds no meaning while a button stays in
        // Hold and never carries over into the next press.
        if (mode == eMouseMode.kHold || mode == eMouseMode.kUp)
        {
            m_mouseState.m_holdDurations[(int)button] = 0;
        }
    }

    /// <summary>
    /// Each array has three entries indexed by button 0 to 2, and the mode and hold arrays stay in
    /// step.
    /// </summary>
    public class MouseState
    {
        public Vector3 m_position = Vector3.zero;
        public Vector3 m_deltas = Vector3.zero;
        public eMouseMode[] m_mouseModes = new eMouseMode[3];
        public float[] m_holdDurations = new float[3];
    }
}
