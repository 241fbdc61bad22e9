/*
 * Runs a free-roam mode node. On activation it hands the shared follow camera over from the
 * timeline's active camera to its own freeroam camera, then applies lock, aim and sensitivity
 * settings. It also hides scene nodes flagged for free roam and links each reachable active
 * hotspot to its tagged ST_Hotspot, tracked in m_hotspots and m_tagToHotspot. PostCreate or
 * PostLoadLate must run first, because Enable ignores changes until Init has run. Disabling undoes
 * the camera setup, saves the free-look aim and unlinks all hotspots; property edits reach the
 * camera only while this is the current mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _169E4A3E;
using _169E4A3E._157877B0D;
using _169E4A3E._165972D5F;
using _15C6DD6D9._14FDF87F1;
using _1A25B0A83;
using UnityEngine;

namespace _15C6DD6D9 {
/// <summary>
/// Most of the state this class changes lives on the shared follow camera from T_A6E913D1.Instance,
/// which Activate, Enable and the property handlers all reconfigure.
/// </summary>
public class T_A0855345 : _169E4A3E.T_F53DDC15
  {
    /// <summary>
    /// The boundary hotspot and its verb are found together by _LinkUpAvailableHotspots. Once this
    /// is set, later hotspots are not searched, and TriggerBoundary uses the pair.
    /// </summary>
    public T_244D769F m_boundaryHotspotObj;
    private T_6160F3EF m_boundaryStoryVerb;
    private T_884A92DB m_cameraControl;
    /// <summary>
    /// False until Init runs from PostCreate or PostLoadLate. While it is false, Enable does
    /// nothing beyond the base call.
    /// </summary>
    private bool isInited;
    /// <summary>
    /// Sampling gap in seconds for _EvaluateCurveVelocity; the literals 0.01 used there have the
    /// same value.
    /// </summary>
    public const float c_evaluateCurveVelocityTime = 0.01f;
    public float transitionTime { get; set; }
    public float transitionMaxSpeed { get; set; }
    public bool isFreeLook { get; set; }
    public bool doesModifyCamera { get; set; }
    public Vector2 mouseSensitivityOverride { get; set; }
    public Vector2 joystickSensitivityOverride { get; set; }
    public float momentumCarrythrough { get; set; }
    public float momentumMax { get; set; }
    public Vector3 initialAimDirection { get; set; }
    public Vector4 cameraAimLimits { get; set; }
    public bool hideUnusedVerbButtons { get; set; }
    public float focalLengthOverride { get; set; }
    public eLockType lockTypeEnum { get; set; }
    public Vector3 lockPosition { get; set; }
    public T_A7F99C25.eCookieChoices overlayCookie { get; set; }
    public bool canExitWithKey { get; set; }
    [T_F7663028]
    public T_F21F6473 defaultExitTarget { get; set; }
    [T_F7663028]
    public CameraTimelineObject freeroamCamera { get; set; }
    /// <summary>
    /// Keyed by the tag's friendly name, but _UnLinkHotspotObjects looks entries up by each
    /// hotspot's tagReference, so the two must match for unlinking to find the ST_Hotspot. It is
    /// filled together with m_hotspots in _LinkUpHotspotObjtag and cleared together with it.
    /// </summary>
    private Dictionary<string, ST_Hotspot> m_tagToHotspot = new Dictionary<string, ST_Hotspot>();
    private List<T_244D769F> m_hotspots = new List<T_244D769F>();
    /// <summary>
    /// Set when a free-look session is disabled. A nonzero value makes the next free-look Activate
    /// aim here instead of at initialAimDirection; ResetValuesForCheckpoint zeroes it.
    /// </summary>
    private Vector3 m_retroactiveCenterAimDirection = Vector3.zero;
    private Vector2 m_retroactiveAimValues = Vector2.zero;
    /// <summary>
    /// -1 until PostCreate or PostLoadLate sets it to 0. Each Activate that finds a follow camera
    /// adds one.
    /// </summary>
    private int m_hasBeenActivated = -1;
    /// <summary>
    /// This and the lists that follow are scratch lists, reused and cleared after each use so the
    /// traversal calls need no new lists.
    /// </summary>
    private List<T_933DDD42> childrenToHide = new List<T_933DDD42>();
    private List<T_77D91A7F> nodesToReveal = new List<T_77D91A7F>();
    /// <summary>
    /// Static, so one handle is shared by every instance: starting the HUD-hide coroutine from any
    /// instance stops one still running from another.
    /// </summary>
    private static Coroutine hideUICr = null;
    private List<Actors.ActorInstance> actorsList = new List<Actors.ActorInstance>();
    private List<T_D5E5C3A6> modeHeaders = new List<T_D5E5C3A6>();

    /// <summary>
    /// Integer view of lockTypeEnum read by the switch statements: 0 kNone, 1 kPoint, 2 kHead.
    /// Values outside 0 to 2 are cast unchecked and match no case in those switches.
    /// </summary>
    public int lockType
    {
      get
      {
        return (int) this.lockTypeEnum;
      }
      set
      {
        this.lockTypeEnum = (T_A0855345.eLockType) value;
      }
    }

    /// <summary>
    /// Links available hotspots through Init, caches the follow camera if the game master already
    /// has one, and resets the activation counter to 0.
    /// </summary>
    public override void PostCreate()
    {
      base.PostCreate();
      this.Init();
      if (this.m_cameraControl == null && (UnityEngine.Object) T_A6E913D1.Instance != (UnityEngine.Object) null && (UnityEngine.Object) T_A6E913D1.Instance.m_followCamera != (UnityEngine.Object) null)
        this.m_cameraControl = T_A6E913D1.Instance.m_followCamera;
      this.m_hasBeenActivated = 0;
    }

    /// <summary>
    /// Same steps as PostCreate, run after loading, so a loaded node is also ready before Enable
    /// acts.
    /// </summary>
    public override void PostLoadLate()
    {
      base.PostLoadLate();
      this.Init();
      if (this.m_cameraControl == null && (UnityEngine.Object) T_A6E913D1.Instance != (UnityEngine.Object) null && (UnityEngine.Object) T_A6E913D1.Instance.m_followCamera != (UnityEngine.Object) null)
        this.m_cameraControl = T_A6E913D1.Instance.m_followCamera;
      this.m_hasBeenActivated = 0;
    }

    /// <summary>
    /// Sets up free roam in a fixed order: main character, ambient objects, scene-node hiding,
    /// hotspot relinking, handover from the active timeline camera, free-look settings, then
    /// sensitivity and limits, ending with PutCameraInPlace. Without a follow camera only an error
    /// is logged, but the hotspot loop at the end still runs.
    /// </summary>
    public void Activate()
    {
      this.m_cameraControl = T_A6E913D1.Instance.m_followCamera;
      if ((UnityEngine.Object) this.m_cameraControl != (UnityEngine.Object) null)
      {
        // When there is no main character yet, the T_C3DD66D9 on the first ActorInstance child, if
        // any, becomes it.
        if ((UnityEngine.Object) T_A6E913D1.Instance.m_mainCharacter == (UnityEngine.Object) null)
        {
          this.actorsList.Clear();
          this.GetChildrenOfType<Actors.ActorInstance>(this.actorsList);
          if (this.actorsList.Count > 0)
            T_A6E913D1.Instance.SetMainCharacter(this.actorsList[0].Instance.gameObject.GetComponent<T_C3DD66D9>());
        }
        this.ResumeTriggeredObjects();
        this.EvaluateModeHeader();
        T_F8FE3E1C.s_hideUI = false;
        bool playFreeroamTransition = false;
        this._LinkHotspotObjects();
        T_BBB6DDD9 node = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as T_BBB6DDD9;
        T_F45060BF previous = null;
        if (node != null)
          previous = node.GetPrevious() as T_F45060BF;
        // Under the owning project, T_933DDD42 nodes are hidden unless they set dontHideInFreeroam
        // or are named CarLight (case-insensitive). T_77D91A7F nodes are hidden only when
        // hideInFreeroam is set.
        if (this.m_owningProject is T_8BE82202 owningProject)
        {
          this.childrenToHide.Clear();
          owningProject.GetChildrenOfTypeRecursively<T_933DDD42>(this.childrenToHide);
          if (this.childrenToHide != null)
          {
            for (int index = 0; index < this.childrenToHide.Count; ++index)
            {
              if (!this.childrenToHide[index].dontHideInFreeroam && !this.childrenToHide[index].nodeName.Equals("CarLight", StringComparison.InvariantCultureIgnoreCase))
                this.childrenToHide[index].active = false;
            }
          }
          this.childrenToHide.Clear();
          this.nodesToReveal.Clear();
          owningProject.GetChildrenOfTypeRecursively<T_77D91A7F>(this.nodesToReveal);
          if (this.nodesToReveal != null)
          {
            for (int index = 0; index < this.nodesToReveal.Count; ++index)
            {
              if (this.nodesToReveal[index].hideInFreeroam)
                this.nodesToReveal[index].active = false;
            }
          }
          this.nodesToReveal.Clear();
        }
        // Without free-look the camera is unlocked, its aim is reset and the main character's nav
        // agent is enabled; the free-look branch below disables the nav agent instead.
        if (!this.isFreeLook)
        {
          this.m_cameraControl.m_isFreelook = false;
          this.m_cameraControl.UnlockCamera();
          this.m_cameraControl.AimCamera(Vector3.zero);
          if ((UnityEngine.Object) T_A6E913D1.Instance.m_mainCharacter != (UnityEngine.Object) null)
            T_A6E913D1.Instance.m_mainCharacter.ActivateNavAgent();
        }
        // Skipped when the camera has halted its transition preemptively. Otherwise the handover
        // reads whatever timeline camera is active now.
        if (!this.m_cameraControl.m_haltTransitionPreemtively)
        {
          CameraTimelineObject activeCamera = PrototyperClient.s_instance.camMgr.activeCamera;
          if (activeCamera != null)
          {
            // A freeroam camera that is not in kMain control mode starts from the active camera's
            // pose.
            if (this.freeroamCamera != null && this.freeroamCamera.GetControlMode != CameraTimelineObject.eCameraControl.kMain)
            {
              this.freeroamCamera.localPosition = activeCamera.localPosition;
              this.freeroamCamera.localRotation = activeCamera.localRotation;
            }
            // Focal length, color strokes, color correction and vignette are copied from the
            // active camera as the starting settings. Cameras without custom strokes or vignette
            // contribute the static defaults.
            this.m_cameraControl.m_initialStartFocalLength = activeCamera.focalLength;
            if (activeCamera.useColorStrokes)
              this.m_cameraControl.m_fromColorStrokesSettings = new T_23E75CD1.ColorStrokesSettings()
              {
                m_colorStroke0Position = activeCamera.colorStroke0Position,
                m_colorStroke0Size = activeCamera.colorStroke0Size,
                m_colorStroke0Color = activeCamera.colorStroke0Color,
                m_colorStroke1Position = activeCamera.colorStroke1Position,
                m_colorStroke1Size = activeCamera.colorStroke1Size,
                m_colorStroke1Color = activeCamera.colorStroke1Color
              };
            else
              this.m_cameraControl.m_fromColorStrokesSettings = T_23E75CD1.s_defaultColorStrokesSettings;
            this.m_cameraControl.m_fromColorCorrectionSettings = new T_23E75CD1.ColorCorrectionSettings()
            {
              m_colorCorrectionWeight = activeCamera.colorCorrectionWeight,
              m_colorCorrectionFalloffStart = activeCamera.colorCorrectionFalloffStart,
              m_colorCorrectionFalloffWidth = activeCamera.colorCorrectionFalloffWidth
            };
            if (activeCamera.useCustomVignette)
              this.m_cameraControl.m_fromVignetteSettings = new T_23E75CD1.VignetteSettings()
              {
                m_vignetting = activeCamera.vignetting,
                m_smoothness = activeCamera.smoothness,
                m_chromaticAberration = activeCamera.chromaticAberration
              };
            else
              this.m_cameraControl.m_fromVignetteSettings = T_23E75CD1.s_defaultVignetteSettings;
            // Without free-look and with a kMain freeroam camera, the camera's current motion
            // carries into the transition. The loop collects position-keyed properties from
            // enabled events on the active camera that are active now in the previous node's
            // sequence, at most one per event.
            if (!this.isFreeLook && this.freeroamCamera.GetControlMode == CameraTimelineObject.eCameraControl.kMain)
            {
              Vector3 vector3 = Vector3.zero;
              List<T_431E2107> keyedPropList = new List<T_431E2107>();
              List<float> activeStartTimeList = new List<float>();
              if (previous != null && previous.sequence != null && previous.sequence.timelineEventsPerSceneObject.ContainsKey((T_4B84CB26) activeCamera))
              {
                List<T_198FE454> tlEventList = previous.sequence.timelineEventsPerSceneObject[(T_4B84CB26) activeCamera];
                for (int index = 0; index < tlEventList.Count; ++index)
                {
                  if (tlEventList[index] is OwnerKeyedTimelineEvent tlEvent && tlEvent.IsActiveAt(T_14474339.GetTimeline().CurrentTime) && tlEvent.enabled)
                  {
                    for (int index1 = 0; index1 < tlEvent.keyedProperties.Count; ++index1)
                    {
                      if (tlEvent.keyedProperties[index1] is T_431E2107 && tlEvent.keyedProperties[index1].property.Equals(T_A0855345.c_positionPropertyName))
                      {
                        keyedPropList.Add(tlEvent.keyedProperties[index1] as T_431E2107);
                        activeStartTimeList.Add(tlEvent.activeStartTime);
                        break;
                      }
                    }
                  }
                }
              }
              // Velocities are summed per axis, each curve evaluated at the time since its event
              // became active. Example: current time 5.0 with an event active from 3.0 evaluates
              // its curves at 2.0.
              for (int index = 0; index < keyedPropList.Count; ++index)
              {
                vector3.x += this._EvaluateCurveVelocity(keyedPropList[index].x, T_14474339.GetTimeline().CurrentTime - activeStartTimeList[index]);
                vector3.y += this._EvaluateCurveVelocity(keyedPropList[index].y, T_14474339.GetTimeline().CurrentTime - activeStartTimeList[index]);
                vector3.z += this._EvaluateCurveVelocity(keyedPropList[index].z, T_14474339.GetTimeline().CurrentTime - activeStartTimeList[index]);
              }
              // Aims along the active camera's forward and marks a freeroam start carrying that
              // velocity. This node's transition time and maximum speed are used only when the
              // camera asks for its default start transition.
              this.m_cameraControl.AimCamera(activeCamera.localRotation * Vector3.forward);
              this.m_cameraControl.isFreeroamStart = true;
              this.m_cameraControl.m_cameraTransitionVel = vector3;
              if (this.m_cameraControl.m_cameraUseDefaultStartTransition)
              {
                this.m_cameraControl.m_cameraStartTransitionTime = this.transitionTime;
                this.m_cameraControl.m_cameraStartMaxTransitionSpeed = this.transitionMaxSpeed;
              }
            }
            else if (!this.isFreeLook)
              playFreeroamTransition = true;
          }
          // Runs whether or not a camera was active, as long as the transition was not halted.
          PrototyperClient.s_instance.camMgr.ActivateCamera(this.freeroamCamera);
        }
        // Without free-look, the character's position is taken from the rig unless a timed start
        // transition will run. That happens when this is not a freeroam start, or the transition
        // time or maximum speed is zero.
        if (!this.isFreeLook && (!this.m_cameraControl.isFreeroamStart || (double) this.m_cameraControl.m_cameraStartTransitionTime == 0.0 || (double) this.m_cameraControl.m_cameraStartMaxTransitionSpeed == 0.0) && (UnityEngine.Object) T_A6E913D1.Instance.m_mainCharacter != (UnityEngine.Object) null)
          T_A6E913D1.Instance.m_mainCharacter.ExtractPositionFromRig();
        if (this.isFreeLook)
        {
          // Free-look passes every linked ST_Hotspot to AddAllTriggers and applies
          // focalLengthOverride only when it is positive.
          T_F8FE3E1C.AddAllTriggers(this.GetAssociatedSTHotspots());
          this.m_cameraControl.m_isFreelook = true;
          if ((double) this.focalLengthOverride > 0.0)
            this.freeroamCamera.focalLength = this.focalLengthOverride;
          this.m_cameraControl.specificTween = 0;
          // A saved aim from the last disable takes precedence. Otherwise initialAimDirection is
          // used only when doesModifyCamera is set and the direction is nonzero.
          if (this.m_retroactiveCenterAimDirection != Vector3.zero)
          {
            this.m_cameraControl.AimCamera(this.m_retroactiveCenterAimDirection);
            this.m_cameraControl.m_retroactiveCenterAimDirection = this.initialAimDirection;
            this.m_cameraControl.m_retroactiveAimValues = this.m_retroactiveAimValues;
          }
          else if (this.doesModifyCamera && this.initialAimDirection != Vector3.zero)
            this.m_cameraControl.AimCamera(this.initialAimDirection);
          // Case 1 locks to lockPosition, case 2 sets head locking and case 0 unlocks.
          switch (this.lockType)
          {
            case 0:
              this.m_cameraControl.UnlockCamera();
              break;
            case 1:
              this.m_cameraControl.LockCameraToPoint(this.lockPosition);
              break;
            case 2:
              this.m_cameraControl.m_isPositionHeadLocked = true;
              break;
          }
          if ((UnityEngine.Object) T_A6E913D1.Instance.m_mainCharacter != (UnityEngine.Object) null)
            T_A6E913D1.Instance.m_mainCharacter.DeactivateNavAgent();
        }
        this.m_cameraControl.SetDrivenCam(this.freeroamCamera);
        // A specificTween of -1 is kept, and then, outside both free-look and a freeroam start,
        // the camera re-aims along its exit-tween start orientation. Any other value is reset to
        // 0.
        if (this.m_cameraControl.specificTween != -1)
        {
          this.m_cameraControl.specificTween = 0;
        }
        else
        {
          if (!this.m_cameraControl.isFreeroamStart && !this.isFreeLook)
          {
            this.m_cameraControl.AimCamera(this.m_cameraControl.m_exitTweenStartOrientation * Vector3.forward);
            this.m_cameraControl.StopPointingAt();
          }
        }
        // Set when the handover had no kMain motion to carry: the UI is hidden and shown again 0.2
        // seconds later, replacing any pending coroutine.
        if (playFreeroamTransition)
        {
          T_F8FE3E1C.s_hideUI = true;
          if (hideUICr != null)
            T_A6E913D1.Instance.StopCoroutine(hideUICr);
          hideUICr = T_A6E913D1.Instance.StartCoroutine(this.TransitionHideHUD());
        }
        // Drivable values are always reverted before overrides are applied. Without
        // doesModifyCamera the aim limits become the all -1 vector, the same value the disable
        // path sets.
        if (this.doesModifyCamera)
        {
          this.m_cameraControl.RevertDrivableValues();
          this.m_cameraControl.SetDrivableValues(this.mouseSensitivityOverride, this.joystickSensitivityOverride, this.momentumCarrythrough, this.momentumMax);
          this.m_cameraControl.rotationPivotLimit = this.cameraAimLimits;
        }
        else
        {
          this.m_cameraControl.RevertDrivableValues();
          this.m_cameraControl.rotationPivotLimit = -1f * Vector4.one;
        }
        this.m_cameraControl.PutCameraInPlace();
        // The disable path resets this cookie to kNone.
        T_A6E913D1.Instance.m_dawnUI.currentViewCookie = this.overlayCookie;
        ++this.m_hasBeenActivated;
      }
      else
        T_EF48DC26.ErrorMsg("Error in FreeroamObject.Enable(), tried to enable a freeroam but there is no instance of FollowCamera attached to the game master");
      // Also runs when no follow camera was found, activating whatever hotspots Init or an earlier
      // link left in m_hotspots.
      for (int index = 0; index < this.m_hotspots.Count; ++index)
        this.m_hotspots[index].ActivateHotspot(true);
    }

    /// <summary>
    /// Each T_D5E5C3A6 child evaluates against this mode; the list is cleared afterwards so it
    /// keeps no references.
    /// </summary>
    public void EvaluateModeHeader()
    {
      this.modeHeaders.Clear();
      this.GetChildrenOfType<T_D5E5C3A6>(this.modeHeaders);
      for (int index = 0; index < this.modeHeaders.Count; ++index)
        this.modeHeaders[index].Evaluate(this);
      this.modeHeaders.Clear();
    }

    /// <summary>
    /// Waits 0.2 seconds, shows the UI again and clears the shared handle so Activate sees nothing
    /// pending.
    /// </summary>
    private IEnumerator TransitionHideHUD()
    {
      yield return (object) T_DAEEFD72.Seconds(0.2f);
      T_F8FE3E1C.s_hideUI = false;
      T_A0855345.hideUICr = (Coroutine) null;
    }

    /// <summary>
    /// Estimates a curve's rate at the given time from two samples 0.01 apart; a null curve
    /// contributes 0. Example: 1.00 at time-0.01 and 1.02 at time gives (1.02-1.00)/2/0.01 = 1.0.
    /// </summary>
    private float _EvaluateCurveVelocity(T_AC451CA3 curve, float time)
    {
      if (curve == null)
        return 0.0f;
      float[] numArray = new float[2];
      numArray[0] = curve.EvaluateCurve(time - 0.01f);
      numArray[1] = curve.EvaluateCurve(time);
      return (float) (((double) numArray[1] - (double) numArray[0]) / 2.0 / 0.0099999997764825821);
    }

    /// <summary>
    /// Only a real change after Init does anything here, and only disabling does work. The
    /// comparison happens before the base call so that it sees the previous state.
    /// </summary>
    public override void Enable(bool enable, T_156BDACC source = null)
    {
      bool changedStatus = this.Enabled != enable;
      base.Enable(enable, source);
      if (!this.isInited || !changedStatus)
        return;
      if (!enable)
      {
        // Triggers are removed and the UI hidden even when there is no follow camera.
        T_F8FE3E1C.RemoveAllTriggers();
        T_F8FE3E1C.s_hideUI = true;
        this.m_cameraControl = T_A6E913D1.Instance.m_followCamera;
        if ((UnityEngine.Object) this.m_cameraControl != (UnityEngine.Object) null && !this.m_cameraControl.m_haltTransitionPreemtively)
        {
          // A free-look session saves the camera's forward direction and aim values so the next
          // Activate can resume from them.
          if (this.isFreeLook)
          {
            this.m_retroactiveCenterAimDirection = this.m_cameraControl.transform.forward;
            this.m_retroactiveAimValues = this.m_cameraControl.GetCurrentAimValues();
          }
          // Returns the follow camera to its defaults: no driven camera, reverted values,
          // unlocked, no centered aim, -1 aim limits, no freeroam start, and any start or exit
          // tween cleared.
          this.m_cameraControl.SetDrivenCam((CameraTimelineObject) null);
          this.m_cameraControl.RevertDrivableValues();
          this.m_cameraControl.UnlockCamera();
          this.m_cameraControl.centeredAimDirection = Vector3.zero;
          this.m_cameraControl.rotationPivotLimit = -Vector4.one;
          this.m_cameraControl.isFreeroamStart = false;
          if ((double) this.m_cameraControl.m_startTransitionLerp != 0.0)
          {
            this.m_cameraControl.m_startTransitionLerp = 0.0f;
            this.m_cameraControl.m_freeroamStartTransitionOverride = false;
          }
          if ((double) this.m_cameraControl.m_exitTweenLerp != 0.0)
          {
            this.m_cameraControl.specificTween = 0;
          }
          this.m_cameraControl.m_isFreelook = false;
        }
        T_A6E913D1.Instance.m_dawnUI.currentViewCookie = T_A7F99C25.eCookieChoices.kNone;
        // Hotspots are deactivated and unlinked while both collections still hold them, since
        // unlinking looks each one up in the dictionary; only then are the collections cleared.
        for (int index = 0; index < this.m_hotspots.Count; ++index)
          this.m_hotspots[index].ActivateHotspot(enable);
        this._UnLinkHotspotObjects();
        if (!enable)
        {
          this.m_hotspots.Clear();
          this.m_tagToHotspot.Clear();
        }
        // Pausing also stops the priority ambient first.
        this.PauseTriggeredObjects();
      }
    }

    public override void PropertyChanged(string propertyName)
    {
      base.PropertyChanged(propertyName);
      this._PropertyChanged(propertyName);
    }

    /// <summary>
    /// Ignored unless this is the graph manager's current mode, so edits to an inactive node leave
    /// the shared camera alone.
    /// </summary>
    private void _PropertyChanged(string propertyName)
    {
      if (T_A6E913D1.Instance.m_graphManager.GetCurrentMode<T_A0855345>() != this)
        return;
      this.m_cameraControl = T_A6E913D1.Instance.m_followCamera;
      // Each recognised property name is pushed to the camera or UI; unlisted names are ignored.
      if (propertyName.Equals("lockTypeEnum"))
      {
        if ((UnityEngine.Object) this.m_cameraControl != (UnityEngine.Object) null)
        {
          // Unlocking first means each lock type is applied to an unlocked camera.
          this.m_cameraControl.UnlockCamera();
          switch (this.lockType)
          {
            case 0:
              this.m_cameraControl.UnlockCamera();
              break;
            case 1:
              this.m_cameraControl.LockCameraToPoint(this.lockPosition);
              break;
            case 2:
              this.m_cameraControl.m_isPositionHeadLocked = true;
              break;
          }
        }
        else
          T_EF48DC26.WarningMsg("FreeroamObject.PropertyChanged, attempted to update FollowCamera lock type but no FollowCamera is attached to the game master");
      }
      else if (propertyName.Equals("lockPosition"))
      {
        // A new lockPosition relocks the camera only while the lock type is kPoint.
        if ((UnityEngine.Object) this.m_cameraControl != (UnityEngine.Object) null && this.lockTypeEnum == T_A0855345.eLockType.kPoint)
        {
          this.m_cameraControl.UnlockCamera();
          this.m_cameraControl.LockCameraToPoint(this.lockPosition);
        }
        else
          T_EF48DC26.WarningMsg("FreeroamObject.PropertyChanged, attempted to update FollowCamera lock position but no FollowCamera is attached to the game master");
      }
      else if (propertyName.Equals("doesModifyCamera"))
        this._UpdateDrivenFollowCamValues();
      else if (propertyName.Equals("mouseSensitivityOverride"))
        this._UpdateDrivenFollowCamValues();
      else if (propertyName.Equals("joystickSensitivityOverride"))
        this._UpdateDrivenFollowCamValues();
      else if (propertyName.Equals("momentumCarrythrough"))
        this._UpdateDrivenFollowCamValues();
      else if (propertyName.Equals("momentumMax"))
      {
        // Sensitivity, momentum and doesModifyCamera edits all reapply the drivable values through
        // one helper.
        this._UpdateDrivenFollowCamValues();
      }
      else
      {
        // fovOverride also reapplies the drivable values. Overlay, initial aim and aim-limit edits
        // go straight to the UI or camera.
        if (propertyName.Equals("fovOverride"))
          this._UpdateDrivenFollowCamValues();
        else if (propertyName.Equals("overlayCookie"))
          T_A6E913D1.Instance.m_dawnUI.currentViewCookie = this.overlayCookie;
        else if (propertyName.Equals("initialAimDirection"))
          this.m_cameraControl.AimCamera(this.initialAimDirection);
        else if (propertyName.Equals("cameraAimLimits"))
          this.m_cameraControl.rotationPivotLimit = this.cameraAimLimits;
      }
    }

    /// <summary>
    /// With doesModifyCamera, values are reverted and the overrides applied, and the freeroam
    /// camera becomes the driven camera if one is set. Without it, values are only reverted and the
    /// driven camera is set to freeroamCamera as it is. A missing follow camera logs a warning in
    /// the first case and does nothing in the second.
    /// </summary>
    private void _UpdateDrivenFollowCamValues()
    {
      this.m_cameraControl = T_A6E913D1.Instance.m_followCamera;
      if (this.doesModifyCamera)
      {
        if ((UnityEngine.Object) this.m_cameraControl != (UnityEngine.Object) null)
        {
          this.m_cameraControl.RevertDrivableValues();
          this.m_cameraControl.SetDrivableValues(this.mouseSensitivityOverride, this.joystickSensitivityOverride, this.momentumCarrythrough, this.momentumMax);
          if (this.freeroamCamera != null)
            this.m_cameraControl.SetDrivenCam(this.freeroamCamera);
        }
        else
          T_EF48DC26.WarningMsg("FreeroamObject.UpdateDrivenFollowCamValues(), attempted to update FollowCamera values but no FollowCamera is attached to the game master");
      }
      else
      {
        if (!((UnityEngine.Object) this.m_cameraControl != (UnityEngine.Object) null))
          return;
        this.m_cameraControl.RevertDrivableValues();
        this.m_cameraControl.SetDrivenCam(this.freeroamCamera);
      }
    }

    /// <summary>
    /// Deactivates every tracked hotspot and rebuilds the links from the current tree. If the
    /// free-roam window exists, its interaction UI and hotspots are then reset.
    /// </summary>
    public void RefreshCurrentHotspots()
    {
      for (int index = 0; index < this.m_hotspots.Count; ++index)
        this.m_hotspots[index].ActivateHotspot(false);
      this._LinkHotspotObjects();
      T_F8FE3E1C window = T_E7B3064D.Singleton.GetWindow("FreeRoamWindow") as T_F8FE3E1C;
      if (!((UnityEngine.Object) window != (UnityEngine.Object) null))
        return;
      window.ResetInteractUI();
      window.ResetHotspots();
    }

    /// <summary>
    /// Syncs one tag (case-insensitive, first match). If an available hotspot has it, that hotspot
    /// takes over the tracked slot and ST_Hotspot with that tag, or is linked fresh if none was
    /// tracked; the window then resets that hotspot. If no hotspot is available, the tracked one is
    /// deactivated, removed from both collections and detached.
    /// </summary>
    public void RefreshSpecificHotspot(string tagReference)
    {
      List<T_244D769F> availableHotspots = this.GetAvailableHotspots();
      bool isAvailable = false;
      T_244D769F availableHotspot = (T_244D769F) null;
      for (int index = 0; index < availableHotspots.Count; ++index)
      {
        if (availableHotspots[index].tagReference.Equals(tagReference, StringComparison.InvariantCultureIgnoreCase))
        {
          isAvailable = true;
          availableHotspot = availableHotspots[index];
          break;
        }
      }
      if (isAvailable && availableHotspot != null)
      {
        bool wasReplaced = false;
        for (int index1 = 0; index1 < this.m_hotspots.Count; ++index1)
        {
          if (this.m_hotspots[index1].tagReference.Equals(tagReference, StringComparison.InvariantCultureIgnoreCase))
          {
            // Removing and inserting at the same index keeps list order. The dictionary entry
            // stays, since its tag-name key is unchanged.
            this.m_hotspots.RemoveAt(index1);
            this.m_hotspots.Insert(index1, availableHotspot);
            ST_Hotspot hotspot = (ST_Hotspot) null;
            foreach (ST_Hotspot candidate in this.m_tagToHotspot.Values)
            {
              if (candidate.m_hotspotObj != null && candidate.m_hotspotObj.tagReference.Equals(tagReference, StringComparison.InvariantCultureIgnoreCase))
              {
                hotspot = candidate;
                break;
              }
            }
            if ((UnityEngine.Object) hotspot != (UnityEngine.Object) null)
            {
              hotspot.DetachFromHotspotObject();
              hotspot.AttachToHotspotObject(availableHotspot);
              availableHotspot.stHotspot = hotspot;
            }
            wasReplaced = true;
            break;
          }
        }
        // Linking fresh appends to m_hotspots, and is declined as a duplicate if the tag name is
        // already a key.
        if (!wasReplaced)
        {
          TagComponent tag = T_A6E913D1.Instance.m_tagManager.GetTag((T_C03E2C0) this, (T_C03E2C0) availableHotspot, availableHotspot.tagReference);
          this._LinkUpHotspotObjtag(availableHotspot, tag);
        }
        T_F8FE3E1C window = T_E7B3064D.Singleton.GetWindow("FreeRoamWindow") as T_F8FE3E1C;
        if (!((UnityEngine.Object) window != (UnityEngine.Object) null))
          return;
        window.ResetHotspot(tagReference);
      }
      else
      {
        // Only the first tracked hotspot with this tag is removed before returning.
        for (int index2 = 0; index2 < this.m_hotspots.Count; ++index2)
        {
          if (this.m_hotspots[index2].tagReference.Equals(tagReference, StringComparison.InvariantCultureIgnoreCase))
          {
            this.m_hotspots[index2].ActivateHotspot(false);
            this.m_hotspots.RemoveAt(index2);
            ST_Hotspot hotspot = (ST_Hotspot) null;
            foreach (ST_Hotspot candidate in this.m_tagToHotspot.Values)
            {
              if (candidate.m_hotspotObj != null && candidate.m_hotspotObj.tagReference.Equals(tagReference, StringComparison.InvariantCultureIgnoreCase))
              {
                hotspot = candidate;
                break;
              }
            }
            if ((UnityEngine.Object) hotspot != (UnityEngine.Object) null)
            {
              this.m_tagToHotspot.Remove(hotspot.m_hotspotObj.tagReference);
              hotspot.DetachFromHotspotObject();
            }
            return;
          }
        }
      }
    }

    /// <summary>
    /// Returns a new list on each call, skipping hotspots with no ST_Hotspot attached.
    /// </summary>
    public List<ST_Hotspot> GetAssociatedSTHotspots()
    {
      List<ST_Hotspot> associatedSTHotspots = new List<ST_Hotspot>();
      for (int index = 0; index < this.m_hotspots.Count; ++index)
      {
        if ((UnityEngine.Object) this.m_hotspots[index].stHotspot != (UnityEngine.Object) null)
          associatedSTHotspots.Add(this.m_hotspots[index].stHotspot);
      }
      return associatedSTHotspots;
    }

    /// <summary>
    /// Detaches the current links, rebuilds both collections from the tree, then activates every
    /// linked hotspot.
    /// </summary>
    private void _LinkHotspotObjects()
    {
      this._UnLinkHotspotObjects();
      this._LinkUpAvailableHotspots();
      for (int index = 0; index < this.m_hotspots.Count; ++index)
        this.m_hotspots[index].ActivateHotspot(true);
    }

    /// <summary>
    /// Logs an error for any tracked hotspot whose tagReference is not a dictionary key.
    /// </summary>
    private void _UnLinkHotspotObjects()
    {
      for (int index = 0; index < this.m_hotspots.Count; ++index)
      {
        ST_Hotspot hotspot;
        if (this.m_tagToHotspot.TryGetValue(this.m_hotspots[index].tagReference, out hotspot))
          hotspot.DetachFromHotspotObject();
        else
          T_EF48DC26.ErrorMsg("FreeroamObject.UnLinkHotspotObjects(); Hotspot Dictionary is out of sync with active hotspot list, did a hotspot's tag data change while the freeroam was active?");
      }
    }

    /// <summary>
    /// Active hotspots reachable from this node, in child order.
    /// </summary>
    public List<T_244D769F> GetAvailableHotspots()
    {
      return this._AvailableHotspotHelper((T_C03E2C0) this, 0, new List<T_244D769F>());
    }

    /// <summary>
    /// Depth-first walk by recursion over (node, startIndex). An active hotspot child is collected,
    /// and hotspots are never entered. A T_9C3E8EFE child is entered only when it is active and its
    /// conditional evaluates true; other children are skipped. When a node's children run out, the
    /// walk resumes in its parent just past it and stops at a T_A0855345. Example: [H1 active, G
    /// passing with [H2 active], H3 inactive] adds H1, enters G, adds H2, climbs back to index 2,
    /// skips H3 and returns [H1, H2].
    /// </summary>
    private List<T_244D769F> _AvailableHotspotHelper(
      T_C03E2C0 node,
      int startIndex,
      List<T_244D769F> hotspots)
    {
      if (node.m_children != null && node.m_children.Count > startIndex)
      {
        int index = startIndex;
        T_9C3E8EFE obj = node.m_children[startIndex] as T_9C3E8EFE;
        T_244D769F child = node.m_children[startIndex] as T_244D769F;
        if (child != null)
        {
          if (child.active)
            hotspots.Add(child);
          return this._AvailableHotspotHelper(node, index + 1, hotspots);
        }
        if (obj != null && obj.active && T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(obj.conditional))
          return this._AvailableHotspotHelper((T_C03E2C0) obj, 0, hotspots);
        return this._AvailableHotspotHelper(node, index + 1, hotspots);
      }
      if (node is T_A0855345)
        return hotspots;
      // A node missing from its parent's children logs an error here.
      int num = this._GetIndexAfterChild(node.parent, node);
      if (num <= 0)
        T_EF48DC26.ErrorMsg("FreeroamObject.AvailableHotspotHelper: Could not find current parent in parent.parent's context!");
      return this._AvailableHotspotHelper(node.parent, num, hotspots);
    }

    /// <summary>
    /// Index just past child in the parent's children, or -1 when the child is not there; 0 cannot
    /// result.
    /// </summary>
    private int _GetIndexAfterChild(T_C03E2C0 parent, T_C03E2C0 child)
    {
      for (int index = 0; index < parent.m_children.Count; ++index)
      {
        if (child == parent.m_children[index])
          return index + 1;
      }
      return -1;
    }

    private void Init()
    {
      this._LinkUpAvailableHotspots();
      this.isInited = true;
    }

    /// <summary>
    /// Rebuilds both collections, linking only hotspots with a nonempty tagReference that the tag
    /// manager resolves. While no boundary is set, each hotspot's verbs are scanned from the end
    /// and every kBoundary verb overwrites the choice, so the earliest flagged verb in the list
    /// wins.
    /// </summary>
    private void _LinkUpAvailableHotspots()
    {
      List<T_244D769F> availableHotspots = this.GetAvailableHotspots();
      List<T_6160F3EF> storyVerbList = new List<T_6160F3EF>();
      this.m_tagToHotspot.Clear();
      this.m_hotspots.Clear();
      for (int index = 0; index < availableHotspots.Count; ++index)
      {
        if (this.m_boundaryHotspotObj == null)
        {
          availableHotspots[index].AvailableVerbHelper(availableHotspots[index], 0, storyVerbList);
          for (int verbIndex = storyVerbList.Count - 1; verbIndex >= 0; --verbIndex)
          {
            if (storyVerbList[verbIndex].storyVerb != null && (storyVerbList[verbIndex].storyVerb.flags & Core.StoryData.StoryVerb.StoryVerbFlag.kBoundary) != 0)
            {
              this.m_boundaryHotspotObj = availableHotspots[index];
              this.m_boundaryStoryVerb = storyVerbList[verbIndex];
            }
          }
        }
        if (!string.IsNullOrEmpty(availableHotspots[index].tagReference))
        {
          TagComponent tag = T_A6E913D1.Instance.m_tagManager.GetTag((T_C03E2C0) this, (T_C03E2C0) availableHotspots[index], availableHotspots[index].tagReference);
          if (!((UnityEngine.Object) tag == (UnityEngine.Object) null))
            this._LinkUpHotspotObjtag(availableHotspots[index], tag);
        }
      }
    }

    /// <summary>
    /// Returns false only when the object is not a hotspot or has no TagComponent. True does not
    /// promise a link, because a missing ST_Hotspot or a duplicate name still declines it.
    /// </summary>
    public override bool LinkUpTaggedObject(T_78CE2E9C taggedObject, GameObject tagObject)
    {
      T_244D769F hotspotObj = taggedObject as T_244D769F;
      TagComponent component = tagObject.GetComponent<TagComponent>();
      if (hotspotObj == null || (UnityEngine.Object) component == (UnityEngine.Object) null)
        return false;
      this._LinkUpHotspotObjtag(hotspotObj, component);
      return true;
    }

    /// <summary>
    /// Requires an ST_Hotspot on the tag's GameObject, and a tag name already present logs an error
    /// and links nothing. On success the ST_Hotspot is activated, both collections record the pair,
    /// and each side is attached to the other before the hotspot is activated.
    /// </summary>
    private void _LinkUpHotspotObjtag(T_244D769F hotspotObj, TagComponent tag)
    {
      if ((UnityEngine.Object) tag == (UnityEngine.Object) null || hotspotObj == null)
        return;
      ST_Hotspot stHotspot = tag.gameObject.GetComponent<ST_Hotspot>();
      if (!((UnityEngine.Object) stHotspot != (UnityEngine.Object) null))
        return;
      if (this.m_tagToHotspot.ContainsKey(tag.m_friendlyName))
      {
        T_EF48DC26.ErrorMsg("Duplicate tag linked: " + tag.m_friendlyName + ". Two hotspot objects in StoryTeller cannot have the same friendly name!");
      }
      else
      {
        stHotspot.gameObject.SetActive(true);
        this.m_tagToHotspot.Add(tag.m_friendlyName, stHotspot);
        this.m_hotspots.Add(hotspotObj);
        stHotspot.AttachToHotspotObject(hotspotObj);
        hotspotObj.stHotspot = stHotspot;
        hotspotObj.ActivateHotspot(true);
      }
    }

    /// <summary>
    /// Entry objects are handled by the ambient manager with this node as the mode context.
    /// </summary>
    public void HandleEntryObject(T_311FD922 entryObject, bool entryFlag = false)
    {
      T_A6E913D1.Instance.m_ambientManager.HandleGenericEntryObject(entryObject, entryFlag, (T_C03E2C0) this);
    }

    public void PauseTriggeredObjects(T_311FD922 triggeredObject = null)
    {
      T_A6E913D1.Instance.m_ambientManager.StopPriorityAmbient();
      T_A6E913D1.Instance.m_ambientManager.PauseTriggeredObjectsForMode(this, triggeredObject);
    }

    public void ResumeTriggeredObjects()
    {
      T_A6E913D1.Instance.m_ambientManager.ResumeTriggeredObjectsForMode(this);
    }

    /// <summary>
    /// Does nothing unless _LinkUpAvailableHotspots found both a boundary hotspot and its verb.
    /// </summary>
    public void TriggerBoundary()
    {
      if (this.m_boundaryHotspotObj == null || this.m_boundaryStoryVerb == null)
        return;
      this.m_boundaryHotspotObj.Interact(this.m_boundaryStoryVerb, null);
    }

    /// <summary>
    /// Clears the aim saved by the last free-look disable, so the next free-look Activate falls
    /// back to initialAimDirection.
    /// </summary>
    public void ResetValuesForCheckpoint()
    {
      this.m_retroactiveCenterAimDirection = Vector3.zero;
      this.m_retroactiveAimValues = Vector2.zero;
    }

    /// <summary>
    /// Also read and written as the integers 0, 1 and 2 through lockType.
    /// </summary>
    public enum eLockType
    {
      kNone,
      kPoint,
      kHead,
    }
  }
}
