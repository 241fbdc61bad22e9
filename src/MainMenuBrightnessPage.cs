/*
 * Runs a full-screen brightness calibration page. Setup shows a background and turns off each
 * enabled image effect on the main camera, recording each one. It also blocks each enabled
 * post-processing model and records those too. It then fades the current windows out, points the
 * slider at the stored brightness and routes pan input to it. Moving the slider stores the new
 * brightness at once. ApplyPressed, reached from Update, Back or a caller, undoes those steps from
 * the recorded lists and saves, so Setup and ApplyPressed work as a pair.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.PostProcessing;

public class MainMenuBrightnessPage : MonoBehaviour
{
	//References
	public UISlider m_slider;
	public UILabel m_directions;
	public UILabel m_applyIconLabel;
	public T_A243E23D m_apply;
	public UITable m_applyTable;
	public T_B690063F m_videoSettings;

	MainMenuBackgroundColor m_backgroundColor;
	/// <summary>
	/// Filled lazily by AdvancedSettingsPage.
	/// </summary>
	T_CCEFA2EA m_advancedSettingsPage; // cache our reference to T_CCEFA2EA

	//Data
	private const float kMinBrightness = 0.5f;
	private const float kMaxBrightness = 2f;

	float m_brightness = 1f;
	/// <summary>
	/// Holds only the effects Setup itself switched off, so ApplyPressed re-enables those and
	/// leaves effects that were already off untouched.
	/// </summary>
	List<ImageEffectBase> m_disabledImageEffects = new List<ImageEffectBase>();
	/// <summary>
	/// Post-processing models Setup marked blocked; emptied after ApplyPressed unblocks them.
	/// </summary>
	List<PostProcessingComponentBase> m_blockedPostEffects = new List<PostProcessingComponentBase>();

	//Controls
	T_CCEFA2EA AdvancedSettingsPage
	{
		get
		{
			// Unity's null test also holds when no parent component was found, so the parent
			// search repeats on each access until one exists.
			if(m_advancedSettingsPage == null)
			{
				m_advancedSettingsPage = this.GetComponentInParent<T_CCEFA2EA>();
			}
			return m_advancedSettingsPage;
		}
	}

	//Public Functions
	public void Setup()
	{
		SetControlType();

		m_backgroundColor = MainCameraUtility.main.GetComponent<MainMenuBackgroundColor>();
		if(m_backgroundColor != null)
		{
			m_backgroundColor.enabled = true;
		}

		// Clearing here means the lists describe only the latest Setup.
		m_disabledImageEffects.Clear();
		ImageEffectBase[] imageEffects = MainCameraUtility.main.GetComponents<ImageEffectBase>();
		if(imageEffects != null)
		{
			for(int i = 0; i < imageEffects.Length; ++i)
			{
				if(imageEffects[i].enabled)
				{
					imageEffects[i].enabled = false;
					m_disabledImageEffects.Add(imageEffects[i]);
				}
			}
		}

		m_blockedPostEffects.Clear();
		PostProcessingBehaviour postProcessing = MainCameraUtility.main.GetComponent<PostProcessingBehaviour>();
		if(postProcessing != null && postProcessing.profile != null)
		{
			// Each model is recorded only when enabled, and is marked blocked while its enabled
			// flag is left as it was, which is what ApplyPressed relies on when it unblocks.
			if(postProcessing.profile.ambientOcclusion != null && postProcessing.profile.ambientOcclusion.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.ambientOcclusion);
				postProcessing.profile.ambientOcclusion.blocked = true;
			}
			if(postProcessing.profile.antialiasing != null && postProcessing.profile.antialiasing.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.antialiasing);
				postProcessing.profile.antialiasing.blocked = true;
			}
			if(postProcessing.profile.bloom != null && postProcessing.profile.bloom.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.bloom);
				postProcessing.profile.bloom.blocked = true;
			}
			if(postProcessing.profile.chromaticAberration != null && postProcessing.profile.chromaticAberration.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.chromaticAberration);
				postProcessing.profile.chromaticAberration.blocked = true;
			}
			if(postProcessing.profile.colorStrokes != null && postProcessing.profile.colorStrokes.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.colorStrokes);
				postProcessing.profile.colorStrokes.blocked = true;
			}
			if(postProcessing.profile.debugViews != null && postProcessing.profile.debugViews.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.debugViews);
				postProcessing.profile.debugViews.blocked = true;
			}
			if(postProcessing.profile.depthOfField != null && postProcessing.profile.depthOfField.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.depthOfField);
				postProcessing.profile.depthOfField.blocked = true;
			}
			if(postProcessing.profile.eyeAdaptation != null && postProcessing.profile.eyeAdaptation.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.eyeAdaptation);
				postProcessing.profile.eyeAdaptation.blocked = true;
			}
			if(postProcessing.profile.fog != null && postProcessing.profile.fog.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.fog);
				postProcessing.profile.fog.blocked = true;
			}
			if(postProcessing.profile.motionBlur != null && postProcessing.profile.motionBlur.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.motionBlur);
				postProcessing.profile.motionBlur.blocked = true;
			}
			if(postProcessing.profile.screenSpaceReflection != null && postProcessing.profile.screenSpaceReflection.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.screenSpaceReflection);
				postProcessing.profile.screenSpaceReflection.blocked = true;
			}
			if(postProcessing.profile.userLut != null && postProcessing.profile.userLut.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.userLut);
				postProcessing.profile.userLut.blocked = true;
			}
			if(postProcessing.profile.vfog != null && postProcessing.profile.vfog.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.vfog);
				postProcessing.profile.vfog.blocked = true;
			}
			if(postProcessing.profile.vignette != null && postProcessing.profile.vignette.enabled)
			{
				m_blockedPostEffects.Add(postProcessing.profile.vignette);
				postProcessing.profile.vignette.blocked = true;
			}
		}

		//Hide the current windows so we can see the brightness background
		T_E7B3064D.Singleton.SetAlphaOnCurrentWindows(0.0f, true);
		// Window alpha was just set to 0, so the panel found in a parent is made visible again.
		if(AdvancedSettingsPage != null)
		{
			AdvancedSettingsPage.m_panel.alpha = 1.0f;
		}

		//Setup the slider
		m_brightness = Opt_GraphicsPrefs.Universal.GetBrightness();
		// This is the inverse of the Lerp in OnSliderChange: brightness 1.0 gives (1.0 - 0.5) / (2
		// - 0.5) = 0.333 on the slider.
		m_slider.value = (m_brightness - kMinBrightness) / (kMaxBrightness - kMinBrightness);

		T_7240AD8F.s_uiCamera3D.enabled = false; // Turn off the UI camera
		UICamera.selectedObject = m_slider.gameObject;
		// This subscription is removed in ApplyPressed or by UpdateAcceptingInput(false).
		UICamera.onPan += OnPan;
	}

	public void SetControlType()
	{
		// With a mouse, the page shows the PC directions and no icon text. With a controller, it
		// shows the console directions with [BUTTON] swapped for the pad family's tag. For other
		// controller types the text keeps [BUTTON] and the icon label is unchanged.
		if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Mouse)
		{
			m_directions.text = T_A7F32A9D.Get("SETTINGS_CODE_BRIGHTNESS_DIRECTIONS_PC");
			m_applyIconLabel.text = string.Empty;
		}
		else if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
		{
			string directions = T_A7F32A9D.Get("SETTINGS_CODE_BRIGHTNESS_DIRECTIONS_CONSOLE");
			switch(T_A6E913D1.Instance.m_inputManager.GetControlType())
			{
				case eControlType.kXboxOne:
				case eControlType.kXbox360:
				{
					directions = directions.Replace("[BUTTON]", "[XL]");
					m_applyIconLabel.text = "[XAD]/[XAR]";
					break;
				}
				case eControlType.kPS4:
				case eControlType.kPS3:
				{
					directions = directions.Replace("[BUTTON]", "[PL]");
					m_applyIconLabel.text = "[PAD]/[PAR]";
					break;
				}
			}
			m_directions.text = directions;
		}

		// Label widths may have changed, so the table lays out again.
		m_applyTable.Reposition();
	}

	public void UpdateAcceptingInput(bool accepting)
	{
		// Does nothing while the page is hidden, so slider selection and pan routing change only
		// while it is showing.
		if(this.gameObject.activeInHierarchy)
		{
			if(accepting == true)
			{
				UICamera.selectedObject = m_slider.gameObject;
				UICamera.onPan += OnPan;
			}
			else
			{
				UICamera.selectedObject = null;
				UICamera.onPan -= OnPan;
			}
		}
	}

	public void Update()
	{
		// Both select and back end the page by applying. There is no cancel path, since
		// OnSliderChange has already stored each value.
		if(T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuSelect, true, false, true) == eInputState.kDown || T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuBack, true, true, true) == eInputState.kDown)
		{
			ApplyPressed();
		}
	}

	public void OnSliderChange()
	{
		// Example: a slider value of 0.5 gives 0.5 + 1.5 * 0.5 = 1.25.
		m_brightness = Mathf.Lerp(kMinBrightness, kMaxBrightness, m_slider.value);

		Opt_GraphicsPrefs.Universal.SetBrightness(m_brightness);
	}

	public void ApplyPressed()
	{
		m_videoSettings.m_advanced.UpdatePriorSettings();

		m_videoSettings.CloseBrightness();

		//Return images for 3D items
		if(m_backgroundColor != null)
		{
			m_backgroundColor.enabled = false;
		}

		T_E7B3064D.Singleton.SetAlphaOnCurrentWindows(1.0f, true);
		T_7240AD8F.s_uiCamera3D.enabled = true; // Re-enable the UI 3d camera
		UICamera.onPan -= OnPan;

		// Restores only what Setup recorded, then empties the lists so a later apply restores
		// nothing twice.
		for(int i = 0; i < m_disabledImageEffects.Count; ++i)
		{
			m_disabledImageEffects[i].enabled = true;
		}
		m_disabledImageEffects.Clear();

		for(int i = 0; i < m_blockedPostEffects.Count; ++i)
		{
			m_blockedPostEffects[i].blocked = false;
		}
		m_blockedPostEffects.Clear();
		// The save comes last, after every restore step; the brightness itself was already set by
		// OnSliderChange.
		T_4374D5FF.Save();
	}

	public void ResetToDefault()
	{
		// 0.33333334 maps through the Lerp to 0.5 + 1.5 / 3 = 1.0. OnSliderChange is called
		// directly so the value is stored at once.
		m_slider.value = 0.33333334f;
		OnSliderChange();
	}

	public void OnPan(GameObject target, Vector2 delta)
	{
		// Forwards pan deltas so controller input moves the slider.
		m_slider.OnPan(delta);
	}

	public bool Back()
	{
		// Back always applies and reports the press as handled.
		ApplyPressed();
		return true;
	}
}
