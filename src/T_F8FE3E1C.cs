/*
 * Runs a freeroam HUD: a shared static list of hotspots, each given a pooled name label, from
 * which Update may pick one per frame and show the interact widget for it, plus SMS,
 * graffiti-alert and burner notifications. Awake builds the label pool, and AddTrigger accepts
 * nothing until it has run; AddTrigger and RemoveTrigger are static, so any code can fill or empty
 * the list. Each Update saves the follow camera pose, may aim the camera along the eye-tracker
 * gaze so the angle test follows the gaze, and puts the pose back at the end. Notifications raised
 * while the object is inactive are held in pending flags and shown by OnEnable, and CheckBurnerSMS
 * hides the burner prompt while an SMS or graffiti alert is pending.
 */
using System;
using System.Collections.Generic;
using _15C6DD6D9._14FDF87F1;
using Tobii.Gaming;
using UnityEngine;

public class T_F8FE3E1C : T_A67E7A0
{
	/// <summary>
	/// Called at the end of Update and from HideAllUI, so the early return in Update after hiding
	/// also undoes the gaze aiming.
	/// </summary>
	private void RestoreFollowCamera()
	{
		// Only a pose that Update saved this frame is put back.
		if (MainCameraUtility.main == null || T_A6E913D1.Instance.m_followCamera == null)
		{
			return;
		}
		T_A6E913D1.Instance.m_followCamera.gameObject.transform.rotation = m_savedCameraRotation;
		T_A6E913D1.Instance.m_followCamera.gameObject.transform.position = m_savedCameraPosition;
	}

	/// <summary>
	/// Raised from Awake once the label pool exists, so handlers can already add triggers.
	/// </summary>
	public static event Action OnReady;

	public override void Awake()
	{
		base.Awake();
		m_nameUI.gameObject.SetActive(false);
		// The scene's own m_nameUI acts as the template, and the pool is parented to the
		// template's parent.
		s_namePool = new T_6324229(m_nameUI.gameObject, m_nameUI.transform.parent, 10, 0);
		// The hidden template joins the pool as well, giving one more label than the ten from
		// AddObjects.
		s_namePool.Add(m_nameUI);
		s_namePool.AddObjects(10);
		s_namePoolReady = true;
		if (T_F8FE3E1C.OnReady != null)
		{
			T_F8FE3E1C.OnReady();
		}
		// Passing true makes each hide also run CheckBurnerSMS, and HideBurner(true) drops any
		// pending burner notice.
		HideSMSNotification(true);
		HideGraffitiAlertNotification(true);
		HideBurner(true);
		s_smsParams = new CriAudioManager.CriPlayParams("SMS_Alert", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
		// Removed again in OnDestroy so the static event holds no reference to a destroyed window.
		UICamera.onSchemeChange += SetControlType;
		SetControlType();
	}

	public override void OnEnable()
	{
		base.OnEnable();
		// Flushes notifications deferred while inactive; the else branches hide without running
		// CheckBurnerSMS.
		if (m_pendingSMS)
		{
			DisplaySMSNotification();
			m_pendingSMS = false;
		}
		else
		{
			HideSMSNotification(false);
		}
		if (m_pendingGraffitiAlert)
		{
			ShowGraffitiAlertNotification();
			m_pendingGraffitiAlert = false;
		}
		else
		{
			HideGraffitiAlertNotification(false);
		}
		ShowNames();
		HideInteractToLeave();
	}

	public override void OnDisable()
	{
		base.OnDisable();
		m_interactUI.ClearHotSpot();
		m_interactUI.gameObject.SetActive(false);
	}

	public override void UpdateAcceptingInput()
	{
		base.UpdateAcceptingInput();
		// Reacts only when the base flag _113C1A8F5 changes, not on every call.
		if (m_wasAcceptingInput == base._113C1A8F5)
		{
			return;
		}
		if (base._113C1A8F5)
		{
			if (m_interactUI && m_interactUI.m_choiceUI)
			{
				m_interactUI.m_choiceUI.UpdateAcceptingInput(true);
			}
			if (m_interactUI.hotSpotObj != null)
			{
				m_interactUI.gameObject.SetActive(true);
			}
			for (int i = 0; i < T_F8FE3E1C.s_currentTriggers.Count; i++)
			{
				// Only fully transparent labels are faded back in, leaving ones mid-fade alone.
				if (T_F8FE3E1C.s_currentTriggers[i].m_nameUI != null && T_F8FE3E1C.s_currentTriggers[i].m_nameUI.m_widget.alpha == 0f)
				{
					T_F8FE3E1C.s_currentTriggers[i].m_nameUI.Visible(true, false);
				}
			}
			T_F8FE3E1C.s_hideUI = false;
		}
		else
		{
			// The as-cast yields null for any other node type, which takes the hide-everything
			// path.
			T_BBB6DDD9 node = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as T_BBB6DDD9;
			if (node == null || node.freeroamObject == null || !node.freeroamObject.isFreeLook)
			{
				// Setting s_hideUI makes AddTrigger refuse new hotspots and makes Update call
				// HideAllUI every frame until input returns.
				T_F8FE3E1C.s_hideUI = true;
				HideAllUI();
			}
			else
			{
				// In free look the triggers stay in the list; only the widgets are hidden, so they
				// reappear when input comes back.
				m_interactUI.gameObject.SetActive(false);
				for (int j = 0; j < T_F8FE3E1C.s_currentTriggers.Count; j++)
				{
					if (T_F8FE3E1C.s_currentTriggers[j].m_nameUI != null)
					{
						T_F8FE3E1C.s_currentTriggers[j].m_nameUI.Visible(false, true);
					}
				}
			}
		}
		m_wasAcceptingInput = base._113C1A8F5;
		CheckBurnerSMS();
	}

	public static void AddAllTriggers(List<ST_Hotspot> triggers)
	{
		for (int i = 0; i < triggers.Count; i++)
		{
			// Unity's == null also catches destroyed hotspots; disabled hotspot objects are
			// skipped.
			if (!(triggers[i] == null) && triggers[i].m_hotspotObj.Enabled)
			{
				T_F8FE3E1C.AddTrigger(triggers[i], false);
			}
		}
	}

	public static void RemoveAllTriggers()
	{
		// Each pass removes the current last entry, so the list is empty after Count passes;
		// labels stay attached to their triggers.
		for (int i = T_F8FE3E1C.s_currentTriggers.Count - 1; i >= 0; i--)
		{
			T_F8FE3E1C.RemoveTrigger(T_F8FE3E1C.s_currentTriggers[T_F8FE3E1C.s_currentTriggers.Count - 1], true);
		}
	}

	public static void AddTrigger(ST_Hotspot trigger, bool forceRefresh = false)
	{
		// Hotspots carrying a T_3BE79CFB component are never listed.
		if (trigger == null || trigger.GetComponent<T_3BE79CFB>() != null)
		{
			return;
		}
		if (T_F8FE3E1C.s_namePool == null)
		{
			return;
		}
		// Triggers flagged isOnlyTrigger never get a name label or enter the list.
		if (T_F8FE3E1C.s_hideUI || trigger.isOnlyTrigger)
		{
			return;
		}
		// No duplicate check here; callers can use HasTrigger first.
		T_F8FE3E1C.s_currentTriggers.Add(trigger);
		// A label kept from an earlier RemoveTrigger is reused rather than taking another from the
		// pool.
		if (trigger.m_nameUI == null)
		{
			// The as-cast gives null if the pooled object is not a ChoiceWidget, hence the check
			// below.
			trigger.m_nameUI = (s_namePool.GetObject(true) as ChoiceWidget);
		}
		if (trigger.m_nameUI != null)
		{
			trigger.m_nameUI.SetHotSpot(trigger, forceRefresh);
			trigger.m_nameUI.transform.localRotation = Quaternion.identity;
		}
		trigger.Select(false, false);
	}

	public static void RemoveTrigger(ST_Hotspot trigger, bool immediate = false)
	{
		T_F8FE3E1C.s_currentTriggers.Remove(trigger);
		// immediate=true passes false to ClearHotSpot; the label stays on the trigger for reuse by
		// AddTrigger.
		if (trigger.m_nameUI != null)
		{
			trigger.m_nameUI.ClearHotSpot(!immediate);
		}
	}

	public static bool HasTrigger(ST_Hotspot trigger)
	{
		return T_F8FE3E1C.s_currentTriggers.Contains(trigger);
	}

	public void Update()
	{
		// The pose is saved every frame so RestoreFollowCamera can undo the gaze aiming below.
		if (MainCameraUtility.main != null && T_A6E913D1.Instance.m_followCamera != null)
		{
			m_savedCameraRotation = T_A6E913D1.Instance.m_followCamera.gameObject.transform.rotation;
			m_savedCameraPosition = T_A6E913D1.Instance.m_followCamera.gameObject.transform.position;
			ExtendedViewBase.GrabExtendedView<ExtendedViewFirstPerson>(MainCameraUtility.main, ref m_extendedViewCamera, ref m_extendedView);
			if (m_extendedView != null && Opt_GraphicsPrefs.EyeTracking.IsWorldInteractionAvailable())
			{
				GazePoint gazePoint = global::Tobii.Gaming.TobiiAPI.GetGazePoint();
				if (gazePoint.IsRecent())
				{
					// Gaze viewport coordinates become a ray from the extended-view camera; the
					// follow camera is moved there and turned along it, so the angle test selects
					// what the player looks at.
					Vector3 position = new Vector3(gazePoint.Viewport.x, gazePoint.Viewport.y, 10f);
					Ray ray = m_extendedView.CameraWithExtendedView.ViewportPointToRay(position);
					Quaternion rotation = Quaternion.LookRotation(ray.direction);
					T_A6E913D1.Instance.m_followCamera.gameObject.transform.position = m_extendedView.CameraWithExtendedView.transform.position;
					T_A6E913D1.Instance.m_followCamera.gameObject.transform.rotation = rotation;
				}
			}
		}
		// HideAllUI also restores the camera, so the early return is safe for the saved pose.
		if (T_F8FE3E1C.s_hideUI)
		{
			HideAllUI();
			return;
		}
		if (base._113C1A8F5)
		{
			if (T_D4EA31BB.s_ui3DCamera.m_camera.fieldOfView != MainCameraUtility.main.fieldOfView)
			{
				T_D4EA31BB.s_ui3DCamera.m_camera.fieldOfView = MainCameraUtility.main.fieldOfView;
			}
			// A direct cast here, unlike the as-cast in UpdateAcceptingInput; exiting needs
			// canExitWithKey and a default exit target.
			if (T_F8FE3E1C.s_isFreeLook && T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kActionRight, true, true, true) == eInputState.kDown)
			{
				T_BBB6DDD9 node = (T_BBB6DDD9)T_A6E913D1.Instance.m_graphManager.CurrentGraphNode;
				if (node != null)
				{
					if (node.freeroamObject.canExitWithKey && node.freeroamObject.defaultExitTarget != null)
					{
						T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode = true;
						node.m_exitGraphObject = node.freeroamObject.defaultExitTarget;
					}
				}
			}
			if (T_F8FE3E1C.s_currentTriggers.Count > 0 && T_A6E913D1.Instance.m_followCamera != null)
			{
				// 180 degrees accepts any direction; in free look the cone is a third of the field
				// of view, e.g. 60 gives 20 degrees.
				float maxAngle = 180f;
				if (T_F8FE3E1C.s_isFreeLook)
				{
					maxAngle = MainCameraUtility.main.fieldOfView / 3f;
				}
				int bestIndex = -1;
				float freeLookScale = 1f;
				// Starts from the widget's current scale and only changes when the hotspot it
				// already holds is met in the loop.
				float interactScale = this.m_interactUI.transform.localScale.x;
				for (int i = 0; i < T_F8FE3E1C.s_currentTriggers.Count; i++)
				{
					if (T_F8FE3E1C.s_currentTriggers[i].m_pointAt == null)
					{
						continue;
					}
					float distance = Vector3.Distance(T_F8FE3E1C.s_currentTriggers[i].m_pointAt.transform.position, T_A6E913D1.Instance.m_followCamera.gameObject.transform.position);
					if (T_F8FE3E1C.s_isFreeLook)
					{
						interactScale = 1f;
						// Example: distance 5, factor 0.4, field of view 60 gives (3 + 1) × 0.4 ×
						// 2 = 3.2.
						freeLookScale = (Mathf.Max(0f, distance - 2f) + 1f) * this.m_distanceScaleFactor * (MainCameraUtility.main.fieldOfView / 30f);
						T_F8FE3E1C.s_currentTriggers[i].m_nameUI.transform.localScale = new Vector3(freeLookScale, freeLookScale, 1f);
					}
					else
					{
						float nameScale = 1f;
						if (T_F8FE3E1C.s_currentTriggers[i] != null && T_F8FE3E1C.s_currentTriggers[i].m_nameUI != null)
						{
							// Example: distance 10 gives (7 + 1) × 0.28 = 2.24; distance 4 gives
							// 0.56, raised to 1; distance 15 gives 3.64, capped at 3.5.
							nameScale = (Mathf.Max(0f, distance - 3f) + 1f) * 0.28f;
							nameScale = Mathf.Max(1f, nameScale);
							nameScale = Mathf.Min(nameScale, 3.5f);
							T_F8FE3E1C.s_currentTriggers[i].m_nameUI.transform.localScale = new Vector3(nameScale, nameScale, 1f);
						}
						if (this.m_interactUI.hotSpotObj == T_F8FE3E1C.s_currentTriggers[i])
						{
							interactScale = nameScale;
						}
					}
					Vector3 toHotspot = T_F8FE3E1C.s_currentTriggers[i].m_pointAt.transform.position - T_A6E913D1.Instance.m_followCamera.gameObject.transform.position;
					float angle = Vector3.Angle(toHotspot, T_A6E913D1.Instance.m_followCamera.gameObject.transform.forward);
					if (T_F8FE3E1C.s_currentTriggers[i].usesAngleInteract)
					{
						// Yaw is measured on the flat plane from the hotspot back toward the
						// camera; a camera one unit to world −x of the hotspot gives 90 degrees,
						// negated to −90 by the cross-product sign.
						toHotspot.y = 0f;
						float yawAngle = Vector3.Angle(-toHotspot, Vector3.forward);
						if (Vector3.Cross(toHotspot, Vector3.forward).y < 0f)
						{
							yawAngle *= -1f;
						}
						if (!T_F8FE3E1C.s_currentTriggers[i].GetAngleInteractValid(yawAngle))
						{
							continue;
						}
					}
					// Each accepted hotspot shrinks maxAngle to its angle, so the winner is the
					// one nearest the view centre; ties keep the earlier index. Outside free look
					// it must also be within m_interactDistanceOverride of the camera or the main
					// character.
					if (angle < maxAngle)
					{
						if (T_F8FE3E1C.s_isFreeLook)
						{
							maxAngle = angle;
							bestIndex = i;
							this.m_interactUI.transform.localScale = new Vector3(freeLookScale, freeLookScale, 1f);
						}
						else if (distance < T_F8FE3E1C.s_currentTriggers[i].m_interactDistanceOverride)
						{
							maxAngle = angle;
							bestIndex = i;
							this.m_interactUI.transform.localScale = Vector2.one * interactScale;
						}
						else if (T_A6E913D1.Instance.m_mainCharacter != null && Vector3.Distance(T_F8FE3E1C.s_currentTriggers[i].m_pointAt.transform.position, T_A6E913D1.Instance.m_mainCharacter.transform.position) < T_F8FE3E1C.s_currentTriggers[i].m_interactDistanceOverride)
						{
							maxAngle = angle;
							bestIndex = i;
							this.m_interactUI.transform.localScale = Vector2.one * interactScale;
						}
					}
				}
				if (bestIndex >= 0)
				{
					float hotspotDistanceFromFollowCam = Vector3.Distance(T_F8FE3E1C.s_currentTriggers[bestIndex].m_pointAt.transform.position, T_A6E913D1.Instance.m_followCamera.gameObject.transform.position);
					// Three ways to show the winner: after a gaze dwell, after the input gate with
					// no dwell, or at once.
					if (Opt_GraphicsPrefs.EyeTracking.IsWorldInteractionAvailable())
					{
						ST_Hotspot trigger = T_F8FE3E1C.s_currentTriggers[bestIndex];
						// Switching to another hotspot restarts the dwell timer.
						if (m_gazedTrigger != trigger)
						{
							m_gazeStartTime = Time.unscaledTime;
							m_gazedTrigger = trigger;
						}
						// Passes when not in hotspot range or when interact was just released, and
						// only in freeroam mode while unpaused.
						bool interactPress = (!T_408CFC35.s_inHotspotRange || T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteract, true, true, true) == eInputState.kUp) && T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam && !T_A6E913D1.Instance.Paused;
						// The same hotspot must stay selected for more than m_gazeDwellTime (0.6
						// s) of unscaled time.
						if (interactPress && Time.unscaledTime - this.m_gazeStartTime > this.m_gazeDwellTime)
						{
							this.ScaleInteractUI(T_F8FE3E1C.s_currentTriggers[bestIndex], hotspotDistanceFromFollowCam, interactScale, freeLookScale);
							this.ShowInteractUI(bestIndex);
						}
					}
					else if (Opt_GraphicsPrefs.EyeTracking.IsExtendedViewAvailable())
					{
						bool interactPress2 = (!T_408CFC35.s_inHotspotRange || T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteract, true, true, true) == eInputState.kUp) && T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam && !T_A6E913D1.Instance.Paused;
						if (interactPress2)
						{
							this.ScaleInteractUI(T_F8FE3E1C.s_currentTriggers[bestIndex], hotspotDistanceFromFollowCam, interactScale, freeLookScale);
							this.ShowInteractUI(bestIndex);
						}
					}
					else
					{
						this.ScaleInteractUI(T_F8FE3E1C.s_currentTriggers[bestIndex], hotspotDistanceFromFollowCam, interactScale, freeLookScale);
						this.ShowInteractUI(bestIndex);
					}
				}
				else
				{
					// Clearing m_gazedTrigger makes the next selection start a fresh dwell.
					HideInteractUI();
					m_gazedTrigger = null;
				}
			}
			else
			{
				m_interactUI.ClearHotSpot();
				HideInteractUI();
			}
			if (this.m_hasBurnerNotification)
			{
				// m_burnerKeyAvailable comes from CheckBurnerSMS and is passed through to the
				// input query.
				if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kOpenBurner, true, true, this.m_burnerKeyAvailable) == eInputState.kDown)
				{
					T_A6E913D1.Instance.m_dawnUI.OpenBurnerSMS();
				}
			}
			else
			{
				// With no burner notice pending this hides the burner prompt.
				this.CheckBurnerSMS();
			}
		}
		this.RestoreFollowCamera();
	}

	/// <summary>
	/// Repeats the loop's scale choice for the chosen hotspot; if neither distance test passes, the
	/// scale is left unchanged.
	/// </summary>
	private void ScaleInteractUI(ST_Hotspot trigger, float distance, float nearScale, float freeLookScale)
	{
		if (trigger == null)
		{
			return;
		}
		if (T_F8FE3E1C.s_isFreeLook)
		{
			this.m_interactUI.transform.localScale = new Vector3(freeLookScale, freeLookScale, 1f);
			return;
		}
		if (distance < trigger.m_interactDistanceOverride)
		{
			this.m_interactUI.transform.localScale = Vector2.one * nearScale;
			return;
		}
		if (T_A6E913D1.Instance.m_mainCharacter != null && Vector3.Distance(trigger.m_pointAt.transform.position, T_A6E913D1.Instance.m_mainCharacter.transform.position) < trigger.m_interactDistanceOverride)
		{
			this.m_interactUI.transform.localScale = Vector2.one * nearScale;
		}
	}

	/// <summary>
	/// Empties the trigger list but keeps a pending burner notice, since HideBurner gets false.
	/// </summary>
	private void HideAllUI()
	{
		this.HideInteractUI();
		T_F8FE3E1C.RemoveAllTriggers();
		this.HideBurner(false);
		this.RestoreFollowCamera();
	}

	/// <summary>
	/// The interact widget's hotspot label is hidden with a different second argument than the
	/// others.
	/// </summary>
	public void HideNames()
	{
		for (int i = 0; i < T_F8FE3E1C.s_currentTriggers.Count; i++)
		{
			if (T_F8FE3E1C.s_currentTriggers[i].m_nameUI != null)
			{
				T_F8FE3E1C.s_currentTriggers[i].m_nameUI.Visible(false, false);
			}
		}
		if (this.m_interactUI.hotSpotObj != null && this.m_interactUI.hotSpotObj.m_nameUI != null)
		{
			this.m_interactUI.hotSpotObj.m_nameUI.Visible(false, true);
		}
	}

	public void ShowNames()
	{
		for (int i = 0; i < T_F8FE3E1C.s_currentTriggers.Count; i++)
		{
			if (T_F8FE3E1C.s_currentTriggers[i].m_nameUI != null)
			{
				T_F8FE3E1C.s_currentTriggers[i].m_nameUI.Visible(true, true);
			}
		}
	}

	/// <summary>
	/// Called every frame for the winner, so it rebinds the widget only when the hotspot's
	/// m_pointAt differs from the current anchor.
	/// </summary>
	public void ShowInteractUI(int index)
	{
		if (T_F8FE3E1C.s_currentTriggers[index].isOnlyTrigger)
		{
			return;
		}
		// While the interact-to-leave prompt is up, the normal interact widget stays hidden.
		if (this.m_showingInteractToLeave)
		{
			this.HideInteractUI();
			return;
		}
		if (this.m_interactUI != null && this.m_interactUI.m_choiceUI != null)
		{
			this.m_interactUI.m_choiceUI.UpdateAcceptingInput(true);
		}
		if (T_F8FE3E1C.s_currentTriggers[index].m_pointAt != this.m_interactUI.m_anchor.m_anchorObj)
		{
			this.m_interactUI.SetHotspot(T_F8FE3E1C.s_currentTriggers[index]);
			this.m_interactUI.gameObject.SetActive(true);
		}
		// The widget replaces the hotspot's name label, which HideInteractUI shows again.
		if (T_F8FE3E1C.s_currentTriggers[index].m_nameUI != null)
		{
			T_F8FE3E1C.s_currentTriggers[index].m_nameUI.Visible(false, true);
		}
	}

	public void HideInteractUI()
	{
		// The label must be restored before ClearHotSpot drops the hotspot reference.
		if (this.m_interactUI.hotSpotObj != null && this.m_interactUI.hotSpotObj.m_nameUI != null)
		{
			this.m_interactUI.hotSpotObj.m_nameUI.Visible(true, true);
		}
		this.m_interactUI.ClearHotSpot();
		this.m_interactUI.gameObject.SetActive(false);
		// Resetting this makes the input gate in Update pass on the next selection.
		T_408CFC35.s_inHotspotRange = false;
	}

	public void ResetInteractUI()
	{
		if (this.m_interactUI != null && this.m_interactUI.m_choiceUI != null)
		{
			this.m_interactUI.m_choiceUI.UpdateAcceptingInput(true);
		}
		if (this.m_interactUI.hotSpotObj != null)
		{
			// The hotspot is kept so the widget can be cleared and bound to it again.
			ST_Hotspot hotSpotObj = this.m_interactUI.hotSpotObj;
			this.m_interactUI.ClearHotSpot();
			this.m_interactUI.SetHotspot(hotSpotObj);
			eInputState inputState = T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteract, true, true, true);
			// A press already down or held restarts interaction so it is not lost by the rebind.
			if (inputState == eInputState.kDown || inputState == eInputState.kHeld)
			{
				this.m_interactUI.m_choiceUI.StartInteracting();
			}
		}
	}

	/// <summary>
	/// Unlike RemoveAllTriggers, this leaves every label bound to its hotspot.
	/// </summary>
	public void ResetHotspots()
	{
		T_F8FE3E1C.s_currentTriggers.Clear();
	}

	public void ResetHotspot(string tag)
	{
		for (int i = 0; i < T_F8FE3E1C.s_currentTriggers.Count; i++)
		{
			// Tags match case-insensitively; every matching hotspot gets its label
			// force-refreshed, and the widget is rebound if it holds that hotspot.
			if (T_F8FE3E1C.s_currentTriggers[i].m_hotspotObj != null && T_F8FE3E1C.s_currentTriggers[i].m_hotspotObj.tagReference.Equals(tag, StringComparison.InvariantCultureIgnoreCase))
			{
				ST_Hotspot trigger = null;
				trigger = T_F8FE3E1C.s_currentTriggers[i];
				T_F8FE3E1C.s_currentTriggers[i].m_nameUI.SetHotSpot(T_F8FE3E1C.s_currentTriggers[i], true);
				if (this.m_interactUI.hotSpotObj == trigger)
				{
					this.ResetInteractUI();
				}
			}
		}
	}

	public static void Clear()
	{
	}

	public void ShowGraffitiAlertNotification()
	{
		// When inactive, only the pending flag is set, and OnEnable calls this again.
		if (base.gameObject.activeInHierarchy)
		{
			// Episodes 1 to 3 get the journal marker; from episode 4 the photo icon and map text
			// are used.
			if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber < 4)
			{
				if (m_graffitiIcon != null)
				{
					m_graffitiIcon.spriteName = "graffiti_marker";
					m_graffitiIcon.width = 78;
					m_graffitiIcon.height = 84;
				}
				m_graffitiJournal.text = "Journal";
				m_graffitiJournal.textKey = "GLOBAL_CODE_JOURNAL";
			}
			else
			{
				// Without the treasure map unlocked the alert is dropped, not deferred.
				if (!T_A6E913D1.Instance.m_dawnUI.TreasureMapUnlocked())
				{
					m_pendingGraffitiAlert = false;
					return;
				}
				if (m_graffitiIcon != null)
				{
					m_graffitiIcon.spriteName = "Icon_Photo";
					m_graffitiIcon.width = 83;
					m_graffitiIcon.height = 83;
				}
				m_graffitiJournal.text = "Journal";
				m_graffitiJournal.textKey = "GLOBAL_CODE_MAP";
			}
			m_graffitiAlertNotification.gameObject.SetActive(true);
			m_graffitiTable.Reposition();
		}
		else
		{
			this.m_pendingGraffitiAlert = true;
		}
	}

	public void ClearGraffitiNotification()
	{
		this.m_pendingGraffitiAlert = false;
	}

	public void HideGraffitiAlertNotification(bool checkBurner = true)
	{
		m_graffitiAlertNotification.ResetTweens(false);
		m_graffitiAlertNotification.gameObject.SetActive(false);
		// Runs CheckBurnerSMS so a burner prompt held back by this alert can appear.
		if (checkBurner)
		{
			CheckBurnerSMS();
		}
	}

	public void ShowSMSNotification(string senderKey)
	{
		// The sender text is set even when display is deferred, so OnEnable shows the right name.
		this.m_smsSender.text = T_531F2DD3.ToTitleCase(T_A7F32A9D.Get(senderKey));
		if (base.gameObject.activeInHierarchy)
		{
			this.DisplaySMSNotification();
		}
		else
		{
			this.m_pendingSMS = true;
		}
	}

	private void DisplaySMSNotification()
	{
		m_smsNotification.gameObject.SetActive(true);
		// Expects at least two tables; s_smsParams must already be built by Awake.
		m_smsTables[0].Reposition();
		m_smsTables[1].Reposition();
		CriAudioManager.Singleton.Play(T_F8FE3E1C.s_smsParams, 0L, -1f, false);
	}

	public void HideSMSNotification(bool checkBurner = true)
	{
		m_smsNotification.ResetTweens(false);
		m_smsNotification.gameObject.SetActive(false);
		if (checkBurner)
		{
			CheckBurnerSMS();
		}
	}

	public void CheckBurnerSMS()
	{
		// The burner prompt needs a pending notice, the base flag _113C1A8F5, visible UI, and no
		// pending SMS or graffiti alert.
		if (this.m_hasBurnerNotification && base._113C1A8F5 && !T_F8FE3E1C.s_hideUI && !this.m_pendingSMS && !this.m_pendingGraffitiAlert)
		{
			// The key counts as available only if kOpenBurner's mapping is not already used.
			this.m_burnerKeyAvailable = !T_A6E913D1.Instance.m_inputManager.MappingAlreadyUsed(eGameInput.kOpenBurner);
			DisplayBurner();
		}
		else
		{
			this.m_burnerKeyAvailable = false;
			this.HideBurner(false);
		}
	}

	public void ShowBurnerNotification()
	{
		// The notice stays pending even when it cannot display now; CheckBurnerSMS shows it later.
		this.m_hasBurnerNotification = true;
		if (base.gameObject.activeInHierarchy && !T_F8FE3E1C.s_hideUI && base._113C1A8F5)
		{
			this.DisplayBurner();
		}
	}

	private void DisplayBurner()
	{
		// Repositioning only on first activation avoids relaying out the table every frame.
		if (!this.m_burnerSMS.gameObject.activeSelf)
		{
			this.m_burnerSMS.gameObject.SetActive(true);
			this.m_burnerTable.Reposition();
		}
	}

	/// <summary>
	/// false only hides the prompt; true also forgets the pending notice.
	/// </summary>
	public void HideBurner(bool clearPending)
	{
		m_burnerSMS.ResetTweens(false);
		m_burnerSMS.gameObject.SetActive(false);
		if (clearPending)
		{
			this.m_hasBurnerNotification = false;
		}
	}

	public void ShowInteractToLeave(string labelText, string labelKey, string iconName, ST_Hotspot trigger)
	{
		this.m_interactToLeave.Setup(labelText, labelKey, iconName, trigger);
		// While set, ShowInteractUI hides the interact widget instead of showing it.
		this.m_showingInteractToLeave = true;
	}

	public void HideInteractToLeave()
	{
		this.m_interactToLeave.Clear();
		this.m_showingInteractToLeave = false;
	}

	/// <summary>
	/// Runs from Awake and on every scheme change so the button sprites match the current input
	/// scheme.
	/// </summary>
	public void SetControlType()
	{
		this.m_smsJournal.text = "Journal";
		this.m_smsJournal.textKey = "GLOBAL_CODE_JOURNAL";
		T_408CFC35.SetSprite(this.m_smsButton, eGameInput.kOpenJournal, true);
		T_408CFC35.SetSprite(this.m_graffitiButton, eGameInput.kOpenJournal, true);
		T_408CFC35.SetSprite(this.m_burnerButton, eGameInput.kOpenBurner, true);
		this.m_smsTables[0].Reposition();
		this.m_smsTables[1].Reposition();
		this.m_graffitiTable.Reposition();
	}

	/// <summary>
	/// A full reset also drops the pending SMS and, through HideBurner(true), the pending burner
	/// notice.
	/// </summary>
	public override void ResetWindow()
	{
		base.ResetWindow();
		T_F8FE3E1C.RemoveAllTriggers();
		this.m_interactUI.ClearHotSpot();
		this.m_interactUI.gameObject.SetActive(false);
		this.m_pendingSMS = false;
		this.HideSMSNotification(true);
		this.HideGraffitiAlertNotification(true);
		this.HideBurner(true);
	}

	private void OnDestroy()
	{
		UICamera.onSchemeChange -= this.SetControlType;
	}

	/// <summary>
	/// Shared by every instance; static methods and Update all read and change it.
	/// </summary>
	public static List<ST_Hotspot> s_currentTriggers = new List<ST_Hotspot>();

	/// <summary>
	/// Read by Update and ScaleInteractUI to pick the free-look cone and scaling.
	/// </summary>
	public static bool s_isFreeLook = false;

	public UIChoiceHotSpot m_interactUI;

	public ChoiceWidget m_nameUI;

	public T_4609CBAE m_smsNotification;

	public UISprite m_smsButton;

	public T_A243E23D m_smsSender;

	public T_A243E23D m_smsJournal;

	public UITable[] m_smsTables;

	public static CriAudioManager.CriPlayParams s_smsParams;

	/// <summary>
	/// Set when an SMS arrives while inactive; cleared by OnEnable and ResetWindow.
	/// </summary>
	private bool m_pendingSMS;

	public T_4609CBAE m_graffitiAlertNotification;

	public UISprite m_graffitiButton;

	public T_A243E23D m_graffitiJournal;

	public UITable m_graffitiTable;

	public UISprite m_graffitiIcon;

	private bool m_pendingGraffitiAlert;

	public T_4609CBAE m_burnerSMS;

	public UISprite m_burnerButton;

	public T_A243E23D m_burnerLabel;

	public UITable m_burnerTable;

	private bool m_hasBurnerNotification;

	public T_C68D7AA3 m_interactToLeave;

	/// <summary>
	/// Null until Awake, and AddTrigger returns early while it is.
	/// </summary>
	private static T_6324229 s_namePool;

	private const int kNamePoolSize = 10;

	/// <summary>
	/// Last seen value of the base flag, for change detection in UpdateAcceptingInput.
	/// </summary>
	private bool m_wasAcceptingInput;

	/// <summary>
	/// Follow-camera pose saved at the start of Update and written back by RestoreFollowCamera.
	/// </summary>
	private Quaternion m_savedCameraRotation;

	private Vector3 m_savedCameraPosition;

	/// <summary>
	/// Hotspot whose gaze dwell is being timed from m_gazeStartTime.
	/// </summary>
	private ST_Hotspot m_gazedTrigger;

	private Camera m_extendedViewCamera;

	private ExtendedViewFirstPerson m_extendedView;

	private float m_gazeStartTime;

	private bool m_showingInteractToLeave;

	private bool m_burnerKeyAvailable = true;

	/// <summary>
	/// The free-look formula in Update starts scaling two units out.
	/// </summary>
	private const float kFreeLookScaleStartDistance = 2f;

	private const float kNameScaleStartDistance = 3f;

	/// <summary>
	/// Name labels grow 0.28 per unit past three units, up to 3.5.
	/// </summary>
	private const float kNameScalePerMeter = 0.28f;

	private const float kNameMaxScale = 3.5f;

	/// <summary>
	/// Multiplier in the free-look label scale formula.
	/// </summary>
	public float m_distanceScaleFactor = 0.4f;

	public float m_hotspotRadiusInteractPercent = 0.6f;

	private float m_gazeDwellTime = 0.6f;

	/// <summary>
	/// Set true in Awake after the pool is filled.
	/// </summary>
	public static bool s_namePoolReady = false;

	/// <summary>
	/// Set in UpdateAcceptingInput; while true, Update hides everything and AddTrigger refuses
	/// hotspots.
	/// </summary>
	public static bool s_hideUI = false;
}
