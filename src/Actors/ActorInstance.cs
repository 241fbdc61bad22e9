/*
 * Wraps one scene actor whose pose is driven by timelines. It instantiates a prefab from the actor
 * asset, or from a variation whose game-state conditional passes, and finds the instance's
 * Animation, skeleton root, look-at IK and eye animator. In each timeline pass, TimeChanged resets
 * per-pass state, the registered emotion and dialog handlers and SetAnimationState fill the clip
 * list, and PostTimelineUpdates writes those weights and times into AnimationStates, samples them,
 * feathers dialog and places the root. LateTimeChanged collects look-at events, and
 * PostLateTimelineUpdates turns IK on or off from them. Game-mode changes switch the controller,
 * eye darting and blinking, and behavior components, and UnloadEarly undoes the hooks registered
 * at load.
 */
namespace Actors
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Behaviors;
    using RootMotion.FinalIK;
    using EyeMovement;
    using UnityEngine;
    using Utilities;

    /// <summary>
    /// Keeps m_anims as one list split at m_libraryStartIndex: non-library clips come before it,
    /// and library clips run from it to the end. m_animIndexByName maps each clip name to its
    /// current position. Every insertion or move across the boundary rewrites the indices of the
    /// entries it shifted, so both structures must be changed together.
    /// </summary>
    public class ActorInstance : _169E4A3E.T_4B84CB26, _169E4A3E.IAnimationTarget
    {
        /// <summary>
        /// Found or added on the instance by InstantiateObject and set to null in UnloadEarly.
        /// Every clip in m_anims is registered on it by name.
        /// </summary>
        public Animation m_animation;

        private ActorLookAtEvent m_currentLookAtEvent;

        [_169E4A3E.T_F7663028]
        public ActorLookAtEvent currentLookAtEvent
        {
            get
            {
                return m_currentLookAtEvent;
            }
            set
            {
                m_currentLookAtEvent = value;
            }
        }


        public const string c_nullClipName = "Clip Undefined";

        /// <summary>
        /// InstantiateObject names the helper object with the same text written as a literal.
        /// </summary>
        public const string c_lookAtGONameExtra = "_LookAtGO";

        private LookAtIK m_lookAtIK;

        public LookAtIK LookAtIK
        {
            get
            {
                return m_lookAtIK;
            }
        }

        private EyeAnimator m_eyeAnimator;

        /// <summary>
        /// Helper object that exists only when LookAtIK is present. SetLookAtEnabled moves it to
        /// the IK eye target so the EyeAnimator can follow a Transform. It is moved to the entry
        /// scene, follows the instance's active state and is destroyed in UnloadEarly.
        /// </summary>
        private GameObject m_lookAtGO;

        /// <summary>
        /// Set when an EyeAnimator is found but the IK solver has not initiated yet. While it is
        /// true, SetLookAtEnabled returns early and UpdateActiveAnimations turns every clip off. It
        /// is cleared once the solver reports initiated, or whenever there is no LookAtIK.
        /// </summary>
        private bool m_waitingForIKInit;

        public T_FBE2EFC2 Skeleton
        {
            get;
            private set;
        }

        /// <summary>
        /// DemoRenderContainer added to the instance on first use to place the animation root.
        /// ApplyOverriddenLibraryPosition disables it again when no library override applies.
        /// </summary>
        private DemoRenderContainer m_rootOverride;

        /// <summary>
        /// Latched in UpdateActiveAnimations once a library clip carries weight. TimeChanged clears
        /// it only on the main timeline or while traversal is skipping. While it is set,
        /// ApplyOverriddenLibraryPosition drives the root override.
        /// </summary>
        private bool m_libraryPositionOverridden;

        /// <summary>
        /// Snapshot buffer built from m_transforms next to the feather base frame;
        /// UpdateDialogFeather refills it on each feathered pass.
        /// </summary>
        private _15C6DD6D9.T_9DCAD687[] m_currentFrame;

        public static bool s_ForceSampleThisFrame;

        /// <summary>
        /// Event-manager channel that PostLoadLate registers and UnloadEarly removes, both using
        /// the same literal.
        /// </summary>
        public const string c_SwapActor = "Actor";

        /// <summary>
        /// Layer ceiling on non-main timelines: SetAnimationState sets a clip's layer to the
        /// ceiling minus its layer offset.
        /// </summary>
        public const int c_bodyAnimationMaxLayer = 30;

        /// <summary>
        /// Ceiling on the main timeline or while traversal is skipping. Clips set there land 30
        /// layers above clips that other timelines set with the same offset.
        /// </summary>
        public const int c_masterBodyAnimationMaxLayer = 60;

        private BoxCollider m_collider;

        /// <summary>
        /// Bones whose local pose is recorded when a behavior blends in. If any of them cannot be
        /// found, FinishChangeToBehavior falls back to the first child transform.
        /// </summary>
        private static List<string> s_blendBoneNames = new List<string> { "hips" };

        /// <summary>
        /// Static scratch list shared by every ActorInstance, so its contents are only meaningful
        /// inside the call that filled it.
        /// </summary>
        private static List<Transform> s_transformBuffer = new List<Transform>();

        /// <summary>
        /// Created in InstantiateObject only when the evaluated actor has emotion pose set
        /// children. Every emotion step checks it for null.
        /// </summary>
        private _15C6DD6D9.T_F181330C m_emotionHandler;

        /// <summary>
        /// Created only when the evaluated actor has viseme list children. When it exists, dialog
        /// events go to it and not to the feather blender.
        /// </summary>
        private VisemeHandler m_visemeHandler;

        /// <summary>
        /// Created together with m_lookAtIK in InstantiateObject, so it is non-null whenever the IK
        /// is. It holds the accumulated look-at targets and weights that SetLookAtEnabled copies
        /// into the solver.
        /// </summary>
        private _15C6DD6D9.T_288628AB m_lookAt;

        public _15C6DD6D9.T_288628AB LookAtComponent
        {
            get
            {
                return m_lookAt;
            }
        }

        /// <summary>
        /// Found or added only when the evaluated actor has a dialogFeatherSet. It receives the
        /// base frame once and a fresh frame on each feathered pass.
        /// </summary>
        private DialogFeatherBlender m_dialogFeather;

        /// <summary>
        /// Reset by TimeChanged whenever a feather blender exists. OnDialogEvent fills it only when
        /// there is no viseme handler.
        /// </summary>
        private List<_15C6DD6D9.T_6C80F463> m_activeDialogEvents;

        /// <summary>
        /// The finished dialog event that ended latest, chosen by AddNonActiveDialogEvent and
        /// cleared on each TimeChanged; UpdateDialogFeather fades out from its end time.
        /// </summary>
        private _15C6DD6D9.T_6C80F463 m_lastDialogEvent;

        /// <summary>
        /// Every transform under the Animation's object, the object itself included, captured in
        /// InstantiateObject. The feather base frame and every later snapshot are built from this
        /// same array.
        /// </summary>
        private Transform[] m_transforms;

        /// <summary>
        /// Name lookup over m_transforms; when two transforms share a name, the first one in
        /// m_transforms is kept.
        /// </summary>
        private Dictionary<string, Transform> m_transformsByName;

        public bool IsWithinLookAtEvent
        {
            get
            {
                return m_withinLookAtEvent;
            }
        }

        /// <summary>
        /// Set by HandleLookAtEvent or UpdateLookAtFromBehavior and cleared at the end of
        /// PostLateTimelineUpdates, so it only reflects look-at events hit since the last late
        /// update.
        /// </summary>
        private bool m_withinLookAtEvent;

        /// <summary>
        /// Base actor asset for this node; a matching ActorVariation can replace it through
        /// EvaluatedActor.
        /// </summary>
        [_169E4A3E.T_F7663028]
        public Actor actor
        {
            get;
            set;
        }

        private bool m_hasEmotion;

        public Actor m_EvaluatedActor;

        /// <summary>
        /// Returns the variation chosen by FindActiveVariation when there is one, otherwise the
        /// base actor. Prefab selection, handlers and the neutral animation are all read through
        /// it.
        /// </summary>
        public Actor EvaluatedActor
        {
            get
            {
                if (m_EvaluatedActor != null)
                {
                    return m_EvaluatedActor;
                }
                return actor;
            }
        }

        /// <summary>
        /// Set in FinishChangeToBehavior when an active behavior takes the look-at channel;
        /// PostLateTimelineUpdates and HandleLookAtEvent then leave look-at to the behavior.
        /// </summary>
        private bool m_behaviorDrivesLookAt;

        /// <summary>
        /// Set together with m_behaviorEmotionEvent when a behavior takes the emotion channel.
        /// OnEmotionEvent returns early and PostTimelineUpdates applies the bound event instead.
        /// All three fields are cleared when the behavior is changed to null.
        /// </summary>
        private bool m_behaviorDrivesEmotion;

        private ActorEmotionEvent m_behaviorEmotionEvent;

        /// <summary>
        /// Filled from the evaluated actor when unset. It is added once as a clip on layer 1, and
        /// its position is tracked in m_neutralAnimIndex.
        /// </summary>
        [_169E4A3E.T_F7663028]
        public DialogNodes.AnimationNode neutralAnimation
        {
            get;
            set;
        }

        /// <summary>
        /// Behavior that non-main actors without a controller switch to on entering free roam.
        /// </summary>
        [_169E4A3E.T_F7663028]
        public _16E58E206.T_DFD666E2 idleBehaviorComponent
        {
            get;
            set;
        }

        public bool idleUpdateOnStartOverride
        {
            get;
            set;
        }

        /// <summary>
        /// Set up with its update-on-start argument forced to true, unlike the idle behavior, which
        /// uses idleUpdateOnStartOverride.
        /// </summary>
        [_169E4A3E.T_F7663028]
        public _16E58E206.T_DFD666E2 defaultDialogBehaviorComponent
        {
            get;
            set;
        }

        private float m_eyeNervousness;

        private float m_pupilDilation;

        public float SpeechNeutralPoseStrength
        {
            get
            {
                return m_speechNeutralPoseStrength;
            }
            set
            {
                m_speechNeutralPoseStrength = value;
            }
        }

        /// <summary>
        /// These eye setters store the value and forward it only when an EyeAnimator exists.
        /// InstantiateObject pushes the stored values to a newly found EyeAnimator, so values set
        /// before instantiation still take effect.
        /// </summary>
        public float blinkMinTime
        {
            get
            {
                return m_blinkMinTime;
            }
            set
            {
                m_blinkMinTime = value;
                if (m_eyeAnimator != null)
                {
                    m_eyeAnimator.SetBlinkMinTime(m_blinkMinTime);
                }
            }
        }

        public float blinkMaxTime
        {
            get
            {
                return m_blinkMaxTime;
            }
            set
            {
                m_blinkMaxTime = value;
                if (m_eyeAnimator != null)
                {
                    m_eyeAnimator.SetBlinkMaxTime(m_blinkMaxTime);
                }
            }
        }

        public float eyeNervousness
        {
            get
            {
                return m_eyeNervousness;
            }
            set
            {
                m_eyeNervousness = value;
                if (m_eyeAnimator != null)
                {
                    m_eyeAnimator.SetNervousness(m_eyeNervousness);
                }
            }
        }

        public float pupilDialation
        {
            get
            {
                return m_pupilDilation;
            }
            set
            {
                m_pupilDilation = value;
                if (m_eyeAnimator != null)
                {
                    m_eyeAnimator.SetPupil(m_pupilDilation);
                }
            }
        }

        /// <summary>
        /// Reads true whenever an enabled controller exists, even if darting was switched off.
        /// InstantiateObject applies only the stored flag.
        /// </summary>
        public bool enableDart
        {
            get
            {
                return m_enableDart || m_controller != null && m_controller.enabled;
            }
            set
            {
                m_enableDart = value;
                if (m_eyeAnimator != null)
                {
                    m_eyeAnimator.SetDartEnabled(m_enableDart || m_controller != null && m_controller.enabled);
                }
            }
        }

        /// <summary>
        /// The getter returns the stored flag alone, while the setter forwards the flag or an
        /// enabled controller to the EyeAnimator.
        /// </summary>
        public bool enableBlink
        {
            get
            {
                return m_enableBlink;
            }
            set
            {
                m_enableBlink = value;
                if (m_eyeAnimator != null)
                {
                    m_eyeAnimator.SetBlinkEnabled(m_enableBlink || m_controller != null && m_controller.enabled);
                }
            }
        }

        private bool m_isMainCharacter;

        /// <summary>
        /// At load and in UnloadEarly this flag also decides whether OnVariableChange is attached
        /// to the game-state manager and removed from it. With a controller present,
        /// InstantiateObject also moves the instance to the MainCharacter layer.
        /// </summary>
        public bool isMainCharacter
        {
            get
            {
                return m_isMainCharacter;
            }
            set
            {
                m_isMainCharacter = value;
            }
        }

        /// <summary>
        /// Bone that carries root motion: the bone that Skeleton.GetShortestPathBone returns, or
        /// the instance transform itself when there is no skeleton. UpdateActiveAnimations and the
        /// root override only move it when it is a bone.
        /// </summary>
        private Transform m_animRoot;

        /// <summary>
        /// Component of type T_C3DD66D9 on the instance, if any. InstantiateObject disables it and
        /// links it back through m_actor, and ModeChanged decides whether it becomes T_A6E913D1's
        /// main character.
        /// </summary>
        public T_C3DD66D9 m_controller;

        private _15C6DD6D9.T_8BE82202 m_project;

        protected override bool UsesBehaviorComponents
        {
            get
            {
                return true;
            }
        }

        public Transform GetAnimRootTransform()
        {
            return m_animRoot;
        }

        public override void PostLoadLate()
        {
            // Runs before the base class and before variation evaluation, so an instance of the
            // base actor exists for everything below.
            InstantiateObject();
            if (m_isMainCharacter)
            {
                T_A6E913D1.Instance.m_gameStateManager.OnValueChange += OnVariableChange;
            }
            // Per-frame hooks that PostTimelineUpdates and PostLateTimelineUpdates hang from.
            // UnloadEarly removes them.
            T_14474339.RegisterPostTimelineUpdate(PostTimelineUpdates);
            T_14474339.RegisterPostLateTimelineUpdate(PostLateTimelineUpdates);
            base.PostLoadLate();
            m_project = m_owningProject as _15C6DD6D9.T_8BE82202;
            if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
            {
                T_A6E913D1.Instance.m_eventManager.RegisterCallback("Actor", OnSwapActorEvent);
            }
            RegisterEventHandlers();
            if (Instance != null)
            {
                AttachSceneObjectPointer();
                // Gives CheckpointEventLogger a callback that re-evaluates the variation. If the
                // logger holds pending entry values, a checkpoint is performed at once. The
                // variation is then evaluated directly, and that rebuilds the instance only when
                // an actor different from the current one is chosen.
                CheckpointEventLogger.LogEvent(Instance.gameObject,
                    delegate (int value)
                    {
                        EvaluateActorVariation();
                    }, 0, null);
                if (CheckpointEventLogger.s_currentEntryValues.Count > 0)
                {
                    CheckpointEventLogger.PerformCheckpoint();
                }
                EvaluateActorVariation();
            }
        }

        /// <summary>
        /// Same setup as PostLoadLate, minus the swap-actor callback, the project lookup and
        /// variation evaluation. No variation is chosen here.
        /// </summary>
        public override void PostCreate()
        {
            InstantiateObject();
            if (m_isMainCharacter)
            {
                T_A6E913D1.Instance.m_gameStateManager.OnValueChange += OnVariableChange;
            }
            T_14474339.RegisterPostTimelineUpdate(PostTimelineUpdates);
            T_14474339.RegisterPostLateTimelineUpdate(PostLateTimelineUpdates);
            base.PostCreate();
            RegisterEventHandlers();
            if (Instance != null)
            {
                AttachSceneObjectPointer();
            }
        }

        public override void PropertyChanged(string propertyName)
        {
            base.PropertyChanged(propertyName);
            // A change to the actor property rebuilds the instance; any other property goes only
            // to the base class.
            if (propertyName == "actor")
            {
                InstantiateObject();
            }
        }

        public override void ModeChanged(eGameMode newMode, eGameMode previousMode)
        {
            // Inactive nodes ignore mode changes, so they keep whatever eye and controller state
            // they had.
            if (!active)
            {
                return;
            }
            // Free roam turns IK look-at off and restores blinking at 3 to 6 seconds; darting is
            // turned on only for the main character. SetLookAtEnabled does nothing while IK is
            // waiting or the game is paused.
            if (newMode == eGameMode.kFreeRoam)
            {
                SetLookAtEnabled(false);
                if (m_eyeAnimator != null)
                {
                    if (m_isMainCharacter)
                    {
                        m_eyeAnimator.SetDartEnabled(true);
                    }
                    m_eyeAnimator.SetBlinkEnabled(true);
                    blinkMinTime = 3f;
                    blinkMaxTime = 6f;
                }
            }
            if (m_controller != null)
            {
                // In free roam, customization and poster view, the main character's clips are
                // reset and, unless debug flying is on, its controller becomes T_A6E913D1's main
                // character. Any other controller actor just has its controller disabled.
                if (newMode == eGameMode.kFreeRoam || newMode == eGameMode.kCustomization || newMode == eGameMode.kPosterView)
                {
                    if (m_isMainCharacter)
                    {
                        ResetAllAnimations();
                        if (T_A6E913D1.Instance.m_gameModeManager.isDebugFlying)
                        {
                        }
                        else
                        {
                            T_A6E913D1.Instance.SetMainCharacter(m_controller);
                        }
                        if (newMode == eGameMode.kFreeRoam)
                        {
                            // Attachment objects are shown only when the controller's anim set is
                            // valid.
                            if (m_controller.CurrentAnimSet.IsValid())
                            {
                                m_controller.SetAttachObjActive(true);
                            }
                            if (T_A6E913D1.Instance.m_rumbleManager != null)
                            {
                                T_A6E913D1.Instance.m_rumbleManager.OnEnterFreeroam();
                            }
                        }
                    }
                    else
                    {
                        m_controller.enabled = false;
                    }
                }
                else
                {
                    // In every other mode, the main-character slot is released if this controller
                    // holds it and the controller is disabled. Leaving free roam also turns
                    // look-at, darting and blinking off and hides attachments.
                    if (T_A6E913D1.Instance.m_mainCharacter == m_controller)
                    {
                        T_A6E913D1.Instance.SetMainCharacter(null);
                    }
                    m_controller.enabled = false;
                    if (previousMode == eGameMode.kFreeRoam)
                    {
                        SetLookAtEnabled(false);
                        if (m_eyeAnimator != null)
                        {
                            m_eyeAnimator.SetDartEnabled(false);
                            m_eyeAnimator.SetBlinkEnabled(false);
                        }
                        if (m_controller.CurrentAnimSet.IsValid())
                        {
                            m_controller.SetAttachObjActive(false);
                        }
                    }
                }
                // Clears the active behavior in any mode but kNone. When the base class accepts
                // this, the behavior-driven look-at and emotion flags are dropped as well.
                if (newMode != eGameMode.kNone)
                {
                    AttemptChangeToBehavior(null, 0f);
                }
            }
            else if (!m_isMainCharacter)
            {
                // Non-main actors without a controller start their idle behavior in free roam. In
                // other modes, cutscene or kNone may clear the behavior, and eye darting and
                // blinking stop.
                if (newMode == eGameMode.kFreeRoam)
                {
                    if (idleBehaviorComponent != null)
                    {
                        AttemptChangeToBehavior(idleBehaviorComponent, 0f);
                    }
                }
                else
                {
                    ResetBehaviorForMode(newMode);
                    if (m_eyeAnimator != null)
                    {
                        m_eyeAnimator.SetDartEnabled(false);
                        m_eyeAnimator.SetBlinkEnabled(false);
                    }
                }
            }
            // Pause overrides the mode: darting is switched off while paused, whatever the mode.
            if (m_eyeAnimator != null && T_A6E913D1.Instance.Paused)
            {
                m_eyeAnimator.SetDartEnabled(false);
            }
        }

        private void ResetBehaviorForMode(eGameMode mode)
        {
            // Only cutscene and kNone clear the behavior, and only for a node that has timeline
            // events; other modes leave it running.
            if (mode == eGameMode.kCutscene || mode == eGameMode.kNone)
            {
                if (timelineEvents != null && timelineEvents.Count > 0)
                {
                    AttemptChangeToBehavior(null, 0f);
                }
            }
        }

        public override void ModeReenter(eGameMode mode)
        {
            // Re-entering a mode does not rerun ModeChanged; only the behavior reset is reapplied.
            ResetBehaviorForMode(mode);
        }

        public override bool AttemptChangeToBehavior(_16E58E206.T_DFD666E2 behavior, float blendTime = 0f, bool immediate = false)
        {
            bool changed = base.AttemptChangeToBehavior(behavior, blendTime, immediate);
            // When the base class accepts a change to no behavior, timeline look-at and emotion
            // events take over again. A rejected change keeps the behavior-driven flags.
            if (changed && behavior == null)
            {
                m_behaviorDrivesLookAt = false;
                m_behaviorDrivesEmotion = false;
                m_behaviorEmotionEvent = null;
            }
            return changed;
        }

        protected override void FinishChangeToBehavior(T_C96F59DF behavior, float blendTime, bool immediate = false)
        {
            base.FinishChangeToBehavior(behavior, blendTime, immediate);
            // An active controller starts the behavior itself. Otherwise the behavior is enabled
            // directly on this actor's Animation, and poses are captured for blending.
            if (m_controller != null && m_controller.Active)
            {
                m_controller.StartNewBehavior(behavior);
            }
            else if (behavior != null)
            {
                // Samples first so the bone poses recorded below match the currently applied
                // animation state.
                m_animation.Sample();
                // A positive blend time makes the behavior blend in. Zero enables it at once, with
                // no pose capture and no activation call.
                bool blendIn = blendTime > 0f;
                BehaviorEntry.ActiveInstance activeInstance = behavior.Enable(blendIn);
                if (blendIn && behavior.enabled && activeInstance is AnimationBehaviorEntry.BlendingInstance)
                {
                    AnimationBehaviorEntry.BlendingInstance blendingInstance = activeInstance as AnimationBehaviorEntry.BlendingInstance;
                    // Records each blend bone's local pose under its path so the blending instance
                    // can interpolate from it. A path already recorded keeps its earlier pose but
                    // still counts as found.
                    int foundCount = 0;
                    for (int i = 0; i < s_blendBoneNames.Count; i++)
                    {
                        string bonePath = AnimationUtils.GetTransformPathForName(s_blendBoneNames[i], m_animation.gameObject, "Reference/Hips");
                        Transform bone = m_animation.gameObject.transform.Find(bonePath);
                        if (bone != null)
                        {
                            if (!blendingInstance.m_boneNameToLocalPositions.ContainsKey(bonePath))
                            {
                                blendingInstance.m_boneNameToLocalPositions.Add(bonePath, bone.localPosition);
                                blendingInstance.m_boneNameToLocalRotations.Add(bonePath, bone.localRotation);
                                blendingInstance.m_transformsToBlend.Add(bonePath, bone);
                            }
                            foundCount++;
                        }
                    }
                    // The manual blend-in time is set only when every listed bone resolved. With
                    // the single name in s_blendBoneNames, this means the hips path must be found.
                    if (foundCount == s_blendBoneNames.Count)
                    {
                        blendingInstance.m_manualBlendInTime = blendTime;
                    }
                    else
                    {
                        // Fallback: records the first transform after the root, since
                        // GetComponentsInChildren lists the object itself first. With fewer than
                        // two transforms the behavior is disabled and a warning is logged. This
                        // path never sets the manual blend-in time.
                        s_transformBuffer.Clear();
                        m_animation.gameObject.GetComponentsInChildren<Transform>(s_transformBuffer);
                        if (s_transformBuffer.Count < 2)
                        {
                            behavior.Disable();
                            _1A25B0A83.T_EF48DC26.WarningMsg("Did not find transforms needed for activating behavior component " + behavior.name + ", behavior component disabled.");
                        }
                        else
                        {
                            blendingInstance.m_boneNameToLocalPositions.Add(s_transformBuffer[1].name, s_transformBuffer[1].localPosition);
                            blendingInstance.m_boneNameToLocalRotations.Add(s_transformBuffer[1].name, s_transformBuffer[1].localRotation);
                            blendingInstance.m_transformsToBlend.Add(s_transformBuffer[1].name, s_transformBuffer[1]);
                        }
                    }
                }
                // Only the first look-at event and the first emotion event active at the last
                // update time are considered. If that first event is disabled, the channel stays
                // timeline-driven. A bound look-at event makes the behavior instance call
                // UpdateLookAtFromBehavior.
                if (behavior.enabled && activeInstance != null)
                {
                    List<ActorLookAtEvent> lookAtEvents = GetActiveEventsOfType<ActorLookAtEvent>(m_lastUpdateTime);
                    if (lookAtEvents.Count > 0 && lookAtEvents[0].enabled)
                    {
                        m_behaviorDrivesLookAt = true;
                        activeInstance.m_lookAtEvent = lookAtEvents[0];
                        activeInstance.m_UpdateLookAtCallback = UpdateLookAtFromBehavior;
                    }
                    List<ActorEmotionEvent> emotionEvents = GetActiveEventsOfType<ActorEmotionEvent>(m_lastUpdateTime);
                    if (emotionEvents.Count > 0 && emotionEvents[0].enabled)
                    {
                        m_behaviorDrivesEmotion = true;
                        m_behaviorEmotionEvent = emotionEvents[0];
                    }
                    // When blending in, the instance is activated, and the entry's active
                    // animation state becomes the blend-out reference. Timeline body clips fade as
                    // that state gains weight.
                    if (blendIn)
                    {
                        activeInstance.Activate();
                        AnimationBehaviorEntry animationEntry = behavior.CurrentEntry as AnimationBehaviorEntry;
                        if (animationEntry != null)
                        {
                            SetBlendOut(animationEntry.GetActiveAnimState());
                        }
                    }
                }
            }
        }

        private void OnSwapActorEvent(string message)
        {
            // Splitting with an empty separator array splits on whitespace, so the first word is
            // the target node name. It is compared with nodeName ignoring case, and the remaining
            // words are ignored.
            string[] args = message.Trim().Split(new char[0]);
            if (args == null || args.Length == 0)
            {
                return;
            }
            if (string.Equals(args[0], nodeName, StringComparison.CurrentCultureIgnoreCase))
            {
                EvaluateActorVariation();
            }
        }

        private void EvaluateActorVariation()
        {
            // Rebuilds the instance only when the chosen actor changes. With nothing chosen before
            // and nothing matching now, nothing happens. If a variation was active and none
            // matches any more, m_EvaluatedActor becomes null, EvaluatedActor falls back to actor
            // and the instance is rebuilt from it.
            if (m_EvaluatedActor == null)
            {
                m_EvaluatedActor = FindActiveVariation();
                if (m_EvaluatedActor != null)
                {
                    InstantiateObject();
                }
            }
            else
            {
                Actor previousActor = m_EvaluatedActor;
                m_EvaluatedActor = FindActiveVariation();
                if (m_EvaluatedActor != previousActor)
                {
                    InstantiateObject();
                }
            }
        }

        private Actor FindActiveVariation()
        {
            // The first ActorVariation child, in child order, whose conditional evaluates true
            // wins. Other children are skipped, and null means no variation applies.
            for (int i = 0; i < m_children.Count; i++)
            {
                ActorVariation variation = m_children[i] as ActorVariation;
                if (variation == null)
                {
                    continue;
                }
                if (T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(variation.conditional))
                {
                    return variation.actor.actor;
                }
            }
            return null;
        }

        public void setMainListener()
        {
            // Registers the skeleton's mouth root with CriAudioManager only for an active main
            // character that has both an instance and a skeleton.
            if (isMainCharacter && active && Instance != null && Skeleton)
            {
                CriAudioManager.Singleton.registerCharatcerListener(Skeleton.m_mouthRoot);
            }
        }

        protected override void SetInstanceActive(bool isActive)
        {
            base.SetInstanceActive(isActive);
            // Becoming active re-registers the audio listener, and the look-at helper object
            // always follows the instance's active state.
            if (isActive)
            {
                setMainListener();
            }
            if (m_lookAtGO != null)
            {
                m_lookAtGO.SetActive(isActive);
            }
        }

        public override void TimeChanged(T_156BDACC.TimelineInfo timelineInfo)
        {
            // Resets per-pass state before base.TimeChanged runs, so the event handlers and
            // SetAnimationState calls it triggers build on a clean slate. Nothing happens without
            // an evaluated actor, an instance or while disabled.
            if (EvaluatedActor == null)
            {
                return;
            }
            if (Instance == null || !Enabled)
            {
                return;
            }
            // Counts clips given weight in this pass. SetAnimationState and the emotion steps add
            // to it, and the emotion handler's ProcessWeights reads it.
            m_activeAnimCount = 0;
            // Emotion clips from the previous pass are zeroed only if one was active, which avoids
            // a loop over m_anims otherwise.
            if (m_hasEmotion)
            {
                ResetAnimationsByType(AnimationType.kEmotion);
            }
            InitializeNeutralAnimation();
            m_animation.cullingType = AnimationCullingType.AlwaysAnimate;
            if (m_dialogFeather != null)
            {
                if (m_activeDialogEvents == null)
                {
                    m_activeDialogEvents = new List<_15C6DD6D9.T_6C80F463>();
                }
                else
                {
                    m_activeDialogEvents.Clear();
                }
                m_lastDialogEvent = null;
            }
            // The main timeline, or traversal skipping, uses layer ceiling 60, resets blend
            // weights to full and zeroes every clip. Other timelines use ceiling 30 and keep the
            // weights already set, so their clips sit on lower layers.
            if (timelineInfo.IsMainTimeline() || T_A6E913D1.Instance.m_graphManager.TraversalSkipping)
            {
                m_libraryPositionOverridden = false;
                m_maxLayer = 60;
                m_emotionBlendWeight = (m_lookAtBlendWeight = 1f);
                m_emotionMinWeight = (m_lookAtMinWeight = 1f);
                ResetAllAnimations();
                // The look-at and emotion flags are cleared only when time moved since the last
                // event evaluation; a repeated evaluation at the same time keeps them.
                if (m_lastEventEvaluationTime != timelineInfo.CurrentTime)
                {
                    m_withinLookAtEvent = false;
                    m_hasEmotion = false;
                }
            }
            else
            {
                m_maxLayer = 30;
            }
            base.TimeChanged(timelineInfo);
        }

        /// <summary>
        /// Turns the clip list built in this pass into a pose, in a fixed order: behavior emotion,
        /// enabling neutral clips, emotion weight processing, applying weights and sampling, dialog
        /// feathering, then the root override. The update time is stored for
        /// FinishChangeToBehavior's event lookups.
        /// </summary>
        public void PostTimelineUpdates(float time)
        {
            if (!Enabled)
            {
                return;
            }
            T_7BE56BD9.StartCumulativeProfile("ActorInstance.PostTimelineUpdates", "PostTimelineUpdates", true);
            if (m_behaviorDrivesEmotion)
            {
                ApplyBehaviorEmotion(m_behaviorEmotionEvent);
            }
            EnableSpeechAndEmotionNeutralAnimations();
            if (m_emotionHandler != null)
            {
                m_emotionHandler.ProcessWeights(ref m_anims, m_activeAnimCount);
            }
            T_7BE56BD9.StartCumulativeProfile("ActorInstance.PostTimelineUpdates.ActiveAnims", "GameMaster.Update", true);
            // Must run before UpdateDialogFeather, because that step samples and snapshots the
            // pose this step produces.
            UpdateActiveAnimations(time);
            T_7BE56BD9.EndProfile("ActorInstance.PostTimelineUpdates.ActiveAnims");
            UpdateDialogFeather(time);
            m_lastUpdateTime = time;
            T_7BE56BD9.StartCumulativeProfile("ActorInstance.PostTimelineUpdates.ApplyOverriddenLibraryPosition", "GameMaster.Update", true);
            // Runs last, so the base pose and offsets set in UpdateActiveAnimations on this call
            // are used.
            ApplyOverriddenLibraryPosition();
            T_7BE56BD9.EndProfile("ActorInstance.PostTimelineUpdates.ApplyOverriddenLibraryPosition");
            T_7BE56BD9.EndProfile("ActorInstance.PostTimelineUpdates");
        }

        public override void PostTimeChange(T_156BDACC.TimelineInfo timelineInfo)
        {
            if (!Enabled)
            {
                return;
            }
            base.PostTimeChange(timelineInfo);
            // Sets the emotion blend weight from the smallest weight the emotion steps returned,
            // clamped to 0..1. Later non-main passes use it until a main-timeline TimeChanged
            // resets both values to 1.
            m_emotionBlendWeight = Mathf.Clamp01(m_emotionMinWeight);
        }

        public override void LateTimeChanged(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.LateTimeChanged(timelineInfo);
            // The main timeline clears accumulated look-at targets. Then every enabled look-at
            // event of this timeline is fed in, and the blend weight takes the smallest weight
            // returned, clamped to 0..1.
            if (m_lookAt != null && timelineInfo.IsMainTimeline())
            {
                m_lookAt.ResetLookAts();
            }
            List<_169E4A3E.T_198FE454> eventsAtPoint = GetTimelineEventsForTimeline(timelineInfo);
            if (eventsAtPoint != null)
            {
                for (int i = 0; i < eventsAtPoint.Count; i++)
                {
                    if (eventsAtPoint[i].enabled && eventsAtPoint[i] is ActorLookAtEvent)
                    {
                        HandleLookAtEvent(eventsAtPoint[i], timelineInfo.CurrentTime);
                    }
                }
            }
            m_lookAtBlendWeight = Mathf.Clamp01(m_lookAtMinWeight);
        }

        public void PostLateTimelineUpdates(float time)
        {
            // Applies look-at to the IK unless a behavior drives it, then clears the within-event
            // flag; the next LateTimeChanged must set it again.
            if (m_lookAt != null && !m_behaviorDrivesLookAt)
            {
                ApplyActorLookAt();
            }
            m_withinLookAtEvent = false;
        }

        public override void GetValueFromAvailableBlend(float time, _169E4A3E._157877B0D.T_9A08F5D2 blend, ref _169E4A3E._157877B0D.T_9A08F5D2.T_F0F4282F value)
        {
            // The lookAt and emotionWeight properties skip base blending; this class weights them
            // itself through m_lookAtBlendWeight and m_emotionBlendWeight.
            if (blend.property.Equals("lookAt") || blend.property.Equals("emotionWeight"))
            {
                return;
            }
            base.GetValueFromAvailableBlend(time, blend, ref value);
        }


        public enum eFeatherBlendState
        {
            kNone,
            kStarting,
            kFull,
            kEnding
        }

        private List<AnimInfo> m_anims = new List<AnimInfo>();

        protected int m_maxLayer = 30;

        private Dictionary<string, int> m_animIndexByName = new Dictionary<string, int>();

        /// <summary>
        /// Stays -1 until the neutral clip is added, and is looked up again after each insertion or
        /// move because positions shift.
        /// </summary>
        private int m_neutralAnimIndex = -1;

        private float m_speechNeutralPoseStrength = 1f;

        private float m_blinkMinTime = 3f;

        private float m_blinkMaxTime = 15f;

        private bool m_enableDart = true;

        private bool m_enableBlink = true;

        /// <summary>
        /// Time of the last PostTimelineUpdates; FinishChangeToBehavior looks up look-at and
        /// emotion events active at this time.
        /// </summary>
        private float m_lastUpdateTime = -0.01f;

        /// <summary>
        /// Weight each clip had when the current blend-out began, recorded once per clip name and
        /// cleared when a new blend-out state is set.
        /// </summary>
        private Dictionary<string, float> m_blendOutWeights = new Dictionary<string, float>();

        /// <summary>
        /// Weight already written for each clip name in the current pass. Entries that share a name
        /// keep the larger weight and do not overwrite each other.
        /// </summary>
        private Dictionary<string, float> m_appliedWeights = new Dictionary<string, float>();

        private float m_speechFrameWeight = 1f;

        protected float m_emotionBlendWeight = 1f;

        protected float m_emotionMinWeight = 1f;

        protected float m_lookAtBlendWeight = 1f;

        protected float m_lookAtMinWeight = 1f;

        private List<DialogNodes.VisemeList> m_visemeSets = new List<DialogNodes.VisemeList>();

        private List<DialogNodes.EmotionPoseAnimationSet> m_emotionSets = new List<DialogNodes.EmotionPoseAnimationSet>();

        /// <summary>
        /// Reverses InstantiateObject and the load-time registrations. It destroys the look-at
        /// helper, releases component and clip-state references, and removes the timeline hooks,
        /// the game-state listener and the Actor callback, all before the base class unloads.
        /// </summary>
        public override void UnloadEarly()
        {
            if (m_lookAtGO != null)
            {
                UnityEngine.Object.Destroy(m_lookAtGO);
                m_lookAtGO = null;
            }
            m_animation = null;
            m_animRoot = null;
            m_animIndexByName.Clear();
            for (int i = 0; i < m_anims.Count; i++)
            {
                if (m_anims[i] != null)
                {
                    m_anims[i].m_stAnim = null;
                    m_anims[i].m_state = null;
                }
            }
            m_anims.Clear();
            m_blendOutState = null;
            m_collider = null;
            // The static buffer may still hold this instance's transforms, so clearing it drops
            // those references.
            s_transformBuffer.Clear();
            m_controller = null;
            m_transforms = null;
            m_transformsByName = null;
            m_currentFrame = null;
            m_EvaluatedActor = null;
            T_14474339.UnRegisterPostTimelineUpdate(PostTimelineUpdates);
            T_14474339.UnRegisterPostLateTimelineUpdate(PostLateTimelineUpdates);
            if (m_isMainCharacter)
            {
                T_A6E913D1.Instance.m_gameStateManager.OnValueChange -= OnVariableChange;
            }
            if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
            {
                T_A6E913D1.Instance.m_eventManager.RemoveCallback("Actor", OnSwapActorEvent);
            }
            base.UnloadEarly();
        }

        protected override bool UsesAnimationBlending
        {
            get
            {
                return true;
            }
        }

        private int m_activeAnimCount;

        private int m_initialAnimCount;

        /// <summary>
        /// Index of the first library clip; entries from here to the end are library clips. AddClip
        /// sets it to the list length the first time it sees a non-empty list while
        /// m_initialAnimCount is still zero.
        /// </summary>
        private int m_libraryStartIndex;

        /// <summary>
        /// Local pose of each transform under the instance when InstantiateObject first saw it,
        /// used by ResetAnimTransform. Entries are only ever added in this class.
        /// </summary>
        private Dictionary<UnityEngine.Transform, ActorInstance.TransformInfo> m_initialTransforms = new Dictionary<UnityEngine.Transform, ActorInstance.TransformInfo>();

        public Dictionary<string, UnityEngine.Vector3> m_initialLookAxes = new Dictionary<string, UnityEngine.Vector3>();

        public void ResetAnimTransform()
        {
            // Zeroes every clip and restores each current child transform that has a recorded
            // pose; transforms without a record keep their pose. The anim root's restored pose
            // then becomes the base for root motion, or origin and identity when there is no root.
            ResetAllAnimations();
            List<Transform> list = new List<Transform>();
            if (Instance != null)
            {
                Instance.gameObject.GetComponentsInChildren<Transform>(true, list);
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (m_initialTransforms.ContainsKey(list[i]))
                {
                    list[i].localPosition = m_initialTransforms[list[i]].position;
                    list[i].localRotation = m_initialTransforms[list[i]].rotation;
                }
            }
            if (m_animRoot != null)
            {
                m_basePosition = m_animRoot.localPosition;
                m_baseRotation = m_animRoot.localRotation;
            }
            else
            {
                m_basePosition = Vector3.zero;
                m_baseRotation = Quaternion.identity;
            }
        }

        /// <summary>
        /// The root pose without library motion (base) and the library clip's root motion (offset);
        /// ApplyOverriddenLibraryPosition combines them.
        /// </summary>
        private Vector3 m_basePosition = Vector3.zero;

        private Vector3 m_positionOffset = Vector3.zero;

        private Quaternion m_baseRotation = Quaternion.identity;

        private Quaternion m_rotationOffset = Quaternion.identity;

        public void EnableSpeechAndEmotionNeutralAnimations()
        {
            // Always asks the emotion handler to enable its neutral entries; without a handler,
            // nothing happens.
            bool bEnable = true;
            if (m_emotionHandler != null)
            {
                m_emotionHandler.SetNeutralAnimationEnabled(bEnable, ref m_anims);
            }
        }

        /// <summary>
        /// Moves a clip across the library boundary and returns its new index. Example: [a,b,c |
        /// d,e] with start 3; making index 1 a library clip removes b, lowers start to 2 and
        /// inserts b there, giving [a,c | b,d,e]. Making d non-library instead inserts it at 3 and
        /// raises start to 4.
        /// </summary>
        public int ChangeLibraryStatus(int index, bool isLibrary)
        {
            AnimInfo animInfo = m_anims[index];
            // A null slot is logged and the index is returned unchanged.
            if (animInfo == null)
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg("ActorInstance.ChangeLibraryStatus; AnimInfo was nul when retrieved from the array at the given index.");
                return index;
            }
            if (animInfo.m_isLibrary != isLibrary)
            {
                m_anims.RemoveAt(index);
                animInfo.m_isLibrary = isLibrary;
                if (isLibrary)
                {
                    m_libraryStartIndex--;
                    m_anims.Insert(m_libraryStartIndex, animInfo);
                    // This starts at index because the removal shifted every later entry down
                    // by one.
                    for (int i = index; i < m_anims.Count; i++)
                    {
                        m_animIndexByName[m_anims[i].m_name] = i;
                    }
                }
                else
                {
                    m_anims.Insert(m_libraryStartIndex, animInfo);
                    m_libraryStartIndex++;
                    // The insert shifted the clip at the old boundary and every later clip up by
                    // one, so their indices are rewritten from there.
                    for (int j = m_libraryStartIndex - 1; j < m_anims.Count; j++)
                    {
                        m_animIndexByName[m_anims[j].m_name] = j;
                    }
                }
                // Positions shifted, so the neutral clip's index is looked up again.
                if (EvaluatedActor != null && EvaluatedActor.neutralAnimation != null)
                {
                    m_animIndexByName.TryGetValue(EvaluatedActor.neutralAnimation.clipName, out m_neutralAnimIndex);
                }
            }
            else
            {
                // A status that already matches only logs a warning; the return value still comes
                // from the name map.
                _1A25B0A83.T_EF48DC26.WarningMsg("ActorInstance.ChangeLibraryStatus(); There was no difference in the library status of the passed in AnimInfo");
            }
            return m_animIndexByName[animInfo.m_name];
        }

        public void ApplyOverriddenLibraryPosition()
        {
            // Acts only when a library clip owns the root and the root is a bone. The root goes to
            // the base position plus the library offset, with only the base rotation's yaw applied
            // before the library rotation offset. Otherwise an existing enabled override is
            // switched off.
            if (m_libraryPositionOverridden && m_animRoot != Instance.transform)
            {
                if (m_rootOverride == null)
                {
                    m_rootOverride = ComponentUtils.AddMissingComponent<DemoRenderContainer>(Instance.gameObject);
                    m_rootOverride.SetRootTransform(m_animRoot);
                }
                m_rootOverride.ApplyAnimationPosition(m_basePosition + m_positionOffset, Quaternion.AngleAxis(m_baseRotation.eulerAngles.y, Vector3.up) * m_rotationOffset);
            }
            else if (m_rootOverride != null && m_rootOverride.enabled)
            {
                m_rootOverride.enabled = false;
            }
        }

        public void ApplyOverrideRootTransform(Vector3 position, Quaternion rotation)
        {
            // Places the root directly through the same override, which is added on first use,
            // without checking the library flag.
            if (m_rootOverride == null)
            {
                m_rootOverride = ComponentUtils.AddMissingComponent<DemoRenderContainer>(Instance.gameObject);
                m_rootOverride.SetRootTransform(m_animRoot);
            }
            m_rootOverride.ApplyAnimationPosition(position, rotation);
        }

        /// <summary>
        /// Registers a clip on the Animation under its clipName and returns its index in m_anims. A
        /// name that is already registered returns its existing index, and the layer and type
        /// passed in are ignored. A null node or missing Animation returns -1. Library clips are
        /// appended; other clips are inserted at the boundary, which then moves up.
        /// </summary>
        public int AddClip(DialogNodes.AnimationNode anim, int layer, AnimationType animType = AnimationType.kBody, bool isLibrary = false)
        {
            if (anim == null || m_animation == null)
            {
                return -1;
            }
            string clipName = anim.clipName;
            if (m_animIndexByName.ContainsKey(clipName))
            {
                return m_animIndexByName[clipName];
            }
            if (anim.clip == null)
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg("Animation clip " + clipName + " couldn't be found on the asset " + nodeName + ".");
                _1A25B0A83.T_EF48DC26.ErrorMsg("\t\tMake sure animation data exists on that file.");
                return -1;
            }
            // Seeds the counters from entries that existed before the first AddClip call that sees
            // a non-empty list.
            if (m_initialAnimCount == 0 && m_anims.Count != 0)
            {
                m_initialAnimCount = m_anims.Count;
                m_libraryStartIndex = m_initialAnimCount;
            }
            m_animation.AddClip(anim.clip, clipName);
            AnimationState animationState = m_animation[clipName];
            // Only the initial layer; SetAnimationState overwrites it from m_maxLayer and the
            // caller's offset.
            animationState.layer = layer;
            animationState.speed = anim.AnimSpeed;
            AnimInfo animInfo = new AnimInfo(clipName, animationState);
            animInfo.m_stAnim = anim;
            animInfo.m_animType = animType;
            animInfo.m_isLibrary = isLibrary;
            if (isLibrary)
            {
                m_anims.Add(animInfo);
            }
            else
            {
                m_anims.Insert(m_libraryStartIndex, animInfo);
                m_libraryStartIndex++;
            }
            // Example: [a,b | c] with start 2; adding non-library x inserts it at 2, giving [a,b,x
            // | c] with start 3. The loop then maps x to 2 and c to 3.
            int num = m_anims.IndexOf(animInfo);
            m_animIndexByName.Add(clipName, num);
            if (!isLibrary)
            {
                for (int i = m_libraryStartIndex - 1; i < m_anims.Count; i++)
                {
                    m_animIndexByName[m_anims[i].m_name] = i;
                }
            }
            if (EvaluatedActor != null && EvaluatedActor.neutralAnimation != null)
            {
                m_animIndexByName.TryGetValue(EvaluatedActor.neutralAnimation.clipName, out m_neutralAnimIndex);
            }
            return num;
        }

        /// <summary>
        /// Reconnects an entry to the Animation's live state for its clip and re-adds the clip when
        /// the Animation has no state under that name. It returns the mapped index when the entry
        /// already holds the live state, the given index after a refresh, and -1 when the index is
        /// out of range.
        /// </summary>
        public int RefreshClipState(int index)
        {
            if (index < 0 || index >= m_anims.Count)
            {
                return -1;
            }
            string clipName = m_anims[index].m_stAnim.clipName;
            if (m_animIndexByName.ContainsKey(clipName) && m_anims[index].m_state != null && m_anims[index].m_state == m_animation[clipName])
            {
                return m_animIndexByName[clipName];
            }
            if (m_animation[clipName] == null)
            {
                m_animation.AddClip(m_anims[index].m_stAnim.clip, clipName);
            }
            m_anims[index].m_state = m_animation[clipName];
            return index;
        }

        /// <summary>
        /// Always adds a body clip and uses the track's index as the Animation layer; it also
        /// writes 30 into the track clip's m_origAnimSpeed.
        /// </summary>
        public int AddClip(_15C6DD6D9.T_90901777 trackClip)
        {
            trackClip.m_origAnimSpeed = 30f;
            DialogNodes.AnimationNode animation = trackClip.animation;
            int index = trackClip.track.index;
            bool isLibrary = trackClip.isLibrary;
            return AddClip(animation, index, AnimationType.kBody, isLibrary);
        }

        public void InitializeNeutralAnimation()
        {
            // Adds the neutral clip on layer 1 once. Later calls only check fields, because the
            // index is then no longer -1.
            if (neutralAnimation == null && EvaluatedActor != null && EvaluatedActor.neutralAnimation != null)
            {
                neutralAnimation = EvaluatedActor.neutralAnimation;
            }
            if (neutralAnimation != null && m_neutralAnimIndex == -1)
            {
                m_neutralAnimIndex = AddClip(neutralAnimation, 1);
            }
        }

        public void ResetAllAnimations()
        {
            // Zeroes weight and time on every entry and disables its state; entries without a
            // state only get their stored values reset. The emotion handler's sorted weights are
            // reset as well.
            int count = m_anims.Count;
            for (int i = 0; i < count; i++)
            {
                AnimInfo animInfo = m_anims[i];
                animInfo.m_weight = 0f;
                animInfo.m_time = 0f;
                if (animInfo.m_state != null)
                {
                    animInfo.m_state.time = 0f;
                    animInfo.m_state.weight = 0f;
                    animInfo.m_state.enabled = false;
                }
            }
            if (m_emotionHandler != null)
            {
                m_emotionHandler.ResetSortedWeightObjects();
            }
        }

        public void ResetAnimationsByType(AnimationType animType)
        {
            // m_state is used directly here, so every entry of the requested type needs a state.
            for (int i = 0; i < m_anims.Count; i++)
            {
                if (m_anims[i].m_animType != animType)
                {
                    continue;
                }
                m_anims[i].m_time = 0f;
                m_anims[i].m_weight = 0f;
                m_anims[i].m_state.enabled = false;
                m_anims[i].m_state.time = 0f;
                m_anims[i].m_state.weight = 0f;
            }
        }

        public string GetTargetId()
        {
            return uniqueId;
        }

        /// <summary>
        /// AnimationState of a blending behavior. While it is enabled and weighted, body clips are
        /// scaled to one minus its weight.
        /// </summary>
        private AnimationState m_blendOutState;

        /// <summary>
        /// Set on the first pass in which the blend-out state reaches full weight; the blend-out is
        /// cleared on the following pass.
        /// </summary>
        private bool m_blendOutComplete;

        public void SetBlendOut(AnimationState state)
        {
            // Null ends the blend-out and resets completion. A new state clears the recorded
            // weights but keeps the completion flag.
            if (state == null)
            {
                m_blendOutState = null;
                m_blendOutComplete = false;
            }
            else
            {
                m_blendOutState = state;
                m_blendOutWeights.Clear();
            }
        }

        /// <summary>
        /// Runs two passes over m_anims. The first applies only library clips and samples, to read
        /// root motion into the offsets, then puts the root back to its base pose. The second
        /// applies every clip with blend-out scaling and samples again. With an empty list, only
        /// the IK wait flag is updated.
        /// </summary>
        public void UpdateActiveAnimations(float time)
        {
            if (m_anims.Count > 0)
            {
                if (m_lookAtIK != null && m_lookAtIK.GetIKSolver().initiated && m_waitingForIKInit)
                {
                    m_waitingForIKInit = false;
                }
                else if (m_lookAtIK == null)
                {
                    m_waitingForIKInit = false;
                }
                m_appliedWeights.Clear();
                // Largest library weight, which scales root motion; library clips at 0.4 and 0.7
                // give 0.7.
                float maxLibraryWeight = 0f;
                bool hasLibraryWeight = false;
                for (int i = m_libraryStartIndex; i < m_anims.Count; i++)
                {
                    AnimInfo libraryAnim = m_anims[i];
                    ApplyAnimInfo(libraryAnim, m_waitingForIKInit);
                    if (libraryAnim.m_state != null && libraryAnim.m_state.weight > 0f)
                    {
                        hasLibraryWeight = true;
                        maxLibraryWeight = Mathf.Max(maxLibraryWeight, libraryAnim.m_state.weight);
                    }
                }
                if (hasLibraryWeight)
                {
                    maxLibraryWeight = Mathf.Clamp01(maxLibraryWeight);
                    m_animation.Sample();
                    // Keeps only horizontal root motion, scaled by that weight: a root at local
                    // (2, 1, 4) with weight 0.5 gives offset (1, 0, 2). The rotation offset is
                    // taken as sampled, without scaling.
                    m_positionOffset = maxLibraryWeight * new Vector3(m_animRoot.localPosition.x, 0f, m_animRoot.localPosition.z);
                    m_rotationOffset = m_animRoot.localRotation;
                }
                else
                {
                    m_positionOffset = Vector3.zero;
                    m_rotationOffset = Quaternion.identity;
                }
                // A bone root goes back to its base pose before the second sampling; an
                // instance-transform root is left alone.
                if (m_animRoot != Instance.transform)
                {
                    m_animRoot.localPosition = m_basePosition;
                    m_animRoot.localRotation = m_baseRotation;
                }
                bool blendOutFull = false;
                // Cleared again so the second pass rebuilds the applied weights for all clips.
                m_appliedWeights.Clear();
                for (int j = 0; j < m_anims.Count; j++)
                {
                    AnimInfo animInfo = m_anims[j];
                    if (animInfo == null)
                    {
                        continue;
                    }
                    if (animInfo.m_state != null)
                    {
                        // Library clips come after the others, so this fires for the first
                        // weighted library clip when other clips already carry weight. Library
                        // states are zeroed and the pose is sampled without them, so the base pose
                        // becomes the non-library pose, and the override flag is latched.
                        if (!m_libraryPositionOverridden && m_appliedWeights.Count > 0 && animInfo.m_isLibrary && animInfo.m_weight > 0f)
                        {
                            for (int k = m_libraryStartIndex; k < m_anims.Count; k++)
                            {
                                if (m_anims[k].m_state != null)
                                {
                                    m_anims[k].m_state.weight = 0f;
                                }
                            }
                            m_animation.Sample();
                            m_basePosition = m_animRoot.localPosition;
                            m_baseRotation = m_animRoot.localRotation;
                            m_libraryPositionOverridden = true;
                        }
                        // At zero weight or during the IK wait, the state is turned off unless a
                        // same-named entry already applied weight in this pass.
                        if (animInfo.m_weight <= 0f || m_waitingForIKInit)
                        {
                            float appliedWeight = 0f;
                            m_appliedWeights.TryGetValue(animInfo.m_name, out appliedWeight);
                            if (appliedWeight <= 0f)
                            {
                                animInfo.m_weight = 0f;
                                animInfo.m_state.enabled = false;
                                animInfo.m_state.weight = 0f;
                            }
                        }
                        else
                        {
                            // Any weighted library clip latches the override, even with no other
                            // clip playing.
                            if (animInfo.m_isLibrary)
                            {
                                m_libraryPositionOverridden = true;
                            }
                            float previousWeight = 0f;
                            m_appliedWeights.TryGetValue(animInfo.m_name, out previousWeight);
                            animInfo.m_state.enabled = true;
                            // Playback is frozen at speed 0 and time comes from the stored time
                            // times the node's speed, so only the timeline moves the clip.
                            // Additive clips are held at normalized time 1, the end of the clip.
                            animInfo.m_state.time = animInfo.m_time * animInfo.m_stAnim.AnimSpeed;
                            animInfo.m_state.speed = 0f;
                            if (animInfo.m_state.blendMode == AnimationBlendMode.Additive)
                            {
                                animInfo.m_state.normalizedTime = 1f;
                            }
                            // Entries that share a name combine by taking the larger weight.
                            animInfo.m_state.weight = Mathf.Max(animInfo.m_weight, previousWeight);
                            m_appliedWeights[animInfo.m_name] = animInfo.m_state.weight;
                            // Body clips scale against an enabled, weighted blend-out state: at a
                            // blend-out weight of 0.25 they play at 0.75, and at 1 they drop to 0
                            // and blendOutFull is set.
                            if (m_blendOutState != null && m_blendOutState.enabled && m_blendOutState.weight > 0f && animInfo.m_animType == AnimationType.kBody)
                            {
                                if (!m_blendOutWeights.ContainsKey(animInfo.m_name))
                                {
                                    m_blendOutWeights.Add(animInfo.m_name, m_appliedWeights[animInfo.m_name]);
                                }
                                animInfo.m_state.weight = Mathf.Clamp(1f - m_blendOutState.weight, 0f, 1f);
                                m_appliedWeights[animInfo.m_name] = animInfo.m_state.weight;
                                if (m_blendOutState.enabled && m_blendOutState.weight >= 1f)
                                {
                                    blendOutFull = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // An entry without a state is reconnected for later passes but not applied
                        // now.
                        RefreshClipState(j);
                    }
                }
                // Samples all clips. The horizontal offset is rotated into the base frame, and the
                // rotation offset is blended by the library weight from the base's pitch and roll,
                // with yaw removed, toward the library rotation.
                if (hasLibraryWeight)
                {
                    maxLibraryWeight = Mathf.Clamp01(maxLibraryWeight);
                    m_animation.Sample();
                    m_positionOffset = m_baseRotation * m_positionOffset;
                    m_rotationOffset = Quaternion.Slerp(Quaternion.Euler(m_baseRotation.eulerAngles.x, 0f, m_baseRotation.eulerAngles.z), m_rotationOffset, maxLibraryWeight);
                }
                else
                {
                    // Without library weight, the sampled root pose becomes the new base. There is
                    // no position offset, and the rotation offset keeps only the base's pitch and
                    // roll.
                    m_animation.Sample();
                    m_basePosition = m_animRoot.localPosition;
                    m_baseRotation = m_animRoot.localRotation;
                    m_positionOffset = Vector3.zero;
                    m_rotationOffset = Quaternion.Euler(m_baseRotation.eulerAngles.x, 0f, m_baseRotation.eulerAngles.z);
                }
                // The blend-out ends one pass after reaching full weight: the first full pass sets
                // the completed flag and the next pass clears the state.
                if (blendOutFull && !m_blendOutComplete)
                {
                    m_blendOutComplete = true;
                }
                else if (m_blendOutComplete)
                {
                    SetBlendOut(null);
                }
            }
            else if (m_lookAtIK != null && m_lookAtIK.GetIKSolver().initiated && m_waitingForIKInit)
            {
                m_waitingForIKInit = false;
            }
        }

        /// <summary>
        /// Per-clip step of the first pass, used only for library clips. It throws on a null entry.
        /// It scales by the blend-out state whenever one is set, whatever the clip type or the
        /// state's enabled flag and weight.
        /// </summary>
        private void ApplyAnimInfo(AnimInfo animInfo, bool forceOff)
        {
            if (animInfo == null)
            {
                throw new Exception("animation info instance is null");
            }
            if (animInfo.m_state != null)
            {
                if (animInfo.m_weight <= 0f || forceOff)
                {
                    float appliedWeight = 0f;
                    if (m_appliedWeights.ContainsKey(animInfo.m_name))
                    {
                        appliedWeight = m_appliedWeights[animInfo.m_name];
                    }
                    if (appliedWeight <= 0f)
                    {
                        animInfo.m_weight = 0f;
                        animInfo.m_state.enabled = false;
                        animInfo.m_state.weight = 0f;
                    }
                }
                else
                {
                    float previousWeight = 0f;
                    if (m_appliedWeights.ContainsKey(animInfo.m_name))
                    {
                        previousWeight = m_appliedWeights[animInfo.m_name];
                    }
                    animInfo.m_state.enabled = true;
                    animInfo.m_state.time = animInfo.m_time * animInfo.m_stAnim.AnimSpeed;
                    animInfo.m_state.speed = 0f;
                    if (animInfo.m_state.blendMode == AnimationBlendMode.Additive)
                    {
                        animInfo.m_state.normalizedTime = 1f;
                    }
                    animInfo.m_state.weight = Mathf.Max(animInfo.m_weight, previousWeight);
                    m_appliedWeights[animInfo.m_name] = animInfo.m_state.weight;
                    if (m_blendOutState != null)
                    {
                        if (!m_blendOutWeights.ContainsKey(animInfo.m_name))
                        {
                            m_blendOutWeights.Add(animInfo.m_name, m_appliedWeights[animInfo.m_name]);
                        }
                        animInfo.m_state.weight = Mathf.Clamp(1f - m_blendOutState.weight, 0f, 1f);
                        m_appliedWeights[animInfo.m_name] = animInfo.m_state.weight;
                    }
                }
            }
            else
            {
                _1A25B0A83.T_EF48DC26.WarningMsg("found an animation with a null m_state on Actor: " + nodeName + " with name: " + animInfo.m_name);
            }
        }

        /// <summary>
        /// Looks the clip up by name, moves it across the library boundary if its flag differs and
        /// repairs a missing state. It then stores weight and time for UpdateActiveAnimations and
        /// sets the layer to m_maxLayer minus layerOffset; offset 5 gives layer 55 on the main
        /// timeline and 25 elsewhere. Unknown names are only logged.
        /// </summary>
        public void SetAnimationState(string animName, float time, float weight, int layerOffset, bool isLibrary = false)
        {
            if (m_animIndexByName.ContainsKey(animName))
            {
                int num = m_animIndexByName[animName];
                if (num != -1)
                {
                    if (num > m_anims.Count)
                    {
                        throw new IndexOutOfRangeException(string.Concat(new object[]
                        {
                            "animIndex is out of range for m_anims;  animIndex: ",
                            num,
                            " m_anims.Count: ",
                            m_anims.Count
                        }));
                    }
                    if (m_anims[num].m_isLibrary != isLibrary)
                    {
                        // The move shifts positions, so the returned index replaces num.
                        num = ChangeLibraryStatus(num, isLibrary);
                    }
                    // A missing state is first taken from another same-named entry that has a
                    // state and a clip; failing that, RefreshClipState re-adds the clip.
                    if (m_anims[num].m_state == null)
                    {
                        for (int i = 0; i < m_anims.Count; i++)
                        {
                            if (m_anims[i].m_name == m_anims[num].m_name && m_anims[i] != m_anims[num])
                            {
                                _1A25B0A83.T_EF48DC26.Msg("found another instance of animation: " + m_anims[i].m_name);
                                if (m_anims[i].m_state != null && m_anims[i].m_state.clip != null)
                                {
                                    m_anims[num] = m_anims[i];
                                    break;
                                }
                            }
                        }
                        if (m_anims[num].m_state == null)
                        {
                            int num2 = -1;
                            if (m_anims[num].m_stAnim != null)
                            {
                                num2 = RefreshClipState(num);
                            }
                            if (num2 < 0)
                            {
                                _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("The Animation: {0} could not find a state on the local animation component on: {1} \nEnsure that the animation has been properly conditioned.", animName, nodeName));
                            }
                        }
                    }
                    m_anims[num].m_weight = weight;
                    m_anims[num].m_state.layer = m_maxLayer - layerOffset;
                    m_anims[num].m_time = time;
                    // Only positive weights count toward the active clip count.
                    if (weight > 0f)
                    {
                        m_activeAnimCount++;
                    }
                }
            }
            else
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg("ActorInstance does not contain an animation named: " + animName);
            }
        }

        public void AddNonActiveDialogEvent(_15C6DD6D9.T_6C80F463 dialogEvent)
        {
            // Keeps the dialog event that ended most recently before the current time of its
            // mode's timeline. Events still running, or ending before the kept one, are ignored.
            if (dialogEvent.activeEndTime < T_14474339.GetTimeline(dialogEvent.mode).CurrentTime)
            {
                if (m_lastDialogEvent == null || m_lastDialogEvent.activeEndTime < dialogEvent.activeEndTime)
                {
                    m_lastDialogEvent = dialogEvent;
                }
            }
        }

        private float m_featherWeight;

        /// <summary>
        /// Fades the speech pose out after the last dialog event ends: the weight is 1 at the end
        /// time and falls linearly to 0 over FeatherSetOffset seconds. With offset 0.5, 0.2 s after
        /// the end gives 1 - 0.2/0.5 = 0.6. Past the offset, or with no finished event, the speech
        /// frame is cleared.
        /// </summary>
        private void UpdateDialogFeather(float time)
        {
            if (m_dialogFeather != null)
            {
                if (m_lastDialogEvent != null)
                {
                    float num = time - m_lastDialogEvent.activeEndTime;
                    // Times before the end give weights above 1, which are clamped to 1; the
                    // float-equal check includes the exact end of the window.
                    if (num <= m_lastDialogEvent.FeatherSetOffset || _1A25B0A83.T_EBF8CB7E.FloatEqual(num, m_lastDialogEvent.FeatherSetOffset, 0.0001f))
                    {
                        // Samples and snapshots the pose produced by UpdateActiveAnimations, so
                        // the blender gets this pass's frame.
                        m_animation.Sample();
                        _15C6DD6D9.T_9DCAD687.CopyFromTransformArray(m_transforms, m_currentFrame);
                        m_featherWeight = 1f - num / m_lastDialogEvent.FeatherSetOffset;
                        m_featherWeight = Math.Min(1f, m_featherWeight);
                        m_featherWeight = System.Math.Max(0f, m_featherWeight);
                        m_dialogFeather.SetCurrentFrame(m_currentFrame);
                        m_dialogFeather.SetSpeechFrameWeight(m_featherWeight, m_speechFrameWeight);
                    }
                    else
                    {
                        m_featherWeight = 0f;
                        m_speechFrameWeight = 1f;
                        m_dialogFeather.SetSpeechFrame(null);
                    }
                }
                else
                {
                    m_featherWeight = 0f;
                    m_speechFrameWeight = 1f;
                    m_dialogFeather.SetSpeechFrame(null);
                }
            }
        }

        private void RegisterEventHandlers()
        {
            RegisterEventHandler(typeof(ActorEmotionEvent), OnEmotionEvent);
            RegisterEventHandler(typeof(_15C6DD6D9.T_6C80F463), OnDialogEvent);
        }

        /// <summary>
        /// Skipped while a behavior drives emotion. Otherwise it adds 3 to the active count, plus 1
        /// when a neutral animation exists, lets the event update itself, and folds the handler's
        /// returned weight into the pass minimum.
        /// </summary>
        private void OnEmotionEvent(_169E4A3E.T_198FE454 timelineEvent, T_156BDACC.TimelineInfo timelineInfo)
        {
            if (m_behaviorDrivesEmotion)
            {
                return;
            }
            m_hasEmotion = true;
            m_activeAnimCount += 3;
            if (neutralAnimation != null)
            {
                m_activeAnimCount++;
            }
            if (timelineEvent != null)
            {
                timelineEvent.TimeChanged(timelineInfo);
            }
            if (m_emotionHandler != null)
            {
                m_emotionMinWeight = Mathf.Min(m_emotionMinWeight, m_emotionHandler.HandleEmotionEvent(ref m_anims, timelineEvent as ActorEmotionEvent, timelineInfo.CurrentTime, m_emotionBlendWeight));
            }
        }

        /// <summary>
        /// Same steps as OnEmotionEvent for the behavior-bound event, but evaluated at the event's
        /// activeEndTime and without updating the event itself.
        /// </summary>
        private void ApplyBehaviorEmotion(ActorEmotionEvent emotionEvent)
        {
            m_hasEmotion = true;
            m_activeAnimCount += 3;
            if (neutralAnimation != null)
            {
                m_activeAnimCount++;
            }
            if (m_emotionHandler != null && emotionEvent != null)
            {
                m_emotionMinWeight = Mathf.Min(m_emotionMinWeight, m_emotionHandler.HandleEmotionEvent(ref m_anims, emotionEvent, emotionEvent.activeEndTime, m_emotionBlendWeight));
            }
        }

        private void OnDialogEvent(_169E4A3E.T_198FE454 timelineEvent, T_156BDACC.TimelineInfo timelineInfo)
        {
            // With a viseme handler, viseme weights are applied unless the event's strength is
            // zero; the weight passed by reference is then discarded. Without one, a feather
            // blender collects the events active now.
            _15C6DD6D9.T_6C80F463 dialogEvent = timelineEvent as _15C6DD6D9.T_6C80F463;
            dialogEvent.TimeChanged(timelineInfo);
            if (m_visemeHandler != null)
            {
                float num = 1f;
                if (!_1A25B0A83.T_EBF8CB7E.FloatEqual(dialogEvent.strength, 0f, 0.0001f))
                {
                    m_visemeHandler.HandleDialog(ref m_anims, ref num, dialogEvent.GetVisemeWeights, timelineInfo.CurrentTime);
                }
            }
            else if (m_dialogFeather != null && dialogEvent.IsActiveAt(timelineInfo.CurrentTime))
            {
                m_activeDialogEvents.Add(dialogEvent);
            }
        }

        public void HandleDialogObject(_15C6DD6D9.T_BDDE6CE0 dialogObject, float time)
        {
            // Applies viseme weights from a dialog object outside the timeline; when there is only
            // a feather blender, nothing is done.
            if (m_visemeHandler != null)
            {
                float num = 1f;
                m_visemeHandler.HandleDialog(ref m_anims, ref num, dialogObject.GetVisemeWeights, time);
            }
            else if (m_dialogFeather != null)
            {
            }
        }

        private void HandleLookAtEvent(_169E4A3E.T_198FE454 timelineEvent, float time)
        {
            ActorLookAtEvent lookAtEvent = timelineEvent as ActorLookAtEvent;
            // The active range is inclusive at both ends. Within it the pass counts as inside a
            // look-at event even when a behavior drives look-at, but only timeline-driven look-at
            // feeds the component.
            if (lookAtEvent != null && time >= lookAtEvent.activeStartTime && time <= lookAtEvent.activeEndTime)
            {
                m_withinLookAtEvent = true;
                if (m_lookAt != null && !m_behaviorDrivesLookAt)
                {
                    m_lookAtMinWeight = Mathf.Min(m_lookAtMinWeight, m_lookAt.HandleLookAtEvent(lookAtEvent, time, false, m_lookAtBlendWeight));
                }
            }
        }

        /// <summary>
        /// Callback handed to the behavior instance. It passes time -1 with the behavior flag set
        /// and enables IK at once, without waiting for PostLateTimelineUpdates.
        /// </summary>
        private void UpdateLookAtFromBehavior(ActorLookAtEvent lookAtEvent)
        {
            if (m_lookAt != null && lookAtEvent != null)
            {
                m_withinLookAtEvent = true;
                m_lookAtMinWeight = Mathf.Min(m_lookAtMinWeight, m_lookAt.HandleLookAtEvent(lookAtEvent, -1f, true, m_lookAtBlendWeight));
                SetLookAtEnabled(true);
            }
        }

        private void AttachSceneObjectPointer()
        {
            // Points the instance back at this node, reusing an existing SceneObjectPointer when
            // there is one.
            LevelObjects.SceneObjectPointer component = Instance.GetComponent<LevelObjects.SceneObjectPointer>();
            if (component == null)
            {
                component = Instance.AddComponent<LevelObjects.SceneObjectPointer>();
            }
            AssertUtil.Assert(component, "failed to create SceneObjectPointer");
            component.SceneObject = this;
        }

        public void SetLookAtEnabled(bool enable)
        {
            // Returns early without IK, while waiting for the solver to initiate, or while paused.
            // The solver weights and target are copied from the look-at component on every call
            // that gets past this check.
            if (m_lookAtIK == null || m_waitingForIKInit || T_A6E913D1.Instance.Paused)
            {
                return;
            }
            bool forceUpdate = false;
            if (m_lookAtIK != null)
            {
                // An uninitiated solver is only enabled so it can initiate. Switching IK from off
                // to on also forces a solver update at the end of this call.
                if (!m_lookAtIK.GetIKSolver().initiated)
                {
                    m_lookAtIK.enabled = true;
                }
                else if (!m_lookAtIK.enabled && enable)
                {
                    m_lookAtIK.enabled = enable;
                    forceUpdate = true;
                }
                else
                {
                    m_lookAtIK.enabled = enable;
                }
                m_lookAtIK.solver.IKPositionWeight = m_lookAt.overallWeight;
                m_lookAtIK.solver.bodyWeight = m_lookAt.bodyWeight;
                m_lookAtIK.solver.headWeight = m_lookAt.headWeight;
                m_lookAtIK.solver.eyesWeight = 1f;
                m_lookAtIK.solver.clampWeightEyes = m_lookAt.eyesWeightClamp;
                m_lookAtIK.solver.IKPosition = m_lookAt.mainTargetPos;
            }
            if (m_eyeAnimator != null)
            {
                if (m_lookAtGO != null && enable)
                {
                    // The eye target lies between the main and eye targets by eyesWeight: 0 keeps
                    // the main target, 1 uses the eye target and 0.5 gives the midpoint. The
                    // helper object is moved there for the EyeAnimator.
                    m_lookAtIK.solver.eyeLookAtPos = Vector3.Lerp(m_lookAt.mainTargetPos, m_lookAt.eyesTargetPos, m_lookAt.eyesWeight);
                    m_lookAtGO.transform.position = m_lookAtIK.solver.eyeLookAtPos;
                }
                // Story mode means any mode other than free roam, customization and poster view.
                bool inStoryMode = T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kFreeRoam && T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kCustomization && T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kPosterView;
                // The first match wins. In story mode with look-at off, or with a controller using
                // an extra, the eyes look straight; with look-at on they follow the helper.
                // Otherwise a walking controller looks straight and anything else looks around
                // idly, whatever m_enableDart is.
                if (inStoryMode && !enable)
                {
                    m_eyeAnimator.ResetStraightTarget();
                }
                else if (m_controller != null && m_controller.UsingExtra)
                {
                    m_eyeAnimator.ResetStraightTarget();
                }
                else if (enable)
                {
                    m_eyeAnimator.StartLookatPoint(m_lookAtGO.transform, -1f, 0.075f);
                }
                else if (m_enableDart)
                {
                    if (m_controller != null && m_controller.IsWalking)
                    {
                        m_eyeAnimator.ResetStraightTarget();
                    }
                    else
                    {
                        m_eyeAnimator.StartLookAroundIdly();
                    }
                }
                else if (m_controller != null && m_controller.IsWalking)
                {
                    m_eyeAnimator.ResetStraightTarget();
                }
                else
                {
                    m_eyeAnimator.StartLookAroundIdly();
                }
            }
            if (forceUpdate && m_lookAtIK.GetIKSolver().initiated)
            {
                m_lookAtIK.GetIKSolver().Update();
            }
        }

        /// <summary>
        /// Builds or rebuilds the instance from EvaluatedActor and rewires everything derived from
        /// it. It runs on load, on creation, on actor property, variation and outfit changes, so
        /// each step must cope with state left over from an earlier instance.
        /// </summary>
        private void InstantiateObject()
        {
            GameObject gameObject = null;
            // A failing prefab lookup is logged, and the method goes on as if no prefab were
            // found.
            try
            {
                gameObject = GetGameObjToInstantiate();
            }
            catch (Exception ex)
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg("Actor GetGameObjToInstantiate failed because of an exception: " + ex.Message);
                _1A25B0A83.T_EF48DC26.ErrorMsg(ex.StackTrace);
            }
            if (gameObject != null)
            {
                // Remembers the outfit value this instance was built with, which OnVariableChange
                // compares against.
                m_outfitValue = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal("chloe_outfit");
                // The controller's current anim set is saved before the old instance is replaced,
                // then re-attached under the new instance's Reference child by socket name.
                T_C3DD66D9.CurrentAnimSetInfo animSetInfo = (!(m_controller != null)) ? default(T_C3DD66D9.CurrentAnimSetInfo) : m_controller.CurrentAnimSet;
                CreateInstantiated(gameObject);
                if (Instance != null)
                {
                    m_controller = Instance.GetComponent<T_C3DD66D9>();
                    if (m_controller != null)
                    {
                        if (animSetInfo.IsValid() && animSetInfo.socketName != null)
                        {
                            animSetInfo.socketTransform = FindDeepChild(Instance.transform.FindChild("Reference"), animSetInfo.socketName);
                            m_controller.SetupAnimSet(animSetInfo);
                        }
                        m_controller.EvaluateMaterialSwap();
                    }
                }
            }
            else
            {
                _1A25B0A83.T_EF48DC26.WarningMsg(FullPathName + " has a problem with its actor pointer.  Please check it (and its variations)!");
                GameObject gameObject2 = null;
                CreateInstantiated(gameObject2);
            }
            if (Instance != null)
            {
                m_animation = Instance.GetComponent<Animation>();
                if (m_animation == null)
                {
                    m_animation = Instance.AddComponent<Animation>();
                }
                m_animation.cullingType = AnimationCullingType.AlwaysAnimate;
                // A BoxCollider is added only when no collider exists anywhere under the instance.
                // It is sized from the bounds at full height, centred at half height, with half
                // the width and depth. Bounds of 1 x 2 x 0.6 give size 0.5 x 2 x 0.3 centred at y
                // = 1.
                m_collider = Instance.GetComponent<BoxCollider>();
                if (m_collider == null)
                {
                    Collider componentInChildren = Instance.GetComponentInChildren<Collider>();
                    if (componentInChildren == null)
                    {
                        m_collider = Instance.AddComponent<BoxCollider>();
                        if (m_collider != null)
                        {
                            Bounds gameObjectAABB = AnimationUtils.GetGameObjectAABB(Instance);
                            m_collider.center = Vector3.zero;
                            m_collider.size = gameObjectAABB.max - gameObjectAABB.min;
                            Vector3 center = Vector3.zero;
                            center.y = m_collider.size.y * 0.5f;
                            m_collider.center = center;
                            Vector3 size = m_collider.size;
                            size.x *= 0.5f;
                            size.z *= 0.5f;
                            m_collider.size = size;
                        }
                    }
                }
                Skeleton = Instance.GetComponent<T_FBE2EFC2>();
                if (Skeleton == null)
                {
                    m_animRoot = Instance.transform;
                }
                else
                {
                    m_animRoot = Skeleton.GetShortestPathBone();
                }
                m_transforms = m_animation.gameObject.GetComponentsInChildren<Transform>();
                m_transformsByName = new Dictionary<string, Transform>();
                for (int i = 0; i < m_transforms.Length; i++)
                {
                    if (!m_transformsByName.ContainsKey(m_transforms[i].name))
                    {
                        m_transformsByName.Add(m_transforms[i].name, m_transforms[i]);
                    }
                }
                m_lookAtIK = Instance.GetComponent<LookAtIK>();
                if (m_lookAtIK != null)
                {
                    m_lookAtIK.enabled = true;
                    m_lookAt = new _15C6DD6D9.T_288628AB();
                    // The helper object survives rebuilds and is only renamed.
                    if (m_lookAtGO == null)
                    {
                        m_lookAtGO = new GameObject();
                        T_A6E913D1.MoveObjectToEntryScene(m_lookAtGO, true);
                    }
                    m_lookAtGO.name = nodeName + "_LookAtGO";
                }
                m_eyeAnimator = Instance.GetComponent<EyeAnimator>();
                if (m_eyeAnimator != null)
                {
                    // If the solver has not initiated, darting is held back and IK look-at waits;
                    // the other eye settings are applied at once.
                    if (!m_lookAtIK.GetIKSolver().initiated)
                    {
                        m_waitingForIKInit = true;
                    }
                    m_eyeAnimator.SetBlinkMinTime(m_blinkMinTime);
                    m_eyeAnimator.SetBlinkMaxTime(m_blinkMaxTime);
                    m_eyeAnimator.SetNervousness(m_eyeNervousness);
                    m_eyeAnimator.SetPupil(m_pupilDilation);
                    m_eyeAnimator.SetBlinkEnabled(m_enableBlink);
                    if (!m_waitingForIKInit)
                    {
                        m_eyeAnimator.SetDartEnabled(m_enableDart);
                    }
                }
                // Existing clip entries are relinked to this instance's Animation.
                for (int j = 0; j < m_anims.Count; j++)
                {
                    RefreshClipState(j);
                }
                // Handlers are created only when the evaluated actor has viseme lists or emotion
                // pose sets; a handler from an earlier build is kept when it has none. The lists
                // are only scratch for the check.
                m_visemeSets.Clear();
                EvaluatedActor.GetChildrenOfType(m_visemeSets);
                if (m_visemeSets.Count > 0)
                {
                    m_visemeHandler = new VisemeHandler(ref m_anims, Instance, m_animation, EvaluatedActor);
                }
                m_visemeSets.Clear();
                m_emotionSets.Clear();
                EvaluatedActor.GetChildrenOfType(m_emotionSets);
                if (m_emotionSets.Count > 0)
                {
                    m_emotionHandler = new _15C6DD6D9.T_F181330C(ref m_anims, Instance, m_animation, EvaluatedActor);
                }
                m_emotionSets.Clear();
                if (EvaluatedActor.dialogFeatherSet != null)
                {
                    m_dialogFeather = Instance.GetComponent<DialogFeatherBlender>();
                    if (m_dialogFeather == null)
                    {
                        m_dialogFeather = Instance.AddComponent<DialogFeatherBlender>();
                    }
                    if (m_dialogFeather != null)
                    {
                        if (EvaluatedActor != null && EvaluatedActor.neutralAnimation != null)
                        {
                            neutralAnimation = EvaluatedActor.neutralAnimation;
                        }
                        if (neutralAnimation != null && m_neutralAnimIndex == -1)
                        {
                            m_neutralAnimIndex = AddClip(neutralAnimation, 1);
                        }
                        m_dialogFeather.SetAnimation(m_animation);
                        m_dialogFeather.SetFeatherSet(EvaluatedActor.dialogFeatherSet);
                        // Samples, then captures every transform as the feather base frame; the
                        // per-pass snapshot buffer comes from the same array.
                        m_animation.Sample();
                        Transform[] transforms = m_transforms;
                        _15C6DD6D9.T_9DCAD687[] baseFrame = _15C6DD6D9.T_9DCAD687.CreateFromTransformArray(transforms);
                        m_dialogFeather.SetBaseFrame(baseFrame);
                        m_currentFrame = _15C6DD6D9.T_9DCAD687.CreateFromTransformArray(m_transforms);
                    }
                }
                // The controller is disabled and linked back to this node; ModeChanged handles it
                // from here.
                m_controller = Instance.GetComponent<T_C3DD66D9>();
                if (m_controller != null)
                {
                    m_controller.enabled = false;
                    m_controller.m_actor = this;
                    if (m_isMainCharacter)
                    {
                        Instance.layer = LayerMask.NameToLayer("MainCharacter");
                    }
                }
                // Behavior components are set up only when they carry a prefab asset.
                if (idleBehaviorComponent != null && idleBehaviorComponent.m_prefabAsset != null)
                {
                    SetupActorBehaviorComponent(idleBehaviorComponent, idleUpdateOnStartOverride);
                }
                if (defaultDialogBehaviorComponent != null && defaultDialogBehaviorComponent.m_prefabAsset != null)
                {
                    SetupActorBehaviorComponent(defaultDialogBehaviorComponent, true);
                }
            }
            // Records initial local poses for ResetAnimTransform, inactive transforms included;
            // transforms already recorded keep their first pose.
            List<Transform> list = new List<Transform>();
            if (Instance != null)
            {
                Instance.gameObject.GetComponentsInChildren<Transform>(true, list);
            }
            if (list != null)
            {
                for (int k = 0; k < list.Count; k++)
                {
                    if (!m_initialTransforms.ContainsKey(list[k]))
                    {
                        m_initialTransforms.Add(list[k], new ActorInstance.TransformInfo(list[k].localPosition, list[k].localRotation));
                    }
                }
            }
            if (neutralAnimation == null && EvaluatedActor != null && EvaluatedActor.neutralAnimation != null)
            {
                neutralAnimation = EvaluatedActor.neutralAnimation;
            }
        }

        private GameObject GetGameObjToInstantiate()
        {
            // stripAndRelink actors use the data manager's current character instance, falling
            // back to the actor's own prefab with an error log when it is missing. Other actors
            // use their prefab directly, and the result is null without an evaluated actor.
            GameObject gameObject = null;
            if (EvaluatedActor != null)
            {
                if (EvaluatedActor.stripAndRelink)
                {
                    gameObject = ((T_A6E913D1.Instance.m_gameDataManager.currentCharacterAsset == null) ? null : T_A6E913D1.Instance.m_gameDataManager.currentCharacterAsset.instantiated);
                    if (gameObject == null)
                    {
                        _1A25B0A83.T_EF48DC26.ErrorMsg("Current Character was null on data manager: " + ((T_A6E913D1.Instance.m_gameDataManager.currentCharacterAsset == null || T_A6E913D1.Instance.m_gameDataManager.currentCharacterAsset.instantiated == null) ? "Null Current Character" : T_A6E913D1.Instance.m_gameDataManager.currentCharacterAsset.instantiated.ToString()));
                        gameObject = (EvaluatedActor.m_prefabAsset.m_asset as GameObject);
                    }
                }
                else
                {
                    gameObject = (EvaluatedActor.m_prefabAsset.m_asset as GameObject);
                }
            }
            return gameObject;
        }

        public override void Unload()
        {
            base.Unload();
            m_project = null;
        }

        /// <summary>
        /// The first look-at event active at the given time that has a target decides. An
        /// ActorInstance target with a sub-target other than "(none)" gives that transform's
        /// current world position; anything else gives the target's localPosition. The offset is
        /// added only with includeOffset, and zero with found false means no match.
        /// </summary>
        public Vector3 GetLookAtTargetPositionAtTime(float time, out bool found, bool includeOffset = true)
        {
            found = false;
            if (timelineEvents != null)
            {
                for (int i = 0; i < timelineEvents.Count; i++)
                {
                    if (timelineEvents[i] is ActorLookAtEvent && (timelineEvents[i] as ActorLookAtEvent).IsActiveAt(time))
                    {
                        ActorLookAtEvent lookAtEvent = timelineEvents[i] as ActorLookAtEvent;
                        if (lookAtEvent.target != null)
                        {
                            if (!string.IsNullOrEmpty(lookAtEvent.subTarget) && lookAtEvent.subTarget != "(none)" && lookAtEvent.target is ActorInstance)
                            {
                                ActorInstance targetActor = lookAtEvent.target as ActorInstance;
                                ActorLookAtEvent activeEvent = timelineEvents[i] as ActorLookAtEvent;
                                Vector3 transformPositionAtTime = targetActor.GetTransformPositionAtTime(time, activeEvent.subTarget, false);
                                Vector3 vector = activeEvent.offset;
                                if (includeOffset)
                                {
                                    found = true;
                                    return transformPositionAtTime + vector;
                                }
                                found = true;
                                return transformPositionAtTime;
                            }
                            if (includeOffset)
                            {
                                found = true;
                                return lookAtEvent.target.localPosition + (timelineEvents[i] as ActorLookAtEvent).offset;
                            }
                            found = true;
                            return lookAtEvent.target.localPosition;
                        }
                    }
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Same as the main-target lookup but with the eye target and eye sub-target, still adding
        /// the main offset. An active event without an eye target falls back to the main-target
        /// lookup, whose found flag is discarded, so found stays false on that path.
        /// </summary>
        public Vector3 GetLookAtEyeTargetPositionAtTime(float time, out bool found, bool includeOffset = true)
        {
            found = false;
            if (timelineEvents != null)
            {
                for (int i = 0; i < timelineEvents.Count; i++)
                {

                    if (timelineEvents[i] is ActorLookAtEvent && (timelineEvents[i] as ActorLookAtEvent).IsActiveAt(time))
                    {
                        ActorLookAtEvent lookAtEvent = timelineEvents[i] as ActorLookAtEvent;

                        if (lookAtEvent.eyesTarget != null)
                        {
                            if (!string.IsNullOrEmpty(lookAtEvent.eyesSubTarget) && lookAtEvent.eyesSubTarget != "(none)" && lookAtEvent.eyesTarget is ActorInstance)
                            {
                                ActorInstance targetActor = lookAtEvent.eyesTarget as ActorInstance;
                                ActorLookAtEvent activeEvent = timelineEvents[i] as ActorLookAtEvent;
                                Vector3 transformPositionAtTime = targetActor.GetTransformPositionAtTime(time, activeEvent.eyesSubTarget, false);
                                Vector3 vector = activeEvent.offset;
                                if (includeOffset)
                                {
                                    found = true;
                                    return transformPositionAtTime + vector;
                                }
                                found = true;
                                return transformPositionAtTime;
                            }
                            if (includeOffset)
                            {
                                found = true;
                                return lookAtEvent.eyesTarget.localPosition + (timelineEvents[i] as ActorLookAtEvent).offset;
                            }
                            found = true;
                            return lookAtEvent.eyesTarget.localPosition;
                        }
                        bool targetFound;
                        return GetLookAtTargetPositionAtTime(time, out targetFound, includeOffset);
                    }
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Returns the first active look-at event, or null, and warns when several are active.
        /// </summary>
        public ActorLookAtEvent GetLookAtEventAtTime(float time)
        {
            ActorLookAtEvent result = null;
            List<ActorLookAtEvent> activeEventsOfType = GetActiveEventsOfType<ActorLookAtEvent>(time);
            if (activeEventsOfType.Count > 1)
            {
                _1A25B0A83.T_EF48DC26.WarningMsg("Multiple simultaneous ActorLookAtEvents on a single Actor is not currently supported.");
            }
            if (activeEventsOfType.Count > 0)
            {
                result = activeEventsOfType[0];
            }
            return result;
        }

        /// <summary>
        /// Time is not used on either path. With sampleAnimation, AnimationUtils samples the named
        /// transform; otherwise this returns its current world position, or zero when the name is
        /// unknown or the actor is not instantiated.
        /// </summary>
        public Vector3 GetTransformPositionAtTime(float time, string transformName, bool sampleAnimation = false)
        {
            if (m_animation == null || Instance == null || Instance.gameObject == null)
            {
                return Vector3.zero;
            }
            if (sampleAnimation)
            {
                Vector3 result;
                Quaternion quaternion;
                AnimationUtils.SampleAnimState(m_animation, null, out result, out quaternion, ref m_transforms, transformName, sampleAnimation);
                return result;
            }
            if (m_transformsByName != null)
            {
                if (m_transformsByName.ContainsKey(transformName))
                {
                    return m_transformsByName[transformName].position;
                }
                return Vector3.zero;
            }
            else
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("ActorInstance: Transform array wasn't properly generated for {0}", nodeName));
            }
            return Vector3.zero;
        }

        /// <summary>
        /// Current world positions of the IK solver's eyes in solver order; time is not used. The
        /// list is empty without IK, an instance or eyes.
        /// </summary>
        public List<UnityEngine.Vector3> GetEyePositions(float time)
        {
            List<UnityEngine.Vector3> list = new List<UnityEngine.Vector3>();
            if (m_lookAtIK == null || Instance == null || Instance.gameObject == null)
            {
                return list;
            }
            IKSolverLookAt solver = m_lookAtIK.solver;
            if (solver == null || solver.eyes == null)
            {
                return list;
            }
            for (int i = 0; i < solver.eyes.Length; i++)
            {
                list.Add(solver.eyes[i].transform.position);
            }
            return list;
        }

        /// <summary>
        /// Returns a new list holding the events of type T that are active at the given time, in
        /// timeline order.
        /// </summary>
        public List<T> GetActiveEventsOfType<T>(float time) where T : _169E4A3E.TimelineEvent
        {
            List<T> list = new List<T>();
            if (timelineEvents == null || timelineEvents.Count == 0)
            {
                return list;
            }
            for (int i = 0; i < timelineEvents.Count; i++)
            {
                if (timelineEvents[i] is T && (timelineEvents[i] as T).IsActiveAt(time))
                {
                    list.Add(timelineEvents[i] as T);
                }
            }
            return list;
        }

        public void ApplyActorLookAt()
        {
            // IK look-at is on only while a look-at event was hit in this pass and the component
            // reports it is active.
            SetLookAtEnabled(m_withinLookAtEvent && m_lookAt.active);
        }

        public void OnVariableChange(Core.StoryData.StoryValue value)
        {
            GameStateVariableModel gameStateVariableModel = value as GameStateVariableModel;
            // Rebuilds only when the outfit variable changes to a value different from the one
            // used at instantiation, and not while restarting from a checkpoint. If the stashed
            // character's bundle is still loading, the rebuild moves to a coroutine. Afterwards
            // the instance is hidden if the node is disabled, and the old asset bundle is
            // unloaded.
            if (gameStateVariableModel != null && EvaluatedActor != null && !T_A6E913D1.Instance.m_RestartingFromCheckpoint && gameStateVariableModel.Name().ToLowerInvariant().Equals("chloe_outfit") && gameStateVariableModel.currentValue != m_outfitValue)
            {
                if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null && T_A6E913D1.Instance.m_gameDataManager.stashedCharacterAsset != null && T_A6E913D1.Instance.m_gameDataManager.stashedCharacterAsset.assetBundle == null)
                {
                    T_A6E913D1.Instance.StartCoroutine(WaitForStashedCharacter());
                    return;
                }
                InstantiateObject();
                if (m_controller != null)
                {
                    if (!m_controller.CurrentAnimSet.IsValid())
                    {
                        m_controller.SetupAnimSet(m_controller.CurrentAnimSet);
                    }
                }
                if (!Enabled)
                {
                    SetInstanceActive(false);
                }
                else
                {
                    setMainListener();
                }
                if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
                {
                    T_A6E913D1.Instance.m_gameDataManager.UnloadOldAssetBundle();
                }
            }
        }

        /// <summary>
        /// Yields one frame at a time until the stashed bundle is non-null, then repeats
        /// OnVariableChange's rebuild steps without checking the outfit value again. It runs on
        /// T_A6E913D1.Instance, not on this node.
        /// </summary>
        private IEnumerator WaitForStashedCharacter()
        {
            while (T_A6E913D1.Instance.m_gameDataManager.stashedCharacterAsset.assetBundle == null)
            {
                yield return null;
            }
            InstantiateObject();
            if (m_controller != null)
            {
                if (!m_controller.CurrentAnimSet.IsValid())
                {
                    m_controller.SetupAnimSet(m_controller.CurrentAnimSet);
                }
            }
            if (!Enabled)
            {
                SetInstanceActive(false);
            }
            else
            {
                setMainListener();
            }
            T_A6E913D1.Instance.m_gameDataManager.UnloadOldAssetBundle();
            yield break;
        }

        /// <summary>
        /// Depth-first search: each child is checked, then its subtree, before the next sibling, so
        /// the first match in that order wins. The parent itself is not checked, and the result is
        /// null when nothing matches.
        /// </summary>
        public static Transform FindDeepChild(Transform parent, string childName)
        {
            foreach (Transform transform in parent)
            {
                if (transform.name == childName)
                {
                    return transform;
                }
                Transform transform2 = ActorInstance.FindDeepChild(transform, childName);
                if (transform2 != null)
                {
                    return transform2;
                }
            }
            return null;
        }

        private int m_outfitValue;

        /// <summary>
        /// Local position and rotation pair stored in m_initialTransforms.
        /// </summary>
        private struct TransformInfo
        {
            public Vector3 position;

            public Quaternion rotation;

            public TransformInfo(Vector3 initialPosition, Quaternion initialRotation)
            {
                position = initialPosition;
                rotation = initialRotation;
            }
        }
    }
}
