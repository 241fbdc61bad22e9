/*
 * Turns touch, mouse or W/A/S/D input into a joystick reading in `position`, each axis within -1
 * to 1 outside touch-pad mode, drawn with a GUITexture. Start derives the screen centre and a
 * clamp boundary from the screen size. Each Update picks one input source and moves the texture's
 * pixelInset inside that boundary, or in touch-pad mode measures the drag from where the finger
 * went down. It then derives `position` and applies the dead zone. Instances share a static list
 * so that when one claims a touch it calls LatchedFinger on the others. Presses within 0.3 seconds
 * of each other raise tapCount.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class T_79E54BFE : MonoBehaviour
{
	/// <summary>
	/// Filled with FindObjectsOfType by the first Update that sees enumeratedJoysticks false.
	/// Disable clears that flag, so an active joystick re-gathers the list on its next Update.
	/// </summary>
	private static T_79E54BFE[] allJoysticks;
	private static bool enumeratedJoysticks;
	private static float tapTimeDelta = 0.3f;
	public bool touchPad;
	/// <summary>
	/// Used only in touch-pad mode, as the screen rectangle that accepts touches. Start sets it to
	/// the full screen when a texture is assigned.
	/// </summary>
	public UnityEngine.Rect touchZone;
	/// <summary>
	/// Per-axis magnitude below which position is reported as 0. With normalize on, the rest is
	/// rescaled so output still reaches 1.
	/// </summary>
	public UnityEngine.Vector2 deadZone = Vector2.zero;
	public bool normalize;
	public Vector2 position;
	public int tapCount;
	public bool usesMouse;
	/// <summary>
	/// -1 means nothing is held. 11 marks the mouse, 12 the keyboard, and other values are a touch
	/// fingerId.
	/// </summary>
	private int lastFingerId = -1;
	/// <summary>
	/// Counts down by Time.deltaTime each Update. Once it is no longer above zero, tapCount is
	/// cleared.
	/// </summary>
	private float tapTimeWindow;
	private Vector2 fingerDownPos;
	private GUITexture gui;
	private Rect defaultRect;
	/// <summary>
	/// Half the screen size. Because defaultRect starts at 0,0, guiCenter equals it. Example: a
	/// 1920x1080 screen gives offset 960,540 and a boundary from -960,-540 to 960,540.
	/// </summary>
	private Vector2 guiTouchOffset;
	private Vector2 guiCenter;
	private Boundary guiBoundary = new Boundary();
    public void Start()
    {
        if (usesMouse)
        {
            this.transform.position = new Vector3(0.8f, 0.2f, 0.0f);
        }
        else
        {
            this.transform.position = new Vector3(0.2f, 0.2f, 0.0f);
        }

        // A zero scale leaves pixelInset, in pixels, as the only size of the drawn texture.
        this.transform.localScale = new Vector3(0.0f, 0.0f, 1f);
        gui = this.GetComponent<UnityEngine.GUITexture>();
        gui.pixelInset = new Rect(-50.0f, -50.0f, 100f, 100f);
        gui.enabled = false;
        defaultRect = new Rect(0.0f, 0.0f, (float)UnityEngine.Screen.width, (float)UnityEngine.Screen.height);
        this.transform.position = Vector3.zero;
        if (touchPad)
        {
            if (gui.texture)
            {
                touchZone = defaultRect;
            }
        }
        else
        {
            guiTouchOffset.x = defaultRect.width * 0.5f;
            guiTouchOffset.y = defaultRect.height * 0.5f;
            guiCenter.x = defaultRect.x + (guiTouchOffset.x);
            guiCenter.y = defaultRect.y + (guiTouchOffset.y);
            guiBoundary.min.x = defaultRect.x - (guiTouchOffset.x);
            guiBoundary.max.x = defaultRect.x + (guiTouchOffset.x);
            guiBoundary.min.y = defaultRect.y - (guiTouchOffset.y);
            guiBoundary.max.y = defaultRect.y + (guiTouchOffset.y);
        }
    }

    public void Disable()
    {
        this.gameObject.SetActive(false);
        enumeratedJoysticks = false;
    }

    public void Enable()
    {
        this.gameObject.SetActive(true);
        enumeratedJoysticks = true;
    }

    public void ResetJoystick()
    {
        // Putting pixelInset back at x=0 makes the non-touch-pad formula in Update give 0, e.g. (0
        // + 960 - 960) / 960 on a 1920-wide screen.
        gui.pixelInset = defaultRect;
        lastFingerId = -1;
        this.position = Vector2.zero;
        fingerDownPos = Vector2.zero;
        if (touchPad)
        {
            gui.color = new UnityEngine.Color(gui.color.r, gui.color.g, gui.color.b, 0.025f);
        }
    }

    /// <summary>
    /// Also true while the mouse or keyboard holds the joystick, since they set ids 11 and 12.
    /// </summary>
    public bool IsFingerDown() { return (lastFingerId != -1); }

    /// <summary>
    /// Called by another joystick that has just claimed fingerId. This one then releases the finger
    /// and recentres.
    /// </summary>
    public void LatchedFinger(int fingerId)
    {
        if (lastFingerId == fingerId)
        {
            ResetJoystick();
        }
    }

    public void Update()
    {
        if (!enumeratedJoysticks)
        {
            allJoysticks = (T_79E54BFE[])FindObjectsOfType(typeof(T_79E54BFE));
            enumeratedJoysticks = true;
        }

        // count doubles as a mode. 0 is no input, -1 a held mouse button (only when usesMouse), -2
        // a held W/A/S/D key (only when not usesMouse). A positive value is the number of touches.
        // Mouse and keys are checked only when there are no touches.
        int count = Input.touchCount;
        if (count == 0)
        {
            if (usesMouse && Input.GetMouseButton(0))
            {
                count = -1;
            }
            else if (!usesMouse)
            {
                if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
                {
                    count = -2;
                }
            }
        }

        if (tapTimeWindow > 0.0f) { tapTimeWindow -= Time.deltaTime; }
        else { tapCount = 0; }

        if (count == 0)
        {
            // With no touch, button or key this frame, the joystick recentres. This is how a
            // released key returns it to 0.
            ResetJoystick();
        }
        else if (count == -1) // mouse
        {
            // Mouse position minus half the screen becomes the new pixelInset origin. Example:
            // mouse x 1440 on a 1920-wide screen gives offset 480, so position.x becomes (480 +
            // 960 - 960) / 960 = 0.5.
            Vector2 offset = (Vector2)Input.mousePosition - guiTouchOffset;
            bool hit;
            hit = false;

            // The hit test matters only on the press frame. Once lastFingerId is 11, the inset
            // keeps following the mouse even off the texture.
            if (gui.HitTest(Input.mousePosition))
            {
                hit = true;
            }
            if (hit && Input.GetMouseButtonDown(0))
            {
                if (tapTimeWindow > 0.0f)
                {
                    tapCount++;
                }
                else
                {
                    tapCount = 1;
                    tapTimeWindow = tapTimeDelta; // 0.3f
                }

                lastFingerId = 11;
            }

            if (lastFingerId == 11)
            {
                gui.pixelInset = new Rect(Mathf.Clamp(offset.x, guiBoundary.min.x, guiBoundary.max.x), Mathf.Clamp(offset.y, guiBoundary.min.y, guiBoundary.max.y), gui.pixelInset.width, gui.pixelInset.height);
            }
            if (Input.GetMouseButtonUp(0))
            {
                ResetJoystick();
            }
        }
        else if (count == -2)
        {
            // Starts at the centre, since min plus offset is 0. Each held key shifts one axis by
            // the full half-screen, so A alone gives position.x -1 and A with D cancels to 0.
            Vector2 tempposition = new Vector2(guiBoundary.min.x + guiTouchOffset.x, guiBoundary.min.y + guiTouchOffset.y);
            if (Input.GetKey(KeyCode.A))
            {
                tempposition.x -= guiTouchOffset.x;
            }

            if (Input.GetKey(KeyCode.D))
            {
                tempposition.x += guiTouchOffset.x;
            }

            if (Input.GetKey(KeyCode.W))
            {
                tempposition.y += guiTouchOffset.y;
            }

            if (Input.GetKey(KeyCode.S))
            {
                tempposition.y -= guiTouchOffset.y;
            }

            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D))
            {
                if (tapTimeWindow > 0.0f)
                {
                    tapCount++;
                }
                else
                {
                    tapCount = 1;
                    tapTimeWindow = tapTimeDelta; // 0.3f
                }
                lastFingerId = 12;
            }

            if (lastFingerId == 12)
            {
                gui.pixelInset = new Rect(Mathf.Clamp(tempposition.x, guiBoundary.min.x, guiBoundary.max.x), Mathf.Clamp(tempposition.y, guiBoundary.min.y, guiBoundary.max.y), gui.pixelInset.width, gui.pixelInset.height);
            }

            if (Input.GetKeyUp(KeyCode.W) || (!Input.GetKey(KeyCode.W)))
            {
                if (Input.GetKeyUp(KeyCode.A) || (!Input.GetKey(KeyCode.A)))
                {
                    if (Input.GetKeyUp(KeyCode.S) || (!Input.GetKey(KeyCode.S)))
                    {
                        if (Input.GetKeyUp(KeyCode.D) || (!Input.GetKey(KeyCode.D)))
                        {
                            ResetJoystick();
                        }
                    }
                }
            }
        }
        else
        {
            // A touch claims this joystick when it lands inside touchZone (touch pad) or on the
            // texture. It keeps driving the joystick while its fingerId matches lastFingerId, even
            // off the texture.
            for (int i = 0; i < count; ++i)
            {
                Touch touch = Input.GetTouch(i);
                Vector2 offset = touch.position - guiTouchOffset;
                bool hit = false;
                if (touchPad)
                {
                    if (touchZone.Contains(touch.position))
                    {
                        hit = true;
                    }
                }
                else
                {
                    if (gui.HitTest(touch.position))
                    {
                        hit = true;
                    }
                }

                if (hit)
                {
                    if (lastFingerId == -1 || lastFingerId != touch.fingerId)
                    {
                        if (touchPad)
                        {
                            // Alpha rises from the idle 0.025 set in ResetJoystick. fingerDownPos
                            // becomes the origin of the drag measurement.
                            gui.color = new Color(gui.color.r, gui.color.g, gui.color.b, 0.15f);
                            lastFingerId = touch.fingerId;
                            fingerDownPos = touch.position;
                        }
                        lastFingerId = touch.fingerId;
                        if (tapTimeWindow > 0.0f)
                        {
                            tapCount++;
                        }
                        else
                        {
                            tapCount = 1;
                            tapTimeWindow = tapTimeDelta; // 0.3f
                        }

                        // Makes any other joystick that was following this fingerId release it.
                        foreach (T_79E54BFE joystick in allJoysticks)
                        {
                            if (joystick != this)
                                joystick.LatchedFinger(touch.fingerId);
                        }
                    }
                }
                if (lastFingerId == touch.fingerId)
                {
                    // Keeps the larger of the platform's tap count and the one counted here.
                    if (touch.tapCount > tapCount)
                    {
                        tapCount = touch.tapCount;
                    }
                    if (touchPad)
                    {
                        // The drag from the down point is divided by half the zone and clamped.
                        // Example: a 1920-wide zone and a 480-pixel drag right give 480 / 960 =
                        // 0.5.
                        position.x = Mathf.Clamp(((touch.position.x - fingerDownPos.x) / (touchZone.width / 2)), -1, 1);
                        position.y = Mathf.Clamp(((touch.position.y - fingerDownPos.y) / (touchZone.height / 2)), -1, 1);
                    }
                    else
                    {
                        gui.pixelInset = new Rect(Mathf.Clamp(offset.x, guiBoundary.min.x, guiBoundary.max.x), Mathf.Clamp(offset.y, guiBoundary.min.y, guiBoundary.max.y), gui.pixelInset.width, gui.pixelInset.height);
                    }
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        ResetJoystick();
                    }
                }
            }
        }
        if (false == touchPad)
        {
            // The >0 guards skip the division while guiTouchOffset is zero.
            if (guiTouchOffset.x > 0)
            {
                position.x = (gui.pixelInset.x + guiTouchOffset.x - guiCenter.x) / guiTouchOffset.x;
            }
            if (guiTouchOffset.y > 0)
            {
                position.y = (gui.pixelInset.y + guiTouchOffset.y - guiCenter.y) / guiTouchOffset.y;
            }
        }

        // Example: with deadZone.x 0.2 and normalize on, position.x -0.6 becomes -1 * (0.6 - 0.2)
        // / 0.8 = -0.5. A value of 0.15 would give 0.
        float absoluteX = Mathf.Abs(position.x);
        float absoluteY = Mathf.Abs(position.y);
        if (absoluteX < deadZone.x)
        {
            // Report the joystick as being at the center if it is within the dead zone
            position.x = 0;
        }
        else if (normalize)
        {
            // Rescale the output after taking the dead zone into account
            position.x = Mathf.Sign(position.x) * (absoluteX - deadZone.x) / (1 - deadZone.x);
        }

        if (absoluteY < deadZone.y)
        {
            position.y = 0;
        }
        else if (normalize)
        {
            position.y = Mathf.Sign(position.y) * (absoluteY - deadZone.y) / (1 - deadZone.y);
        }
    }

    private class Boundary
    {
        public Vector2 min = Vector2.zero;
        public Vector2 max = Vector2.zero;
    }
}
