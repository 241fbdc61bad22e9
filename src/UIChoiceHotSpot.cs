/*
 * Places the verb choice menu and pointer arrow next to a hotspot in the world. SetHotspot fills
 * the choice buttons from the hotspot's active verbs and picks the arrow sprite and offset by
 * arrow style. It then mirrors the arrow and places the menu by pivot corner, and anchors both to
 * the hotspot's pointAt object. Each frame, CheckOnScreen shows or hides the arrow and menu
 * depending on whether the anchor is in view, and selects or deselects the hotspot. Menu results
 * come back through ChoiceMade, which hides free-roam names, and Interact, which passes the verb
 * to the hotspot.
 */
using UnityEngine;

public class UIChoiceHotSpot : MonoBehaviour {
	public WorldAnchor m_anchor;
	public UIChoiceMenu m_choiceUI;
	
	public UISprite m_arrow;
	public UISpriteAnimation m_arrowAnim;
	public UISpriteAnimation m_circleAnim;

	private ST_Hotspot m_hotSpot;

public ST_Hotspot hotSpotObj
{
	get { return m_hotSpot; }
}

	public void Awake ()
	{
		// These callbacks route menu results through this component.
		m_choiceUI.m_choiceDoneCallback = Interact;
		m_choiceUI.m_choiceMadeCallback = ChoiceMade;
	}

	public void OnEnable ()
	{
		// A previous hotspot is rebuilt on re-enable only in free-roam mode with a name UI;
		// otherwise it is dropped without being deselected.
		if (m_hotSpot != null && m_hotSpot.m_nameUI != null && T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam)
		{
			SetHotspot(m_hotSpot);
		}
		else
		{
			m_hotSpot = null;
		}
	}

	/// <summary>
	/// The gap between the arrow's end and the menu, multiplied by the hotspot's choiceScale.
	/// </summary>
	static Vector2 s_choiceOffset = new Vector2(36f, 36f);

	public void SetHotspot(ST_Hotspot hotSpot)
	{
		// A failed check logs an error and clears the current hotspot. A valid call deselects the
		// previous hotspot before replacing it.
		if (m_choiceUI == null || m_choiceUI.m_choices == null || m_choiceUI.m_choices.Length == 0)
		{
			Debug.LogError("SetHotspot() - m_choiceUI is null or m_choiceUI.m_choices is null or no choices.");
			ClearHotSpot();
			return;
		}
		if (m_anchor == null)
		{
			Debug.LogError("SetHotspot() - m_anchor is null.");
			ClearHotSpot();
			return;
		}
		if (m_hotSpot != null)
		{
			m_hotSpot.Select(false, true);
		}
		m_hotSpot = hotSpot;
		m_anchor.m_anchorObj = m_hotSpot.m_pointAt;
		_15C6DD6D9.T_A0855345 freeRoamMode = T_A6E913D1.Instance.m_graphManager.GetCurrentMode<_15C6DD6D9.T_A0855345>();
		// In free look, unused buttons are fully cleared or simply cleared depending on the mode's
		// setting, and a hotspot with no active verbs is cleared. Each verb fills the button at
		// its verbPosition, which must be a valid index into m_choices.
		if (freeRoamMode != null && freeRoamMode.isFreeLook)
		{
			for (int choiceIndex = 0; choiceIndex < m_choiceUI.m_choices.Length; choiceIndex++)
			{
				if (freeRoamMode.hideUnusedVerbButtons)
				{
					m_choiceUI.m_choices[choiceIndex].FullClear();
				}
				else
				{
					m_choiceUI.m_choices[choiceIndex].Clear();
				}
			}
			if (m_hotSpot.m_activeVerbs.Count == 0)
			{
				ClearHotSpot();
				return;
			}
			for (int verbIndex = 0; verbIndex < m_hotSpot.m_activeVerbs.Count; verbIndex++)
			{
				m_choiceUI.m_choices[m_hotSpot.m_activeVerbs[verbIndex].verbPosition].Setup(m_hotSpot.m_activeVerbs[verbIndex].nodeName, m_hotSpot.m_activeVerbs[verbIndex].localizationKey, m_hotSpot.m_activeVerbs[verbIndex].LocalizationSheet, m_choiceUI.m_reqMouseClick);
			}
		}
		else
		{
			for (int choiceIndex = 0; choiceIndex < m_choiceUI.m_choices.Length; choiceIndex++)
			{
				m_choiceUI.m_choices[choiceIndex].Clear();
			}
			if (!T_A6E913D1.Instance.IsUnityWalkTestWorld())
			{
				for (int verbIndex = 0; verbIndex < m_hotSpot.m_activeVerbs.Count; verbIndex++)
				{
					m_choiceUI.m_choices[m_hotSpot.m_activeVerbs[verbIndex].verbPosition].Setup(m_hotSpot.m_activeVerbs[verbIndex].nodeName, m_hotSpot.m_activeVerbs[verbIndex].localizationKey, m_hotSpot.m_activeVerbs[verbIndex].LocalizationSheet, m_choiceUI.m_reqMouseClick);
					m_choiceUI.m_choices[m_hotSpot.m_activeVerbs[verbIndex].verbPosition].ShowKey(false, true);
				}
			}
			else
			{
				// The walk test world gets a single placeholder button in the first slot.
				m_choiceUI.m_choices[0].Setup("Test", string.Empty, "global", m_choiceUI.m_reqMouseClick);
			}
		}
		Vector2 arrowOffset = Vector2.zero;
		// Each arrow style sets the sprite, the animation frame prefix and an extra offset;
		// unknown styles fall back to style 0.
		switch (m_hotSpot.m_arrow)
		{
		case 0:
			T_531F2DD3.SetSprite(m_arrow, "Point_Arrow_Line_Quarter_Circle_01", true);
			m_arrowAnim.namePrefix = "Point_Arrow_Line_Quarter_Circle_0";
			arrowOffset.x = 0f;
			arrowOffset.y = 4.6f;
			break;
		case 1:
			T_531F2DD3.SetSprite(m_arrow, "FlecheB128", true);
			m_arrowAnim.namePrefix = "FlecheB";
			arrowOffset.x = 15f;
			arrowOffset.y = 32f;
			break;
		case 2:
			T_531F2DD3.SetSprite(m_arrow, "Point_Arrow_Line_Eighth_Circle_01", true);
			m_arrowAnim.namePrefix = "Point_Arrow_Line_Eighth_Circle_0";
			arrowOffset.x = 3.5f;
			arrowOffset.y = 2f;
			break;
		case 3:
			T_531F2DD3.SetSprite(m_arrow, "Point_Arrow_Line_Sqiggle_01", true);
			m_arrowAnim.namePrefix = "Point_Arrow_Line_Sqiggle_0";
			arrowOffset.x = 2f;
			arrowOffset.y = 2f;
			break;
		default:
			T_531F2DD3.SetSprite(m_arrow, "Point_Arrow_Line_Quarter_Circle_01", true);
			m_arrowAnim.namePrefix = "Point_Arrow_Line_Quarter_Circle_0";
			arrowOffset.x = 0f;
			arrowOffset.y = 4.6f;
			break;
		}
		Vector3 choicePosition = m_choiceUI.transform.localPosition;
		Vector3 arrowScale = m_arrow.transform.localScale;
		UISpriteData spriteData = m_arrow.GetAtlasSprite();
		// The pivot sets which way the arrow is mirrored and which quadrant the menu sits in, with
		// padding removed from the sprite size. For example, at top-right with a 64 by 64 sprite,
		// no padding, style 0 and both scales 1: x = -(64 + 0 + 36) = -100 and y = -(64 + 4.6 +
		// 36) = -104.6.
		switch (m_hotSpot.m_pivot)
		{
		case eUIPivot.kTopLeft:
			arrowScale.x = 0f - m_hotSpot.m_arrowScale;
			arrowScale.y = m_hotSpot.m_arrowScale;
			choicePosition.x = ((float)m_arrow.width - spriteData.paddingLeft - spriteData.paddingRight + arrowOffset.x) * m_hotSpot.m_arrowScale + s_choiceOffset.x * m_hotSpot.m_choiceScale - spriteData.paddingLeft;
			choicePosition.y = 0f - (((float)m_arrow.height - spriteData.paddingBottom - spriteData.paddingTop + arrowOffset.y) * m_hotSpot.m_arrowScale + s_choiceOffset.y * m_hotSpot.m_choiceScale);
			break;
		case eUIPivot.kTopRight:
			arrowScale.x = m_hotSpot.m_arrowScale;
			arrowScale.y = m_hotSpot.m_arrowScale;
			choicePosition.x = 0f - (((float)m_arrow.width - spriteData.paddingLeft - spriteData.paddingRight + arrowOffset.x) * m_hotSpot.m_arrowScale + s_choiceOffset.x * m_hotSpot.m_choiceScale);
			choicePosition.y = 0f - (((float)m_arrow.height - spriteData.paddingBottom - spriteData.paddingTop + arrowOffset.y) * m_hotSpot.m_arrowScale + s_choiceOffset.y * m_hotSpot.m_choiceScale);
			break;
		case eUIPivot.kBottomLeft:
			arrowScale.x = 0f - m_hotSpot.m_arrowScale;
			arrowScale.y = 0f - m_hotSpot.m_arrowScale;
			choicePosition.x = ((float)m_arrow.width - spriteData.paddingLeft - spriteData.paddingRight + arrowOffset.x) * m_hotSpot.m_arrowScale + s_choiceOffset.x * m_hotSpot.m_choiceScale;
			choicePosition.y = ((float)m_arrow.height - spriteData.paddingBottom - spriteData.paddingTop + arrowOffset.y) * m_hotSpot.m_arrowScale + s_choiceOffset.y * m_hotSpot.m_choiceScale;
			break;
		case eUIPivot.kBottomRight:
			arrowScale.x = m_hotSpot.m_arrowScale;
			arrowScale.y = 0f - m_hotSpot.m_arrowScale;
			choicePosition.x = 0f - (((float)m_arrow.width - spriteData.paddingLeft - spriteData.paddingRight + arrowOffset.x) * m_hotSpot.m_arrowScale + s_choiceOffset.x * m_hotSpot.m_choiceScale);
			choicePosition.y = ((float)m_arrow.height - spriteData.paddingBottom - spriteData.paddingTop + arrowOffset.y) * m_hotSpot.m_arrowScale + s_choiceOffset.y * m_hotSpot.m_choiceScale;
			break;
		}
		// The style offset is flipped along with the arrow, so the anchor shifts in the arrow's
		// direction.
		arrowOffset.x *= arrowScale.x;
		arrowOffset.y *= arrowScale.y;
		m_arrow.transform.localScale = arrowScale;
		if (m_arrowAnim != null)
		{
			// The arrow animation starts on the name UI's frame so the two stay in step, and the
			// circle follows the arrow.
			if (m_hotSpot.m_nameUI != null)
			{
				m_arrowAnim.frameIndex = m_hotSpot.m_nameUI.m_arrowAnim.frameIndex;
			}
			else
			{
				m_arrowAnim.frameIndex = 0;
			}
			m_circleAnim.frameIndex = m_arrowAnim.frameIndex;
		}
		m_anchor.m_offset = new Vector3(m_hotSpot.m_UIOffsetHorizontal + arrowOffset.x, arrowOffset.y, 0f);
		m_choiceUI.transform.localPosition = new Vector3(choicePosition.x, choicePosition.y, 0f);
		m_choiceUI.transform.localScale = Vector3.one * m_hotSpot.m_choiceScale;
		m_hotSpot.Select(true, false);
	}

	public void ClearHotSpot()
	{
		if (m_hotSpot != null)
		{
			m_hotSpot.Select(false, true);
		}
		m_hotSpot = null;
		m_anchor.m_anchorObj = null;
	}

	public void Update()
	{
		CheckOnScreen();
	}

	public void ChoiceMade(eInteractMenu choice)
	{
		T_F8FE3E1C freeRoamWindow = T_E7B3064D.Singleton.GetWindow<T_F8FE3E1C>("FreeRoamWindow");
		freeRoamWindow.HideNames();
	}

	public void Interact(eInteractMenu choice)
	{
		if (m_hotSpot != null)
		{
			m_hotSpot.Interact(choice);
		}
	}

	Quaternion m_savedUICameraRotation;
	Vector3 m_savedUICameraPosition;

	void RestoreUICamera()
	{
		if (T_7240AD8F.s_uiCamera3D != null)
		{
			T_7240AD8F.s_uiCamera3D.transform.rotation = m_savedUICameraRotation;
			T_7240AD8F.s_uiCamera3D.transform.position = m_savedUICameraPosition;
		}
	}

	Camera m_extendedViewCamera;
	ExtendedViewFirstPerson m_extendedView;

	/// <summary>
	/// Moves the 3D UI camera to the extended-view camera's pose and restores it on every return.
	/// The result is true only when the anchor is less than 90 degrees from the camera's forward
	/// direction and strictly inside the viewport. The angle check is needed because
	/// WorldToScreenPoint also projects points behind the camera. With no anchor object, visibility
	/// is left unchanged and the result is false.
	/// </summary>
	public bool CheckOnScreen()
	{
		if (MainCameraUtility.main != null && T_7240AD8F.s_uiCamera3D != null)
		{
			m_savedUICameraRotation = T_7240AD8F.s_uiCamera3D.transform.rotation;
			m_savedUICameraPosition = T_7240AD8F.s_uiCamera3D.transform.position;
			ExtendedViewBase.GrabExtendedView<ExtendedViewFirstPerson>(MainCameraUtility.main, ref m_extendedViewCamera, ref m_extendedView);
			if (m_extendedView != null)
			{
				T_7240AD8F.s_uiCamera3D.transform.position = m_extendedView.CameraWithExtendedView.transform.position;
				T_7240AD8F.s_uiCamera3D.transform.rotation = m_extendedView.CameraWithExtendedView.transform.rotation;
			}
		}

		if (m_anchor != null && m_anchor.m_anchorObj != null)
		{
			float angle = Vector3.Angle(MainCameraUtility.main.transform.forward, m_anchor.m_anchorObj.transform.position - MainCameraUtility.main.transform.position);
			if (angle < 90f)
			{
				Vector3 screenPoint = MainCameraUtility.main.WorldToScreenPoint(m_anchor.m_anchorObj.transform.position);
				Vector3 viewportPoint = MainCameraUtility.main.ScreenToViewportPoint(screenPoint);
				if (viewportPoint.x > 0f && viewportPoint.y > 0f && viewportPoint.x < 1f && viewportPoint.y < 1f)
				{
					m_arrow.gameObject.SetActive(true);
					m_choiceUI.gameObject.SetActive(true);
					if (m_hotSpot != null)
					{
						m_hotSpot.Select(true, true);
					}
					RestoreUICamera();
					return true;
				}
			}
			m_arrow.gameObject.SetActive(false);
			m_choiceUI.gameObject.SetActive(false);
			if (m_hotSpot != null)
			{
				m_hotSpot.Select(false, false);
			}
		}
		RestoreUICamera();
		return false;
	}
}
