/*
 * Drives a left/right option picker that keeps an index into m_optionText. It mirrors the chosen
 * text and text key onto m_label, and shows each arrow only while the control is Selected and a
 * step that way is possible. Update takes input from the navigate keys, from a stick axis with a
 * 0.3 dead zone, or from mouse clicks on the arrows found by raycast, and each of these ends in
 * LeftPressed or RightPressed. Those step the index, refresh the display, then fire the direction
 * callback followed by m_changedCallback. SetCurrentOption sets the index directly and fires only
 * m_changedCallback.
 */
using System;
using UnityEngine;

public class MenuOptionSelector : T_9E2FDFCF
{
  public bool m_usesRaycastDepth = false;
  [Tooltip("Set to false if the last item in the list shouldn't be normally selectable")]
  public bool m_lastItemSelectable = true;
  public UISprite m_leftArrow;
  public UISprite m_rightArrow;
  public string[] m_optionText;
  public string[] m_optionTextKeys;
  public T_A243E23D m_titleLabel;
  public Action<int> LeftOptionSelect;
  public Action<int> RightOptionSelect;
  public Action<int> m_changedCallback;
  /// <summary>
  /// While true, RefreshOption leaves the label text and key as they are; any left or right step
  /// clears it.
  /// </summary>
  public bool m_ignoreRefreshOnHover;
  /// <summary>
  /// Label colour captured in Awake so DisableOption can restore it after greying the label.
  /// </summary>
  private int _iconColorIdx = 1;
  /// <summary>
  /// True when a step may fire; a step sets it false and only a centred stick, inside the dead
  /// zone, sets it back, so one push gives one step.
  /// </summary>
  private bool _inputDebounce = true;
  private const float JOYSTICK_DEADZONE_LIMIT = 0.3f;
  private const int kDisabledColor = 3;
  private Camera m_UICamera;
  private int m_currentOption;
  private RaycastHit[] _raycastHits = new RaycastHit[0];

  public int CurrentOption
  {
    get
    {
      return this.m_currentOption;
    }
  }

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
    this.m_leftArrow.gameObject.SetActive(false);
    this.m_rightArrow.gameObject.SetActive(false);
    this._iconColorIdx = this.m_label.insideColorIndex;
  }

  public void SetCurrentOption(int newIndex)
  {
    // An out-of-range index is ignored without a callback, but the display is still refreshed; an
    // in-range index fires m_changedCallback even when it equals the current one.
    if (0 <= newIndex && newIndex < this.m_optionText.Length)
    {
      this.m_currentOption = newIndex;
      if (this.m_changedCallback != null)
        this.m_changedCallback(this.m_currentOption);
    }
    this.RefreshOption();
  }

  public override void Highlight(bool isSelected, bool suppressCallback = false, bool playSound = false)
  {
    base.Highlight(isSelected, suppressCallback, playSound);
    this.RefreshOption();
  }

  private void Start()
  {
    this.m_UICamera = this.transform.root.GetComponentInChildren<Camera>();
    if (this.m_UICamera == null)
      Debug.LogError("No UI camera was found for " + this.transform.name);
  }

  public override void Update()
  {
    if (this.m_usesRaycastDepth)
    {
      Ray mouseRay = this.m_UICamera.ScreenPointToRay(Input.mousePosition);
      // Layer mask 32 limits hits to layer 5, within 1000 units along the mouse ray.
      this._raycastHits = Physics.RaycastAll(mouseRay.origin, mouseRay.direction, 1000f, 32);
    }
    if (!this.m_acceptingInput || !this.Selected)
      return;
    if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuNavigateLeft, true, true, true) == eInputState.kDown)
    {
      if (!this._inputDebounce)
        return;
      this.LeftPressed();
      this._inputDebounce = false;
    }
    else if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuNavigateRight, true, true, true) == eInputState.kDown)
    {
      if (!this._inputDebounce)
        return;
      this.RightPressed();
      this._inputDebounce = false;
    }
    else if (this.m_usesRaycastDepth && T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuClicked, true, true, true) == eInputState.kDown)
    {
      for (int index = 0; index < this._raycastHits.Length; ++index)
      {
        if (this._raycastHits[index].collider.gameObject.Equals(this.m_leftArrow.gameObject) || this._raycastHits[index].collider.gameObject.Equals(this.m_rightArrow.gameObject))
        {
          // The first hit that is either arrow decides the step; later hits are not examined.
          if (this._raycastHits[index].collider.gameObject.Equals(this.m_leftArrow.gameObject))
            this.LeftPressed();
          else
            this.RightPressed();
          return;
        }
      }
    }
    else
    {
      // Covers the stick and keys mapped to the horizontal axis; e.g. -0.5 steps left once, and no
      // further step happens until the value returns to between -0.3 and 0.3.
      float axisAndKeyValue = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateX, 1f, 0.0f, 0.0f);
      if (axisAndKeyValue < -JOYSTICK_DEADZONE_LIMIT)
      {
        if (!this._inputDebounce)
          return;
        this.LeftPressed();
        this._inputDebounce = false;
      }
      else if (axisAndKeyValue > JOYSTICK_DEADZONE_LIMIT)
      {
        if (!this._inputDebounce)
          return;
        this.RightPressed();
        this._inputDebounce = false;
      }
      else
        this._inputDebounce = true;
    }
  }

  public int GetCurrentOption()
  {
    return this.m_currentOption;
  }

  public void LeftPressed()
  {
    // Stops at index 0, so no callback fires at the left end.
    if (this.m_currentOption <= 0)
      return;
    if (this.m_ignoreRefreshOnHover)
      this.m_ignoreRefreshOnHover = false;
    --this.m_currentOption;
    this.RefreshOption();
    if (this.LeftOptionSelect != null)
      this.LeftOptionSelect(this.m_currentOption);
    if (this.m_changedCallback == null)
      return;
    this.m_changedCallback(this.m_currentOption);
  }

  public void RightPressed()
  {
    // The last allowed index is Length - 1, or Length - 2 when the last item isn't selectable;
    // with five options that is 4 or 3.
    int num = 1;
    if (!this.m_lastItemSelectable)
      num = 2;
    if (this.m_currentOption >= this.m_optionText.Length - num)
      return;
    if (this.m_ignoreRefreshOnHover)
      this.m_ignoreRefreshOnHover = false;
    ++this.m_currentOption;
    this.RefreshOption();
    if (this.RightOptionSelect != null)
      this.RightOptionSelect(this.m_currentOption);
    if (this.m_changedCallback == null)
      return;
    this.m_changedCallback(this.m_currentOption);
  }

  public void RefreshOption()
  {
    if (this.m_leftArrow == null && this.m_rightArrow == null)
      return;
    this.m_currentOption = Mathf.Clamp(this.m_currentOption, 0, this.m_optionText.Length - 1);
    if (this.m_optionText.Length > 0)
    {
      if (!this.m_ignoreRefreshOnHover)
        this.m_label.text = this.m_optionText[this.m_currentOption];
    }
    else
      this.m_label.text = string.Empty;
    // Text keys may be fewer than texts; an index past the key list clears the key instead.
    if (0 <= this.m_currentOption && this.m_currentOption < this.m_optionTextKeys.Length)
    {
      if (!this.m_ignoreRefreshOnHover)
        this.m_label.textKey = this.m_optionTextKeys[this.m_currentOption];
    }
    else
      this.m_label.textKey = string.Empty;
    this.m_leftArrow.gameObject.SetActive(this.Selected && this.m_currentOption > 0);
    int num = 1;
    if (!this.m_lastItemSelectable)
      num = 2;
    // Uses the same last-index rule as RightPressed, so the right arrow hides exactly where a step
    // would be refused.
    this.m_rightArrow.gameObject.SetActive(this.Selected && this.m_currentOption < this.m_optionText.Length - num);
  }

  public void DisableOption(bool disable)
  {
    // Disabling the component also stops Update, so the selector takes no input.
    this.enabled = !disable;
    if (disable)
    {
      // Colour index 3 matches kDisabledColor; Highlight is then called with suppressCallback set
      // to drop the highlight.
      this.m_label.insideColorIndex = 3;
      if (this.m_titleLabel != null)
        this.m_titleLabel.insideColorIndex = 3;
      this.Highlight(false, true, false);
    }
    else
    {
      this.m_label.insideColorIndex = this._iconColorIdx;
      if (this.m_titleLabel == null)
        return;
      this.m_titleLabel.insideColorIndex = this._iconColorIdx;
    }
  }
}
