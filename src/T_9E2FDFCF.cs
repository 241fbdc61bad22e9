using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu button. A menu (T_51AF6A60) highlights its buttons as the selection moves and chooses the
/// selected one; choosing runs the button's m_onChosen delegates. Mouse hover is reported to the
/// menu through m_hoverCallback and a click chooses the button. m_controllerBtn shows the glyph of
/// the button's input m_button; a button set to check its input (the prompts of a MenuButtonBar)
/// is chosen when that input is pressed.
/// </summary>
public class T_9E2FDFCF : MonoBehaviour
{
	public T_A243E23D m_label;
	public List<EventDelegate> m_onChosen = new List<EventDelegate>();
	public eGameInput m_button = eGameInput.kNone;
	public UISprite m_controllerBtn;
	public bool m_updateSprite = true;
	public bool m_resizeSprite = false;
	public T_4609CBAE m_selectTween;
	public bool m_checkButtons = false;
	public bool m_hideOnPC = false;
	public Collider m_buttonCollider;
	public Behaviour m_navcomponent;

	[NonSerialized]
	public T_51AF6A60 m_menu;
	public Action<bool, T_9E2FDFCF> m_hoverCallback;

	protected bool m_acceptingInput = true;
	protected bool m_isHighlighted = false;
	protected bool m_initialized = false;
	protected bool m_visible = true;

	private float m_selectTweenTo = 1.05f;
	private float m_pulseTweenTo = 1.1f;
	private float m_pulseTweenDuration = 0.5f;

	/// <summary>
	/// The scale a highlighted button grows to.
	/// </summary>
	public virtual float SelectTweenTo
	{
		get { return m_selectTweenTo; }
		set { m_selectTweenTo = value; }
	}

	public virtual float PulseTweenTo
	{
		get { return m_pulseTweenTo; }
		set { m_pulseTweenTo = value; }
	}

	public virtual float PulseTweenDuration
	{
		get { return m_pulseTweenDuration; }
		set { m_pulseTweenDuration = value; }
	}

	private bool m_useTweens = true;

	public virtual bool UseTweens
	{
		get { return m_useTweens; }
		set { m_useTweens = value; }
	}

	public bool AcceptingInput
	{
		get { return m_acceptingInput; }
		set { m_acceptingInput = value; }
	}

	/// <summary>
	/// Whether the menu may move its selection onto this button.
	/// </summary>
	public bool Active
	{
		get { return gameObject.activeInHierarchy && enabled; }
	}

	/// <summary>
	/// True while the button is highlighted.
	/// </summary>
	public bool Selected { get; protected set; }

	// The same fields, under the names the obfuscated buttons use.
	protected Collider _1F7C4B3FD
	{
		get { return m_buttonCollider; }
	}

	protected Behaviour _1CC9A9E97
	{
		get { return m_navcomponent; }
	}

	protected bool _12A621845
	{
		get { return m_initialized; }
	}

	public virtual void Awake()
	{
		Init();
	}

	public virtual void Init()
	{
		m_initialized = true;
		if (m_buttonCollider == null)
		{
			m_buttonCollider = GetComponent<Collider>();
		}
	}

	public virtual void Update()
	{
		if (m_checkButtons && m_button != eGameInput.kNone && T_A6E913D1.Instance.m_inputManager.GetInputState(m_button, true, true, true) == eInputState.kDown)
		{
			Chosen();
		}
	}

	public virtual void OnDisable()
	{
	}

	/// <summary>
	/// Highlights or clears the button. With tweens the select tween plays towards the new state,
	/// or with instant is set to it at once (reset to the start of the opposite direction).
	/// </summary>
	public virtual void Highlight(bool highlight, bool instant = false, bool silent = false)
	{
		m_isHighlighted = highlight;
		Selected = highlight;
		if (UseTweens && m_selectTween != null)
		{
			m_selectTween.m_playForward = highlight != instant;
			m_selectTween.ResetTweens(!instant);
		}
	}

	public virtual void Chosen()
	{
		EventDelegate.Execute(m_onChosen);
	}

	public virtual void OnClick()
	{
		if (m_acceptingInput)
		{
			Chosen();
		}
	}

	public void OnHover(bool isOver)
	{
		if (m_acceptingInput && m_hoverCallback != null)
		{
			m_hoverCallback(isOver, this);
		}
	}

	public virtual void Clear()
	{
		Highlight(false, true, true);
	}

	public virtual void ResetTweens()
	{
		if (m_selectTween != null)
		{
			m_selectTween.m_playForward = true;
			m_selectTween.ResetTweens(false);
		}
	}

	public virtual void ResizeFinished()
	{
	}

	/// <summary>
	/// Shows the glyph of m_button for the current scheme; a button hidden on PC shows only under
	/// the controller scheme.
	/// </summary>
	public virtual void SetControlType()
	{
		if (m_controllerBtn != null && m_button != eGameInput.kNone && m_updateSprite && T_A6E913D1.Instance != null)
		{
			T_408CFC35.SetSprite(m_controllerBtn, m_button, m_resizeSprite);
		}
		if (m_hideOnPC)
		{
			gameObject.SetActive(m_visible && UICamera.currentScheme == UICamera.ControlScheme.Controller);
		}
	}

	public void SetVisible(bool visible)
	{
		m_visible = visible;
		gameObject.SetActive(m_visible && (!m_hideOnPC || UICamera.currentScheme == UICamera.ControlScheme.Controller));
	}
}
