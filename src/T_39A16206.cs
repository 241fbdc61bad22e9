using System.Collections;
using UnityEngine;

/// <summary>
/// Advanced video section of the display panel. Each option applies at once; Apply saves them,
/// and Back with unsaved changes puts the prior settings back.
/// </summary>
public class T_39A16206 : MonoBehaviour
{
	public MenuOptionSelector m_quality;
	public MenuOptionSelector m_displayMode;
	public MenuOptionSelector m_frameCap;
	public MenuOptionSelector m_fxaa;
	public MenuOptionSelector m_textures;
	public MenuOptionSelector m_effects;
	public MenuOptionSelector m_shadows;
	public T_9E2FDFCF m_apply;

	[System.NonSerialized]
	public bool m_hasChanges = false;

	/// <summary>
	/// Display mode, frame cap, FXAA, textures, effects and shadows as they were last saved.
	/// </summary>
	private int[] m_priorSettings = new int[6];
	private bool m_loading = false;

	private void Awake()
	{
		m_quality.m_changedCallback += OnQualityChanged;
		m_displayMode.m_changedCallback += OnDisplayModeChanged;
		m_frameCap.m_changedCallback += OnFrameCapChanged;
		m_fxaa.m_changedCallback += OnFXAAChanged;
		m_textures.m_changedCallback += OnTexturesChanged;
		m_effects.m_changedCallback += OnEffectsChanged;
		m_shadows.m_changedCallback += OnShadowsChanged;
	}

	public void Show(bool show, T_51AF6A60 buttons)
	{
		T_9E2FDFCF[] options = { m_quality, m_displayMode, m_frameCap, m_fxaa, m_textures, m_effects, m_shadows, m_apply };
		for (int i = 0; i < options.Length; i++)
		{
			options[i].gameObject.SetActive(show);
			if (show)
			{
				buttons.AddButton(options[i]);
			}
			else
			{
				buttons.RemoveButton(options[i]);
			}
		}
	}

	public void Setup()
	{
		LoadSettings();
		UpdatePriorSettings();
	}

	/// <summary>
	/// The current settings become the ones Back returns to.
	/// </summary>
	public void UpdatePriorSettings()
	{
		m_priorSettings[0] = Opt_GraphicsPrefs.Video.GetDisplayMode();
		m_priorSettings[1] = Opt_GraphicsPrefs.Video.GetVSync();
		m_priorSettings[2] = Opt_GraphicsPrefs.Video.GetFXAA();
		m_priorSettings[3] = Opt_GraphicsPrefs.Video.GetTextureQuality();
		m_priorSettings[4] = Opt_GraphicsPrefs.Video.GetEffectsQuality();
		m_priorSettings[5] = Opt_GraphicsPrefs.Video.GetShadowQuality();
		m_hasChanges = false;
	}

	public void ApplyPressed()
	{
		Opt_GraphicsPrefs.Video.SaveSettings();
		UpdatePriorSettings();
	}

	public void Back()
	{
		Opt_GraphicsPrefs.Video.SetDisplayMode(m_priorSettings[0]);
		Opt_GraphicsPrefs.Video.SetVSync(m_priorSettings[1]);
		Opt_GraphicsPrefs.Video.SetFXAA(m_priorSettings[2]);
		Opt_GraphicsPrefs.Video.SetTextureQuality(m_priorSettings[3]);
		Opt_GraphicsPrefs.Video.SetEffectsQuality(m_priorSettings[4]);
		Opt_GraphicsPrefs.Video.SetShadowQuality(m_priorSettings[5]);
		Opt_GraphicsPrefs.Video.SetQualityLevel(Opt_GraphicsPrefs.Video.CheckQualityLevel());
		LoadSettings();
		m_hasChanges = false;
	}

	/// <summary>
	/// Puts back the first-run settings for this machine; the new resolution takes a frame to
	/// show before they are saved.
	/// </summary>
	public IEnumerator ResetDefaults()
	{
		Opt_GraphicsPrefs.Video.SetInitialSettings();
		yield return null;
		Opt_GraphicsPrefs.Video.SaveSettings();
		LoadSettings();
		UpdatePriorSettings();
	}

	private void LoadSettings()
	{
		m_loading = true;
		m_quality.SetCurrentOption((int)Opt_GraphicsPrefs.Video.CheckQualityLevel());
		m_displayMode.SetCurrentOption(Opt_GraphicsPrefs.Video.GetDisplayMode());
		m_frameCap.SetCurrentOption(Opt_GraphicsPrefs.Video.GetVSync());
		m_fxaa.SetCurrentOption(Opt_GraphicsPrefs.Video.GetFXAA());
		m_textures.SetCurrentOption(Opt_GraphicsPrefs.Video.GetTextureQuality());
		m_effects.SetCurrentOption(Opt_GraphicsPrefs.Video.GetEffectsQuality());
		m_shadows.SetCurrentOption(Opt_GraphicsPrefs.Video.GetShadowQuality());
		m_loading = false;
	}

	/// <summary>
	/// A changed option is applied at once; the preset and the options it sets are shown again.
	/// </summary>
	private void OptionChanged()
	{
		m_hasChanges = true;
		LoadSettings();
	}

	private void OnQualityChanged(int value)
	{
		if (!m_loading)
		{
			Opt_GraphicsPrefs.Video.SetQualityLevel((Opt_GraphicsPrefs.QualityLevels)value);
			OptionChanged();
		}
	}

	private void OnDisplayModeChanged(int value)
	{
		if (!m_loading)
		{
			Opt_GraphicsPrefs.Video.SetDisplayMode(value);
			OptionChanged();
		}
	}

	private void OnFrameCapChanged(int value)
	{
		if (!m_loading)
		{
			Opt_GraphicsPrefs.Video.SetVSync(value);
			OptionChanged();
		}
	}

	private void OnFXAAChanged(int value)
	{
		if (!m_loading)
		{
			Opt_GraphicsPrefs.Video.SetFXAA(value);
			OptionChanged();
		}
	}

	private void OnTexturesChanged(int value)
	{
		if (!m_loading)
		{
			Opt_GraphicsPrefs.Video.SetTextureQuality(value);
			OptionChanged();
		}
	}

	private void OnEffectsChanged(int value)
	{
		if (!m_loading)
		{
			Opt_GraphicsPrefs.Video.SetEffectsQuality(value);
			OptionChanged();
		}
	}

	private void OnShadowsChanged(int value)
	{
		if (!m_loading)
		{
			Opt_GraphicsPrefs.Video.SetShadowQuality(value);
			OptionChanged();
		}
	}
}
