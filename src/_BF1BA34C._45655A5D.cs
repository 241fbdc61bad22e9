/*
 * Lets the player scale the game view between 0.6 and 1 with a slider whose 0..1 value maps
 * linearly onto that range, storing each change in Opt_GraphicsPrefs.Game. SetUp loads the stored
 * scale, puts the slider at the matching position and focuses it. Pressing select or back in
 * Update applies the change by leaving through the video settings and saving.
 */
using UnityEngine;

public class ScreenSizeSettings : MonoBehaviour
{
  public UISlider m_scalingSlider;
  public T_B690063F m_VideoSettings;
  public UILabel m_directions;
  public UILabel m_applyIconLabel;
  public UITable m_applyTable;
  private const float kMaxCameraScale = 1f;
  private const float kMinCameraScale = 0.6f;
  private const string kScreenSizeCodePC = "SCREEN_SIZE_CODE_PC";
  private const string kScreenSizeCodeConsole = "SCREEN_SIZE_CODE_CONSOLE";
  private float m_currentCameraScale = 1f;

  public float currentCameraScale
  {
    get
    {
      return this.m_currentCameraScale;
    }
    private set
    {
      this.m_currentCameraScale = value;
    }
  }

  public void Load()
  {
    float scale = Opt_GraphicsPrefs.Game.GetScale();
    this.m_scalingSlider.value = (this.m_currentCameraScale - kMinCameraScale) / (kMaxCameraScale - kMinCameraScale);
    this.currentCameraScale = scale;
  }

  private void OnEnable()
  {
    this.SetControlType();
  }

  public void Update()
  {
    // Either select or back applies; the scale is already stored as the slider moves, so leaving
    // keeps it.
    if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuSelect, true, false, true) == eInputState.kDown || T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuBack, true, true, true) == eInputState.kDown)
      this.ApplyPressed();
  }

  public void SetControlType()
  {
    if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Mouse)
    {
      this.m_directions.text = T_A7F32A9D.Get("SCREEN_SIZE_CODE_PC");
      this.m_applyIconLabel.text = string.Empty;
    }
    else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
    {
      // The slider is focused only while this screen is in the hierarchy, so a scheme change while
      // it is hidden does not move the selection.
      if (this.gameObject.activeInHierarchy)
        UICamera.selectedObject = this.m_scalingSlider.gameObject;
      // Other controller types leave the previous texts in place.
      switch (T_A6E913D1.Instance.m_inputManager.GetControlType())
      {
        case eControlType.kXboxOne:
        case eControlType.kXbox360:
          this.m_directions.text = T_A7F32A9D.Get("SCREEN_SIZE_CODE_CONSOLE");
          this.m_directions.text = this.m_directions.text.Replace("[BUTTON1]", "[XL]");
          this.m_applyIconLabel.text = "[XAD]/[XAR]";
          break;
        case eControlType.kPS4:
        case eControlType.kPS3:
          this.m_directions.text = T_A7F32A9D.Get("SCREEN_SIZE_CODE_CONSOLE");
          this.m_directions.text = this.m_directions.text.Replace("[BUTTON1]", "[PL]");
          this.m_applyIconLabel.text = "[PAD]/[PAR]";
          break;
      }
    }
    this.m_applyTable.Reposition();
  }

  public void SetUp()
  {
    this.Load();
    // A NaN stored scale is replaced by the default of 1; a valid one is written back unchanged.
    if (!float.IsNaN(this.m_currentCameraScale))
      Opt_GraphicsPrefs.Game.SetScale(this.m_currentCameraScale);
    else
      this.m_currentCameraScale = s_defaultCameraScale;
    // Converts scale to slider position, e.g. scale 0.8 gives (0.8 - 0.6) / 0.4 = 0.5.
    this.m_scalingSlider.value = (this.m_currentCameraScale - kMinCameraScale) / (kMaxCameraScale - kMinCameraScale);
    UICamera.selectedObject = this.m_scalingSlider.gameObject;
    this.gameObject.SetActive(true);
  }

  public void ScaleToSliderPosition()
  {
    float num = this.m_scalingSlider.value;
    // Inverse of the slider formula, e.g. slider 0.25 gives 0.6 + 0.25 * 0.4 = 0.7.
    this.m_currentCameraScale = Mathf.Lerp(0.6f, 1f, num);
    Opt_GraphicsPrefs.Game.SetScale(this.m_currentCameraScale);
  }

  public void ApplyPressed()
  {
    this.m_VideoSettings.Back();
    this.m_VideoSettings.m_advanced.UpdatePriorSettings();
    T_4374D5FF.Save();
  }

  public void ResetToDefault()
  {
    // Slider 1 maps to scale 1, which ScaleToSliderPosition then stores.
    this.m_scalingSlider.value = 1f;
    this.ScaleToSliderPosition();
  }

  private static float s_defaultCameraScale = 1f;
}
