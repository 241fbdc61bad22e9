using System;
using UnityEngine;

/// <summary>
/// UI manager: the UI cameras, the mouse cursor, the window manager T_E7B3064D on the same object,
/// and the modal popup (the window "ModalPopup", T_B64E1BAE) shown through EnablePopup.
/// </summary>
public class T_7240AD8F : MonoBehaviour
{
	public static T_7240AD8F Singleton;

	// The camera of the 2D UI (NGUI's UICamera sits on it) and the camera of the 3D UI.
	public static Camera s_uiCamera;
	public static Camera s_uiCamera3D;

	// The 3D UI camera, under the name the scene code uses.
	public static Camera s_ui3DCamera
	{
		get { return s_uiCamera3D; }
	}

	public T_B64E1BAE m_popup;

	// The UI is laid out for this height; the width follows the screen's aspect.
	public int m_manualHeight = 1080;

	public int ActiveHeight
	{
		get { return m_manualHeight; }
	}

	public int ActiveWidth
	{
		get { return Mathf.RoundToInt(m_manualHeight * (float)Screen.width / Screen.height); }
	}

	/// <summary>
	/// Creates the UI root once: this manager, the window manager, the UI cameras and the mouse
	/// cursor.
	/// </summary>
	public static void Create()
	{
		if (Singleton != null)
		{
			return;
		}
		GameObject root = new GameObject("UIManager");
		root.AddComponent<T_7240AD8F>();
	}

	private void Awake()
	{
		Singleton = this;

		GameObject camera = new GameObject("UICamera");
		camera.transform.SetParent(transform, false);
		s_uiCamera = camera.AddComponent<Camera>();
		s_uiCamera.orthographic = true;
		camera.AddComponent<UICamera>();

		GameObject camera3D = new GameObject("UICamera3D");
		camera3D.transform.SetParent(transform, false);
		s_uiCamera3D = camera3D.AddComponent<Camera>();
		camera3D.AddComponent<T_D4EA31BB>();

		T_E7B3064D windowManager = gameObject.AddComponent<T_E7B3064D>();
		windowManager.m_mouseCursor = new GameObject("MouseCursor");
		windowManager.m_mouseCursor.transform.SetParent(transform, false);
		UISprite cursor = new GameObject("Cursor").AddComponent<UISprite>();
		cursor.transform.SetParent(windowManager.m_mouseCursor.transform, false);
		cursor.enabled = false;
	}

	private void OnDestroy()
	{
		if (Singleton == this)
		{
			Singleton = null;
		}
	}

	/// <summary>
	/// Shows or hides the mouse cursor in the given colour.
	/// </summary>
	public void ShowMouse(bool show, Color color)
	{
		if (T_E7B3064D.Singleton == null || T_E7B3064D.Singleton.m_mouseCursor == null)
		{
			return;
		}
		UISprite cursor = T_E7B3064D.Singleton.m_mouseCursor.GetComponentInChildren<UISprite>();
		if (cursor != null)
		{
			cursor.enabled = show;
			cursor.color = color;
		}
	}

	public void EnablePopup(string title, string message, string button, Action callback, eGameInput input)
	{
		EnablePopup(title, message, button, string.Empty, callback, null, input, eGameInput.kNone);
	}

	/// <summary>
	/// Opens the popup window with a title, a message and one or two buttons; each button runs its
	/// callback when chosen with its input, then the close callbacks run.
	/// </summary>
	public void EnablePopup(string title, string message, string yesText, string noText, Action yesCallback, Action noCallback, eGameInput yesInput, eGameInput noInput, bool keepOpen = false, Action closeCallback = null, bool overlay = false)
	{
		if (m_popup == null && T_E7B3064D.Singleton != null)
		{
			m_popup = T_E7B3064D.Singleton.GetWindow<T_B64E1BAE>("ModalPopup");
		}
		if (m_popup == null)
		{
			Debug.LogWarning("UIManager.EnablePopup: no ModalPopup window for \"" + message + "\"");
			return;
		}
		m_popup.Setup(title, message, yesText, noText, yesCallback, noCallback, yesInput, noInput, keepOpen);
		if (closeCallback != null)
		{
			m_popup.AddOnCloseCallback(closeCallback);
		}
		if (T_E7B3064D.Singleton.IsWindowOpen(m_popup))
		{
			T_E7B3064D.Singleton.BringToFront(m_popup);
		}
		else
		{
			m_popup.OpenWindow(overlay);
		}
	}

	public void EnableLocalizedPopup(string titleKey, string messageKey, string buttonKey, Action callback, eGameInput input)
	{
		EnablePopup(Localize(titleKey), Localize(messageKey), Localize(buttonKey), callback, input);
	}

	/// <summary>
	/// EnablePopup with its texts given as localization keys; an empty key gives an empty text.
	/// </summary>
	public void EnableLocalizedPopup(string titleKey, string messageKey, string yesKey, string noKey, Action yesCallback, Action noCallback, eGameInput yesInput, eGameInput noInput, bool keepOpen = false, Action closeCallback = null, bool overlay = false)
	{
		EnablePopup(Localize(titleKey), Localize(messageKey), Localize(yesKey), Localize(noKey), yesCallback, noCallback, yesInput, noInput, keepOpen, closeCallback, overlay);
	}

	private static string Localize(string key)
	{
		return string.IsNullOrEmpty(key) ? string.Empty : T_A7F32A9D.Get(key);
	}

	/// <summary>
	/// Closes the popup without running its button callbacks.
	/// </summary>
	public void DisablePopup()
	{
		if (PopupEnabled())
		{
			m_popup.CloseWindow();
		}
	}

	public bool PopupEnabled()
	{
		return m_popup != null && T_E7B3064D.Singleton != null && T_E7B3064D.Singleton.IsWindowOpen(m_popup);
	}

	public bool IsPopupActive()
	{
		return PopupEnabled();
	}

	public bool IsModalActive()
	{
		return PopupEnabled();
	}
}
