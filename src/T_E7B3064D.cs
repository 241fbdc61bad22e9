using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Window manager. Windows register themselves by name when they wake; the manager opens and
/// closes them, keeps the open ones in a stack (last opened on top, panel depths following the
/// stack) and decides which of them take input: the top window that was not opened as an overlay,
/// and the overlays above it.
/// </summary>
public class T_E7B3064D : MonoBehaviour
{
	public static T_E7B3064D Singleton;
	public static Action s_uiSceneLoaded;

	public const int c_depthPerWindow = 10;

	public GameObject m_mouseCursor;

	private Dictionary<string, T_D25B278> m_windows = new Dictionary<string, T_D25B278>();
	private List<T_D25B278> m_openWindows = new List<T_D25B278>();
	private List<T_D25B278> m_overlays = new List<T_D25B278>();
	private T_D25B278 m_mainWindow;

	/// <summary>
	/// The window holding input: the main window while it is open, otherwise the top window that
	/// was not opened as an overlay.
	/// </summary>
	public T_D25B278 CurrentWindow
	{
		get
		{
			if (m_mainWindow != null && m_openWindows.Contains(m_mainWindow))
			{
				return m_mainWindow;
			}
			for (int i = m_openWindows.Count - 1; i >= 0; i--)
			{
				if (!m_overlays.Contains(m_openWindows[i]))
				{
					return m_openWindows[i];
				}
			}
			return null;
		}
	}

	/// <summary>
	/// A window that keeps input above all others while it is open; ClearWindowSet forgets it.
	/// </summary>
	public T_D25B278 MainWindow
	{
		get { return m_mainWindow; }
		set
		{
			m_mainWindow = value;
			UpdateAcceptingInput();
		}
	}

	public int NumWindowsOpen
	{
		get { return m_openWindows.Count; }
	}

	/// <summary>
	/// The panel depth the next window opened gets.
	/// </summary>
	public int NextDepth
	{
		get { return m_openWindows.Count * c_depthPerWindow; }
	}

	/// <summary>
	/// True while an open window blocks the pause menu.
	/// </summary>
	public bool PauseBlocked
	{
		get
		{
			for (int i = 0; i < m_openWindows.Count; i++)
			{
				if (m_openWindows[i].m_blockPause)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool IsUsingCursor
	{
		get { return m_mouseCursor != null && m_mouseCursor.activeSelf; }
	}

	private void Awake()
	{
		Singleton = this;
	}

	private void OnDestroy()
	{
		if (Singleton == this)
		{
			Singleton = null;
		}
	}

	/// <summary>
	/// Instantiated windows are named "Name(Clone)"; they are found under "Name".
	/// </summary>
	public void RegisterWindow(T_D25B278 window)
	{
		string name = window.gameObject.name.Replace("(Clone)", string.Empty).Trim();
		m_windows[name] = window;
	}

	public void UnloadWindow(T_D25B278 window)
	{
		m_openWindows.Remove(window);
		m_overlays.Remove(window);
		if (m_mainWindow == window)
		{
			m_mainWindow = null;
		}
		List<string> names = new List<string>();
		foreach (KeyValuePair<string, T_D25B278> pair in m_windows)
		{
			if (pair.Value == window)
			{
				names.Add(pair.Key);
			}
		}
		for (int i = 0; i < names.Count; i++)
		{
			m_windows.Remove(names[i]);
		}
		UpdateAcceptingInput();
	}

	public T_D25B278 GetWindow(string name)
	{
		T_D25B278 window;
		if (!string.IsNullOrEmpty(name) && m_windows.TryGetValue(name, out window) && window != null)
		{
			return window;
		}
		return null;
	}

	public T GetWindow<T>(string name) where T : T_D25B278
	{
		return GetWindow(name) as T;
	}

	public bool IsWindowOpen(string name)
	{
		return IsWindowOpen(GetWindow(name));
	}

	public bool IsWindowOpen(T_D25B278 window)
	{
		return window != null && m_openWindows.Contains(window);
	}

	public void OpenWindow(string name, bool overlay = false)
	{
		T_D25B278 window = GetWindow(name);
		if (window == null)
		{
			Debug.LogWarning("WindowManager.OpenWindow: no window named " + name);
			return;
		}
		OpenWindow(window, overlay);
	}

	/// <summary>
	/// Puts the window on top of the stack, activates it and calls its OnOpen. A window already
	/// open keeps its place in the stack and only has OnOpen called again.
	/// </summary>
	public void OpenWindow(T_D25B278 window, bool overlay = false)
	{
		if (window == null)
		{
			return;
		}
		if (m_openWindows.Contains(window))
		{
			window.OnOpen();
			UpdateAcceptingInput();
			return;
		}
		m_openWindows.Add(window);
		if (overlay)
		{
			m_overlays.Add(window);
		}
		window.m_isOpen = true;
		window.gameObject.SetActive(true);
		if (window.AllowDepthChange() && window.m_panel != null)
		{
			window.m_panel.depth = (m_openWindows.Count - 1) * c_depthPerWindow;
		}
		window.OnOpen();
		UpdateAcceptingInput();
	}

	public void CloseWindow(string name)
	{
		CloseWindow(GetWindow(name));
	}

	/// <summary>
	/// Takes the window off the stack, calls its _Close and deactivates it.
	/// </summary>
	public void CloseWindow(T_D25B278 window)
	{
		if (window == null || !m_openWindows.Contains(window))
		{
			return;
		}
		m_openWindows.Remove(window);
		m_overlays.Remove(window);
		window.m_isOpen = false;
		window._Close();
		window.UpdateAcceptingInput();
		window.gameObject.SetActive(false);
		UpdateDepths();
		UpdateAcceptingInput();
	}

	public void BringToFront(T_D25B278 window)
	{
		if (window == null || !m_openWindows.Contains(window))
		{
			return;
		}
		m_openWindows.Remove(window);
		m_openWindows.Add(window);
		UpdateDepths();
		UpdateAcceptingInput();
	}

	/// <summary>
	/// Closes every open window but the main window, top first.
	/// </summary>
	public void CloseAllWindows()
	{
		for (int i = m_openWindows.Count - 1; i >= 0; i--)
		{
			if (i < m_openWindows.Count && m_openWindows[i] != m_mainWindow)
			{
				CloseWindow(m_openWindows[i]);
			}
		}
	}

	public void ClearWindowSet()
	{
		m_mainWindow = null;
	}

	/// <summary>
	/// Closes every open window, top first, so the next window opened is the only one.
	/// </summary>
	public void ClearWindowStack()
	{
		for (int i = m_openWindows.Count - 1; i >= 0; i--)
		{
			if (i < m_openWindows.Count)
			{
				CloseWindow(m_openWindows[i]);
			}
		}
	}

	/// <summary>
	/// Drops the stack without closing the windows through their _Close: every open window is
	/// deactivated as it stands.
	/// </summary>
	public void DEBUG_DeleteWindowStack()
	{
		List<T_D25B278> open = new List<T_D25B278>(m_openWindows);
		m_openWindows.Clear();
		m_overlays.Clear();
		for (int i = 0; i < open.Count; i++)
		{
			open[i].m_isOpen = false;
			open[i].UpdateAcceptingInput();
			open[i].gameObject.SetActive(false);
		}
	}

	public void ResetAllWindows()
	{
		List<T_D25B278> windows = new List<T_D25B278>(m_windows.Values);
		for (int i = 0; i < windows.Count; i++)
		{
			if (windows[i] != null)
			{
				windows[i].ResetWindow();
			}
		}
	}

	/// <summary>
	/// Sets the panel alpha of the open windows; without includeOverlays only of those that were
	/// not opened as overlays.
	/// </summary>
	public void SetAlphaOnCurrentWindows(float alpha, bool includeOverlays)
	{
		for (int i = 0; i < m_openWindows.Count; i++)
		{
			if (m_openWindows[i].m_panel != null && (includeOverlays || !m_overlays.Contains(m_openWindows[i])))
			{
				m_openWindows[i].m_panel.alpha = alpha;
			}
		}
	}

	/// <summary>
	/// An open window takes input when no window that is not an overlay lies above it in the
	/// stack; while the main window is open, only it does.
	/// </summary>
	public bool ShouldAcceptInput(T_D25B278 window)
	{
		int index = m_openWindows.IndexOf(window);
		if (index < 0)
		{
			return false;
		}
		if (m_mainWindow != null && m_openWindows.Contains(m_mainWindow))
		{
			return window == m_mainWindow;
		}
		for (int i = index + 1; i < m_openWindows.Count; i++)
		{
			if (!m_overlays.Contains(m_openWindows[i]))
			{
				return false;
			}
		}
		return true;
	}

	private void UpdateAcceptingInput()
	{
		List<T_D25B278> open = new List<T_D25B278>(m_openWindows);
		for (int i = 0; i < open.Count; i++)
		{
			if (m_openWindows.Contains(open[i]))
			{
				open[i].UpdateAcceptingInput();
			}
		}
	}

	private void UpdateDepths()
	{
		for (int i = 0; i < m_openWindows.Count; i++)
		{
			if (m_openWindows[i].AllowDepthChange() && m_openWindows[i].m_panel != null)
			{
				m_openWindows[i].m_panel.depth = i * c_depthPerWindow;
			}
		}
	}
}
