/*
 * Drives the save-slot menu of the settings window and the one-time loading of save headers.
 * Static state in s_savesSetup tracks header setup: SetupInitialSaveHeaders, which is also a
 * prefs-initialized handler, either starts loading or schedules a retry coroutine.
 * AllSaveHeadersLoaded then marks setup done and refreshes the settings window's save selection.
 * The instance side sets up each slot button, keeps the options bar in step with the selected slot
 * each frame, and handles delete and back.
 */
using UnityEngine;


public class RST_MainMenuSavesMenu : MonoBehaviour {

	public enum eSaveSetupState
	{
		kUnInitialized = 0,
		kInitialized,
		/// <summary>
		/// kInitializing is -1, so declared order does not match value order.
		/// </summary>
		kInitializing = -1,
	}

	public static eSaveSetupState s_savesSetup = eSaveSetupState.kUnInitialized;

	/// <summary>
	/// Pending retry; a non-null value stops a second retry from being scheduled.
	/// </summary>
	private static Coroutine s_reTrySetupCoroutine;

	public T_B64094DE[] m_saves;	// Buttons.

	public T_51AF6A60 m_savesMenu;
	public T_CCEFA2EA m_window;

	public void Setup()
	{
		for (int i = 0; i < m_saves.Length; ++i)
		{
			m_saves[i].Setup(i);
		}
		gameObject.SetActive(true);

        GameDataSaveManager.s_failedLoadLastAcceptedSlot = GameDataSaveManager.eBackupRecoveryResponse.kNone;
        GameDataBackupManager.s_shownBackupRecoveryStatusMessage = false;
    }
    
    public static void SetupInitialSaveHeaders()
    {
        // Unsubscribing first lets this method serve both as an event handler and as a retry
        // target without piling up subscriptions.
        T_4374D5FF.onPrefsInitialized -= SetupInitialSaveHeaders;
        // Acts only in kUnInitialized, so once loading has started it is never restarted.
        if (s_savesSetup == eSaveSetupState.kUnInitialized)
        {
            // With save functions blocked, the handler is subscribed and the event invoked
            // directly, so setup completes without loading any headers.
            if (GameDataSaveManager.s_SaveFunctionsBlocked == true)
            {
                T_A6E913D1.Instance.m_saveManager.onHeadersLoaded += AllSaveHeadersLoaded;
                T_A6E913D1.Instance.m_saveManager.onHeadersLoaded();
                StopReSetupCoroutine();
            }
            else if (T_745393DF.HasValidUser() == true 
                && T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback == false
                && T_A6E913D1.Instance.m_saveManager.LoadAllHeaders() == true)
            {
                // The state stays kInitializing until AllSaveHeadersLoaded runs.
                T_A6E913D1.Instance.m_saveManager.onHeadersLoaded += AllSaveHeadersLoaded;
                s_savesSetup = eSaveSetupState.kInitializing;
                StopReSetupCoroutine();
            }
            else if (RST_MainMenuSavesMenu.s_reTrySetupCoroutine == null)
            {
                s_reTrySetupCoroutine = T_A6E913D1.Instance.StartCoroutine(ReTryHeaderSetup());
            }
        }
    }
    
    public static void AllSaveHeadersLoaded()
    {
        // Unsubscribing keeps a later header load from running this again.
        T_A6E913D1.Instance.m_saveManager.onHeadersLoaded -= AllSaveHeadersLoaded;
		s_savesSetup = eSaveSetupState.kInitialized;

        T_CCEFA2EA window = T_E7B3064D.Singleton.GetWindow<T_CCEFA2EA>("SettingsWindow");
        if (window != null && window.m_saveSelection != null)
        {
			window.m_saveSelection.Setup();
        }
    }

	private static System.Collections.IEnumerator ReTryHeaderSetup()
	{
		yield return T_DAEEFD72.Seconds(2.0f);
		// The handle is cleared before calling back in, so that call can schedule a further retry.
		s_reTrySetupCoroutine = null;

		SetupInitialSaveHeaders();
	}

	public static void StopReSetupCoroutine()
	{
		if (s_reTrySetupCoroutine != null)
		{
			T_A6E913D1.Instance.StopCoroutine(s_reTrySetupCoroutine);
            s_reTrySetupCoroutine = null;
		}
	}

	public void DeletePressed()
	{
		TrashCurrent();	
	}

	public void TrashCurrent()
	{
		for (int i = 0; i < m_saves.Length; ++i)
		{
			if (m_saves[i].m_button.Selected == true)
			{
				m_saves[i].TrashSave();
				break;
			}
		}
	}

	public void Update()
	{
		// Delete input acts only while the window's first option button is active and enabled.
		if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kDeleteSave, true) == eInputState.kDown
			&& m_window.m_options.m_buttons[0].isActiveAndEnabled)
		{
			DeletePressed();
		}

		// The first selected slot decides the options each frame: a slot with data gets the fourth
		// option shown, an empty slot does not.
		for (int i = 0; i < m_saves.Length; ++i)
		{
			if (m_saves[i].m_button.Selected == true)
			{
				if (m_saves[i].HasData() == true)
				{
					m_window.SetOptions(false, false, true, true, false, "GLOBAL_UI_SELECT");
				}
				else
				{
					m_window.SetOptions(false, false, true, false, false, "GLOBAL_UI_SELECT");
				}

				break;
			}
		}
	}

	public void SetControlType()
	{
		for (int i = 0; i < m_saves.Length; ++i)
		{
			m_saves[i].SetControlType();
		}
	}

    public void ReSelectMenu()
    {
        if (m_savesMenu.SelectedButton == null)
        {
            m_savesMenu.SetCurrentToFirst();
        }
        if (m_savesMenu.SelectedButton != null)
        {
            m_savesMenu.SelectedButton.Highlight(true);
        }
        else
        {
            Debug.LogError("Selected Button was still null after being set, this shouldn't happen.");
        }
    }

	// Updates whether or not the buttons are layered.
	public void UpdateAcceptingInput(bool _isLayered)
	{
		for (int i = 0; i < m_saves.Length; ++i)
		{
			m_saves[i].m_button.AcceptingInput = _isLayered;
		}
	}

	public bool Back()
	{
		// currentSlot indexes m_saves directly. If that slot is empty, SaveSelected is called on
		// it and false is returned, so the menu stays open.
		if (m_saves[T_A6E913D1.Instance.m_gameStateManager.currentSlot].HasData() == false)
		{
			m_saves[T_A6E913D1.Instance.m_gameStateManager.currentSlot].SaveSelected();
			return false;
		}

		gameObject.SetActive(false);
		return true;
	}

	public void DenyTrash()
	{
		m_saves[0].DenyTrash();
	}
}
