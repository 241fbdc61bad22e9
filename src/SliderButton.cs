/*
 * Wraps an NGUI UISlider inside a selectable button. Awake hooks the slider's onChange to
 * OnValueChanged, which passes the slider value to m_changedCallback. Highlight moves UI selection
 * onto or off the slider, and m_highlightActive, cleared in LateUpdate, lets it act at most once
 * per frame and only on a real change of state. Presses and drags on the button reach the slider
 * background only while the touch actually lands on the slider.
 */
using System;
using UnityEngine;

public class SliderButton : T_9E2FDFCF
{
	public override float SelectTweenTo
	{
		get
		{
			return 1.1f;
		}
	}

	public override float PulseTweenTo
	{
		get
		{
			return 1.14f;
		}
	}

	public override float PulseTweenDuration
	{
		get
		{
			return 0.45f;
		}
	}

	public override void Awake()
	{
		base.Awake();
		EventDelegate item = new EventDelegate();
		// NGUI resolves this target by name, so renaming OnValueChanged without changing this
		// string breaks the link.
		item.methodName = "OnValueChanged";
		item.target = this;
		this.m_slider.onChange.Add(item);
	}

	public void SetValue(float value)
	{
		this.m_slider.value = value;
	}

	public override void Highlight(bool highlight, bool instant = false, bool silent = false)
	{
		if (!this.m_highlightActive && this.m_isHighlighted != highlight)
		{
			base.Highlight(highlight, instant, silent);
			this.m_highlightActive = true;
			if (highlight)
			{
				if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
				{
					UICamera.selectedObject = this.m_slider.gameObject;
					UICamera.selectedObject = this.m_slider.gameObject;
				}
				else
				{
					UICamera.selectedObject = this.m_slider.gameObject;
				}
			}
			else if (UICamera.selectedObject == this.m_slider.gameObject)
			{
				if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
				{
					UICamera.selectedObject = null;
					UICamera.selectedObject = null;
				}
				else
				{
					UICamera.selectedObject = null;
				}
			}
			else if (UICamera.controller != null && UICamera.controller.current == this.m_slider.gameObject)
			{
				UICamera.controller.current = null;
			}
		}
	}

	public void LateUpdate()
	{
		this.m_highlightActive = false;
	}

	public void OnPress(bool pressed)
	{
		// The button's own collider and navigation are switched off during the raycast so it can
		// hit the slider rather than the button, and they are restored below.
		if (this.m_buttonCollider != null)
		{
			this.m_buttonCollider.enabled = false;
		}
		if (this.m_navcomponent != null)
		{
			this.m_navcomponent.enabled = false;
		}
		if (UICamera.Raycast(UICamera.currentTouch.pos))
		{
			// Only a hit on the slider itself forwards the press. A press already held is released
			// when the touch lands elsewhere or hits nothing.
			if (UICamera.lastHit.collider.gameObject == this.m_slider.gameObject)
			{
				this.m_press = pressed;
				this.m_slider.OnPressBackground(this.m_slider.gameObject, pressed);
			}
			else if (this.m_press)
			{
				this.m_press = false;
				this.m_slider.OnPressBackground(this.m_slider.gameObject, false);
			}
		}
		else if (this.m_press)
		{
			this.m_press = false;
			this.m_slider.OnPressBackground(this.m_slider.gameObject, false);
		}
		if (this.m_buttonCollider != null)
		{
			this.m_buttonCollider.enabled = true;
		}
		if (this.m_navcomponent != null)
		{
			this.m_navcomponent.enabled = true;
		}
		// Raycasts again with the colliders restored, so UICamera's hit state matches the normal
		// scene.
		UICamera.Raycast(UICamera.currentTouch.pos);
	}

	public void OnDrag(Vector2 delta)
	{
		if (this.m_press)
		{
			this.m_slider.OnDragBackground(this.m_slider.gameObject, delta);
		}
	}

	public void OnDragEnd()
	{
		this.m_press = false;
	}

	public void OnValueChanged()
	{
		if (this.m_changedCallback != null)
		{
			// The callback receives the slider's raw value, which ControlSettingsMenu maps into
			// its sensitivity range.
			this.m_changedCallback(this.m_slider.value);
		}
	}

	public UISlider m_slider;

	private bool m_press;

	private bool m_highlightActive;

	public Action<float> m_changedCallback;
}
