/*
 * Binds four NGUI volume sliders to the stored audio preferences. Load and Setup copy the stored
 * master, music, voices and SFX volumes into the sliders, the four *Changed handlers write each
 * slider value back to Opt_GraphicsPrefs.Audio, and Back hides the page.
 */
using UnityEngine;

public class MainMenuAudio : MonoBehaviour
{
	//References
	public T_51AF6A60 m_buttons;

	//Volume Stuff
	public UISlider m_masterVolumeSlider;
	public UISlider m_musicVolumeSlider;
	public UISlider m_voicesVolumeSlider;
	public UISlider m_sfxVolumeSlider;

	//Public Functions
	public void Load()
	{
		m_masterVolumeSlider.value = Opt_GraphicsPrefs.Audio.GetMasterVolume();
		m_musicVolumeSlider.value = Opt_GraphicsPrefs.Audio.GetMusicVolume();
		m_voicesVolumeSlider.value = Opt_GraphicsPrefs.Audio.GetVoicesVolume();
		m_sfxVolumeSlider.value = Opt_GraphicsPrefs.Audio.GetSFXVolume();

		// Pushes the just-loaded slider values back through the setters, so the stored volumes end
		// up as whatever the sliders hold after assignment.
		MasterVolumeChanged(); MusicVolumeChanged(); VoicesVolumeChanged(); SFXVolumeChanged();
	}

	/// <summary>
	/// Unlike Load, this shows the page and only refreshes the sliders; it calls no setter.
	/// </summary>
	public void Setup()
	{
		this.gameObject.SetActive(true);

		m_masterVolumeSlider.value = Opt_GraphicsPrefs.Audio.GetMasterVolume();
		m_musicVolumeSlider.value = Opt_GraphicsPrefs.Audio.GetMusicVolume();
		m_voicesVolumeSlider.value = Opt_GraphicsPrefs.Audio.GetVoicesVolume();
		m_sfxVolumeSlider.value = Opt_GraphicsPrefs.Audio.GetSFXVolume();
	}

	public void SetControlType()
	{

	}

	public void MasterVolumeChanged()
	{
		Opt_GraphicsPrefs.Audio.SetMasterVolume(m_masterVolumeSlider.value);
	}

	public void MusicVolumeChanged()
	{
		Opt_GraphicsPrefs.Audio.SetMusicVolume(m_musicVolumeSlider.value);
	}

	public void VoicesVolumeChanged()
	{
		Opt_GraphicsPrefs.Audio.SetVoicesVolume(m_voicesVolumeSlider.value);
	}

	public void SFXVolumeChanged()
	{
		Opt_GraphicsPrefs.Audio.SetSFXVolume(m_sfxVolumeSlider.value);
	}

	/// <summary>
	/// Writes no preference itself; stored volumes change only through the *Changed handlers.
	/// </summary>
	public void ResetToDefaultPressed()
	{
		m_masterVolumeSlider.value = 1.0f;
		m_musicVolumeSlider.value = 1.0f;
		m_voicesVolumeSlider.value = 1.0f;
		m_sfxVolumeSlider.value = 1.0f;
	}

	/// <summary>
	/// Returns true when it hid an active page and false when the page was already inactive, so the
	/// caller can tell whether Back was consumed.
	/// </summary>
	public bool Back()
	{
		if(this.transform.gameObject.activeInHierarchy)
		{
			this.transform.gameObject.SetActive(false);
			return true;
		}
		return false;
	}
}
