// Stand-in for NGUI (Tasharen's UI plugin): UICamera's input state: control scheme, selected object (sending OnSelect), touches, raycasts into the UI, pan and resize callbacks, and the game's registered axes.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	// KeyboardMouse and MouseAndKeyboard are the game's names for the mouse scheme.
	public enum ControlScheme { Mouse, Touch, Controller, KeyboardMouse = Mouse, MouseAndKeyboard = Mouse }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
	}

	public delegate void OnSchemeChange();
	public delegate void OnScreenResize();
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public static OnSchemeChange onSchemeChange;
	public static OnScreenResize onScreenResize;
	public static VectorDelegate onPan;

	public static readonly List<UICamera> list = new List<UICamera>();
	public static MouseOrTouch controller = new MouseOrTouch();
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static RaycastHit lastHit;
	public static GameObject hoveredObject;

	private static ControlScheme s_scheme = ControlScheme.Mouse;
	private static GameObject s_selected;
	private static readonly List<int> s_axes = new List<int>();
	private static int s_screenWidth, s_screenHeight;

	public float rangeDistance = -1f;

	public static ControlScheme currentScheme
	{
		get { return s_scheme; }
		set
		{
			if (s_scheme == value) return;
			s_scheme = value;
			if (onSchemeChange != null) onSchemeChange();
		}
	}

	// The object that keyboard and controller input go to; it and the one before it get OnSelect(true/false).
	public static GameObject selectedObject
	{
		get { return s_selected != null ? s_selected : null; }
		set
		{
			if (s_selected == value) return;
			GameObject before = s_selected;
			s_selected = value;
			if (s_scheme == ControlScheme.Controller) controller.current = value;
			if (before != null && before.activeInHierarchy) PlayerLoop.SendMessage(before, "OnSelect", false);
			if (value != null && value.activeInHierarchy && s_selected == value) PlayerLoop.SendMessage(value, "OnSelect", true);
		}
	}

	public static UICamera first { get { return list.Count > 0 ? list[0] : null; } }

	public static Camera mainCamera
	{
		get
		{
			UICamera mouse = first;
			return mouse != null ? mouse.GetComponent<Camera>() : null;
		}
	}

	// Casts from the screen point through each UI camera into the colliders it sees; the nearest hit
	// of the first camera that hits anything is kept in lastHit and hoveredObject.
	public static bool Raycast(Vector3 inPos)
	{
		foreach (UICamera ui in list)
		{
			Camera cam = ui.GetComponent<Camera>();
			if (cam == null || !ui.enabled || !ui.gameObject.activeInHierarchy) continue;
			Ray ray = cam.ScreenPointToRay(inPos);
			float dist = ui.rangeDistance > 0f ? ui.rangeDistance : cam.farClipPlane - cam.nearClipPlane;
			if (Physics.Raycast(ray, out RaycastHit hit, dist, cam.cullingMask))
			{
				lastHit = hit;
				hoveredObject = hit.collider.gameObject;
				return true;
			}
		}
		hoveredObject = null;
		return false;
	}

	// The game registers its controller axes by number: 100 and up are "Keyboard1", "Keyboard2"...,
	// the rest "Joystick<n>".
	public static void AddAxis(int axis) { if (!s_axes.Contains(axis)) s_axes.Add(axis); }
	public static void ClearAllAxes() { s_axes.Clear(); }

	public static bool AnyAxisInput()
	{
		foreach (int axis in s_axes)
		{
			if (axis <= 0) continue;
			string name = axis >= 100 ? "Keyboard" + (axis - 99) : "Joystick" + axis;
			if (Mathf.Abs(Input.GetAxis(name)) > 0.1f) return true;
		}
		return false;
	}

	protected virtual void Awake()
	{
		s_screenWidth = Screen.width;
		s_screenHeight = Screen.height;
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Update()
	{
		if (first != this) return;
		Vector2 mouse = Input.mousePosition;
		currentTouch.lastPos = currentTouch.pos;
		currentTouch.pos = mouse;
		currentTouch.delta = currentTouch.pos - currentTouch.lastPos;
		if (Screen.width != s_screenWidth || Screen.height != s_screenHeight)
		{
			s_screenWidth = Screen.width;
			s_screenHeight = Screen.height;
			if (onScreenResize != null) onScreenResize();
		}
	}
}
