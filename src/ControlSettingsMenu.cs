/*
 * Binds the control settings screen to Opt_GraphicsPrefs.Controls. Awake subscribes the vibration,
 * invert and sensitivity widgets to handlers that write each change into the stored prefs, and
 * OnDestroy removes the same handlers. Setup shows the button list, hides the keybindings
 * sub-panel and copies the stored values back into the widgets. The sensitivity slider works in
 * 0..1, and Sensitivity and InvertSensitivity map it to a stored range of 0.1..3.
 */
using UnityEngine;

public class ControlSettingsMenu : MonoBehaviour
{
	private void Awake()
	{
		this.m_Vibration.m_changedCallback += this.OnVibrationChange;
		this.m_InvertX.m_changedCallback += this.OnInvertXChanged;
		this.m_InvertY.m_changedCallback += this.OnInvertYChanged;
		this.m_Sensitivity.m_changedCallback += this.OnMouseSensitivityChange;
	}

	private void OnDestroy()
	{
		this.m_Vibration.m_changedCallback -= this.OnVibrationChange;
		this.m_InvertX.m_changedCallback -= this.OnInvertXChanged;
		this.m_InvertY.m_changedCallback -= this.OnInvertYChanged;
		this.m_Sensitivity.m_changedCallback -= this.OnMouseSensitivityChange;
	}

	public void Setup()
	{
		base.gameObject.SetActive(true);
		this.m_keybindings.gameObject.SetActive(false);
		this.m_buttons.gameObject.SetActive(true);
		this.LoadControlSettings();
	}

	public void LoadControlSettings()
	{
		int num = Opt_GraphicsPrefs.Controls.GetVibration();
		int num2 = Opt_GraphicsPrefs.Controls.GetInvertX();
		int num3 = Opt_GraphicsPrefs.Controls.GetInvertY();
		float num4 = Opt_GraphicsPrefs.Controls.GetLookSensitivity();
		// Each widget is set only when it differs from the stored value; for the slider, the
		// stored sensitivity is first mapped back to 0..1 before the comparison.
		if (this.m_InvertX.CurrentOption != num2)
		{
			this.m_InvertX.SetCurrentOption(num2);
		}
		if (this.m_InvertY.CurrentOption != num3)
		{
			this.m_InvertY.SetCurrentOption(num3);
		}
		if (this.m_Vibration.CurrentOption != num)
		{
			this.m_Vibration.SetCurrentOption(num);
		}
		if (this.m_Sensitivity.m_slider.value != ControlSettingsMenu.InvertSensitivity(num4))
		{
			this.m_Sensitivity.SetValue(ControlSettingsMenu.InvertSensitivity(num4));
		}
	}

	private void OnVibrationChange(int value)
	{
		Opt_GraphicsPrefs.Controls.SetVibration(value);
	}

	private void OnInvertXChanged(int value)
	{
		Opt_GraphicsPrefs.Controls.SetInvertX(value);
	}

	private void OnInvertYChanged(int value)
	{
		Opt_GraphicsPrefs.Controls.SetInvertY(value);
	}

	public void OnMouseSensitivityChange(float value)
	{
		Opt_GraphicsPrefs.Controls.SetLookSensitivity(ControlSettingsMenu.Sensitivity(value));
	}

	public void SetControlType()
	{
		if (UICamera.currentScheme == UICamera.ControlScheme.Mouse)
		{
			this.m_Sensitivity.m_label.text = string.Empty;
			this.m_Sensitivity.m_label.textKey = "SETTINGS_CODE_CONTROLS_MOUSE_SENSITIVITY";
			this.m_Sensitivity.m_label.textSheet = string.Empty;
		}
		else if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
		{
			this.m_Sensitivity.m_label.text = string.Empty;
			this.m_Sensitivity.m_label.textKey = "SETTINGS_CODE_CONTROLS_LOOK_SENSITIVITY";
			this.m_Sensitivity.m_label.textSheet = string.Empty;
		}
	}

	/// <summary>
	/// Maps slider position to stored sensitivity, and Mathf.Lerp clamps its input: 0.5 gives 0.1 +
	/// 2.9 * 0.5 = 1.55, and anything above 1 gives 3. The literals equal c_min and c_max and must
	/// change together with them.
	/// </summary>
	public static float Sensitivity(float value)
	{
		return Mathf.Lerp(0.1f, 3f, value);
	}

	public static float InvertSensitivity(float value)
	{
		return Mathf.InverseLerp(0.1f, 3f, value);
	}

	public void CloseKeybindings()
	{
		// While T_55D727DD.IsKeybinding() reports true, nothing happens and the sub-panel stays
		// open.
		if (!T_55D727DD.IsKeybinding())
		{
			this.m_keybindings.Back();
			this.Setup();
		}
	}

	public void OpenKeyBindings()
	{
		this.m_buttons.gameObject.SetActive(false);
		this.m_keybindings.Setup();
	}

	public void ResetToDefault()
	{
		this.m_InvertX.SetCurrentOption(0);
		this.m_InvertY.SetCurrentOption(0);
		this.m_Vibration.SetCurrentOption(1);
		// A stored sensitivity of 0.97 maps to slider position (0.97 - 0.1) / 2.9 = 0.3.
		this.m_Sensitivity.SetValue(ControlSettingsMenu.InvertSensitivity(0.97f));
	}

	/// <summary>
	/// Returns false when it only closed, or tried to close, the keybindings sub-panel, so the menu
	/// stays up; returns true once the menu itself is hidden.
	/// </summary>
	public bool Back()
	{
		if (this.m_keybindings.gameObject.activeInHierarchy)
		{
			this.CloseKeybindings();
			return false;
		}
		base.gameObject.SetActive(false);
		return true;
	}

	public const float c_min = 0.1f;

	public const float c_max = 3f;

	public T_51AF6A60 m_buttons;

	public T_7D601BE m_keybindings;

	public MenuOptionSelector m_Vibration;

	public MenuOptionSelector m_InvertX;

	public MenuOptionSelector m_InvertY;

	public SliderButton m_Sensitivity;

	public T_9E2FDFCF m_settingsButton;
}
