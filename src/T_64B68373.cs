/*
 * A tutorial window that teaches controls one lesson at a time (walk, camera, run, interact,
 * objective, customization, telescope), with the path depending on the episode. SetTutorial picks
 * the episode and the first lesson. Each frame, Update sends control to a per-episode handler,
 * which polls input and game state and moves to the next lesson through SetLesson. SetLesson stops
 * the pending timer coroutine, hides the prompt, and starts LessonTimerRoutine with that lesson's
 * delay; if the delay runs out while the lesson is unchanged, ShowMessage fades the prompt in.
 * Game-mode changes, subscribed in OnEnable, can also advance lessons, and SetInteracting reports
 * interactions from outside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class T_64B68373 : T_A67E7A0
{
	public enum eCurrentEpisode
	{
		kE1,
		kE2,
		kE3,
		kE4
	}

	public enum eCurrentLesson
	{
		kWalk,
		kCamera,
		kRun,
		kInteract,
		kObjective,
		kCloseWindow,
		kCustomizationCamera,
		kCustomizationInteract,
		kTelescope
	}

	/// <summary>
	/// Active lesson. SetLesson normally changes it, which also restarts the prompt timer; the
	/// error branches in the episode handlers assign it directly.
	/// </summary>
	public T_64B68373.eCurrentLesson m_currentLesson;

	/// <summary>
	/// Picks which Update handler runs. LessonTimerRoutine also reads it to decide when time
	/// counts.
	/// </summary>
	public T_64B68373.eCurrentEpisode m_currentEpisode;

	/// <summary>
	/// Prompt UI. The alpha of its m_uiButtonLabel is both what the player sees and a completion
	/// signal: the kCloseWindow lesson and Update only close the window once it is exactly 0.
	/// </summary>
	public ControlsController m_tutorialUI;

	/// <summary>
	/// Drives the prompt fade. OnOpen registers ResetAlpha as the tween's finish callback.
	/// </summary>
	public T_2C4BC087 m_tweenReseter;

	/// <summary>
	/// Set when the walk lesson is passed. Update closes the window once this, camera, run and
	/// m_interactDone are all true and the label alpha is 0.
	/// </summary>
	public bool m_walkInputPressed;

	public bool m_cameraInputPressed;

	/// <summary>
	/// Besides the run lesson, UpdateEpisode1 also sets this whenever jog is detected, so a later
	/// run lesson passes at once.
	/// </summary>
	public bool m_runInputPressed;

	public bool m_interactInputPressed;

	public bool m_telescopeCameraInputPressed;

	public bool m_runTriggerHit;

	/// <summary>
	/// Read by LessonTimerRoutine (Episode 1 interact timing) and by OnGameModeChanged, which only
	/// advances camera, interact and run lessons when it is true.
	/// </summary>
	public bool m_interactTriggerHit;

	/// <summary>
	/// Seconds of counted time before each lesson's prompt appears. LessonTimerRoutine counts only
	/// under lesson-specific conditions, so these are not plain wall-clock delays.
	/// </summary>
	public float m_walkTimer = 10f;

	public float m_cameraTimer = 5f;

	public float m_runTimer = 2f;

	public float m_interactTimer = 5f;

	public float m_CustomizationCameraTimer = 5f;

	public float m_CustomizationInteractTimer = 2f;

	/// <summary>
	/// SetTutorial overwrites this on every call: 5 for episode 3, 0.1 otherwise.
	/// </summary>
	public float m_objectiveReminderTimer = 0.01f;

	public float m_telescopeTime = 0.01f;

	/// <summary>
	/// Game-state float that records the highest customization episode completed: 1, 2 or 3.
	/// </summary>
	public const string c_CustomizationKey = "CUSTOMIZATION_STATE";

	/// <summary>
	/// True from ShowMessage until ResetAlpha. SetLesson checks it to decide whether to hide the
	/// prompt, and the run timer pauses while it is true.
	/// </summary>
	private bool m_messageShown;

	/// <summary>
	/// Copied from SetInteracting. On return to free roam, a skipped interaction does not count as
	/// done.
	/// </summary>
	private bool m_interactionSkipped;

	private bool m_interactDone;

	private bool m_isFirstObjective;

	/// <summary>
	/// Delay for the current lesson, copied from one of the timer fields by SetLesson.
	/// </summary>
	private float m_lessonDelay;

	/// <summary>
	/// Handle kept so SetLesson can stop the previous lesson's timer before starting a new one.
	/// </summary>
	private Coroutine m_lessonCoroutine;

	/// <summary>
	/// Fetched lazily from the main character when an objective lesson first needs it.
	/// </summary>
	private T_C3DD66D9 m_character;

	/// <summary>
	/// Set by SetInteracting. The interact and customization handlers clear it when they act on it,
	/// so one interaction advances at most one of those checks.
	/// </summary>
	private bool m_hasInteracted;

	/// <summary>
	/// When this window is open with TopLeftActive, Update hides the tutorial panel.
	/// </summary>
	private T_B6500484 m_consequenceWindow;

	/// <summary>
	/// True if any of the four movement directions is held.
	/// </summary>
	private bool IsWalkInputHeld
	{
		get
		{
			return T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kMovementXPositive) == eInputState.kHeld || T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kMovementXNegative) == eInputState.kHeld || T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kMovementYPositive) == eInputState.kHeld || T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kMovementYNegative) == eInputState.kHeld;
		}
	}

	/// <summary>
	/// True if either camera stick axis is held or either mouse axis reads above 0.1, and only in
	/// free roam or customization mode.
	/// </summary>
	private bool IsCameraInputActive
	{
		get
		{
			bool flag = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kCameraXJoy) == eInputState.kHeld;
			bool flag2 = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kCameraYJoy) == eInputState.kHeld;
			bool flag3 = T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kCameraXMouse) > 0.1f;
			bool flag4 = T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kCameraYMouse) > 0.1f;
			bool flag5 = T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam;
			bool flag6 = T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kCustomization;
			return (flag || flag2 || flag3 || flag4) && (flag5 || flag6);
		}
	}

	private bool IsTelescopeInputHeld
	{
		get
		{
			bool flag = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kTelescopeLeft) == eInputState.kHeld;
			bool flag2 = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kTelescopeRight) == eInputState.kHeld;
			return flag || flag2;
		}
	}

	/// <summary>
	/// Update uses this to choose between a customization handler and a regular handler for
	/// episodes 1 to 3.
	/// </summary>
	private bool IsCustomizationLesson
	{
		get
		{
			return this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationCamera || this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationInteract;
		}
	}

	/// <summary>
	/// The axis check catches analog jog input that may not register as a held key.
	/// </summary>
	private bool IsRunInputHeld
	{
		get
		{
			return T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kJog) == eInputState.kHeld || T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kJog) > 0f;
		}
	}

	/// <summary>
	/// Looks up the consequence window and hooks ResetAlpha to the end of the fade tween. It then
	/// calls ResetAlpha so the window opens with the label at alpha 0, and clears the progress
	/// flags.
	/// </summary>
	public override void OnOpen()
	{
		base.OnOpen();
		this.m_consequenceWindow = T_E7B3064D.Singleton.GetWindow<T_B6500484>("ConsequenceWindow");
		// Every finished fade runs ResetAlpha, which is what brings the label alpha to 0 and lets
		// the close conditions fire.
		this.m_tweenReseter.m_tween.AddOnFinished(new EventDelegate.Callback(this.ResetAlpha));
		this.ResetAlpha();
		this.m_walkInputPressed = false;
		this.m_cameraInputPressed = false;
		this.m_runInputPressed = false;
		this.m_interactInputPressed = false;
		this.m_interactDone = false;
		this.m_runTriggerHit = false;
		this.m_interactTriggerHit = false;
		this.m_messageShown = false;
		this.m_interactionSkipped = false;
	}

	public void SetTutorial(T_64B68373.eCurrentLesson lesson, T_64B68373.eCurrentEpisode episode)
	{
		// Set before SetLesson because the timer coroutine starts inside it and reads
		// m_currentEpisode.
		this.m_currentEpisode = episode;
		this.SetLesson(lesson);
		this.m_isFirstObjective = (lesson == T_64B68373.eCurrentLesson.kObjective && episode == T_64B68373.eCurrentEpisode.kE1);
		// This reminder delay is assigned after SetLesson has already copied a delay into
		// m_lessonDelay, so it applies to later SetLesson calls to kObjective.
		if (episode == T_64B68373.eCurrentEpisode.kE3)
		{
			this.m_objectiveReminderTimer = 5f;
		}
		else
		{
			this.m_objectiveReminderTimer = 0.1f;
		}
	}

	/// <summary>
	/// Runs every frame: sets panel visibility, then runs the handler for the current episode, then
	/// checks the two window-closing conditions.
	/// </summary>
	private void Update()
	{
		// Alpha is 0 while a pause window or the consequence window's top-left content is showing,
		// and 1 otherwise. This does not change lesson state.
		if ((this.m_consequenceWindow != null && T_E7B3064D.Singleton.IsWindowOpen(this.m_consequenceWindow) && this.m_consequenceWindow.TopLeftActive) || T_E7B3064D.Singleton.IsWindowOpen("PauseWindow"))
		{
			this.m_panel.alpha = 0f;
		}
		else
		{
			this.m_panel.alpha = 1f;
		}
		switch (this.m_currentEpisode)
		{
		case T_64B68373.eCurrentEpisode.kE1:
			if (!this.IsCustomizationLesson)
			{
				this.UpdateEpisode1();
			}
			else
			{
				this.UpdateCustomizationEpisode1();
			}
			break;
		case T_64B68373.eCurrentEpisode.kE2:
			if (!this.IsCustomizationLesson)
			{
				this.UpdateEpisode2();
			}
			else
			{
				this.UpdateCustomizationEpisode2();
			}
			break;
		case T_64B68373.eCurrentEpisode.kE3:
			if (!this.IsCustomizationLesson)
			{
				this.UpdateEpisode3();
			}
			else
			{
				this.UpdateCustomizationEpisode3();
			}
			break;
		// Episode 4 has no customization handler.
		case T_64B68373.eCurrentEpisode.kE4:
			this.UpdateEpisode4();
			break;
		}
		// Each null step is checked before use. Reaching a level exit node always closes the
		// tutorial.
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_graphManager != null && T_A6E913D1.Instance.m_graphManager.CurrentGraphNode != null && T_A6E913D1.Instance.m_graphManager.CurrentGraphNode is Game.SceneNodes.LevelExitNode)
		{
			this.CloseWindow();
		}
		// All four lesson steps are done and the prompt has fully faded out.
		if (this.m_walkInputPressed && this.m_cameraInputPressed && this.m_runInputPressed && this.m_interactDone && this.m_tutorialUI.m_uiButtonLabel.alpha == 0f)
		{
			this.CloseWindow();
		}
	}

	/// <summary>
	/// Runs only in free roam while _113C1A8F5 is true. Order: walk, camera, then interact (or run
	/// if the interaction is already done), run, close. The interact lesson is not advanced here;
	/// OnGameModeChanged moves it on when the player returns to free roam after the interaction.
	/// </summary>
	private void UpdateEpisode1()
	{
		if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam && this._113C1A8F5)
		{
			if (this.m_currentLesson == T_64B68373.eCurrentLesson.kWalk)
			{
				if (this.IsWalkInputHeld)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kCamera);
					this.m_walkInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCamera)
			{
				if (this.IsCameraInputActive)
				{
					// m_interactDone is set by OnGameModeChanged when an earlier interaction was
					// not skipped; in that case the interact lesson is skipped.
					if (!this.m_interactDone)
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kInteract);
					}
					else
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kRun);
					}
					this.m_cameraInputPressed = true;
				}
			}
			else if (this.m_currentLesson != T_64B68373.eCurrentLesson.kInteract)
			{
				if (this.m_currentLesson == T_64B68373.eCurrentLesson.kRun)
				{
					// m_runInputPressed lets a jog made during an earlier lesson pass this one
					// straight away.
					if (this.IsRunInputHeld || this.m_runInputPressed)
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
						this.m_runInputPressed = true;
						if (this.m_character != null && this.m_character.IsAnimValid(CharAnimController.eCharMoveAnim.kObjectiveLookEnter) && this.m_character.m_animStates[6].time / this.m_character.m_animStates[6].length > 0.65f)
						{
							this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
						}
					}
				}
				else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kObjective)
				{
					if (this.m_character == null)
					{
						this.m_character = T_A6E913D1.Instance.m_mainCharacter;
					}
					// The objective lesson ends once the camera lock reports true and the
					// character is known.
					if (this.m_character != null && T_1928221C.IsCameraLocked())
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
					}
				}
				else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCloseWindow)
				{
					// kCloseWindow waits for the prompt's fade-out to finish before closing.
					if (this.m_tutorialUI.m_uiButtonLabel.alpha == 0f)
					{
						this.CloseWindow();
					}
				}
				else
				{
					// Any other lesson, such as a customization or telescope lesson routed here,
					// is forced to kCloseWindow without going through SetLesson. The timer's
					// lesson check then stops a stale prompt.
					this.m_currentLesson = T_64B68373.eCurrentLesson.kCloseWindow;
					_1A25B0A83.T_EF48DC26.ErrorMsg("Invalid tutorial state, closing window");
				}
			}
			// Jog is recorded in any lesson, so it can satisfy the run lesson later.
			if (T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kJog) == eInputState.kHeld || T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kJog) > 0f)
			{
				this.m_runInputPressed = true;
			}
		}
	}

	/// <summary>
	/// Not limited to free roam. Chains are walk to run to close, and camera to interact to close
	/// on the first reported interaction.
	/// </summary>
	private void UpdateEpisode2()
	{
		if (this._113C1A8F5)
		{
			if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCamera)
			{
				if (this.IsCameraInputActive)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kInteract);
					this.m_cameraInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kInteract)
			{
				if (this.m_hasInteracted)
				{
					this.CloseWindow();
					this.m_hasInteracted = false;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kWalk)
			{
				if (this.IsWalkInputHeld)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kRun);
					this.m_walkInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kRun)
			{
				if (this.IsRunInputHeld || this.m_runInputPressed)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
					this.m_walkInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kObjective)
			{
				// Outside free-look, the label is forced visible while waiting for the camera
				// lock; in free-look it is hidden. The label follows the camera mode rather than
				// the timer.
				if (!T_A6E913D1.Instance.m_followCamera.m_isFreelook)
				{
					if (this.m_character == null)
					{
						this.m_character = T_A6E913D1.Instance.m_mainCharacter;
					}
					if (this.m_tutorialUI.m_uiButtonLabel.alpha <= 0f)
					{
						this.m_tutorialUI.m_uiButtonLabel.alpha = 1f;
					}
					if (this.m_character != null && T_1928221C.IsCameraLocked())
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
					}
				}
				else if (this.m_tutorialUI.m_uiButtonLabel.alpha > 0f)
				{
					this.m_tutorialUI.m_uiButtonLabel.alpha = 0f;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCloseWindow)
			{
				if (this.m_tutorialUI.m_uiButtonLabel.alpha == 0f)
				{
					this.CloseWindow();
				}
			}
			else
			{
				this.m_currentLesson = T_64B68373.eCurrentLesson.kCloseWindow;
				_1A25B0A83.T_EF48DC26.ErrorMsg("Invalid tutorial state, closing window");
			}
		}
	}

	/// <summary>
	/// Same structure as episode 2, but walk leads to camera. A reported interaction during the
	/// camera lesson also closes the window.
	/// </summary>
	private void UpdateEpisode3()
	{
		if (this._113C1A8F5)
		{
			if (this.m_currentLesson == T_64B68373.eCurrentLesson.kWalk)
			{
				if (this.IsWalkInputHeld)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kCamera);
					this.m_walkInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCamera)
			{
				if (this.m_hasInteracted)
				{
					this.CloseWindow();
				}
				if (this.IsCameraInputActive)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kInteract);
					this.m_cameraInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kInteract)
			{
				if (this.m_hasInteracted)
				{
					this.CloseWindow();
					this.m_hasInteracted = false;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kObjective)
			{
				if (!T_A6E913D1.Instance.m_followCamera.m_isFreelook)
				{
					if (this.m_character == null)
					{
						this.m_character = T_A6E913D1.Instance.m_mainCharacter;
					}
					if (this.m_tutorialUI.m_uiButtonLabel.alpha <= 0f)
					{
						this.m_tutorialUI.m_uiButtonLabel.alpha = 1f;
					}
					if (this.m_character != null && T_1928221C.IsCameraLocked())
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
					}
				}
				else if (this.m_tutorialUI.m_uiButtonLabel.alpha > 0f)
				{
					this.m_tutorialUI.m_uiButtonLabel.alpha = 0f;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kRun)
			{
				if (this.IsRunInputHeld || this.m_runInputPressed)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
					this.m_walkInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCloseWindow)
			{
				if (this.m_tutorialUI.m_uiButtonLabel.alpha == 0f)
				{
					this.CloseWindow();
				}
			}
			else
			{
				this.m_currentLesson = T_64B68373.eCurrentLesson.kCloseWindow;
				_1A25B0A83.T_EF48DC26.ErrorMsg("Invalid tutorial state, closing window");
			}
		}
	}

	/// <summary>
	/// Like episode 3, plus a telescope lesson that has no exit here.
	/// </summary>
	private void UpdateEpisode4()
	{
		if (this._113C1A8F5)
		{
			if (this.m_currentLesson == T_64B68373.eCurrentLesson.kWalk)
			{
				if (this.IsWalkInputHeld)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kCamera);
					this.m_walkInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCamera)
			{
				if (this.m_hasInteracted)
				{
					this.CloseWindow();
				}
				if (this.IsCameraInputActive)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kInteract);
					this.m_cameraInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kInteract)
			{
				if (this.m_hasInteracted)
				{
					this.CloseWindow();
					this.m_hasInteracted = false;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kObjective)
			{
				if (!T_A6E913D1.Instance.m_followCamera.m_isFreelook)
				{
					if (this.m_character == null)
					{
						this.m_character = T_A6E913D1.Instance.m_mainCharacter;
					}
					if (this.m_tutorialUI.m_uiButtonLabel.alpha <= 0f)
					{
						this.m_tutorialUI.m_uiButtonLabel.alpha = 1f;
					}
					if (this.m_character != null && T_1928221C.IsCameraLocked())
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
					}
				}
				else if (this.m_tutorialUI.m_uiButtonLabel.alpha > 0f)
				{
					this.m_tutorialUI.m_uiButtonLabel.alpha = 0f;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kRun)
			{
				if (this.IsRunInputHeld || this.m_runInputPressed)
				{
					this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
					this.m_walkInputPressed = true;
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kTelescope)
			{
				// Kept in front of other windows every frame while the telescope lesson is active.
				T_E7B3064D.Singleton.BringToFront(this);
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCloseWindow)
			{
				if (this.m_tutorialUI.m_uiButtonLabel.alpha == 0f)
				{
					this.CloseWindow();
				}
			}
			else
			{
				this.m_currentLesson = T_64B68373.eCurrentLesson.kCloseWindow;
				_1A25B0A83.T_EF48DC26.ErrorMsg("Invalid tutorial state, closing window");
			}
		}
	}

	/// <summary>
	/// Customization path for episode 1. The stored CUSTOMIZATION_STATE marks which episodes are
	/// done, so a finished lesson is not taught again.
	/// </summary>
	private void UpdateCustomizationEpisode1()
	{
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null)
		{
			GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
			// Any stored value above 0 means episode 1 is done, so the window closes at once. For
			// example, a stored value of 2 also closes it here.
			if (currentModel != null && currentModel.HasFloatDictValue("CUSTOMIZATION_STATE") && currentModel.GetFloatDictValue("CUSTOMIZATION_STATE", 0f) > 0f)
			{
				this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
				this.CloseWindow();
				return;
			}
		}
		if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationCamera)
		{
			if (this.IsCameraInputActive)
			{
				this.SetLesson(T_64B68373.eCurrentLesson.kCustomizationInteract);
			}
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationInteract && this.m_hasInteracted)
		{
			// Cleared first so the same interaction is not read again.
			this.m_hasInteracted = false;
			this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
			this.CloseWindow();
			if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null)
			{
				GameStateModel currentModel2 = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
				if (currentModel2 != null)
				{
					// Records 1. Episode 2's check (above 1) still lets its own lesson run.
					T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("CUSTOMIZATION_STATE", 1f);
				}
			}
		}
	}

	/// <summary>
	/// Same as episode 1 with the threshold raised: skips if the stored value is above 1, and
	/// records 2 on completion.
	/// </summary>
	private void UpdateCustomizationEpisode2()
	{
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null)
		{
			GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
			if (currentModel != null && currentModel.HasFloatDictValue("CUSTOMIZATION_STATE") && currentModel.GetFloatDictValue("CUSTOMIZATION_STATE", 0f) > 1f)
			{
				this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
				this.CloseWindow();
				return;
			}
		}
		if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationCamera)
		{
			if (this.IsCameraInputActive)
			{
				this.SetLesson(T_64B68373.eCurrentLesson.kCustomizationInteract);
			}
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationInteract && this.m_hasInteracted)
		{
			this.m_hasInteracted = false;
			this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
			this.CloseWindow();
			if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null)
			{
				GameStateModel currentModel2 = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
				if (currentModel2 != null)
				{
					T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("CUSTOMIZATION_STATE", 2f);
				}
			}
		}
	}

	/// <summary>
	/// Same pattern with threshold 2, recording 3 on completion.
	/// </summary>
	private void UpdateCustomizationEpisode3()
	{
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null)
		{
			GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
			if (currentModel != null && currentModel.HasFloatDictValue("CUSTOMIZATION_STATE") && currentModel.GetFloatDictValue("CUSTOMIZATION_STATE", 0f) > 2f)
			{
				this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
				this.CloseWindow();
				return;
			}
		}
		if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationCamera)
		{
			if (this.IsCameraInputActive)
			{
				this.SetLesson(T_64B68373.eCurrentLesson.kCustomizationInteract);
			}
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationInteract && this.m_hasInteracted)
		{
			this.m_hasInteracted = false;
			this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
			this.CloseWindow();
			if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null)
			{
				GameStateModel currentModel2 = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
				if (currentModel2 != null)
				{
					T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("CUSTOMIZATION_STATE", 3f);
				}
			}
		}
	}

	/// <summary>
	/// The only place that starts lesson timers. Order matters: the old coroutine stops first so
	/// its prompt cannot appear for the new lesson, and a visible prompt is faded out.
	/// </summary>
	private void SetLesson(T_64B68373.eCurrentLesson lesson)
	{
		this.StopLessonTimer();
		if (this.m_messageShown)
		{
			this.HideMessage();
		}
		this.m_currentLesson = lesson;
		// kCloseWindow starts no timer, so no prompt appears while waiting to close.
		if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCloseWindow)
		{
			return;
		}
		// Chooses the delay for the lesson; for example, kRun with m_runTimer 2 gives a prompt
		// after 2 counted seconds.
		if (this.m_currentLesson == T_64B68373.eCurrentLesson.kWalk)
		{
			this.m_lessonDelay = this.m_walkTimer;
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCamera)
		{
			this.m_lessonDelay = this.m_cameraTimer;
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kInteract)
		{
			this.m_lessonDelay = this.m_interactTimer;
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kRun)
		{
			this.m_lessonDelay = this.m_runTimer;
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kObjective)
		{
			this.m_lessonDelay = this.m_objectiveReminderTimer;
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationCamera)
		{
			this.m_lessonDelay = this.m_CustomizationCameraTimer;
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationInteract)
		{
			this.m_lessonDelay = this.m_CustomizationInteractTimer;
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kTelescope)
		{
			this.m_lessonDelay = this.m_telescopeTime;
		}
		this.StartLessonTimer();
	}

	/// <summary>
	/// Makes the label fully visible and activates the UI before the fade starts, then sends the
	/// lesson and episode to the UI to pick the text.
	/// </summary>
	private void ShowMessage()
	{
		this.m_tutorialUI.m_uiButtonLabel.alpha = 1f;
		this.m_tutorialUI.gameObject.SetActive(true);
		this.m_messageShown = true;
		this.m_tweenReseter.ResetTweenIfChangingEnabled(false);
		this.m_tutorialUI.SetMessage(this.m_currentLesson, this.m_currentEpisode);
	}

	/// <summary>
	/// Fades the prompt out. The tween's finish callback, ResetAlpha, then clears the label and
	/// m_messageShown.
	/// </summary>
	private void HideMessage()
	{
		if (this.m_tweenReseter != null)
		{
			this.m_tweenReseter.ResetTweenIfChangingEnabled(true);
		}
	}

	private void StartLessonTimer()
	{
		// StartCoroutine runs the routine up to its first yield immediately, so the routine sees
		// the values SetLesson has just set.
		this.m_lessonCoroutine = base.StartCoroutine(this.LessonTimerRoutine());
	}

	private void StopLessonTimer()
	{
		if (this.m_lessonCoroutine != null)
		{
			base.StopCoroutine(this.m_lessonCoroutine);
		}
	}

	/// <summary>
	/// Counts deltaTime up to m_lessonDelay under rules chosen by the starting lesson, then shows
	/// the prompt only if the lesson has not changed meanwhile.
	/// </summary>
	private System.Collections.IEnumerator LessonTimerRoutine()
	{
		float curTime = 0f;
		// Snapshot used at the end to detect a direct change of m_currentLesson that bypassed
		// SetLesson.
		T_64B68373.eCurrentLesson internalCurrentLesson = this.m_currentLesson;
		// Run timing: nothing counts outside free roam or while a prompt is showing. Outside
		// episode 3, counting starts only after the first movement input; for example, walking
		// then 2 seconds of free roam shows the run prompt.
		if (this.m_currentLesson == T_64B68373.eCurrentLesson.kRun)
		{
			bool hasWalked = false;
			while (curTime < this.m_lessonDelay)
			{
				if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam && !this.m_messageShown)
				{
					if (T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kMovementXPositive) == eInputState.kHeld || T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kMovementXNegative) == eInputState.kHeld || T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kMovementYPositive) == eInputState.kHeld || (T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyState(eGameInput.kMovementYNegative) == eInputState.kHeld && !hasWalked))
					{
						hasWalked = true;
					}
					if (this.m_currentEpisode != T_64B68373.eCurrentEpisode.kE3)
					{
						if (hasWalked)
						{
							curTime += Time.deltaTime;
						}
					}
					else
					{
						curTime += Time.deltaTime;
					}
				}
				yield return new WaitForEndOfFrame();
			}
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kInteract)
		{
			while (curTime < this.m_lessonDelay)
			{
				// In episode 1 the interact timer waits for m_interactTriggerHit and free roam;
				// other episodes count at once.
				if (this.m_currentEpisode != T_64B68373.eCurrentEpisode.kE1)
				{
					curTime += Time.deltaTime;
				}
				else if (this.m_interactTriggerHit && T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam)
				{
					curTime += Time.deltaTime;
				}
				yield return new WaitForEndOfFrame();
			}
		}
		else if (this.IsCustomizationLesson)
		{
			// Customization timing counts continuously, regardless of game mode.
			while (curTime < this.m_lessonDelay)
			{
				curTime += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
		}
		else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kTelescope)
		{
			while (curTime < this.m_lessonDelay)
			{
				curTime += Time.deltaTime;
				// Waits one frame per step instead of until end of frame; counting is otherwise
				// unconditional.
				yield return null;
			}
		}
		else
		{
			while (curTime < this.m_lessonDelay)
			{
				// Default lessons (walk, camera, objective) count only in free roam, so menus and
				// cutscenes pause the countdown.
				if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam)
				{
					curTime += Time.deltaTime;
				}
				yield return new WaitForEndOfFrame();
			}
		}
		// The time check is always true after the loops; the lesson comparison is the real guard.
		if (curTime >= this.m_lessonDelay && internalCurrentLesson == this.m_currentLesson)
		{
			this.ShowMessage();
		}
		curTime = 0f;
		yield return null;
	}

	private void HideContent()
	{
		// Assumes the window's visible content is its first child.
		base.transform.GetChild(0).gameObject.SetActive(false);
	}

	private void ShowContent()
	{
		base.transform.GetChild(0).gameObject.SetActive(true);
	}

	/// <summary>
	/// Reacts to game-mode changes. Entering the main menu closes the window; leaving to any mode
	/// other than free roam or customization hides the first child. Returning to free roam shows
	/// content again and may advance the lesson.
	/// </summary>
	private void OnGameModeChanged(eGameMode newMode, eGameMode previousMode)
	{
		if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kMainMenu)
		{
			this.CloseWindow();
		}
		if (newMode == eGameMode.kFreeRoam)
		{
			this.ShowContent();
			if (this.m_currentLesson == T_64B68373.eCurrentLesson.kWalk)
			{
				// Restarts the walk timer from zero and clears any visible prompt.
				this.SetLesson(T_64B68373.eCurrentLesson.kWalk);
				this.ResetAlpha();
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kCamera && this.m_interactTriggerHit)
			{
				if (!this.m_interactionSkipped)
				{
					this.m_interactDone = true;
				}
				this.m_tweenReseter.ResetTweenIfChangingEnabled(false);
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kInteract && this.m_interactTriggerHit)
			{
				// A completed interaction moves on to run, or straight to close if jog was already
				// pressed. A skipped one only resets or replays the prompt.
				if (!this.m_interactionSkipped)
				{
					this.ResetAlpha();
					this.m_interactDone = true;
					if (this.m_runInputPressed)
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
					}
					else
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kRun);
					}
				}
				else if (!this.m_messageShown)
				{
					this.ResetAlpha();
				}
				else
				{
					this.m_tweenReseter.ResetTweenIfChangingEnabled(false);
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kRun && this.m_interactTriggerHit)
			{
				if (!this.m_interactionSkipped)
				{
					this.ResetAlpha();
					if (this.m_runInputPressed)
					{
						this.SetLesson(T_64B68373.eCurrentLesson.kCloseWindow);
					}
				}
				else if (!this.m_messageShown)
				{
					this.ResetAlpha();
				}
				else
				{
					this.m_tweenReseter.ResetTweenIfChangingEnabled(false);
				}
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kObjective)
			{
				this.m_tweenReseter.ResetTweenIfChangingEnabled(false);
			}
			else if (this.m_currentLesson == T_64B68373.eCurrentLesson.kTelescope)
			{
				if (newMode == eGameMode.kCutscene)
				{
					this.m_tutorialUI.m_uiButtonLabel.alpha = 0f;
				}
				else
				{
					this.m_tutorialUI.m_uiButtonLabel.alpha = 1f;
					this.m_tweenReseter.ResetTween(false);
				}
			}
			// Outside episode 1 the run prompt's tween is restarted on return to free roam.
			if (this.m_currentEpisode != T_64B68373.eCurrentEpisode.kE1 && this.m_currentLesson == T_64B68373.eCurrentLesson.kRun)
			{
				this.m_tweenReseter.ResetTweenIfChangingEnabled(false);
			}
		}
		else if (newMode == eGameMode.kCustomization)
		{
			this.m_tweenReseter.ResetTweenIfChangingEnabled(false);
		}
		else
		{
			this.HideContent();
		}
	}

	/// <summary>
	/// Puts the prompt back to its hidden start state: tween set to play forward but disabled,
	/// label alpha 0, m_messageShown cleared. The alpha-0 close checks depend on this.
	/// </summary>
	public void ResetAlpha()
	{
		this.m_tweenReseter.m_playForward = true;
		this.m_tweenReseter.m_tween.enabled = false;
		this.m_tutorialUI.m_uiButtonLabel.alpha = 0f;
		this.m_messageShown = false;
		this.m_tweenReseter.ResetTweenIfChangingEnabled(false);
	}

	public override void _Close()
	{
		// Tells the UI to show its close-state message before the base close runs.
		this.m_tutorialUI.SetMessage(T_64B68373.eCurrentLesson.kCloseWindow, this.m_currentEpisode);
		base._Close();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	public override void OnDisable()
	{
		// Pairs with the registration in OnEnable. The tutorial UI object is deactivated on
		// disable.
		T_A6E913D1.Instance.m_gameModeManager.UnregisterOnModeChanged(new Action<eGameMode, eGameMode>(this.OnGameModeChanged));
		this.m_tutorialUI.gameObject.SetActive(false);
		base.OnDisable();
	}

	public override void OnEnable()
	{
		T_A6E913D1.Instance.m_gameModeManager.RegisterOnModeChanged(new Action<eGameMode, eGameMode>(this.OnGameModeChanged));
		// The UI starts inactive; only ShowMessage activates it.
		this.m_tutorialUI.gameObject.SetActive(false);
		base.OnEnable();
	}

	/// <summary>
	/// Sets m_hasInteracted, which the interact and customization handlers act on and clear. The
	/// skipped value decides whether OnGameModeChanged treats the interaction as done.
	/// </summary>
	public void SetInteracting(bool interacting, bool skipped)
	{
		this.m_hasInteracted = true;
		this.m_interactionSkipped = skipped;
	}
}
