/*
 * Binds four on/off option selectors and two sensitivity sliders to the eye-tracking preferences.
 * Awake subscribes one handler per control, and each handler writes the new selection or slider
 * value straight into Opt_GraphicsPrefs.EyeTracking; OnDestroy removes the same handlers. Setup
 * activates the panel and its buttons, then loads the stored values into the controls. After that,
 * the controls under m_buttons are enabled or greyed out depending on whether the Tobii host is
 * updating.
 */
using System;
using Tobii.Gaming.Internal;
using UnityEngine;

public class EyetrackingSettings : MonoBehaviour
{
  public T_51AF6A60 m_buttons;
  public MenuOptionSelector m_EyetrackingEnabled;
  public MenuOptionSelector m_EViewEnabled;
  public MenuOptionSelector m_WorldInteractionEnabled;
  public MenuOptionSelector m_JournalInteractionEnabled;
  public SliderButton m_EViewGazeSensitivity;
  public SliderButton m_EViewHeadSensitivity;
  public int DefaultColorIdx;
  public Color DefaultSpriteColor;

  /// <summary>
  /// Reads all six stored values first, then pushes only those that differ from what the controls
  /// show.
  /// </summary>
  public void LoadControlSettings()
  {
    int eyetrackingEnabled = Opt_GraphicsPrefs.EyeTracking.GetEyetrackingEnabled();
    int eViewEnabled = Opt_GraphicsPrefs.EyeTracking.GetEViewEnabled();
    int interactionEnabled = Opt_GraphicsPrefs.EyeTracking.GetWorldInteractionEnabled();
    int interactionEnabled1 = Opt_GraphicsPrefs.EyeTracking.GetJournalInteractionEnabled();
    float gazeViewSensitivity = Opt_GraphicsPrefs.EyeTracking.GetGazeViewSensitivity();
    float headViewSensitivity = Opt_GraphicsPrefs.EyeTracking.GetHeadViewSensitivity();
    // SetCurrentOption fires m_changedCallback, which writes the value back to the preferences, so
    // skipping equal values avoids rewriting the same setting.
    if (this.m_EyetrackingEnabled.CurrentOption != eyetrackingEnabled)
      this.m_EyetrackingEnabled.SetCurrentOption(eyetrackingEnabled);
    if (this.m_EViewEnabled.CurrentOption != eViewEnabled)
      this.m_EViewEnabled.SetCurrentOption(eViewEnabled);
    if (this.m_WorldInteractionEnabled.CurrentOption != interactionEnabled)
      this.m_WorldInteractionEnabled.SetCurrentOption(interactionEnabled);
    if (this.m_JournalInteractionEnabled.CurrentOption != interactionEnabled1)
      this.m_JournalInteractionEnabled.SetCurrentOption(interactionEnabled1);
    if (this.m_EViewGazeSensitivity.m_slider.value != gazeViewSensitivity)
      this.m_EViewGazeSensitivity.SetValue(gazeViewSensitivity);
    if (this.m_EViewHeadSensitivity.m_slider.value != headViewSensitivity)
      this.m_EViewHeadSensitivity.SetValue(headViewSensitivity);
    // Runs after the values are set, so the enabled or greyed state applies to the controls as
    // loaded.
    this.RefreshEyetrackingSettings();
  }

  private void Awake()
  {
    // Subscribing with += works even while the selector's callback is still null.
    this.m_EyetrackingEnabled.m_changedCallback += new Action<int>(this.OnEyetrackingEnabledChanged);
    this.m_EViewEnabled.m_changedCallback += new Action<int>(this.OnEViewEnabledChanged);
    this.m_WorldInteractionEnabled.m_changedCallback += new Action<int>(this.OnWorldInteractionEnabledChanged);
    this.m_JournalInteractionEnabled.m_changedCallback += new Action<int>(this.OnJournalInteractionEnabledChanged);
    this.m_EViewGazeSensitivity.m_changedCallback += new Action<float>(this.OnEViewGazeSensitivityChange);
    this.m_EViewHeadSensitivity.m_changedCallback += new Action<float>(this.OnEViewHeadSensitivityChange);
  }

  private void OnDestroy()
  {
    // A new delegate for the same method and instance compares equal, so -= removes the handler
    // added in Awake.
    this.m_EyetrackingEnabled.m_changedCallback -= new Action<int>(this.OnEyetrackingEnabledChanged);
    this.m_EViewEnabled.m_changedCallback -= new Action<int>(this.OnEViewEnabledChanged);
    this.m_WorldInteractionEnabled.m_changedCallback -= new Action<int>(this.OnWorldInteractionEnabledChanged);
    this.m_JournalInteractionEnabled.m_changedCallback -= new Action<int>(this.OnJournalInteractionEnabledChanged);
    this.m_EViewGazeSensitivity.m_changedCallback -= new Action<float>(this.OnEViewGazeSensitivityChange);
    this.m_EViewHeadSensitivity.m_changedCallback -= new Action<float>(this.OnEViewHeadSensitivityChange);
  }

  public void Setup()
  {
    this.gameObject.SetActive(true);
    this.m_buttons.gameObject.SetActive(true);
    this.LoadControlSettings();
  }

  public void OnEyetrackingEnabledChanged(int selectionIdx)
  {
    Opt_GraphicsPrefs.EyeTracking.SetEyetrackingEnabled(selectionIdx);
  }

  public void OnEViewEnabledChanged(int selectionIdx)
  {
    Opt_GraphicsPrefs.EyeTracking.SetEViewEnabled(selectionIdx);
  }

  public void OnWorldInteractionEnabledChanged(int selectionIdx)
  {
    Opt_GraphicsPrefs.EyeTracking.SetWorldInteractionEnabled(selectionIdx);
  }

  public void OnJournalInteractionEnabledChanged(int selectionIdx)
  {
    Opt_GraphicsPrefs.EyeTracking.SetJournalInteractionEnabled(selectionIdx);
  }

  public void OnEViewGazeSensitivityChange(float selectionIdx)
  {
    Opt_GraphicsPrefs.EyeTracking.SetGazeViewSensitivity(selectionIdx);
  }

  public void OnEViewHeadSensitivityChange(float selectionIdx)
  {
    Opt_GraphicsPrefs.EyeTracking.SetHeadViewSensitivity(selectionIdx);
  }

  public void ResetToDefault()
  {
    // Option 1 is set on every toggle; because SetCurrentOption fires m_changedCallback, each of
    // these calls also updates the stored preference.
    this.m_EyetrackingEnabled.SetCurrentOption(1);
    this.m_EViewEnabled.SetCurrentOption(1);
    this.m_WorldInteractionEnabled.SetCurrentOption(1);
    this.m_JournalInteractionEnabled.SetCurrentOption(1);
    this.m_EViewGazeSensitivity.SetValue(0.5f);
    this.m_EViewHeadSensitivity.SetValue(1f);
  }

  public bool Back()
  {
    // Always returns true after hiding the panel; nothing is saved here, since each change was
    // already written by its handler.
    this.gameObject.SetActive(false);
    return true;
  }

  private void RefreshEyetrackingSettings()
  {
    // One flag decides the whole panel: while the Tobii host is updating, every button under
    // m_buttons accepts input and keeps its default colours; otherwise buttons stop taking input,
    // labels switch to colour index 3 and sprites turn grey.
    bool isUpdating = TobiiHost.GetInstance().IsUpdating;
    Component[] componentsInChildren1 = this.m_buttons.gameObject.GetComponentsInChildren(typeof (T_9E2FDFCF));
    for (int index = 0; index < componentsInChildren1.Length; ++index)
    {
      T_9E2FDFCF button = componentsInChildren1[index] as T_9E2FDFCF;
      if (button != null)
        button.AcceptingInput = isUpdating ? true : false;
    }
    Component[] componentsInChildren2 = this.m_buttons.gameObject.GetComponentsInChildren(typeof (T_A243E23D));
    for (int index = 0; index < componentsInChildren2.Length; ++index)
    {
      T_A243E23D label = componentsInChildren2[index] as T_A243E23D;
      if (label != null)
        label.insideColorIndex = isUpdating ? this.DefaultColorIdx : 3;
    }
    Component[] componentsInChildren3 = this.m_buttons.gameObject.GetComponentsInChildren(typeof (UISprite));
    for (int index = 0; index < componentsInChildren3.Length; ++index)
    {
      UISprite sprite = componentsInChildren3[index] as UISprite;
      if (sprite != null)
        sprite.color = isUpdating ? this.DefaultSpriteColor : Color.gray;
    }
    // Called once, after all three passes have set the input flags and colours.
    this.m_buttons.ResetMenu();
  }
}
