/*
 * Shows a floating name label and pointer arrow for a world hotspot, and the same widget is reused
 * for other hotspots. SetHotSpot lays out the arrow sprite, its mirroring and the label position
 * from the hotspot's settings, then anchors the widget to the hotspot's point. Each frame Update
 * multiplies an edge fade from CheckOnScreen by a shown/hidden factor to get the widget alpha.
 * ClearHotSpot unlinks the hotspot and plays the fade tween backward; the widget is then released
 * by a one-shot finished callback or by Update once the tween stops. Release deactivates the
 * object, and the OnDisable that follows calls the base Release when the widget is allocated and
 * has a pool.
 */
using UnityEngine;

public class ChoiceWidget : T_C714B4A0
{
	public UIWidget m_widget;
	public WorldAnchor m_anchor;
	public T_A243E23D m_name;
	public T_46F34931 m_nameJitter;
	public UISprite m_arrow;
	public UISpriteAnimation m_arrowAnim;
	public T_2C4BC087 m_tweenResetter;
	/// <summary>
	/// Either 0 or 1, set only through Hidden; Update multiplies it with m_screenAlpha, so a hidden
	/// widget stays invisible even when fully on screen.
	/// </summary>
	private float m_visibleAlpha;
	protected bool m_hidden;
	private EventDelegate m_releaseDelegate;
	private ST_Hotspot m_hotSpot;
	/// <summary>
	/// Edge fade from CheckOnScreen in the 0..1 range: 1 well inside the viewport, falling toward 0
	/// near its borders or once off screen.
	/// </summary>
	private float m_screenAlpha = 1f;
	/// <summary>
	/// SmoothDamp velocity state; it must persist between frames for the off-screen fade to ease
	/// smoothly toward zero.
	/// </summary>
	private float m_alphaVelocity;
	/// <summary>
	/// Pose of the shared 3D UI camera saved by CheckOnScreen; RestoreUICamera writes it back
	/// before every return from that method.
	/// </summary>
	private Quaternion m_savedCameraRotation;
	private Vector3 m_savedCameraPosition;
	private UnityEngine.Camera m_extendedCamera;
	private ExtendedViewFirstPerson m_extendedView;
	/// <summary>
	/// Fraction of the viewport at each border over which the label fades out; 0.1 means the outer
	/// 10% on each side.
	/// </summary>
	private static float s_edgeFadeSize = 0.1f;
	/// <summary>
	/// Gap between arrow and label, in label units; SetHotSpot scales it by the hotspot's choice
	/// scale.
	/// </summary>
	private static Vector2 s_labelOffset = new Vector2(36f, 36f);

	/// <summary>
	/// Setting this also sets m_visibleAlpha, so the two always agree: true gives 0, false gives 1.
	/// </summary>
	private bool Hidden
	{
		get
		{
			return this.m_hidden;
		}
		set
		{
			if (value)
			{
				this.m_visibleAlpha = 0f;
			}
			else
			{
				this.m_visibleAlpha = 1f;
			}
			this.m_hidden = value;
		}
	}

	public void SetHotSpot(ST_Hotspot hotSpot, bool instant = false)
	{
		// A hotspot whose story verb is flagged as a boundary gets no label. The widget is hidden
		// and the method returns before m_hotSpot or the anchor change.
		if (hotSpot != null && hotSpot.m_hotspotObj != null)
		{
			_15C6DD6D9.T_6160F3EF hotSpotObject = (_15C6DD6D9.T_6160F3EF)hotSpot.m_hotspotObj.GetChild(typeof(_15C6DD6D9.T_6160F3EF));

			if (hotSpotObject != null)
			{
				if (hotSpotObject.storyVerb != null && hotSpotObject.storyVerb.flags == Core.StoryData.StoryVerb.StoryVerbFlag.kBoundary)
				{
					Visible(false, false);
					return;
				}
			}
		}
		// Removes any pending release callback left by an earlier ClearHotSpot fade, so a reused
		// widget is not deactivated when that old fade finishes.
		this.m_tweenResetter.m_tween.onFinished.Clear();
		this.m_releaseDelegate = new EventDelegate(new EventDelegate.Callback(this.Release));
		this.m_releaseDelegate.oneShot = true;
		this.Hidden = false;
		this.m_hotSpot = hotSpot;
		this.m_anchor.m_anchorObj = hotSpot.m_pointAt;
		this.m_name.text = this.m_hotSpot.m_friendlyName;
		this.m_name.textSheet = this.m_hotSpot.m_localizationSheet;
		this.m_name.textKey = this.m_hotSpot.m_nameKey;
		Vector2 arrowOffset = Vector2.zero;
		// Picks the arrow sprite, its animation prefix and an offset in sprite units. Any value
		// other than 1, 2 or 3 gets the same setup as 0.
		switch (this.m_hotSpot.m_arrow)
		{
			case 0:
			{
				T_531F2DD3.SetSprite(this.m_arrow, "Point_Arrow_Line_Quarter_Circle_01", true);
				this.m_arrowAnim.namePrefix = "Point_Arrow_Line_Quarter_Circle_0";
				arrowOffset.x = 0f;
				arrowOffset.y = 4.6f;
				break;
			}
			case 1:
			{
				T_531F2DD3.SetSprite(this.m_arrow, "FlecheB128", true);
				this.m_arrowAnim.namePrefix = "FlecheB";
				arrowOffset.x = 15f;
				arrowOffset.y = 32f;
				break;
			}
			case 2:
			{
				T_531F2DD3.SetSprite(this.m_arrow, "Point_Arrow_Line_Eighth_Circle_01", true);
				this.m_arrowAnim.namePrefix = "Point_Arrow_Line_Eighth_Circle_0";
				arrowOffset.x = 3.5f;
				arrowOffset.y = 2f;
				break;
			}
			case 3:
			{
				T_531F2DD3.SetSprite(this.m_arrow, "Point_Arrow_Line_Sqiggle_01", true);
				this.m_arrowAnim.namePrefix = "Point_Arrow_Line_Sqiggle_0";
				arrowOffset.x = 2f;
				arrowOffset.y = 2f;
				break;
			}
			default:
			{
				T_531F2DD3.SetSprite(this.m_arrow, "Point_Arrow_Line_Quarter_Circle_01", true);
				this.m_arrowAnim.namePrefix = "Point_Arrow_Line_Quarter_Circle_0";
				arrowOffset.x = 0f;
				arrowOffset.y = 4.6f;
				break;
			}
		}
		Vector3 localScale = this.m_arrow.transform.localScale;
		Vector3 localPosition = this.m_name.transform.localPosition;
		UISpriteData atlasSprite = this.m_arrow.GetAtlasSprite();
		// The pivot decides which corner the arrow points from. A negative scale mirrors the
		// arrow, and the label moves to the opposite side by the arrow's visible size plus the
		// label gap. For example, kTopRight with arrow width 64, no padding, case 1 offset x 15,
		// arrow scale 1 and choice scale 1 gives x = -((64 + 15) * 1 + 36 * 1) = -115. Any other
		// pivot leaves the current scale and position.
		switch (this.m_hotSpot.m_pivot)
		{
		case eUIPivot.kTopLeft:
			{
				localScale.x = -this.m_hotSpot.m_arrowScale;
				localScale.y = this.m_hotSpot.m_arrowScale;
				localPosition.x = ((float)this.m_arrow.width - (float)atlasSprite.paddingLeft - (float)atlasSprite.paddingRight + arrowOffset.x) * this.m_hotSpot.m_arrowScale + ChoiceWidget.s_labelOffset.x * this.m_hotSpot.m_choiceScale;
				localPosition.y = -(((float)this.m_arrow.height - (float)atlasSprite.paddingBottom - (float)atlasSprite.paddingTop + arrowOffset.y) * this.m_hotSpot.m_arrowScale + ChoiceWidget.s_labelOffset.y * this.m_hotSpot.m_choiceScale);
				break;
			}
		case eUIPivot.kTopRight:
			{
				localScale.x = this.m_hotSpot.m_arrowScale;
				localScale.y = this.m_hotSpot.m_arrowScale;
				localPosition.x = -(((float)this.m_arrow.width - (float)atlasSprite.paddingLeft - (float)atlasSprite.paddingRight + arrowOffset.x) * this.m_hotSpot.m_arrowScale + ChoiceWidget.s_labelOffset.x * this.m_hotSpot.m_choiceScale);
				localPosition.y = -(((float)this.m_arrow.height - (float)atlasSprite.paddingBottom - (float)atlasSprite.paddingTop + arrowOffset.y) * this.m_hotSpot.m_arrowScale + ChoiceWidget.s_labelOffset.y * this.m_hotSpot.m_choiceScale);
				break;
			}
		case eUIPivot.kBottomLeft:
			{
				localScale.x = -this.m_hotSpot.m_arrowScale;
				localScale.y = -this.m_hotSpot.m_arrowScale;
				localPosition.x = ((float)this.m_arrow.width - (float)atlasSprite.paddingLeft - (float)atlasSprite.paddingRight + arrowOffset.x) * this.m_hotSpot.m_arrowScale + ChoiceWidget.s_labelOffset.x * this.m_hotSpot.m_choiceScale;
				localPosition.y = ((float)this.m_arrow.height - (float)atlasSprite.paddingBottom - (float)atlasSprite.paddingTop + arrowOffset.y) * this.m_hotSpot.m_arrowScale + ChoiceWidget.s_labelOffset.y * this.m_hotSpot.m_choiceScale;
				break;
			}
		case eUIPivot.kBottomRight:
			{
				localScale.x = this.m_hotSpot.m_arrowScale;
				localScale.y = -this.m_hotSpot.m_arrowScale;
				localPosition.x = -(((float)this.m_arrow.width - (float)atlasSprite.paddingLeft - (float)atlasSprite.paddingRight + arrowOffset.x) * this.m_hotSpot.m_arrowScale + ChoiceWidget.s_labelOffset.x * this.m_hotSpot.m_choiceScale);
				localPosition.y = ((float)this.m_arrow.height - (float)atlasSprite.paddingBottom - (float)atlasSprite.paddingTop + arrowOffset.y) * this.m_hotSpot.m_arrowScale + ChoiceWidget.s_labelOffset.y * this.m_hotSpot.m_choiceScale;
				break;
			}
		}
		base.transform.localRotation = Quaternion.identity;
		this.m_name.transform.localScale = Vector2.one * this.m_hotSpot.m_choiceScale;
		this.m_name.transform.localPosition = new Vector3(localPosition.x, localPosition.y, 0f);
		this.m_nameJitter.SetPosition(this.m_name.transform.localPosition);
		// The arrow offset takes the sign of the mirroring, so the anchor shifts toward the side
		// the arrow points. For example, kTopLeft with arrow scale 1 turns x 15 into -15.
		arrowOffset.x *= localScale.x;
		arrowOffset.y *= localScale.y;
		this.m_arrow.transform.localScale = localScale;
		this.m_anchor.m_offset = new Vector3(this.m_hotSpot.m_UIOffsetHorizontal + arrowOffset.x, arrowOffset.y, 0f);
		this.m_anchor.UpdatePosition();
		this.m_tweenResetter.EnableTween(false);
		// With instant set the fade tween is left stopped; otherwise ResetAlpha restarts it.
		if (!instant)
		{
			this.ResetAlpha();
		}
	}

	public void ResetAlpha()
	{
		// Direction follows the hidden state: forward while shown, backward while hidden.
		this.m_tweenResetter.m_playForward = !this.Hidden;
		this.m_tweenResetter.ResetTween(true);
	}

	public void Update()
	{
		// Once the hotspot has dropped this widget or another widget has taken over its label, the
		// widget releases itself. It waits until the fade tween has stopped so a fade-out can
		// finish first.
		if (this.m_hotSpot == null || this.m_hotSpot.m_nameUI != this)
		{
			if (!this.m_tweenResetter.m_tween.enabled)
			{
				this.Release();
			}
		}
		// No anchor means nothing to place, so the alpha is left as it was.
		if (this.m_anchor.m_anchorObj == null)
		{
			return;
		}
		this.CheckOnScreen();
		this.m_widget.alpha = this.m_screenAlpha * this.m_visibleAlpha;
		// Values below 0.03 are snapped to 0 so a nearly faded label does not linger as a faint
		// ghost.
		if (this.m_widget.alpha < 0.03f)
		{
			this.m_widget.alpha = 0f;
		}
	}

	public void Visible(bool visible, bool instant = false)
	{
		// Hidden is set first so that the off-screen branch and ResetAlpha both see the new state.
		this.Hidden = !visible;
		if (!this.CheckOnScreen())
		{
			// Off screen, the tween is stopped and the alpha is zeroed at once, whatever the value
			// of instant.
			this.m_tweenResetter.m_tween.enabled = false;
			this.m_widget.alpha = 0f;
		}
		else if (!instant)
		{
			this.ResetAlpha();
		}
		else
		{
			this.m_tweenResetter.m_playForward = this.Hidden;
			this.m_tweenResetter.ResetTween(true);
			this.m_tweenResetter.m_tween.enabled = false;
		}
	}

	private void RestoreUICamera()
	{
		if (T_7240AD8F.s_uiCamera3D != null)
		{
			T_7240AD8F.s_uiCamera3D.transform.rotation = this.m_savedCameraRotation;
			T_7240AD8F.s_uiCamera3D.transform.position = this.m_savedCameraPosition;
		}
	}

	public bool CheckOnScreen()
	{
		// The shared UI camera is moved to the first-person extended-view camera's pose while the
		// check runs. Every return path below restores the saved pose.
		if (T_7240AD8F.s_uiCamera3D != null)
		{
			this.m_savedCameraRotation = T_7240AD8F.s_uiCamera3D.transform.rotation;
			this.m_savedCameraPosition = T_7240AD8F.s_uiCamera3D.transform.position;
			if (MainCameraUtility.main != null)
			{
				ExtendedViewBase.GrabExtendedView<ExtendedViewFirstPerson>(MainCameraUtility.main, ref this.m_extendedCamera, ref this.m_extendedView);
				if (this.m_extendedView != null)
				{
					T_7240AD8F.s_uiCamera3D.transform.position = this.m_extendedView.CameraWithExtendedView.transform.position;
					T_7240AD8F.s_uiCamera3D.transform.rotation = this.m_extendedView.CameraWithExtendedView.transform.rotation;
				}
			}
		}
		if (this.m_anchor == null || this.m_anchor.m_anchorObj == null)
		{
			this.RestoreUICamera();
			return false;
		}
		Vector3 screenPoint = MainCameraUtility.main.WorldToScreenPoint(this.m_anchor.m_anchorObj.transform.position);
		Vector3 viewportPoint = MainCameraUtility.main.ScreenToViewportPoint(screenPoint);
		// The anchor counts as on screen only when strictly inside the viewport. Near a border the
		// fade is linear; for example x 0.05 gives 0.5, and y 0.97 multiplies that by 0.03 / 0.1 =
		// 0.3, giving 0.15.
		if (viewportPoint.x > 0f && viewportPoint.y > 0f && viewportPoint.x < 1f && viewportPoint.y < 1f)
		{
			float edge = ChoiceWidget.s_edgeFadeSize;
			if (viewportPoint.x < edge)
			{
				this.m_screenAlpha = Mathf.Lerp(0f, 1f, viewportPoint.x / edge);
			}
			else if (viewportPoint.x > 1f - edge)
			{
				this.m_screenAlpha = Mathf.Lerp(0f, 1f, (1f - viewportPoint.x) / edge);
			}
			else
			{
				this.m_screenAlpha = 1f;
			}
			if (viewportPoint.y < edge)
			{
				this.m_screenAlpha *= Mathf.Lerp(0f, 1f, viewportPoint.y / edge);
			}
			else if (viewportPoint.y > 1f - edge)
			{
				this.m_screenAlpha *= Mathf.Lerp(0f, 1f, (1f - viewportPoint.y) / edge);
			}
			this.RestoreUICamera();
			return true;
		}
		// Off screen, the alpha eases toward 0 with a 0.2 second smooth time instead of dropping
		// at once.
		this.m_screenAlpha = Mathf.SmoothDamp(this.m_screenAlpha, 0f, ref this.m_alphaVelocity, 0.2f);
		this.RestoreUICamera();
		return false;
	}

	public void ClearHotSpot(bool fadeOut = true)
	{
		// Both links are cleared, so Update treats the widget as unowned and may release it once
		// the tween stops.
		if (this.m_hotSpot != null)
		{
			this.m_hotSpot.m_nameUI = null;
			this.m_hotSpot = null;
		}
		this.m_tweenResetter.m_playForward = false;
		this.m_tweenResetter.ResetTweenIfChangingEnabled(true);
		if (fadeOut)
		{
			// The one-shot delegate created in SetHotSpot deactivates the widget when the backward
			// fade finishes.
			this.m_tweenResetter.m_tween.onFinished.Add(this.m_releaseDelegate);
		}
		else
		{
			this.Release();
		}
	}

	public void OnDisable()
	{
		// Only a widget handed out by a pool is returned on disable. Its tween callbacks and
		// anchor are cleared first so a reused widget starts without stale state.
		if (this.m_allocated && this.m_pool != null)
		{
			this.m_tweenResetter.m_tween.onFinished.Clear();
			this.m_anchor.m_anchorObj = null;
			base.Release();
		}
	}

	public override void Release()
	{
		// Deactivation triggers OnDisable, which finishes the pool release.
		base.gameObject.SetActive(false);
	}
}
