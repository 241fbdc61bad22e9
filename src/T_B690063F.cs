/*
 * A display settings page that opens brightness and screen-size subpages, shows advanced settings,
 * and offers a reset. Awake builds the button list in a fixed order: brightness, screen size,
 * whatever m_advanced.Show adds, then reset. Back closes the page one layer at a time and returns
 * true only when the page itself is hidden.
 */
using UnityEngine;

public class T_B690063F : MonoBehaviour
{
	public ScreenSizeSettings m_screenSize;

	public MainMenuBrightnessPage m_brightness;

	public T_39A16206 m_advanced;

	public T_51AF6A60 m_buttons;

	public T_12B4FFCA m_enhancedFidelity;

	public T_9E2FDFCF m_resetToDefault;

	public T_9E2FDFCF m_brightnessButton;

	public T_9E2FDFCF m_screenSizeButton;

	public T_CCEFA2EA m_window;

	private bool m_settingsChanged;

	public void Awake()
	{
		m_buttons.ClearButtons();
		m_buttons.AddButton(m_brightnessButton);
		m_buttons.AddButton(m_screenSizeButton);
		m_enhancedFidelity.gameObject.SetActive(false);
		// Called between adding the other buttons, so any buttons the advanced section adds come
		// before reset.
		m_advanced.Show(true, m_buttons);
		m_buttons.AddButton(m_resetToDefault);
	}

	public void Setup()
	{
		// Both subpages are closed first, so the page always opens on its button list.
		CloseBrightness();
		CloseScreenSize();
		base.gameObject.SetActive(true);
		m_advanced.Setup();
	}

	public void BrightnessPressed()
	{
		m_window.HideOptions();
		m_buttons.gameObject.SetActive(false);
		m_brightness.Setup();
		m_brightness.gameObject.SetActive(true);
	}

	public void CloseBrightness()
	{
		m_window.ShowOptions();
		m_brightness.gameObject.SetActive(false);
		m_buttons.gameObject.SetActive(true);
	}

	public void ScreenSizePressed()
	{
		m_window.HideOptions();
		m_buttons.gameObject.SetActive(false);
		m_screenSize.SetUp();
	}

	public void CloseScreenSize()
	{
		m_window.ShowOptions();
		m_buttons.gameObject.SetActive(true);
		m_screenSize.gameObject.SetActive(false);
	}

	public void ResetToDefaultPressed()
	{
		m_brightness.ResetToDefault();
		m_screenSize.ResetToDefault();
		StartCoroutine(m_advanced.ResetDefaults());
	}

	public void SetControlType()
	{
		m_brightness.SetControlType();
		m_screenSize.SetControlType();
	}

	public void UpdateAcceptingInput(bool acceptingInput)
	{
		m_buttons.UpdateAcceptingInput(acceptingInput);
		m_brightness.UpdateAcceptingInput(acceptingInput);
	}

	public bool Back()
	{
		if (m_brightness.gameObject.activeInHierarchy)
		{
			m_brightness.Back();
			// False tells the caller that Back was handled inside the page and the page is still
			// open.
			return false;
		}
		if (m_screenSize.gameObject.activeInHierarchy)
		{
			CloseScreenSize();
			return false;
		}
		if (m_advanced.m_hasChanges)
		{
			m_advanced.Back();
			return false;
		}
		// Settings are saved only when the flag is set, and the flag is then cleared.
		if (m_settingsChanged)
		{
			T_4374D5FF.Save();
			m_settingsChanged = false;
		}
		base.gameObject.SetActive(false);
		return true;
	}
}
