using UnityEngine;

/// <summary>
/// Root of every window. A window registers itself with the window manager T_E7B3064D under its
/// GameObject's name when it wakes, and is opened and closed through it: open windows are active,
/// closed ones inactive.
/// </summary>
public class T_D25B278 : MonoBehaviour
{
	public UIPanel m_panel;
	public bool m_blockPause = false;
	public bool m_usesMouse = false;
	public Color m_mouseColor = Color.white;

	[System.NonSerialized]
	public bool m_isOpen = false;
	protected bool m_acceptingInput = false;

	public bool AcceptingInput
	{
		get { return m_acceptingInput; }
		set { m_acceptingInput = value; }
	}

	// The same flag, under the name the obfuscated windows use.
	public bool _113C1A8F5
	{
		get { return m_acceptingInput; }
		set { m_acceptingInput = value; }
	}

	public virtual void Awake()
	{
		if (m_panel == null)
		{
			m_panel = GetComponent<UIPanel>();
		}
		if (T_E7B3064D.Singleton != null)
		{
			T_E7B3064D.Singleton.RegisterWindow(this);
		}
	}

	/// <summary>
	/// A window that was not opened by its first frame hides, so windows created active wake and
	/// register before they close.
	/// </summary>
	public virtual void Start()
	{
		if (!m_isOpen)
		{
			gameObject.SetActive(false);
		}
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}

	/// <summary>
	/// Called by the window manager once the window is active and on its stack.
	/// </summary>
	public virtual void OnOpen()
	{
	}

	/// <summary>
	/// Called by the window manager when the window leaves its stack, before it is deactivated.
	/// </summary>
	public virtual void _Close()
	{
	}

	/// <summary>
	/// An overlay opens above the current window without taking its input.
	/// </summary>
	public void OpenWindow(bool overlay = false)
	{
		T_E7B3064D.Singleton.OpenWindow(this, overlay);
	}

	public virtual void CloseWindow()
	{
		T_E7B3064D.Singleton.CloseWindow(this);
	}

	public virtual void Back()
	{
		T_E7B3064D.Singleton.CloseWindow(this);
	}

	public virtual void ResetWindow()
	{
	}

	/// <summary>
	/// Asks the window manager whether this window takes input now; a window that does shows or
	/// hides the mouse cursor as it wants.
	/// </summary>
	public virtual void UpdateAcceptingInput()
	{
		m_acceptingInput = T_E7B3064D.Singleton != null && T_E7B3064D.Singleton.ShouldAcceptInput(this);
		if (m_acceptingInput && T_7240AD8F.Singleton != null)
		{
			T_7240AD8F.Singleton.ShowMouse(m_usesMouse, m_mouseColor);
		}
	}

	public virtual void HandleControllerUnpause()
	{
	}

	/// <summary>
	/// Whether the window manager may move this window's panel depth when the stack changes.
	/// </summary>
	public virtual bool AllowDepthChange()
	{
		return true;
	}
}
