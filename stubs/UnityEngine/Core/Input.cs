// Stand-in for UnityEngine (Unity engine): Input, idle until the host presses a key or sets an axis
// through PlayerLoop.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		internal static string[] s_joystickNames = new string[0];

		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		public static int touchCount { get { return 0; } }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// An axis never set gives 0 here; Unity throws for an axis missing from the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out float v) ? v : 0f; }
		/// <summary>
		/// Same as GetAxis here; in Unity only GetAxis is smoothed.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static string[] GetJoystickNames() { return (string[])s_joystickNames.Clone(); }
		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }

		internal static void Press(KeyCode key) { if (s_held.Add(key)) s_down.Add(key); }
		internal static void Release(KeyCode key) { if (s_held.Remove(key)) s_up.Add(key); }
		internal static void EndFrame() { s_down.Clear(); s_up.Clear(); }
		internal static void Reset() { s_held.Clear(); EndFrame(); s_axes.Clear(); mousePosition = Vector3.zero; s_joystickNames = new string[0]; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Quote = 39, Comma = 44,
		Minus = 45, Period = 46, Slash = 47, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6,
		Alpha7, Alpha8, Alpha9, Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92,
		RightBracket = 93, BackQuote = 96, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T,
		U, V, W, X, Y, Z, Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5,
		Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus,
		KeypadPlus, KeypadEnter, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End,
		PageUp, PageDown, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, RightShift = 303, LeftShift,
		RightControl, LeftControl, RightAlt, LeftAlt, Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4,
		Mouse5, Mouse6, Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3,
		Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8,
		Joystick1Button9, Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13
	}
}
