/*
 * Tracks the current platform user in static state and reacts when that user appears, changes or
 * signs out. Initialize builds the first user record, hooks network and sign-in callbacks that
 * toggle the online menu controls, and then either requests sign-in or finishes through
 * UserChangedOrInitialized. RefreshUserInformation compares the current user against the last
 * recorded name and against s_prevUser. On a change it shows a modal prompt, which the
 * BlockForUserChangePrompt coroutine keeps on screen. Confirming the prompt resets game state and
 * saves and returns to the main menu through ReturnToMainMenu and WaitForMenuLoad. The flags
 * m_userFuncBlocked, s_waitingForUserRefresh and s_blockingForPrompt are shared by these methods
 * and coroutines and decide which steps run, and RequestSignIn does nothing until Initialize has
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using _1A25B0A83;

public class T_745393DF
{
	public enum eUserPresenceEntries
	{
		GameModeString,
		PlayingLevelString
	}

	/// <summary>
	/// True when either the age restriction flag or the patch package flag is set;
	/// UpdateOnlineMenuState combines it with the live connection state.
	/// </summary>
	public static bool BlockNetworkFunctionality
	{
		get
		{
			return s_isAgeRestricted || s_patchPackageExists;
		}
	}

	public static bool UserFunctionsBlocked()
	{
		return m_userFuncBlocked;
	}

	public static bool UserPromptNeeded()
	{
		return false;
	}

	/// <summary>
	/// True only when user functions are not blocked, a current user record exists and it is marked
	/// signed in; the presence and stat methods return early without it, and
	/// UserChangedOrInitialized uses it to decide whether OLSManager reinitializes.
	/// </summary>
	public static bool HasValidUser()
	{
		bool flag = true;
		flag = flag && !m_userFuncBlocked && s_currentUser != null && s_currentUser.m_isSignedIn;
		return flag;
	}

	public static bool IsInitialized
	{
		get
		{
			return s_IdolUserManagerInitialized;
		}
	}

	/// <summary>
	/// The initialized flag is set before the callbacks are hooked and before sign-in is attempted,
	/// so a second call returns at once and the delegates are registered a single time, even if the
	/// try block below throws.
	/// </summary>
	public static void Initialize()
	{
		if (s_IdolUserManagerInitialized)
		{
			return;
		}
		s_currentUser = new T_780D46CB();
		s_IdolUserManagerInitialized = true;
		T_A6E913D1.Instance.m_networkManager.AddConnectionStateChangedDelegate(OnConnectionStateChanged);
		T_A6E913D1.Instance.m_networkManager.AddSignInStateChangedDelegate(OnSignInStateChanged);
		T_EF48DC26.Msg("IdolUserManager Initialized");
		try
		{
			s_currentUser.CreateFromCurrentUser();
			if (!s_currentUser.m_isSignedIn)
			{
				RequestSignIn();
			}
			else
			{
				// Filling s_prevUser here means the null branch in UserChangedOrInitialized, which
				// would rebuild it and set presence, is skipped on this path.
				s_prevUser = new T_780D46CB();
				s_prevUser.CreateFromCurrentUser(s_currentUser);
				UserChangedOrInitialized();
			}
		}
		catch (Exception ex)
		{
			T_EF48DC26.ErrorMsg("IdolUserManager.Initialize: Could not create user from current data or request sign in: " + ex.Message);
			T_EF48DC26.ErrorMsg(ex.StackTrace);
		}
	}

	/// <summary>
	/// Both callbacks ignore the state they receive and recompute everything from the network
	/// manager's current state.
	/// </summary>
	private static void OnConnectionStateChanged(T_4CC5666A.NetworkState state)
	{
		UpdateOnlineMenuState();
	}

	private static void OnSignInStateChanged(T_4CC5666A.NetworkState state)
	{
		UpdateOnlineMenuState();
	}

	private static void UpdateOnlineMenuState()
	{
		// Online features are off when network use is blocked or the state is anything other than
		// Online; for example, an age-restricted user who is online still gets the LanriTix button
		// disabled and the default info cast text. Either window may not exist yet, so each is
		// null-checked.
		bool flag = BlockNetworkFunctionality || T_A6E913D1.Instance.m_networkManager.CurrentNetworkState != T_4CC5666A.NetworkState.Online;
		MainMenuWindow window = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
		if (window != null && window.m_mainMenu != null)
		{
			window.m_mainMenu.SetLanriTixButtonEnable(!flag);
			window.m_mainMenu.UseDefaultInfoCastText(flag);
		}
		EpisodeSelectWindow window2 = T_E7B3064D.Singleton.GetWindow<EpisodeSelectWindow>("SceneSelectionWindow");
		if (window2 != null)
		{
			window2.SetChoicesVisible(!flag);
			if (window2.m_episodeSelect != null)
			{
				window2.m_episodeSelect.SetOnlineButtonsEnabled(!flag);
			}
		}
	}

	/// <summary>
	/// Shared completion step after a user is established or changed. The block flag is simply set
	/// to the argument. Achievements and friends are refreshed only when unblocked.
	/// ResetCurrentDataUser then records the current name, so later RefreshUserInformation calls
	/// with the same name return early. It ends by notifying onUserChanged and clearing
	/// s_requestingSignIn.
	/// </summary>
	private static void UserChangedOrInitialized(bool blockUserFunctions = false)
	{
		if (blockUserFunctions)
		{
			m_userFuncBlocked = true;
		}
		else
		{
			m_userFuncBlocked = false;
		}
		if (s_prevUser == null)
		{
			s_prevUser = new T_780D46CB();
			s_prevUser.CreateFromCurrentUser(s_currentUser);
			if (!m_userFuncBlocked)
			{
				SetCurrentUserPresence(eUserPresenceEntries.GameModeString);
			}
		}
		if (!m_userFuncBlocked)
		{
			if (T_A6E913D1.Instance.m_achievementManager != null)
			{
				T_A6E913D1.Instance.m_achievementManager.UpdateLocalAchievementDataForCurrentUser();
			}
			else
			{
				T_EF48DC26.ErrorMsg("AchievementManager is null!");
			}
			try
			{
				UpdateFriendsList();
			}
			catch (Exception ex)
			{
				T_EF48DC26.ErrorMsg("IdolUserManager.UserChangedOrInitialized: Could not update friends list because of an exception: " + ex.Message);
				T_EF48DC26.ErrorMsg(ex.StackTrace);
			}
		}
		else
		{
			// Clearing this lets UpdateFriendsListExternal run later; UpdateFriendsList leaves the
			// flag set whenever there is no valid user.
			s_updatingFriendsList = false;
		}
		// Needs s_prevUser to be non-null, which the branch above guarantees.
		ResetCurrentDataUser();
		if (HasValidUser())
		{
			OLSManager.ReInitialize();
		}
		OLSManager.UpdateSEMStatusForUserChange(false, true);
		if (onUserChanged != null)
		{
			onUserChanged();
		}
		// Fetches the scroll text when the current game state model has no info cast entry keyed
		// by the current language.
		if (!T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().HasInfoCastValue(T_A7F32A9D.s_language.ToString()))
		{
			DawnWelsalor.GetScrollText(true);
		}
		// Releases the guard set when the sign-in failed popup was shown, so RequestSignIn can act
		// again.
		s_requestingSignIn = false;
	}

	/// <summary>
	/// Does nothing while a sign-in popup is pending or before Initialize. With
	/// checkCurrentUserFirst it re-reads the user and, if signed in, finishes the same way
	/// initialization does; otherwise it only clears the block flag and records allowSignedOut.
	/// </summary>
	public static void RequestSignIn(bool checkCurrentUserFirst = false, bool allowSignedOut = false)
	{
		if (s_requestingSignIn || !s_IdolUserManagerInitialized)
		{
			return;
		}
		s_requestingSignedOutAnyways = allowSignedOut;
		if (checkCurrentUserFirst)
		{
			s_currentUser.CreateFromCurrentUser();
			if (s_currentUser.m_isSignedIn)
			{
				UserChangedOrInitialized();
				return;
			}
		}
		m_userFuncBlocked = false;
	}

	/// <summary>
	/// The message variant depends on whether a previous user exists. The second variant warns that
	/// Yes returns to the main menu, matching ContinueWithoutSigningIn, which only asks for a menu
	/// return when s_prevUser already existed. Localized keys are used when localization is on;
	/// otherwise the English text is used.
	/// </summary>
	private static void ShowSignInFailedPopup()
	{
		if (T_A7F32A9D.s_useLocalization)
		{
			if (s_prevUser == null)
			{
				T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_SIGNINFAILED", "GLOBAL_CODE_SIGNINFAILEDMSG", "GLOBAL_CODE_YES", "GLOBAL_CODE_NO", delegate
				{
					ContinueWithoutSigningIn();
				}, OnSignInFailedDeclined, eGameInput.kMenuSelect, eGameInput.kMenuBack);
			}
			else
			{
				T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_SIGNINFAILED", "GLOBAL_CODE_SIGNINFAILEDMSG2", "GLOBAL_CODE_YES", "GLOBAL_CODE_NO", delegate
				{
					ContinueWithoutSigningIn();
				}, OnSignInFailedDeclined, eGameInput.kMenuSelect, eGameInput.kMenuBack);
			}
		}
		else if (s_prevUser == null)
		{
			T_7240AD8F.Singleton.EnablePopup("Sign In Failed", "No valid profile was selected. You may continue without selecting a profile, but you will be unable to save your progress or preferences. Do you wish to continue without saving?", "Yes", "No", delegate
			{
				ContinueWithoutSigningIn();
			}, OnSignInFailedDeclined, eGameInput.kMenuSelect, eGameInput.kMenuBack);
		}
		else
		{
			T_7240AD8F.Singleton.EnablePopup("Sign In Failed", "No valid profile was selected. You may continue without selecting a profile, but you will be unable to save your progress or preferences. Do you wish to continue without saving? Selecting 'Yes' will return you to the main menu.", "Yes", "No", delegate
			{
				ContinueWithoutSigningIn();
			}, OnSignInFailedDeclined, eGameInput.kMenuSelect, eGameInput.kMenuBack);
		}
	}

	/// <summary>
	/// Marks the current record as a placeholder unsigned user, blocks user functions, and
	/// refreshes with skipUserRefresh so the placeholder is not overwritten by a fresh read. The
	/// refresh still returns early if the last recorded name is already the placeholder name.
	/// </summary>
	protected static void ContinueWithoutSigningIn()
	{
		T_4374D5FF.s_prefsInitialized = true;
		ResetGameStateAndPrefs();
		bool flag = true;
		if (s_prevUser == null)
		{
			flag = false;
			s_prevUser = new T_780D46CB();
		}
		s_currentUser.m_abstractedUserName = "Not Signed In";
		s_currentUser.m_isSignedIn = false;
		s_prevUser.CreateFromCurrentUser(s_currentUser);
		m_userFuncBlocked = true;
		RefreshUserInformation(true, flag, true);
	}

	protected static void OnSignInFailedDeclined()
	{
	}

	/// <summary>
	/// Skips the update while the flag is set; it stays set after a call made without a valid user,
	/// so external requests wait until UserChangedOrInitialized clears it.
	/// </summary>
	public static void UpdateFriendsListExternal()
	{
		if (s_updatingFriendsList)
		{
			return;
		}
		UpdateFriendsList();
	}

	/// <summary>
	/// The flag is cleared only after a friends list has been built for a valid user.
	/// </summary>
	public static void UpdateFriendsList()
	{
		s_updatingFriendsList = true;
		if (HasValidUser())
		{
			s_currentUser.CreateFriendsList();
			s_updatingFriendsList = false;
		}
	}

	/// <summary>
	/// Throttled by real time: it runs only when more than 0.1 s separates this call from the last
	/// one that ran. For example, last 5.00 and now 5.05 is skipped, while now 5.20 runs; the
	/// initial value of -10 lets the first call through.
	/// </summary>
	public static void RefreshUserInformation()
	{
		float num = Time.realtimeSinceStartup;
		if (Mathf.Abs(s_lastRefreshTime - num) > 0.1f)
		{
			s_lastRefreshTime = num;
			if (s_currentUser.m_isSignedIn)
			{
				if (!s_currentUser.CheckAgainstActive())
				{
					RefreshUserInformation(false, true, false, true);
				}
				else
				{
					RefreshUserInformation(false, true);
				}
			}
			else
			{
				s_currentUser.CreateFromCurrentUser();
				if (s_currentUser.m_isSignedIn)
				{
					// skipUserRefresh is true because the user was just re-read above.
					RefreshUserInformation(false, true, true);
				}
			}
		}
	}

	/// <summary>
	/// Runs only when the user name differs from the last recorded one. If the user is unsigned and
	/// neither continuing nor signing out, it shows the sign-in failed popup. If the user is
	/// unblocked and differs from s_prevUser, it shows the change prompt and returns, and
	/// confirming the prompt re-enters this method. Otherwise it resets state and saves, then
	/// returns to the menu or finishes directly.
	/// </summary>
	public static void RefreshUserInformation(bool continueWithoutUser, bool returnToMenu, bool skipUserRefresh = false, bool userSignedOut = false)
	{
		if (!skipUserRefresh)
		{
			s_currentUser.CreateFromCurrentUser();
		}
		// A matching name ends the call even if the signed-in flag differs.
		if (s_lastUserName.Equals(s_currentUser.m_abstractedUserName))
		{
			return;
		}
		if (!s_waitingForUserRefresh)
		{
			if (!s_currentUser.m_isSignedIn && !continueWithoutUser && !userSignedOut)
			{
				s_requestingSignIn = true;
				ShowSignInFailedPopup();
				return;
			}
			if (s_currentUser.m_isSignedIn)
			{
				m_userFuncBlocked = false;
			}
			// Equals compares the signed-in flag and the user name.
			if (!m_userFuncBlocked && !s_currentUser.Equals(s_prevUser))
			{
				// Any open popup is dismissed first so the change prompt is the modal brought to
				// the front below.
				T_7240AD8F.Singleton.DisablePopup();
				s_blockingForPrompt = true;
				// Only one prompt coroutine runs at a time; a running one is stopped before a new
				// one starts.
				if (s_userChangePromptCoroutine != null)
				{
					T_A6E913D1.Instance.StopCoroutine(s_userChangePromptCoroutine);
					s_userChangePromptCoroutine = null;
				}
				// Stored so BlockForUserChangePrompt can re-create the matching popup if it
				// disappears.
				s_promptForSignOut = userSignedOut;
				s_userChangePromptCoroutine = T_A6E913D1.Instance.StartCoroutine(BlockForUserChangePrompt());
				if (T_A7F32A9D.s_useLocalization)
				{
					if (userSignedOut)
					{
						T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_SIGNINCHANGED", "GLOBAL_CODE_ACTIVEUSERSIGNEDOUTMSG", "GLOBAL_CODE_OKAY", delegate
						{
							OnUserSignedOutConfirmed();
						}, eGameInput.kMenuSelect);
					}
					else
					{
						T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_SIGNINCHANGED", "GLOBAL_CODE_SIGNINCHANGEDMSG", "GLOBAL_CODE_OKAY", delegate
						{
							OnUserChangedConfirmed();
						}, eGameInput.kMenuSelect);
					}
				}
				else if (userSignedOut)
				{
					T_7240AD8F.Singleton.EnablePopup("Profile Changed", "The active profile has been signed out. You will be returned to the main menu.", "Okay", delegate
					{
						OnUserSignedOutConfirmed();
					}, eGameInput.kMenuSelect);
				}
				else
				{
					T_7240AD8F.Singleton.EnablePopup("Profile Changed", "You have switched to a different user profile. You will be returned to the main menu.", "Okay", delegate
					{
						OnUserChangedConfirmed();
					}, eGameInput.kMenuSelect);
				}
				T_E7B3064D.Singleton.MainWindow = T_E7B3064D.Singleton.GetWindow<T_B64E1BAE>("ModalPopup");
				T_E7B3064D.Singleton.BringToFront(T_E7B3064D.Singleton.GetWindow<T_B64E1BAE>("ModalPopup"));
				s_activeUserSignedOut = userSignedOut;
				return;
			}
		}
		// From here on the reset runs; while this flag is set, re-entrant calls skip the prompt
		// branch and go straight to the reset.
		s_waitingForUserRefresh = true;
		// A blocked user has no saves to load, so saving is blocked and save data is reported as
		// loaded directly. On the unblocked path the -= before the reset and += after it leave
		// SetupInitialSaveHeaders subscribed once, because removing a handler that is not present
		// has no effect.
		if (m_userFuncBlocked)
		{
			RST_MainMenuSavesMenu.StopReSetupCoroutine();
			RST_MainMenuSavesMenu.s_savesSetup = RST_MainMenuSavesMenu.eSaveSetupState.kUnInitialized;
			ResetGameStateAndPrefs();
			GameDataSaveManager.s_SaveFunctionsBlocked = true;
			T_A6E913D1.Instance.m_gameDataManager.SaveDataLoaded();
		}
		else
		{
			RST_MainMenuSavesMenu.StopReSetupCoroutine();
			T_4374D5FF.onPrefsInitialized -= RST_MainMenuSavesMenu.SetupInitialSaveHeaders;
			RST_MainMenuSavesMenu.s_savesSetup = RST_MainMenuSavesMenu.eSaveSetupState.kUnInitialized;
			ResetGameStateAndPrefs();
			T_A6E913D1.Instance.m_saveManager.PerformFullReset();
			T_4374D5FF.onPrefsInitialized += RST_MainMenuSavesMenu.SetupInitialSaveHeaders;
			SetCurrentUserPresence(eUserPresenceEntries.GameModeString);
		}
		if (returnToMenu)
		{
			MainMenuWindow window = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
			if (window != null)
			{
				window.m_continued = false;
			}
			T_C3DBAF42 window2 = T_E7B3064D.Singleton.GetWindow<T_C3DBAF42>("EndOfEpisodeWindow");
			if (window2 != null && T_E7B3064D.Singleton.IsWindowOpen(window2))
			{
				window2.CleanupWindow();
			}
			// A full return is needed when the game is not on the main menu, a level is loading,
			// or a movie reset changed the mode during the prompt; otherwise the game is already
			// on the menu and only waits.
			if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kMainMenu || T_A6E913D1.Instance.m_levelManager.LoadInProgress || s_gameModeChangedDuringPrompt)
			{
				s_gameModeChangedDuringPrompt = false;
				if (CriAudioManager.Singleton != null)
				{
					CriAudioManager.Singleton.StopAllSounds(true);
					CriAudioManager.Singleton.startAllSounds();
				}
				T_E7B3064D.Singleton.ClearWindowSet();
				T_E7B3064D.Singleton.CloseAllWindows();
				MainMenuWindow window3 = T_E7B3064D.Singleton.GetWindow<MainMenuWindow>("MainMenuWindow");
				if (window3 != null)
				{
					window3.m_continued = false;
				}
				PrototyperClient.s_instance.ShowLoading();
				T_A6E913D1.Instance.StartCoroutine(ReturnToMainMenu());
			}
			else
			{
				try
				{
					PrototyperClient.s_instance.ShowLoading();
					// Unblocked users wait for the save data load; BeginWaitForMenuLoad
					// unsubscribes itself when it fires.
					if (m_userFuncBlocked)
					{
						BeginWaitForMenuLoad();
					}
					else
					{
						GameDataManager.OnSaveDataLoaded += BeginWaitForMenuLoad;
					}
				}
				catch (Exception ex)
				{
					T_EF48DC26.ErrorMsg("Failed to return to menu from menu due to an exception: " + ex.Message);
					T_EF48DC26.ErrorMsg(ex.StackTrace);
					UserChangedOrInitialized(m_userFuncBlocked);
				}
			}
		}
		else
		{
			// No menu return was requested, so the waiting flag is cleared and the change
			// completes at once.
			s_waitingForUserRefresh = false;
			UserChangedOrInitialized(m_userFuncBlocked);
		}
	}

	/// <summary>
	/// Unsubscribes first, so when it is used as the save-loaded handler it runs once per
	/// subscription.
	/// </summary>
	public static void BeginWaitForMenuLoad()
	{
		GameDataManager.OnSaveDataLoaded -= BeginWaitForMenuLoad;
		UserChangedOrInitialized(m_userFuncBlocked);
		T_A6E913D1.Instance.StartCoroutine(WaitForMenuLoad());
	}

	/// <summary>
	/// Waits a fixed 1.5 s, then polls each frame until the menu level is loaded and the save
	/// manager is idle.
	/// </summary>
	private static IEnumerator WaitForMenuLoad()
	{
		yield return T_DAEEFD72.Seconds(1.5f);
		while (MenuLevel.s_menuLevelUnloaded || T_A6E913D1.Instance.m_saveManager.IsProcessingSaveOperation() || T_A6E913D1.Instance.m_saveManager.m_waitingForLoadCallback)
		{
			yield return null;
		}
		PrototyperClient.s_instance.HideLoading();
		if (s_signInChangeNeedsFullMenuReset)
		{
			s_signInChangeNeedsFullMenuReset = false;
			// Setting the waiting flag before the call makes the refresh skip the prompt branch
			// and go straight to the blocked reset.
			s_waitingForUserRefresh = true;
			m_userFuncBlocked = true;
			RefreshUserInformation(true, true, true, true);
			s_activeUserSignedOut = true;
		}
		else
		{
			T_A6E913D1.Instance.ReturnToSpecificMenu(T_A6E913D1.eReturnToMenuOptions.kIIS, false);
			s_waitingForUserRefresh = false;
		}
		yield break;
	}

	public static bool BlockingUserForPrompt
	{
		get
		{
			return s_blockingForPrompt;
		}
	}

	/// <summary>
	/// Each frame while s_blockingForPrompt is set, it forces a black screen, keeps the game paused
	/// and keeps the prompt visible and in front. OnUserChangedConfirmed or
	/// OnUserSignedOutConfirmed clears the flag, after which the fade, debug flag and pause are
	/// undone and the handle is cleared.
	/// </summary>
	private static IEnumerator BlockForUserChangePrompt()
	{
		while (s_blockingForPrompt)
		{
			T_A6E913D1.Instance.m_overrideBlackScreen = true;
			T_A6E913D1.Instance.m_dawnUI.UpdateFade(1f, Color.black);
			T_A6E913D1.Instance.m_gameModeManager.isDebug = true;
			if (!T_A6E913D1.Instance.Paused)
			{
				T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kPauseWindow, true);
			}
			if (!T_7240AD8F.Singleton.IsModalActive())
			{
				// A popup re-created here always uses localized keys, whatever the localization
				// setting.
				if (s_promptForSignOut)
				{
					T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_SIGNINCHANGED", "GLOBAL_CODE_ACTIVEUSERSIGNEDOUTMSG", "GLOBAL_CODE_OKAY", delegate
					{
						OnUserSignedOutConfirmed();
					}, eGameInput.kMenuSelect);
				}
				else
				{
					T_7240AD8F.Singleton.EnableLocalizedPopup("GLOBAL_CODE_SIGNINCHANGED", "GLOBAL_CODE_SIGNINCHANGEDMSG", "GLOBAL_CODE_OKAY", delegate
					{
						OnUserChangedConfirmed();
					}, eGameInput.kMenuSelect);
				}
			}
			else
			{
				T_B64E1BAE window = T_E7B3064D.Singleton.GetWindow<T_B64E1BAE>("ModalPopup");
				if (window != null)
				{
					T_E7B3064D.Singleton.BringToFront(window);
				}
				MovieWindow window2 = T_E7B3064D.Singleton.GetWindow<MovieWindow>("MovieWindow");
				if (window2 != null && T_E7B3064D.Singleton.IsWindowOpen(window2))
				{
					// The mode is captured before ResetWindow so a change it causes can be
					// detected; the recorded flag then forces the full return path in
					// RefreshUserInformation.
					eGameMode currentMode = T_A6E913D1.Instance.m_gameModeManager.CurrentMode;
					window2.ResetWindow();
					if (currentMode != T_A6E913D1.Instance.m_gameModeManager.CurrentMode)
					{
						s_gameModeChangedDuringPrompt = true;
					}
				}
			}
			yield return null;
		}
		T_A6E913D1.Instance.m_overrideBlackScreen = false;
		T_A6E913D1.Instance.m_dawnUI.UpdateFade(0f, Color.black);
		T_A6E913D1.Instance.m_gameModeManager.isDebug = false;
		T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kPauseWindow, false);
		s_userChangePromptCoroutine = null;
		yield break;
	}

	/// <summary>
	/// Waits one frame first. If a level is loading, it cancels the load and hands over to
	/// UnloadLevelAfterLoad, which runs the refresh again later; otherwise it unloads or switches
	/// straight to main menu mode before waiting for the menu.
	/// </summary>
	private static IEnumerator ReturnToMainMenu()
	{
		yield return null;
		if (T_A6E913D1.Instance.m_levelManager.LoadInProgress)
		{
			T_A6E913D1.Instance.StartCoroutine(UnloadLevelAfterLoad());
			T_A6E913D1.Instance.m_levelManager.CancelCurrentLoadIfPossible();
			yield break;
		}
		if (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel != null)
		{
			T_A6E913D1.Instance.m_levelManager.UnloadCurrentLevel(true);
			T_A6E913D1.Instance.m_dawnUI.ResetWindowsForSceneCheckpoint();
		}
		else
		{
			T_A6E913D1.Instance.m_dawnUI.ResetWindowsForSceneCheckpoint();
			T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kMainMenu);
			if (!T_4374D5FF.s_prefsInitialized)
			{
				T_4374D5FF.PrefsInitializedOnLoad();
			}
		}
		BeginWaitForMenuLoad();
		SetCurrentUserPresence(eUserPresenceEntries.GameModeString);
		yield break;
	}

	/// <summary>
	/// Waits until the load finishes or is cancelled, then unloads and repeats a signed-out refresh
	/// without re-reading the user.
	/// </summary>
	private static IEnumerator UnloadLevelAfterLoad()
	{
		while (T_A6E913D1.Instance.m_levelManager.LoadInProgress)
		{
			yield return null;
		}
		T_A6E913D1.Instance.m_levelManager.UnloadCurrentLevel(true);
		T_A6E913D1.Instance.m_dawnUI.ResetWindowsForSceneCheckpoint();
		RefreshUserInformation(false, true, true, true);
		yield break;
	}

	private static void ResetGameStateAndPrefs()
	{
		T_A6E913D1.Instance.m_gameStateManager.ResetStateToInitial();
		T_4374D5FF.RestoreDefaults();
	}

	/// <summary>
	/// Clearing s_blockingForPrompt lets the prompt coroutine exit on its next frame. s_prevUser is
	/// refreshed before re-entering so the comparison is made against the new user, and the user is
	/// not re-read.
	/// </summary>
	protected static void OnUserChangedConfirmed()
	{
		s_blockingForPrompt = false;
		m_userFuncBlocked = false;
		if (s_prevUser == null)
		{
			s_prevUser = new T_780D46CB();
		}
		s_prevUser.CreateFromCurrentUser(s_currentUser);
		RefreshUserInformation(false, true, true);
	}

	/// <summary>
	/// If the menu level is unloaded, the refresh waits behind a black screen until it loads.
	/// </summary>
	protected static void OnUserSignedOutConfirmed()
	{
		s_blockingForPrompt = false;
		m_userFuncBlocked = true;
		if (s_prevUser == null)
		{
			s_prevUser = new T_780D46CB();
		}
		s_prevUser.CreateFromCurrentUser(s_currentUser);
		if (MenuLevel.s_menuLevelUnloaded)
		{
			T_A6E913D1.Instance.StartCoroutine(RefreshUserInformationWhenMenuLoaded(false, true, true, true));
		}
		else
		{
			RefreshUserInformation(false, true, true, true);
		}
	}

	/// <summary>
	/// Holds the screen black each frame until the menu level loads, then clears the fade and
	/// forwards the arguments unchanged.
	/// </summary>
	protected static IEnumerator RefreshUserInformationWhenMenuLoaded(bool continueWithoutUser, bool returnToMenu, bool skipUserRefresh = false, bool userSignedOut = false)
	{
		while (MenuLevel.s_menuLevelUnloaded)
		{
			T_A6E913D1.Instance.m_overrideBlackScreen = true;
			T_A6E913D1.Instance.m_dawnUI.UpdateFade(1f, Color.black);
			yield return null;
		}
		T_A6E913D1.Instance.m_overrideBlackScreen = false;
		T_A6E913D1.Instance.m_dawnUI.UpdateFade(0f, Color.black);
		RefreshUserInformation(continueWithoutUser, returnToMenu, skipUserRefresh, userSignedOut);
		yield break;
	}

	/// <summary>
	/// Requires s_prevUser to be non-null; the recorded name is what RefreshUserInformation
	/// compares against first.
	/// </summary>
	public static void ResetCurrentDataUser()
	{
		s_prevUser.CreateFromCurrentUser(s_currentUser);
		s_lastUserName = s_currentUser.m_abstractedUserName;
	}

	public static void SetCurrentUserPresence(eUserPresenceEntries entry)
	{
		if (!HasValidUser())
		{
			return;
		}
	}

	public static void SetCompletedEpisodesFromCurrent()
	{
		if (!HasValidUser())
		{
			return;
		}
		int completedEpisodes = T_A6E913D1.Instance.m_gameStateManager.GetCompletedEpisodes();
	}

	public static void AddChoiceToChoicesStat()
	{
		if (!HasValidUser())
		{
			return;
		}
	}

	public static void AddInteractToNumInteractions()
	{
		if (!HasValidUser())
		{
			return;
		}
	}

	public static void SetCurrentSceneStat(string sceneName)
	{
		if (!HasValidUser())
		{
			return;
		}
	}

	/// <summary>
	/// s_currentUser is re-read from the platform; s_prevUser is the baseline for detecting a
	/// change.
	/// </summary>
	public static T_780D46CB s_currentUser;
	public static T_780D46CB s_prevUser;
	/// <summary>
	/// Starts true, so UpdateFriendsListExternal does nothing until a valid-user update or
	/// UserChangedOrInitialized clears it.
	/// </summary>
	public static bool s_updatingFriendsList = true;
	private static bool s_activeUserSignedOut;
	public static bool s_isAgeRestricted;
	public static bool s_patchPackageExists;
	/// <summary>
	/// While true, HasValidUser is false and the reset path blocks saving.
	/// </summary>
	public static bool m_userFuncBlocked;
	public static bool s_requestingSignIn;
	/// <summary>
	/// The name recorded at the last completed user change.
	/// </summary>
	private static string s_lastUserName = "\\\"";
	/// <summary>
	/// Invoked at the end of every UserChangedOrInitialized.
	/// </summary>
	public static System.Action onUserChanged;
	private static bool s_IdolUserManagerInitialized;
	private static float s_lastRefreshTime = -10f;
	private static bool s_requestingSignedOutAnyways;
	public static bool s_waitingForUserRefresh;
	private static bool s_signInChangeNeedsFullMenuReset;
	private static bool s_gameModeChangedDuringPrompt;
	private static Coroutine s_userChangePromptCoroutine;
	private static bool s_promptForSignOut;
	private static bool s_blockingForPrompt;
}
