/*
 * Drives a character that the player steers: each frame it reads movement and jog input, probes
 * the NavMeshAgent's navmesh just ahead to slow down against edges, and turns the input into a
 * blend progression over idle and three walk-cycle clips. The character moves by feeding the
 * root-motion position delta of the current base clip into NavMeshAgent.Move. ChangeAnimSet must
 * fill m_animStates, m_currentAnims and the extras timing before any blending runs, and Update
 * triggers it on its first frame if no set is loaded. While the boundary, push or
 * objective-reminder flags are set, their own blend takes over, and each hands back to idle
 * through ResetAngle, SetupIdle and UpdateBlendIdle. One timer schedules random idle and walk
 * extra clips, footstep cues are picked from the navmesh area under the character, and Pause
 * caches and restores clip speeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

#pragma warning disable 168, 219, 162, 618, 1591

public class T_C3DD66D9 : MonoBehaviour {
    /// <summary>
    /// Static and shared by every instance: Awake sets it to the first child named "Char_Mesh" only
    /// while it is still null, and OnDestroy sets it back to null.
    /// </summary>
    public static GameObject s_mainCharacterMesh = null;
    /// <summary>
    /// When this is set before the component is enabled, OnEnable re-derives the root position from
    /// the rig through ExtractPositionFromRig. Both OnEnable and ExtractPositionFromRig clear it,
    /// so it applies to one enable only.
    /// </summary>
    public static bool s_forceRelocateNextEnable;

    [Header("Debugging View - Values only update with UpdateDebug checked")]
        public bool m_updateDebug = false;
        /// <summary>
        /// Debug mirrors sized to m_animStates.Length + 1 by ChangeAnimSet. Update fills the first
        /// Length slots, and HandleIdleExtras writes whichever extra clip is playing into the last
        /// slot, but only while m_updateDebug is set.
        /// </summary>
        public float[] m_weights = null;
        public float[] m_times = null;
        public bool[] m_enabled = null;
        /// <summary>
        /// While this is non-null, Update skips all movement and animation work. In free roam any
        /// stick input above the dead zone drops it through StartNewBehavior(null).
        /// </summary>
        public T_C96F59DF m_activeBehavior = null;

    [Header("Inspector Values")]
        public NavMeshAgent m_navAgent = null;
        /// <summary>
        /// Target of Sample, Blend and clip lookups by name. Awake adds an Animation component when
        /// none is assigned or found.
        /// </summary>
        public Animation m_animation = null;
        /// <summary>
        /// Transform whose yaw Rotate and RotateFromAnimData write and whose position the push code
        /// moves. Awake falls back to this object's own transform.
        /// </summary>
        public Transform m_rotateTrans = null;
        CapsuleCollider m_collider = null;
        public Actors.ActorInstance m_actor = null;
        /// <summary>
        /// Current facing yaw in degrees. Rotate eases it toward m_calcAngle, and Move's push and
        /// boundary paths read m_rotateTrans instead.
        /// </summary>
        float m_behavCamAngle = 0f;
        /// <summary>
        /// Target yaw built by CalculateAngle from the input heading, the camera yaw and
        /// m_turnLeftBalance. ResetAngle sets it equal to the current facing so that Rotate stops.
        /// </summary>
        float m_calcAngle = 0f;
        /// <summary>
        /// Input heading measured clockwise from forward in the 0 to 360 range: input (-1,0,0)
        /// gives Vector3.Angle 90, which becomes 270 because x is negative.
        /// </summary>
        float m_turnAngle = 0f;
        /// <summary>
        /// Turn sign chosen in CalculateAngle: -1, 0 or +1. Rotate does nothing while it is 0.
        /// </summary>
        int m_turnDir = 0;
        /// <summary>
        /// Jog value from the last processed frame. CheckPushLocationFromExternal compares it with
        /// the anim set's c_minFade[3].
        /// </summary>
        public float m_trigger = 0f;

        /// <summary>
        /// Blend position from 0 to 3: 0 is idle and 1, 2 and 3 are m_currentAnims[0..2]. The
        /// integer part picks the pair of neighbouring clips and the fraction is the cross-fade
        /// between them, so 1.3 is 70% of the first walk clip and 30% of the second.
        /// </summary>
        public float m_currProgression = 0f;
        /// <summary>
        /// Value that UpdateBlend moves m_currProgression toward, set by SetupNewAnim. It is 0
        /// whenever the character is idle or in a special mode, and Move is only applied from
        /// UpdateWalkAnims while it is above 0.
        /// </summary>
        public float m_targetProgression = 0f;
        public AnimationState[] m_animStates = null;
        /// <summary>
        /// Fractional part of m_currProgression, used by UpdateWalkAnims as the weight of the upper
        /// clip.
        /// </summary>
        public float m_currentFade = 0f;
        /// <summary>
        /// Per-second weight change limit in UpdateWalkAnims: c_maxFade while moving and
        /// c_maxIdleFade while fading back to idle.
        /// </summary>
        public float m_currFadeSpeed = 0f;
        /// <summary>
        /// Set every idle frame. While it stays set Update ignores movement input, and Update
        /// clears it, along with the stored times of slots 1 to 5, once every walk slot's weight
        /// has reached zero.
        /// </summary>
        bool m_invokeIdleAnims = false;
        AnimationState m_idleExtra = null;
        AnimationState m_idleExtraProp = null;
        /// <summary>
        /// Filled by the anim set's Init and passed to GetRandomAnimIndex as the total weight of
        /// m_idleExtrasWeights.
        /// </summary>
        float m_timeTilIdleExtra = 0f;
        /// <summary>
        /// Filled by Init and passed to GetRandomAnimIndex as the total weight of
        /// m_walkExtrasWeights.
        /// </summary>
        float m_timeTilWalkExtra = 0f;
        /// <summary>
        /// Records that the fade-out Blend for the current extra clip has already been issued, so
        /// HandleIdleExtras issues it once per extra.
        /// </summary>
        bool m_ranIdleExtra = false;
        /// <summary>
        /// Prop-side AnimationStates that share indices with m_animStates, filled by InitProp.
        /// Every weight, time, speed and enable change made to a character slot is copied here
        /// while HasProp() is true.
        /// </summary>
        AnimationState[] m_walkExtras = null;
        AnimationState m_walkExtra = null;
        AnimationState m_walkExtraProp = null;
        /// <summary>
        /// Set when ExtractPositionFromRig finds a navmesh point. While it is set, Update slides
        /// the character from m_preNavPositoin to m_postNavPosition during the camera's free-roam
        /// start, then warps the agent and clears it.
        /// </summary>
        public bool m_hasValidNavmeshCast = false;

        /// <summary>
        /// While set, Update runs SetupBoundaryAnim and UpdateBlendTriggered instead of normal
        /// movement. UpdateBlendTriggered clears it when slot 4 finishes.
        /// </summary>
        public bool m_boundaryAnim = false;
        /// <summary>
        /// Seconds accumulated by BlendToIdle. It is zeroed when movement restarts after idle and
        /// when a boundary is cut short in OnDisable.
        /// </summary>
        float m_boundaryBlendTime = 0f;

    /// <summary>
    /// Compared with the squared horizontal displacement times deltaTime. For example, 0.1 units in
    /// one frame at 60 fps gives 0.01 × 0.0167 ≈ 0.000167, which exceeds it and is logged.
    /// </summary>
    public const float c_pushThreshold = 0.00012f;
        private const float c_blendSmoothTime = 0.2f;
        /// <summary>
        /// Facing direction of the character in m_nearestChar. Both are set from outside and must
        /// be non-null before any push method runs.
        /// </summary>
        public Vector3 m_nearestDirection;
        public T_5B6C65BE m_nearestChar;
        /// <summary>
        /// While set, Update runs SetupPushAnim and UpdatePushBlend. UpdatePushBlend or
        /// CheckPushLocationFromExternal clears it.
        /// </summary>
        public bool m_pushAnim = false;
        /// <summary>
        /// Set by LaunchObjectiveReminderMotion when the look-enter clip starts. While it is set
        /// and no boundary or push is active, Update hands control to HandleObjectiveReminderAnims.
        /// </summary>
        public bool m_objectiveReminderAnimLock = false;

        /// <summary>
        /// When assigned, Start makes it the active behavior, so input is ignored until the player
        /// moves in free roam.
        /// </summary>
        [HideInInspector]public T_C96F59DF m_defaultIdleBehavior;

        /// <summary>
        /// Footstep suffix table built in Awake. The order matters because PlayWalkSound indexes it
        /// by the highest navmesh area bit.
        /// </summary>
        private string[] m_materialIdentifier;

        [Header("Constants")]
        const string c_materialConcrete = "_Concrete";
        const string c_materialDirt = "_Dirt";
        const string c_materialGravel = "_Gravel";
        const string c_materialLeaves = "_Leaves";
        const string c_materialMillWood = "_MillWood";
        const string c_materialSand = "_Sand";
        const string c_materialTile = "_Tile";
        const string c_materialWood = "_Wood";
        const string c_materialStage = "_Stage";
        const string c_materialWetConcrete = "_WetConcrete";
        const string c_materialGrass = "_Grass";
        const string c_materialMetalSheet = "_MetalSheet";
        const string c_materialYard = "_Yard";
        const string c_materialUnused01 = "";
        const string c_materialUnused02 = "";
        const string c_materialUnused03 = "";
        const string c_materialUnused04 = "";
        const string c_materialUnused05 = "";
        const string c_materialUnused06 = "";
        const string c_materialUnused07 = "";
        const string c_materialUnused08 = "";
        const string c_materialUnused09 = "";
        const string c_materialUnused10 = "";
        const string c_materialUnused11 = "";
        const string c_materialUnused12 = "";
        const string c_materialUnused13 = "";
        const string c_materialUnused14 = "";
        const string c_materialStageCloth = "_StageCloth";
        const string c_materialCarpet = "_Carpet";

        const float c_minFootstepCount = 2;

        /// <summary>
        /// Current state of the character. UpdateBlendIdle, UpdateBlendTriggered, UpdatePushBlend
        /// and the objective-reminder code set it, and InObjectiveReminder reads it.
        /// </summary>
        public CharAnimController.eCharMoveAnim m_charAnimState = CharAnimController.eCharMoveAnim.kIdle;

        /// <summary>
        /// Value type, so CurrentAnimSet returns a copy, and changes must go through
        /// m_currentAnimSetInfo itself.
        /// </summary>
        public struct CurrentAnimSetInfo {
            public CharAnimController animSet;
            public GameObject animSetPrefab;
            public string socketName;
            public Transform socketTransform;
            public _19480244B.T_E1C2C083 attachObjectPrefab;

            public bool IsValid () { return animSet != null; }
            /// <summary>
            /// True only when the set has a prop asset and that prop has a live instance. Every
            /// m_walkExtras access in this class is guarded by this check.
            /// </summary>
            public bool HasProp () { return (animSet != null && animSet.m_Prop != null && animSet.m_PropInstance != null); }
        }

        /// <summary>
        /// Fallback set used by SetupAnimSet, by ChangeAnimSet when given a null node, and by Start
        /// in the walk-test world.
        /// </summary>
        public CharAnimController m_DefaultAnimSet;

        /// <summary>
        /// Makes Update's first frame load the default set through SetupAnimSet when nothing has
        /// loaded a set by then.
        /// </summary>
        bool m_delayedAnimSetLoad = false;
            CurrentAnimSetInfo m_currentAnimSetInfo;
            GameObject m_animSetAttachObject = null;

            /// <summary>
            /// Caches filled by ExtendedViewBase.GrabExtendedView inside CalculateAngle.
            /// </summary>
            UnityEngine.Camera m_followCamera;
            ExtendedViewThirdPerson m_extendedView;

        /// <summary>
        /// Overall scale in EnforcePushFromExternal. It is applied to the whole offset and once
        /// more to the radial part, so the radial term is scaled by 0.16.
        /// </summary>
        const float c_pushRepulsionFactor = 0.4f;
        const float c_pushOffsetStrength = 0.02f;
        /// <summary>
        /// Angle width in degrees for SetupPushAnim's radial term. The outward push reaches full
        /// strength once the angle is 20° or more away from 90°.
        /// </summary>
        const float c_pushAngleFalloff = 20f;

        /// <summary>
        /// Length of the navmesh probes in Update, search radius for the footstep area lookup, and
        /// a scale factor for push repulsion.
        /// </summary>
        const float c_probeDistance = 0.1f;

        /// <summary>
        /// Bounds used by ClampPushMovement: offsets up to 0.015 pass unchanged, and larger ones
        /// are compressed so that they approach 0.03. Exit playback also rewinds its fading clip by
        /// the upper value each frame.
        /// </summary>
        const float c_maxPushAdjustment = .03f;
        const float c_minPushAdjustment = .015f;

        /// <summary>
        /// SmoothDamp velocity state carried between frames: one for the push clip's weight and one
        /// for Rotate's yaw.
        /// </summary>
        float m_pushBlendVelocity = 0f;
        float m_rotateVelocity = 0f;

        /// <summary>
        /// Normalized input direction from CalculateAngle and zero after ResetAngle. Outside push
        /// and boundary, Move only moves the agent while it is non-zero.
        /// </summary>
        [Header("Movement")]
        public Vector3 m_moveDirection = Vector3.zero;
        public Vector3 m_nonNormalMoveDirection = Vector3.zero;

        /// <summary>
        /// Root-motion position of the base clip sampled last time. Move adds the difference
        /// between the current sample and this value, so it must be re-seeded whenever the base
        /// clip or its time jumps.
        /// </summary>
        private Vector3 m_posDelta = Vector3.zero;
        /// <summary>
        /// Heading used to rotate root-motion deltas into the world and to aim the navmesh probes.
        /// </summary>
        Quaternion m_rotDelta = Quaternion.identity;
        /// <summary>
        /// Yaw offset in degrees per unit of sideways input. CalculateAngle adds it to the target
        /// yaw, and the way it is applied depends on whether the follow camera is user-controlled.
        /// </summary>
        public float m_turnLeftBalance = -20f;
        /// <summary>
        /// Set when the character goes idle or ends a special mode. The next moving frame then
        /// zeroes m_targetProgression and m_boundaryBlendTime before blending up.
        /// </summary>
        private bool m_resetTargetGoal = true;

        /// <summary>
        /// Scale from 0 to 1 applied to input when navmesh edges lie ahead. At 1.25 per second it
        /// falls at twice that rate, so 1 to 0 takes 0.4 s, and it rises at the plain rate, so 0 to
        /// 1 takes 0.8 s.
        /// </summary>
        float m_collisionSpeed = 1f;
        float m_collisionSpeedRate = 1.25f; // Rate at which the collision speed changes

        /// <summary>
        /// Index of the clip whose motion data drives movement. Slot 0 is idle, 3 selects the run
        /// footstep cue, 4 is the boundary clip, 6 to 8 are the objective-reminder clips and 9 to
        /// 13 are push clips.
        /// </summary>
        [Header("Animation")]
        public int m_baseAnim = 3;
        /// <summary>
        /// Per-slot clip times copied at the end of Update. UpdateWalkAnims samples the base clip
        /// at this previous time so that Move's delta covers this frame's advance.
        /// </summary>
        private float[] m_prevAnimTimes = new float[14];
        /// <summary>
        /// Walk clips chosen by the anim set's Init. ResetWalkAnims copies them back into
        /// m_currentAnims.
        /// </summary>
        private CharAnimController.eCharMoveAnim[] m_defaultWalkAnim = new CharAnimController.eCharMoveAnim[3];
        /// <summary>
        /// The three slots reached at progressions 1, 2 and 3. SetWalkAnims replaces them.
        /// </summary>
        public CharAnimController.eCharMoveAnim[] m_currentAnims = new CharAnimController.eCharMoveAnim[3];
        public float m_animSpeed = 1f;
        /// <summary>
        /// One timer serves both idle and walk extras. SetupIdle re-arms it with the idle range,
        /// SetupNewAnim re-arms it with the walk range, and HandleIdleExtras does the same when an
        /// extra finishes.
        /// </summary>
        private T_3A129DE7 m_idleExtraTimer = new T_3A129DE7();

        /// <summary>
        /// Indices of the running extras, with -1 meaning none. The previous indices are excluded
        /// from the next random pick so the same extra does not play twice in a row.
        /// </summary>
        public int m_idleExtraIndex = -1;
        public int m_walkExtraIndex = -1;
        public int m_previousIdleExtraIndex = -1;
        public int m_previousWalkExtraIndex = -1;

        /// <summary>
        /// Pause layout: one speed per m_animStates slot, then the idle extra's speed, then the
        /// walk extra's speed. Zeros stand for missing entries.
        /// </summary>
        private List<float> m_cachedAnimSpeeds = new List<float>();
        /// <summary>
        /// World root positions before and after snapping to the navmesh in ExtractPositionFromRig.
        /// Update blends between them.
        /// </summary>
        public Vector3 m_preNavPositoin = Vector3.zero;
        public Vector3 m_postNavPosition = Vector3.zero;
        /// <summary>
        /// Seconds before the end of a boundary or push clip at which BlendToIdle starts handing
        /// the weight to idle.
        /// </summary>
        public float m_blendTime = 1f;

        /// <summary>
        /// Horizontal displacement since m_lastFramePos. Because Move and UpdatePushBlend set
        /// m_lastFramePos to where they sent the agent, this holds only movement they did not
        /// cause.
        /// </summary>
        public Vector3 m_dissonantMovement = Vector3.zero;

        protected Vector3 m_lastFramePos = Vector3.zero;
        protected Vector3 m_pastPosition = Vector3.zero;
        /// <summary>
        /// Push offset built up by SetupPushAnim and EnforcePushFromExternal, applied by
        /// UpdatePushBlend and decayed a little on each of its frames.
        /// </summary>
        protected Vector3 m_cachedPosition = Vector3.zero;

        /// <summary>
        /// Cue name prefixes. PlayWalkSound appends the floor material suffix to one of them.
        /// </summary>
        private string m_WalkSFX = "FS_Chloe_Walk";
        private string m_RunSFX = "FS_Chloe_Run";
        /// <summary>
        /// Reused list that ChangeAnimSet fills with the anim sets already under this object.
        /// </summary>
        private List<CharAnimController> m_charAnimSets = new List<CharAnimController>();

        /// <summary>
        /// Bone names that ExtractPositionFromRig searches for among all children.
        /// </summary>
        public string c_hipsName = "Hips";
        public string c_leftFootName = "LeftFoot";
        public string c_rightFootName = "RightFoot";
        private Vector3 m_cachedFootPos = Vector3.zero;
        /// <summary>
        /// Toggles between 1 and 2 so that UpdateBlend plays one footstep in each half of the walk
        /// cycle.
        /// </summary>
        private int m_footStepInitialize = 1;

        /// <summary>
        /// False when the game singleton is missing. Otherwise the game must be in free roam, and
        /// an attached actor must be active.
        /// </summary>
        public bool Active {
            get {
                if(T_A6E913D1.Instance == null) {
                    return false;
                }
                return (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam) &&   // freeroam mode
                    (m_actor == null || m_actor.active);                        // actors must be active to animate
            }
        }

        public T_884A92DB Camera {
            get {
                return T_A6E913D1.Instance != null ? T_A6E913D1.Instance.m_followCamera : null;
            }
        }

        /// <summary>
        /// Static, and it reads T_A6E913D1.Instance directly, so that instance must exist. Inside a
        /// hotspot's range, walking is only allowed while interact is not held.
        /// </summary>
        public static bool CanWalk {
            get {
                return  T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam &&                  // in free roam mode
                        !T_A6E913D1.Instance.m_gameModeManager.isDebug &&                                               // not in debug mode
                        (!T_408CFC35.s_inHotspotRange ||                                                                  // not in hotspot range            
                         T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteract, true, true, true) == eInputState.kNone ||   // or interact not pressed
                         T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteract, true, true, true) == eInputState.kUp) && // or interact pressed and released (but not held)
                        T_A6E913D1.Instance.m_followCamera != null &&                                   // has camera
                        !T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked &&                                // has movmeent
                        !T_A6E913D1.Instance.m_gameModeManager.genericMovementBlock &&
                        !T_A6E913D1.Instance.m_followCamera.m_isFreelook &&
                        !T_A6E913D1.Instance.Paused; // and is not paused
            }
        }

        public bool IsMoving {
            get {
                return m_moveDirection.sqrMagnitude > 0f;
            }
        }

        public bool UsingExtra {
            get {
                return (m_idleExtra != null || m_walkExtra != null);
            }
        }

        /// <summary>
        /// True when any of the three current walk slots exists and is enabled. A fading walk clip
        /// counts until UpdateWalkAnims disables it.
        /// </summary>
        public bool IsWalking {
            get {
                return (IsAnimValid(m_currentAnims[0]) && m_animStates[(int)m_currentAnims[0]].enabled) ||
                        (IsAnimValid(m_currentAnims[1]) && m_animStates[(int)m_currentAnims[1]].enabled) ||
                        (IsAnimValid(m_currentAnims[2]) && m_animStates[(int)m_currentAnims[2]].enabled) ;
            }
        }

        public bool InObjectiveReminder {
            get {
                return  (m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookEnter || 
                         m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookHold ||
                         m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookExit);
            }
        }

        /// <summary>
        /// Returns a copy of the struct.
        /// </summary>
        public CurrentAnimSetInfo CurrentAnimSet {
            get {
                return m_currentAnimSetInfo;
            }
        }

        /// <summary>
        /// Toggles both the socket attach object and the set's prop instance. Either may be absent.
        /// </summary>
        public void SetAttachObjActive(bool isActive) {
                if(m_animSetAttachObject != null) {
                    m_animSetAttachObject.SetActive(isActive);
                }
                if(m_currentAnimSetInfo.HasProp()) {
                    m_currentAnimSetInfo.animSet.m_PropInstance.SetActive(isActive);
                }
        }

        /// <summary>
        /// Guards every indexed access: the enum value must be inside the array and that slot must
        /// hold a state.
        /// </summary>
        public bool IsAnimValid (CharAnimController.eCharMoveAnim animEnum) {
            int animInt = (int)animEnum;
            return m_animStates != null && m_animStates.Length > animInt && m_animStates[animInt] != null;
        }

        /// <summary>
        /// Falls back to the default set when the input has no anim set. Only the prefab, the
        /// attach prefab and the socket transform are used; socketName is not read here.
        /// </summary>
        public void SetupAnimSet (CurrentAnimSetInfo inputAnimSetInfo) {
            if (inputAnimSetInfo.IsValid() == false) {
                ChangeAnimSet(m_DefaultAnimSet.gameObject, null, null);
            } else {
                ChangeAnimSet(inputAnimSetInfo.animSetPrefab, inputAnimSetInfo.attachObjectPrefab, inputAnimSetInfo.socketTransform);
            }
        }

        /// <summary>
        /// Resolves the node's prefab asset and loads it, or loads the default set for a null node.
        /// All slots of the current states are then reset, including when the node had no prefab
        /// and nothing was loaded.
        /// </summary>
        public void ChangeAnimSet(T_59B7B63D animSetNode, _19480244B.T_E1C2C083 attachObject = null, Transform socket = null) {
            if (animSetNode != null) {
                if(animSetNode.m_prefabAsset != null) {
                    ChangeAnimSet(animSetNode.m_prefabAsset.m_asset as GameObject, attachObject, socket);
                }
                else {
                    _1A25B0A83.T_EF48DC26.ErrorMsg("CharController.ChangeAnimSet: anim set " + animSetNode.nodeName + " does not have a valid prefab asset.");
                }
            } 
            else {
                ChangeAnimSet(m_DefaultAnimSet.gameObject, null, null);
            }

            if (m_animStates != null) {
                for (int i = 0; i < m_animStates.Length; i++) {
                    if (m_animStates[i] != null) {
                        ResetAnimState(i);
                    }
                }
            }
        }

        /// <summary>
        /// Reuses an anim set already parented here when one matches the prefab, and otherwise
        /// instantiates one. It then clears the old set's clips, installs the new set and restarts
        /// all blend and extras state, so old indices never point into the new set's clips.
        /// </summary>
        private void ChangeAnimSet (GameObject animSetPrefab, _19480244B.T_E1C2C083 attachObject = null, Transform socket = null) {
            if (animSetPrefab == null) {
                Debug.LogError("ChangeAnimSet() - Anim Set is null! Unable to change current Anim Set");
                return;
            }

            GameObject instSet = null;
            // Unity names clones "Name(Clone)", so the Contains test below also matches instances
            // created from this prefab earlier.
            base.gameObject.GetComponentsInChildren(m_charAnimSets);

            CharAnimController charAnimSet = animSetPrefab.GetComponent<CharAnimController>();
            if (charAnimSet != null) {
                foreach (CharAnimController set in m_charAnimSets) {
                    if (set.name.Contains(charAnimSet.name)) {
                        instSet = set.gameObject;
                        break;
                    }
                }
            }
        
            m_currentAnimSetInfo.animSetPrefab = animSetPrefab;
            if (instSet == null) {
                // The new set becomes a child of this character, so a later change to the same
                // prefab finds and reuses it.
                instSet = Instantiate(animSetPrefab, base.gameObject.transform) as GameObject;
            }
            if(instSet == null) {
                Debug.LogError("ChangeAnimSet() - newSet created from prefab is null! Unable to change current Anim Set");
                return;
            }
            CharAnimController newSet = instSet.GetComponent<CharAnimController>();


            // Clear previous equiped set if it exists
            if(m_currentAnimSetInfo.animSet != null) {
                // The old set's clips are cleared from m_animation before the new set's Init adds
                // its own.
                m_currentAnimSetInfo.animSet.ClearAnims(m_animation);
            }     
                    
            // If we have a new set and our previous had a prop they need to be cleaned up too
            if (m_currentAnimSetInfo.animSet != null && (newSet.m_Prop != m_currentAnimSetInfo.animSet.m_Prop || attachObject != null)) {
                // Runs when an old set exists and either the new set's prop asset differs or an
                // attach object is given, because the attach object takes the prop's place.
                if (m_currentAnimSetInfo.animSet.m_PropInstance != null) {
                    Destroy(m_currentAnimSetInfo.animSet.m_PropInstance);
                }
            }

            // Init then overwrites m_animStates, the walk slots and the extras totals through out
            // and ref parameters, so every later index depends on this set.
            m_currentAnimSetInfo.animSet = newSet;

            // Prepare new anim set and apply initial settings on anim system
            m_currentAnimSetInfo.animSet.Init(out m_animStates, ref m_currentAnims, ref m_defaultWalkAnim, ref m_timeTilIdleExtra, ref m_timeTilWalkExtra, m_animation);

            // If the new anim set has a prop set we need to initialize it too
            if (m_currentAnimSetInfo.animSet.m_Prop != null && attachObject == null) {
                // Prop states are only built when no attach object replaces the prop. Without them
                // HasProp() stays false and no mirroring happens.
                m_currentAnimSetInfo.animSet.InitProp(out m_walkExtras);
            }

            // One slot beyond the anim states holds the debug view of the running extra clip.
            m_weights = new float[m_animStates.Length + 1];
            m_times = new float[m_animStates.Length + 1];
            m_enabled = new bool[m_animStates.Length + 1];

            // Idle starts at full weight without resetting its time.
            if (IsAnimValid(CharAnimController.eCharMoveAnim.kIdle)) {
                EnableAnimState(CharAnimController.eCharMoveAnim.kIdle, false, 1f);
            }

            m_baseAnim = m_currentAnimSetInfo.animSet.m_baseAnim;

            m_currProgression = 0f;
            m_targetProgression = 0f;

            m_currentFade = 0f;
            m_currFadeSpeed = 0f;

            m_invokeIdleAnims = false;
            m_ranIdleExtra = false;
            
            m_idleExtraIndex = -1;
            m_walkExtraIndex = -1;
            m_previousIdleExtraIndex = -1;
            m_previousWalkExtraIndex = -1;

            //Reset bools and whatnot on new anim set
            m_idleExtra = null;
            // Stale extra states from the previous set are dropped, so HandleIdleExtras begins
            // again with no extra running.
            m_walkExtra = null;
            m_idleExtraProp = null;
            m_walkExtraProp = null;

            // T_1928221C is added once, and only when the set has more than six clips.
            if (m_currentAnimSetInfo.animSet != null && GetComponent<T_1928221C>() == null) {
                if (m_currentAnimSetInfo.animSet.m_clips.Length > 6) {
                    gameObject.AddComponent<T_1928221C>();
                }
        
            }

            // Any previous attach object is destroyed first, even when no new one is given.
            SetupAttachObject(attachObject, socket);

            if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kFreeRoam) {//Prevents turning on  attach obj for cameras that don't have touch
                SetAttachObjActive(false);
            }

            _1A25B0A83.T_EF48DC26.GreenMsg("CharController.ChangeAnimSet: changed character animation set to " + animSetPrefab.name + ".");
        }

        /// <summary>
        /// Nothing is instantiated unless both a prefab and a socket are given, but any earlier
        /// instance is destroyed in every case.
        /// </summary>
        private void SetupAttachObject (_19480244B.T_E1C2C083 attachObject, Transform socket) {
            //Destroy previously loaded object
            if (m_animSetAttachObject != null) {
                Destroy(m_animSetAttachObject);
            }
            // An attach object needs both a prefab and a socket.
            if (attachObject != null && socket != null) {
                m_currentAnimSetInfo.attachObjectPrefab = attachObject;
                m_currentAnimSetInfo.socketName = socket.name;

                // Zeroing the local transform makes the instance sit exactly on the socket with
                // the socket's orientation and scale.
                m_animSetAttachObject = Instantiate(attachObject.m_prefabAsset.m_asset, socket) as GameObject;
                m_animSetAttachObject.transform.localPosition = Vector3.zero;
                m_animSetAttachObject.transform.localRotation = Quaternion.identity;
                m_animSetAttachObject.transform.localScale = Vector3.one;
            }
        }

        public void Awake() {

            // Entry order must match PlayWalkSound's mapping, where index = highest area bit − 3
            // for bits 4 and up.
            m_materialIdentifier = new string[] {c_materialConcrete, c_materialDirt, c_materialGravel, c_materialLeaves, c_materialMillWood, c_materialSand,
                                                 c_materialTile, c_materialWood, c_materialStage, c_materialWetConcrete, c_materialGrass, c_materialMetalSheet,
                                                 c_materialYard, c_materialUnused01, c_materialUnused02, c_materialUnused03, c_materialUnused04, c_materialUnused05,
                                                 c_materialUnused06, c_materialUnused07, c_materialUnused08, c_materialUnused09, c_materialUnused10, c_materialUnused11,
                                                 c_materialUnused12, c_materialUnused13, c_materialUnused14, c_materialStageCloth, c_materialCarpet};

            // Only the first character to wake while the static is empty fills it.
            if (s_mainCharacterMesh == null) {
                List<Transform> childTransforms = new List<Transform>();
                GetComponentsInChildren<Transform>(childTransforms);
                for (int i = 0; i < childTransforms.Count; i++) {
                    if (childTransforms[i].gameObject.name.Equals("Char_Mesh")) {
                        s_mainCharacterMesh = childTransforms[i].gameObject;
                        break;
                    }
                }
            }

            // Every component this class relies on is found or added here, so later code can
            // dereference them without checks.
            if (m_rotateTrans == null) {
                m_rotateTrans = transform;
            }

            if (m_animation == null) {
                m_animation = GetComponent<Animation>();
                if(m_animation == null) {
                    m_animation = gameObject.AddComponent<Animation>();
                }
            }

            if (m_navAgent == null) {
                m_navAgent = GetComponent<NavMeshAgent>();
                if(m_navAgent == null) {
                    m_navAgent = gameObject.AddComponent<NavMeshAgent>();
                }
            }
            // The agent starts disabled. OnEnable, Update or ActivateNavAgent enables it once the
            // position is settled.
            m_navAgent.enabled = false;

            m_collider = GetComponent<CapsuleCollider>();
            if(m_collider == null) {
                m_collider = gameObject.AddComponent<CapsuleCollider>();
                m_collider.height = 2;
            }
            // A trigger collider on a kinematic, gravity-free Rigidbody still reports trigger
            // contacts, but physics never pushes the character.
            m_collider.isTrigger = true;

            Rigidbody rb = GetComponent<Rigidbody>();
            if (rb == null) {
                rb = gameObject.AddComponent<Rigidbody>();
            }
            rb.isKinematic = true;
            rb.useGravity = false;

            if (GetComponent<T_FC28B57F>() == null) {
                gameObject.AddComponent<T_FC28B57F>();
            }

            // Rotation is written by Rotate and RotateFromAnimData, so the agent must not turn the
            // transform as well.
            m_navAgent.updateRotation = false;
        }

        /// <summary>
        /// Seeds the facing yaw, picks the starting behavior or idle, and makes sure an anim set
        /// exists.
        /// </summary>
        public void Start() {
            m_behavCamAngle = m_rotateTrans.localEulerAngles.y;

            if(T_A6E913D1.Instance.IsUnityWalkTestWorld()) {
                ChangeAnimSet(m_DefaultAnimSet.gameObject, null, null);
            }

            // A default idle behavior takes priority, which sends control through StartNewBehavior
            // below.
            if(m_defaultIdleBehavior != null) {
                m_activeBehavior = m_defaultIdleBehavior;
            }

            // When idle is not valid this reaches StartNewBehavior even with a null behavior,
            // which does nothing if none is active.
            if(m_activeBehavior == null && IsAnimValid(CharAnimController.eCharMoveAnim.kIdle)) {
                EnableAnimState(CharAnimController.eCharMoveAnim.kIdle);
            } else {
                StartNewBehavior(m_activeBehavior);
            }

            if (!CurrentAnimSet.IsValid()) {
                SetupAnimSet(CurrentAnimSet);
            }
        }

        /// <summary>
        /// Zeroes a slot's weight and time and disables it. The stored previous time survives only
        /// when resetPrevTime is false, which is what the blend code passes while the slot is still
        /// in use.
        /// </summary>
        private void ResetAnimState (CharAnimController.eCharMoveAnim anim, bool resetPrevTime = true) {
            ResetAnimState((int)anim, resetPrevTime);
        }

        private void ResetAnimState (int animStateIndex, bool resetPrevTime = true) {
            //Set AnimState Nonsense
            m_animStates[animStateIndex].weight = 0;
            // The prop slot with the same index is cleared too, so prop and character stay
            // matched.
            m_animStates[animStateIndex].time = 0;
            m_animStates[animStateIndex].enabled = false;

            if (resetPrevTime) {
                m_prevAnimTimes[animStateIndex] = 0;
            }

            if (m_currentAnimSetInfo.HasProp()) {
                m_walkExtras[animStateIndex].weight = 0;
                m_walkExtras[animStateIndex].time = 0;
                m_walkExtras[animStateIndex].enabled = false;
            }
        }

        /// <summary>
        /// The static mesh reference is cleared whenever any instance is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            s_mainCharacterMesh = null;
        }

        /// <summary>
        /// Enables a slot. A negative weight keeps the current weight, which SetupIdle uses, and
        /// resetTime restarts the clip at 0.
        /// </summary>
        private void EnableAnimState (CharAnimController.eCharMoveAnim anim, bool resetTime = false, float weight = 1f) {
            EnableAnimState((int)anim, resetTime, weight);
        }

        private void EnableAnimState (int animStateIndex, bool resetTime = false, float weight = 1f) {
            //Set AnimState Nonsense
            m_animStates[animStateIndex].enabled = true;
            if (weight >= 0) { 
                m_animStates[animStateIndex].weight = weight;
            }

            if(resetTime) {
                m_animStates[animStateIndex].time = 0;
            }

            if(m_currentAnimSetInfo.HasProp()) {
                m_walkExtras[animStateIndex].enabled = true;
                if (weight >= 0) {
                    m_walkExtras[animStateIndex].weight = weight;
                }

                if(resetTime) {
                    m_walkExtras[animStateIndex].time = 0;
                }
            }
        }

        /// <summary>
        /// Places the root so that the rig's hips keep their current world position and yaw, then
        /// looks for the nearest navmesh point within 3 units to settle on. The hips and two bones
        /// with foot names must all exist, or only a warning is logged.
        /// </summary>
        public void ExtractPositionFromRig()
        {
            List<Transform> outTrans = new List<Transform>();
            this.gameObject.GetComponentsInChildren<Transform>(outTrans);
            Transform leftFoot = null;
            Transform rightFoot = null;
            Transform hips = null;
            for (int i = 0; i < outTrans.Count; i++)
            {
                // The first foot-named bone found goes into leftFoot whichever name it has; only
                // the presence of both matters.
                if (outTrans[i].name.Equals(c_leftFootName) || outTrans[i].name.Equals(c_rightFootName)){
                    if (leftFoot == null) {
                        leftFoot = outTrans[i];
                    }
                    else if (rightFoot == null) {
                        rightFoot = outTrans[i];
                    }
                }
                else if (outTrans[i].name.Equals(c_hipsName)) { 
                    if(hips == null) {
                        hips = outTrans[i];
                    }
                }
            }

            if (hips != null && leftFoot != null && rightFoot != null)
            {
                //Grab Extracted Values
                Vector3 newPos = hips.position;

                // A DemoRenderContainer that is enabled overrides the hips pose with its applied
                // offset from this transform and is then disabled.
                float newRot = hips.rotation.eulerAngles.y;
                DemoRenderContainer motion = this.GetComponent<DemoRenderContainer>();
                //Adjust for potential motion states
                if (motion != null && motion.enabled)
                {
                    newPos = motion.GetAppliedPosition() + transform.position;
                    newRot = (motion.GetAppliedRotation() * transform.rotation).eulerAngles.y;
                    motion.enabled = false;
                }

                //Set Start Anim
                if (m_animStates != null && m_animStates.Length > 0) {
                    // Slot 0 is put at full weight and the rig is sampled, so hips.localPosition
                    // below comes from that clip's pose.
                    m_animStates[0].weight = 1;
                    m_animStates[0].enabled = true;
                }

                m_animation.Sample();

                // Root = hips world position − hips local offset. For example, hips at (2,1,5)
                // with local (0,1,0) give a root at (2,0,5). The hips' local yaw is removed from
                // the heading the same way.
                m_preNavPositoin = newPos - hips.localPosition;
                newRot += -hips.localRotation.eulerAngles.y;

                //Adjust 
                transform.position = m_preNavPositoin;

                NavMeshHit hit = new NavMeshHit();
                float range = 3.0f;
                // When a point is found, Update later slides from the pre-snap to the snapped
                // position during the camera's free-roam start.
                if(NavMesh.SamplePosition(m_preNavPositoin, out hit, range, NavMesh.AllAreas)) {
                    m_postNavPosition = hit.position;
                    m_hasValidNavmeshCast = true;

                    // After a previous graph node of this type the agent is warped straight away
                    // instead of waiting for Update's slide.
                    if (T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.GetPrevious() is _15C6DD6D9._14FDF87F1.T_292E8302) {
                        m_navAgent.Warp(m_postNavPosition);
                    }
                }
                else
                {
                    m_hasValidNavmeshCast = false;
                    _1A25B0A83.T_EF48DC26.ErrorMsg("CharController.ExtractPositionFromRig(): Failed find warpable position on navmesh!");
                }

                // Only yaw is kept, so the character stays upright, and the facing yaw is seeded
                // to match.
                transform.rotation = Quaternion.Euler(0f, newRot, 0f);
                m_behavCamAngle = newRot;
            } else {
                _1A25B0A83.T_EF48DC26.WarningMsg("CharController.OnEnable; Could not solve position of character rig on start because desired bones were not found.");
            }

            s_forceRelocateNextEnable = false;
        }

        /// <summary>
        /// Has a side effect: when the parent object is named "WalkTest" it sets
        /// m_forceWalkTestOverride to 1 before returning true.
        /// </summary>
        private bool WalkTestPreloadFlag()
        {
            if (this.gameObject.transform.parent != null && this.gameObject.transform.parent.gameObject.name.Equals("WalkTest"))
            {
                T_A6E913D1.Instance.m_forceWalkTestOverride = 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Registers this character as the main character, restores clip speeds unless the game is
        /// paused, optionally relocates from the rig, enables the agent when walking is allowed,
        /// and points the follow camera at this character.
        /// </summary>
        public void OnEnable() {

            if(T_A6E913D1.Instance != null) {
                T_A6E913D1.Instance.SetMainCharacter(this);

                if(!T_A6E913D1.Instance.Paused) {
                    Pause(false);
                }

                if (s_forceRelocateNextEnable) {
                    ExtractPositionFromRig();
                }
                else {
                    m_hasValidNavmeshCast = false;
                }
                s_forceRelocateNextEnable = false;

                //Allow pathing if an npc and can walk or on unity walk test character
                if(CanWalk || WalkTestPreloadFlag()) {
                   // With || short-circuiting, WalkTestPreloadFlag and its side effect only run
                   // when CanWalk is false. A pending navmesh slide keeps the agent off, and
                   // Update warps it later.
                   if(!m_hasValidNavmeshCast) {
                        m_navAgent.enabled = true;
                    } 
                }

                // Starting the expected position here stops the first Update from reading the
                // enable-time teleport as outside movement.
                m_lastFramePos = this.transform.position;

                if(Camera != null) {
                    Camera.SetTargetPlayer(this);
                }
            }   

            // Runs even without the singleton, and its blending needs an anim set once
            // m_animStates exists.
            UpdateWalkAnims();

            m_behavCamAngle = m_rotateTrans.localEulerAngles.y;
        }

        /// <summary>
        /// Turns the agent off, hands the main-character slot back while saving the position, and
        /// returns every slot, extra and special mode to a neutral idle so the next enable starts
        /// cleanly.
        /// </summary>
        public void OnDisable() {

            m_navAgent.enabled = false;

            // Clear this character as the main character
            if(T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_mainCharacter == this) {
                // Only the instance that currently holds the slot releases it, and its position
                // goes into OLSGameConfig.charPos.
                T_A6E913D1.Instance.SetMainCharacter(null);
                OLSGameConfig.charPos = this.transform.position;
            }
            ResetAngle();

            m_resetTargetGoal = true;

            // Reset all of my states
            if (m_animStates != null) {
                // Every existing slot is zeroed, including its stored previous time.
                for (int i = 0; i < m_animStates.Length; i++) {
                    if (m_animStates[i] != null) {
                        ResetAnimState(i);
                    }
                }
            }

            //Reset Idle Extra
            if (m_idleExtra != null) {
                // The idle extra and its prop copy are stopped and dropped, and the pick history
                // is cleared.
                m_idleExtra.weight = 0;
                m_idleExtra.time = 0;
                m_idleExtra.enabled = false;
                m_idleExtra = null;

                if (m_idleExtraProp != null) {
                    m_idleExtraProp.weight = 0;
                    m_idleExtraProp.time = 0;
                    m_idleExtraProp.enabled = false;
                    m_idleExtraProp = null;
                }

                m_idleExtraIndex = -1;
                m_previousIdleExtraIndex = -1;
            }

            //Reset Walk Extra
            if (m_walkExtra != null) {
                // Same teardown for the walk extra.
                m_walkExtra.weight = 0;
                m_walkExtra.time = 0;
                m_walkExtra.enabled = false;
                m_walkExtra = null;

                if (m_walkExtraProp != null) {
                    m_walkExtraProp.weight = 0;
                    m_walkExtraProp.time = 0;
                    m_walkExtraProp.enabled = false;
                    m_walkExtraProp = null;
                }

                m_walkExtraIndex = -1;
                m_previousWalkExtraIndex = -1;
            }

            //Handle Cases for early turn offs on blended anims
            if (m_pushAnim) {
                // A push that is still running is ended early: camera interaction is unblocked and
                // the character is sent through the same return to idle that UpdatePushBlend uses
                // at the end of a push.
                T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = false;
                m_baseAnim = 0;
                m_pushAnim = false;
                m_behavCamAngle = m_rotateTrans.localEulerAngles.y;
                ResetAngle();
                SetupIdle();
                UpdateBlendIdle();
                m_resetTargetGoal = true;
            }

            // A boundary that is still running is ended early in the same way, and the camera is
            // re-aimed with a zero vector.
            if (m_boundaryAnim) {
                T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = false;
                T_A6E913D1.Instance.m_followCamera.AimCamera(Vector3.zero);
                m_baseAnim = 0;
                m_boundaryAnim = false;
                m_boundaryBlendTime = 0;
                m_behavCamAngle = m_rotateTrans.localEulerAngles.y;
                ResetAngle();
                SetupIdle();
                UpdateBlendIdle();
                m_resetTargetGoal = true;
            }

           
            // The extras timer starts again from zero.
            m_idleExtraTimer.Restart();
            m_ranIdleExtra = false;
        }

        /// <summary>
        /// A non-null behavior becomes active with OnBehaviorFinished as its callback and is
        /// enabled. Null disables and drops the current behavior, and does nothing when none is
        /// active.
        /// </summary>
        public void StartNewBehavior(T_C96F59DF newBehavior) {
            if(newBehavior != null) {

                m_activeBehavior = newBehavior;
                m_activeBehavior.SetExternalCallback(OnBehaviorFinished);
                m_activeBehavior.Enable(false);

            } else if(m_activeBehavior != null) {
                m_activeBehavior.Disable();
                m_activeBehavior = newBehavior;
            }
        }

        /// <summary>
        /// Registered as every behavior's completion callback. Its body is empty, so finishing a
        /// behavior changes no state here.
        /// </summary>
        void OnBehaviorFinished(Behaviors.BehaviorEntry callingBehavior, float outcomeValue) {
        }

        /// <summary>
        /// Order per frame: first-frame anim set load, pause check, navmesh slide or agent enable,
        /// outside-movement check, the idle drain gate, then input, wall probing and speed, mode
        /// dispatch, and finally the time caches and prop sync.
        /// </summary>
        public void Update() {
            if (m_delayedAnimSetLoad == false) {
                m_delayedAnimSetLoad = true;

                if (m_currentAnimSetInfo.IsValid() == false) {
                    SetupAnimSet(m_currentAnimSetInfo);
                }
            }
            if(T_A6E913D1.Instance == null || T_A6E913D1.Instance.Paused) {
                return;
            }

            // During the camera's free-roam start the position is lerped by the camera's
            // transition value with the agent off. After that the agent is enabled and warped once
            // to the snapped point.
            if(m_hasValidNavmeshCast) {
                if(T_A6E913D1.Instance.m_followCamera.isFreeroamStart) {
                    transform.position = Vector3.Lerp(m_preNavPositoin, m_postNavPosition, T_A6E913D1.Instance.m_followCamera.currentTransitionLerp);
                    m_navAgent.enabled = false;
                } else {
                    m_navAgent.enabled = true;
                    m_hasValidNavmeshCast = false;
                    m_navAgent.Warp(m_postNavPosition);
                }

            } else {
                // Outside a pending slide the agent is re-enabled whenever it was off, except
                // during camera freelook.
                if(!m_navAgent.enabled) {
                    if(T_A6E913D1.Instance.m_followCamera == null || !T_A6E913D1.Instance.m_followCamera.m_isFreelook) {
                        m_navAgent.enabled = true;
                    }
                }
            }

            // Outside movement is measured against the position this class last predicted. It is
            // only logged, and only when no push is running.
            if (m_lastFramePos != transform.position) {
                m_dissonantMovement = transform.position - m_lastFramePos;
                m_dissonantMovement.y = 0;
                m_lastFramePos = transform.position;
                if(m_pushAnim == false && m_dissonantMovement.sqrMagnitude*Time.deltaTime > c_pushThreshold) {
                    Debug.Log("m_dissonantMovement = " + (m_dissonantMovement.sqrMagnitude * Time.deltaTime) + "   N: " + m_dissonantMovement.normalized);
                }
            }
            else {
                m_dissonantMovement = Vector3.zero;
            }

            // Drain gate: scans slots 1 to 5 and stops at the first valid slot that still has
            // weight. The gate clears only when every valid slot in that range is at zero.
            if (m_invokeIdleAnims) {
                for (int i = 1; i <= 5; ++i) {
                    if (IsAnimValid((CharAnimController.eCharMoveAnim)i) == false && i < 5) {
                        continue;
                    }

                    // until the first non zero anim is found
                    if (IsAnimValid((CharAnimController.eCharMoveAnim)i) && m_animStates[i].weight > 0.0f) {
                        // Any remaining walk weight keeps input blocked for another frame.
                        break; // leave we are done, we just want to wait for all the walk cycles to reach 0 weight
                    }
                    
                    // This point is reached only when every valid slot up to 5 has zero weight; an
                    // invalid slot 5 counts as zero.
                    if (i == 5) {
                        // Stored times are cleared so that SyncTime does not sample stale
                        // positions when walking resumes.
                        m_invokeIdleAnims = false;
                        for (int j = 1; j <= 5; j++) {
                            m_prevAnimTimes[j] = 0;
                        }
                    }
                }
            }

            // Anything below this needs free roam and an active actor.
            if(Active == false) {
                return;
            }

            Vector3 inputDir = Vector3.zero;
            float trigger = 0;
            // Input stays at zero while walking is not allowed or the walk clips are still
            // draining, so the idle branch runs.
            if(CanWalk && !m_invokeIdleAnims) {
                inputDir = T_A6E913D1.Instance.m_inputManager.GetAxisVector3(eGameInput.kMovementXPositive, eGameInput.kNone, eGameInput.kMovementYPositive);
                trigger = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kJog, 1.0f, 1.0f, 1.0f);
            }
    
            // If currently controling an agent behavior disable and allow player to retain normal control if they move
            if (m_activeBehavior != null) {
                // A running behavior keeps control until the player pushes the stick in free roam.
                // Outside free roam it keeps control regardless.
                if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam) {
                    if (inputDir.sqrMagnitude > 0.001f) {
                        StartNewBehavior(null);
                    } else { 
                        return; //skip movement and animation code
                    }   
                } else {
                    return; //skip movement and animation code
                }
            }
            
            // The heading is only recomputed for real input, so the last facing survives while the
            // stick rests.
            if (inputDir.sqrMagnitude >= 0.001f) {
                CalculateAngle(inputDir);
            }

            NavMeshHit hit = new NavMeshHit();
            float newCollisionSpeed = 1f; //default movement speed
            // Probes aim 0.1 units out along m_rotDelta: straight ahead, then ±45°, then ±90°.
            // NavMeshAgent.Raycast returns true when a navmesh edge blocks the path and gives that
            // edge's normal.
            float rayLength = c_probeDistance; //how far ahead we cast rays

            //We only recalculate our speed restrictions if we have an input in that direction
            if (inputDir.sqrMagnitude > 0.001f)
            { 

                //Forward Ray
                if (m_navAgent.Raycast(transform.position + m_rotDelta * (Vector3.forward * rayLength), out hit))
                {
                    // forwardAngle is the angle between the backward heading and the edge normal,
                    // so 0° means walking straight into the edge and 90° means moving along it.
                    Vector3 normal = hit.normal;
                    float forwardAngle = Vector3.Angle(m_rotDelta * -Vector3.forward, normal);

                    // When both diagonals hit, their averaged normal replaces the forward normal.
                    // The smaller of the two angles is kept below.
                    Quaternion movementShift = Quaternion.Euler(0, m_rotDelta.eulerAngles.y + 45, 0);
                    if (m_navAgent.Raycast(transform.position + movementShift * (Vector3.forward * rayLength), out hit))
                    {
                        Vector3 forwardLeftNormal = hit.normal;

                        movementShift = Quaternion.Euler(0, m_rotDelta.eulerAngles.y - 45, 0);
                        if (m_navAgent.Raycast(transform.position + movementShift * (Vector3.forward * rayLength), out hit))
                        {
                            normal = (forwardLeftNormal + hit.normal).normalized;
                        }
                    }

                    //Horizontal Rays
                    bool backToWall = false;
                    // Edges on both sides at ±90° mark a narrow spot, where the tolerance widens
                    // from 15° to 45°.
                    movementShift = Quaternion.Euler(0, m_rotDelta.eulerAngles.y + 90, 0);
                    if (m_navAgent.Raycast(transform.position + movementShift * (Vector3.forward * rayLength), out hit))
                    {
                        movementShift = Quaternion.Euler(0, m_rotDelta.eulerAngles.y - 90, 0);
                        if (m_navAgent.Raycast(transform.position + movementShift * (Vector3.forward * rayLength), out hit))
                        {
                            backToWall = true;
                        }
                    }

                    //If horizontal rays find nothing we don't need to worry about picking up speed on forward rays
                    forwardAngle = Mathf.Min(forwardAngle, Vector3.Angle(m_rotDelta * -Vector3.forward, normal));
                    // Speed by angle: under 15° it stops, under 45° with edges on both sides it
                    // stops, under 90° it lerps from 0.01 to 1 over 15° to 85°, and otherwise it
                    // is 1.
                    if (forwardAngle < 15f)/////////Perp Speed(  15f   )
                    {
                        newCollisionSpeed = 0f;
                    }
                    else if (backToWall && forwardAngle < 45f)
                    {
                        newCollisionSpeed = 0f;
                    }
                    else if (forwardAngle < 90f)/////////Parallel Speed(  90f   )
                    {
                        // For example, forwardAngle 50° gives t = 35 / 70 = 0.5, so the speed is
                        // 0.505. Between 85° and 90°, Lerp's clamping already gives 1.
                        newCollisionSpeed = Mathf.Lerp(0.01f, 1, (forwardAngle - 15) / 70f);/////////Impact Rate(  15f )///Perp Speed(  15f   )
                    }
                    else
                    {
                        newCollisionSpeed = 1f;
                    }
             
                }
            }


            //Move Speed    
            if (inputDir.sqrMagnitude > 0.001f)
            {
                //Smooth transition between the collisions
                if (newCollisionSpeed < m_collisionSpeed)
                {
                    // Slowing down is rate-limited at twice the rising rate. Within one step the
                    // value snaps to the target, so it never overshoots.
                    if (Mathf.Abs(newCollisionSpeed - m_collisionSpeed) <= m_collisionSpeedRate * Time.deltaTime * 2) {
                        m_collisionSpeed = newCollisionSpeed;
                    }
                    else {
                        m_collisionSpeed -= m_collisionSpeedRate * Time.deltaTime * 2;
                    }
                }
                else if (newCollisionSpeed > m_collisionSpeed)
                {
                    if (Mathf.Abs(newCollisionSpeed - m_collisionSpeed) <= m_collisionSpeedRate * Time.deltaTime)
                    {
                        m_collisionSpeed = newCollisionSpeed;
                    }
                    else
                    {
                        m_collisionSpeed += m_collisionSpeedRate * Time.deltaTime;
                    }
                }

                // Speed only changes while there is input. With no input, the last value carries
                // into the next movement.
                m_collisionSpeed = Mathf.Clamp01(m_collisionSpeed);
            }

            //adjust walk speed
            inputDir *= m_collisionSpeed;

            //clamp to walk speed for fine control
            if (m_collisionSpeed < 1f) {
                // Any slowdown also turns off jogging, so progression stays on the walk clips near
                // edges.
                trigger = 0f;
            }

            //Setup Animation States
            if (m_boundaryAnim)
            {
                // Priority: boundary, then push, then objective reminder, then idle, then moving.
                // During a boundary the rotate transform is set to the input heading before the
                // clip's own turning is added.
                m_rotateTrans.eulerAngles = m_rotDelta.eulerAngles;

                SetupBoundaryAnim();
                UpdateBlendTriggered();
            }
            else if (m_pushAnim)
            {
                // SetupPushAnim only acts on the first push frame, while the base is not yet a
                // push clip. UpdatePushBlend runs every frame.
                SetupPushAnim();
                UpdatePushBlend();
            }
            else if (m_objectiveReminderAnimLock)
            {
                // Objective-reminder clips run without movement, but the input still lets the exit
                // clip end early.
                HandleObjectiveReminderAnims(inputDir);
            }
            else if (inputDir.sqrMagnitude < 0.001f)
            {
                // Idle: facing freezes, the walk clips fade toward idle, and the drain gate is
                // raised so input waits for the fade to finish.
                ResetAngle();
                SetupIdle();
                UpdateBlendIdle();
                m_resetTargetGoal = true;

                //Idle Extras
                m_invokeIdleAnims = true;
                // Called with true, so only idle extras can start while idle.
                HandleIdleExtras(true);
            }
            else
            {
                // The first moving frame after idle or a special mode clears the leftover blend
                // targets.
                if (m_resetTargetGoal)
                {
                    m_boundaryBlendTime = 0;
                    m_targetProgression = 0;
                    m_resetTargetGoal = false;
                }
                // Chooses the target progression and then moves toward it. Root motion is applied
                // from inside UpdateBlend by way of UpdateWalkAnims.
                SetupNewAnim(inputDir, trigger, m_collisionSpeed);
                UpdateBlend();

                //Idle Extras
                HandleIdleExtras(false);
            }

            // Stored after every branch, so push checks made from outside see this frame's jog
            // value.
            m_trigger = trigger;

            //cache previous time step for network impl
            for(int i = 0; i < m_prevAnimTimes.Length; ++i) {
                // Slots beyond the current set's states, out of the fixed 14, are stored as 0.
                if(i < m_animStates.Length && m_animStates[i] != null) {
                    m_prevAnimTimes[i] = m_animStates[i].time; 
                } else {
                    m_prevAnimTimes[i] = 0;
                }
            }

            // Debug mirrors of the regular slots. The last entry is written by HandleIdleExtras.
            if (m_updateDebug) {
                for (int i = 0; i < m_animStates.Length; ++i) {
                    m_weights[i] = m_animStates[i].weight;
                    m_times[i] = m_animStates[i].time;
                    m_enabled[i] = m_animStates[i].enabled;
                }
            }

            // Prop clips copy the character's times so the prop never drifts out of step. Only
            // enabled slots are copied.
            if(m_currentAnimSetInfo.HasProp()) {
                if(m_idleExtraProp != null) {
                    m_idleExtraProp.time = m_idleExtra.time;
                }

                if(m_walkExtraProp != null) {
                    m_walkExtraProp.time = m_walkExtra.time;
                }

                for (int i = 0; i < m_walkExtras.Length; i++) {
                    if(m_walkExtras[i] != null && m_animStates[i] != null && m_animStates[i].enabled) {
                        m_walkExtras[i].time = m_animStates[i].time;
                    }
                }
            }
        }

        /// <summary>
        /// Pausing saves every clip speed once and sets it to 0. Resuming writes the saved speeds
        /// back, but only when the saved list still matches the current set's layout, and then
        /// empties the list.
        /// </summary>
        public void Pause(bool pause)
        {
            if (pause)
            {
                // Skipped while speeds are already saved, so a second pause cannot overwrite them
                // with the zeros it set.
                if (m_cachedAnimSpeeds.Count == 0)
                {
                    // Cache all the current speeds for restoration on resume and freeze all animations during the pause
                    if (m_animStates != null)
                    {
                        for (int i = 0; i < m_animStates.Length; i++)
                        {
                            if (m_animStates[i] != null)
                            {
                                m_cachedAnimSpeeds.Add(m_animStates[i].speed);
                                m_animStates[i].speed = 0;
                                if (m_currentAnimSetInfo.HasProp()) {
                                    m_walkExtras[i].speed = 0;
                                }
                            }
                            else
                            {
                                m_cachedAnimSpeeds.Add(0);
                            }
                        }
                    }

                    if     (m_idleExtra != null)
                    {
                        m_cachedAnimSpeeds.Add(m_idleExtra.speed);
                        m_idleExtra.speed = 0;
                        if (m_idleExtraProp != null)
                        {
                            m_idleExtraProp.speed = 0;
                        }

                    }
                    else
                    {
                        m_cachedAnimSpeeds.Add(0);
                    }
                    if (m_walkExtra != null)
                    {
                        m_cachedAnimSpeeds.Add(m_walkExtra.speed);
                        m_walkExtra.speed = 0;
                        if (m_walkExtraProp != null)
                        {
                            m_walkExtraProp.speed = 0;
                        }

                    }
                    else
                    {
                        m_cachedAnimSpeeds.Add(0);
                    }
                }
            }
            else
            {
                // The Length + 2 check skips restoring after the set has changed size. For
                // example, 10 slots need 12 entries: the idle extra's speed at index 10 and the
                // walk extra's at 11. Prop slots take the saved character speed.
                if (m_animStates != null && m_cachedAnimSpeeds.Count == (m_animStates.Length + 2))
                {
                    for (int i = 0; i < m_animStates.Length; i++)
                    {
                        if (m_animStates[i] != null)
                        {
                            m_animStates[i].speed = m_cachedAnimSpeeds[i];
                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[i].speed = m_cachedAnimSpeeds[i];
                            }
                        }
                    }

                    if (m_idleExtra != null)
                    {
                        m_idleExtra.speed = m_cachedAnimSpeeds[m_animStates.Length];
                        if (m_idleExtraProp != null)
                        {
                            m_idleExtraProp.speed = m_idleExtra.speed;
                        }
                    }
                    if (m_walkExtra != null)
                    {
                        m_walkExtra.speed = m_cachedAnimSpeeds[m_animStates.Length + 1];
                        if (m_walkExtraProp != null)
                        {
                            m_walkExtraProp.speed = m_walkExtra.speed;
                        }
                    }
                }

                // The list is emptied even when nothing was restored, so the next pause saves
                // fresh speeds.
                m_cachedAnimSpeeds.Clear();
            }
        }

        /// <summary>
        /// Ends any turn: movement is zeroed and the target yaw is set to the current facing, so
        /// Rotate stops. It needs the follow camera and only logs a warning without one.
        /// </summary>
        public void ResetAngle()
        {
            if (Camera != null)
            {
                m_nonNormalMoveDirection = m_moveDirection = Vector3.zero;
                m_calcAngle = m_behavCamAngle;
                // The camera yaw is truncated to an integer, and C#'s % keeps the sign, so this
                // can be negative.
                m_turnAngle = (m_calcAngle - (int)Camera.transform.localEulerAngles.y) % 360;
                m_rotDelta = Quaternion.Euler(0, m_behavCamAngle, 0);
                m_turnDir = 0;
            }
            else
            {
                _1A25B0A83.T_EF48DC26.WarningMsg("CharController running without a follow camera");
            }
        }

        /// <summary>
        /// Turns stick input into a target yaw: input heading + camera yaw − eye-tracking yaw
        /// offset, with a sideways bias. It then picks the turn direction that Rotate will follow.
        /// </summary>
        public void CalculateAngle(Vector3 input) {
            // The heading is only recomputed when the raw input changes. The unnormalized input is
            // kept in m_nonNormalMoveDirection.
            if(input != m_moveDirection) {
                m_nonNormalMoveDirection = m_moveDirection = input;   
                m_moveDirection.Normalize();
                m_turnAngle = Vector3.Angle(Vector3.forward, m_moveDirection);
                if (input.x < 0)
                {
                    m_turnAngle = 360 - m_turnAngle;
                }
            }

            float currYawOffset = 0f;
            // The extended-view yaw is subtracted only when that view is enabled and eye-tracking
            // extended view is available.
            ExtendedViewBase.GrabExtendedView<ExtendedViewThirdPerson>(MainCameraUtility.main, ref m_followCamera, ref m_extendedView);
            if( m_extendedView != null && 
                m_extendedView.IsEnabled && 
                Opt_GraphicsPrefs.EyeTracking.IsExtendedViewAvailable()) {

                currYawOffset = m_extendedView.Yaw;
            }
            float newAngle;
            if( T_A6E913D1.Instance.m_followCamera != null &&
                T_A6E913D1.Instance.m_followCamera.UserControlled == false) {
                // With a camera that the user does not control, only leftward input is biased. For
                // example, heading 270 with camera 30 gives 300, and x = −1 with balance −20 gives
                // 300 − 20 = 280.
                newAngle = (m_turnAngle + (int)(Camera.transform.localEulerAngles.y - currYawOffset)) % 360;

                if (input.x < 0) {
                    newAngle -= input.x * m_turnLeftBalance;
                }
            } else {
                // With a camera that the user controls, both sides are biased: x = 1 with balance
                // −20 turns 120 into 100.
                newAngle = (m_turnAngle + (int)(Camera.transform.localEulerAngles.y - currYawOffset)) % 360;

                if (input.x < 0) {
                    newAngle -= input.x * m_turnLeftBalance;
                } else if (input.x > 0) {
                    newAngle += input.x * m_turnLeftBalance;
                }
            }
            // Only a changed target updates the heading and the turn direction.
            if(newAngle != m_calcAngle) {
               m_calcAngle = newAngle;
               if( T_A6E913D1.Instance.m_followCamera != null &&
                   T_A6E913D1.Instance.m_followCamera.UserControlled) {

                   // With a camera that the user controls, the bias is taken back out of the
                   // movement heading. In the example, 100 − (−20 × 1) = 120, so movement follows
                   // the stick while the facing target keeps the offset.
                   m_rotDelta = Quaternion.Euler(0f, m_calcAngle - m_turnLeftBalance * Mathf.Abs(input.x), 0f);
               } else {
                   m_rotDelta = Quaternion.Euler(0f, m_calcAngle, 0f);
               }

               // Turn direction from the raw difference. For example, target 10 with facing 350
               // gives −340, so +1; target 350 with facing 10 gives 340 > 180, so −1; target 300
               // with facing 330 gives −30, so −1.
               float diffAngle = m_calcAngle - m_behavCamAngle;
               if (diffAngle == 0) {
                   m_turnDir = 0;
                } else if(diffAngle > 180 || (diffAngle < 0 && diffAngle > -180)) {
                    m_turnDir = -1;
                } else { 
                    m_turnDir = 1;
                }
            }
        }

        /// <summary>
        /// Zeroes the target progression. Idle is enabled with its time restarted and its weight
        /// kept, and the extras timer is re-armed, only when the set reaches the boundary slot and
        /// idle is currently disabled.
        /// </summary>
        public void SetupIdle() {

            //Make sure we have an anim state
            m_targetProgression = 0;
            if (IsAnimValid(CharAnimController.eCharMoveAnim.kBoundary) && m_animStates[0].enabled == false) {
                EnableAnimState(CharAnimController.eCharMoveAnim.kIdle, true, -1f);

                //Idle Extra bois
                if (m_currentAnimSetInfo.animSet.m_idleExtras.Length > 0)
                {
                    // A random delay between the set's minimum and maximum idle extras times. With
                    // no idle extras the timer is reset and none will start.
                    m_idleExtraTimer.Init(UnityEngine.Random.Range(m_currentAnimSetInfo.animSet.c_minIdleExtrasTime, m_currentAnimSetInfo.animSet.c_maxIdleExtrasTime));
                    m_idleExtraTimer.Restart();
                }
                else
                {
                    m_idleExtraTimer.Reset();
                }
            }
        }

        /// <summary>
        /// Acts once per boundary, while slot 4 is still disabled: slot 4 becomes the base at full
        /// weight from time 0, and the progression target drops to 0.
        /// </summary>
        public void SetupBoundaryAnim() {
            if(IsAnimValid(CharAnimController.eCharMoveAnim.kBoundary) && m_animStates[4].enabled == false) {
                m_baseAnim = 4;
                EnableAnimState(m_baseAnim, true, 1f);
                m_targetProgression = 0;
            }
        }

        /// <summary>
        /// Ends a push by snapping position once the character is on the far side from the other
        /// character's facing (more than 90° off it) and is not jogging.
        /// </summary>
        public void CheckPushLocationFromExternal() {
            Vector3 distDelta = m_rotateTrans.position - m_nearestChar.transform.position;
            distDelta.y = 0;
            float angleDelta = Vector3.Angle(m_nearestDirection, distDelta);

            if (angleDelta > 90 && m_trigger <= m_currentAnimSetInfo.animSet.c_minFade[3]) {
                if(T_A6E913D1.Instance.IsUnityWalkTestWorld()) {
                    Debug.Log("Character Bumping: Dist Between Chars = " + distDelta.sqrMagnitude);
                }
                // Target point is the other character's position pushed out along the separating
                // direction by the larger of its m_radius and the sum of both collider radii.
                Vector3 forcedRepulsion = m_nearestChar.transform.position + distDelta.normalized * Mathf.Max(m_nearestChar.m_radius, m_collider.radius + m_nearestChar.m_collider.radius);

                NavMeshHit hit = new NavMeshHit();
                float range = 1.0f;
                // The nearest navmesh point within 1 unit is used when there is one, and otherwise
                // the raw point.
                if(NavMesh.SamplePosition(forcedRepulsion, out hit, range, NavMesh.AllAreas)) {
                    m_rotateTrans.position = hit.position; 
                }
                else {
                    m_rotateTrans.position = forcedRepulsion;
                }

                m_pushAnim = false;
            }
        }

        /// <summary>
        /// Used during an update in order to try to enforce adjustments/distance from other external characters
        /// </summary>
        public void EnforcePushFromExternal()
        {
            // Adds a sideways step and an outward step to m_cachedPosition, which UpdatePushBlend
            // then applies, based on where this character sits relative to the other's facing.
            Vector3 distDelta = m_rotateTrans.position - m_nearestChar.transform.position;
            distDelta.y = 0;
            float angleDelta = Vector3.Angle(m_nearestDirection, distDelta);
            // Extra outward strength: the other's m_radius minus the squared horizontal distance,
            // floored at 0.
            float additionalExpectedRepulsion = Mathf.Max(0, m_nearestChar.m_radius - distDelta.sqrMagnitude);

            // The sign of the cross product's y picks which perpendicular to the other's facing to
            // slide along.
            float dirCross = Vector3.Cross(m_nearestDirection, distDelta).y;
            Vector3 crossLeft = Quaternion.AngleAxis(90, Vector3.up) * (m_nearestDirection);
            Vector3 crossRight = Quaternion.AngleAxis(-90, Vector3.up) *(m_nearestDirection);

            float expectedRepulsion = 1;

            // Scaled sideways strength: (1 − angle / 95) × 0.2, floored at 0.01. For example, 0°
            // gives 0.2, 47.5° gives 0.1, and 95° or more gives 0.01.
            expectedRepulsion = 1f - angleDelta / (90 + 5);/////////Angle Division////ANGLE ADD FACTOR(90)
            expectedRepulsion = Mathf.Max(.01f, expectedRepulsion * c_probeDistance * 2);


            //See which way we should be walking based on our inputs
            //Forward
            Vector3 predictedMove = new Vector3();
            if (dirCross > 0)
            {
                predictedMove = crossLeft;
            }
            else
            {
                predictedMove = crossRight;
            }
            Debug.Log("EnforcePush!");
            // The whole step is scaled by 0.4, and the outward part by another 0.4.
            m_cachedPosition = m_cachedPosition + (predictedMove * expectedRepulsion + distDelta.normalized * additionalExpectedRepulsion * c_pushRepulsionFactor) * c_pushRepulsionFactor;
        }

        /// <summary>
        /// Runs once per push: while the base is not one of the push slots 9 to 13, it picks a push
        /// clip from the relative position of the other character, blocks generic movement, and
        /// adds an initial sideways and outward offset.
        /// </summary>
        public void SetupPushAnim() {
            if(m_baseAnim != 9 && m_baseAnim != 10 &&
               m_baseAnim != 11 && m_baseAnim != 12 &&
               m_baseAnim != 13) {

                Vector3 distDelta = m_rotateTrans.position - m_nearestChar.transform.position;
                distDelta.y = 0;
                float angleDelta = Vector3.Angle(m_rotateTrans.forward, distDelta);

                //Prevent movement during the anim for the entire duration
                T_A6E913D1.Instance.m_gameModeManager.genericMovementBlock = true;
                // Clearing the root-motion baseline stops the first push frame from applying a
                // jump.
                m_posDelta = Vector3.zero;

                //Find which anim we need to play
                float dirCross = Vector3.Cross(m_rotateTrans.forward, -distDelta).y;
                // angleDelta under 90° means this character faces away from the other. The cross
                // value picks the side: above 0.25 one way, below −0.25 the other, and 11 in
                // between. Since it is not normalized, distance scales it.
                Debug.Log(string.Format("PUSH {0} x {1} = {2}   A{3}", m_rotateTrans.forward, -distDelta, dirCross, angleDelta));
                // Mapping: facing away, 13, 12 or 11; facing toward, 10, 9 or 11, in the order
                // above 0.25, below −0.25, in between.
                if (angleDelta < 90) {
                    if(dirCross > 0.25) {
                        m_baseAnim = 13;
                    }
                    else if(dirCross < -0.25) {
                        m_baseAnim = 12;
                    }
                    else {
                        m_baseAnim = 11;
                    }
                }
                else
                {
                    if (dirCross > 0.25)
                    {
                        m_baseAnim = 10;
                    }
                    else if (dirCross < -0.25)
                    {
                        m_baseAnim = 9;
                    }
                    else
                    {
                        m_baseAnim = 11;
                    }
                }

                if (IsAnimValid((CharAnimController.eCharMoveAnim)m_baseAnim)) {
                    // Starts at weight 0 from time 0, and UpdatePushBlend raises it.
                    EnableAnimState(m_baseAnim, true, 0f);
                }


                //Correct for other's rotation too
                Vector3 crossLeft = Quaternion.AngleAxis(90, Vector3.up) * (m_nearestDirection);
                // The offset is computed against the other character's facing, not this one's.
                Vector3 crossRight = Quaternion.AngleAxis(-90, Vector3.up) * (m_nearestDirection);

                dirCross = Vector3.Cross(m_nearestDirection, distDelta).y;
                angleDelta = Vector3.Angle(m_nearestDirection, distDelta);

                float repulsion = 1;
                // Sideways strength (1 − angle / 90) × 0.1, floored at 0.001. For example, 45°
                // gives 0.05.
                repulsion = 1f - angleDelta / 90;/////////Angle Division////ANGLE ADD FACTOR(90)
                repulsion = Mathf.Max(0.001f, repulsion * c_probeDistance);

                Debug.Log(Vector3.Angle(m_nearestDirection, distDelta));


                //See which way we should be walking based on our inputs
                //Forward
                Vector3 predictedMove = new Vector3();
                if (dirCross > 0)
                {
                    predictedMove = crossLeft;
                }
                else
                {
                    predictedMove = crossRight;
                }

                //If we are running right into another character the sphere will be embedded in them which can cause a push in a weird direction
                //As they get closer the offset effect goes down
                float distDependence = Mathf.Min(1f, Mathf.Pow(angleDelta - 90, 2) / Mathf.Pow(c_pushAngleFalloff, 2));
                // The outward term is scaled by min(1, (angle − 90)² / 20²). For example, 80°
                // gives 100 / 400 = 0.25, and 60° gives the full 0.02.
                predictedMove = predictedMove.normalized * repulsion + distDelta.normalized * c_pushOffsetStrength * distDependence;

                // The offset is compressed before it is added, and its height is zeroed so the
                // push stays horizontal.
                m_cachedPosition += ClampPushMovement(predictedMove);
                m_cachedPosition.y = 0f;
                Debug.Log((m_cachedPosition).magnitude + "    " + (m_cachedPosition).ToString("N3") + "   " + repulsion);
            
            }
        }

        /// <summary>
        /// Offsets up to 0.015 pass through. Longer ones are rescaled to 0.03 − 0.015 / (m + 0.015)
        /// × 0.03, which equals 0.015 at m = 0.015 and approaches 0.03. For example, m = 0.05
        /// becomes about 0.0231 while keeping its direction.
        /// </summary>
        private Vector3 ClampPushMovement(Vector3 predictedMove)
        {
            if (predictedMove.magnitude > c_minPushAdjustment)
            {
                float currentRepulsion = predictedMove.magnitude;
                currentRepulsion = c_maxPushAdjustment - c_minPushAdjustment / (currentRepulsion + c_minPushAdjustment) * c_maxPushAdjustment;
                predictedMove *= currentRepulsion / predictedMove.magnitude;
            }
            return predictedMove;
        }
             
        public void SetupNewAnim(Vector3 input, float trigger, float collisionSpeed) {
            // Input below the set's c_minFade[1], or any collision slowdown, pins the target to
            // the first walk clip.
            if (input.magnitude < m_currentAnimSetInfo.animSet.c_minFade[1] || collisionSpeed < 1) {
                m_targetProgression = 1;
            } else if (trigger > m_currentAnimSetInfo.animSet.c_minFade[3]) {
                // Jog above c_minFade[3] maps into 2 to 3 over c_fadeAmt[3]. For example, with a
                // minimum of 0.2 and a range of 0.4, trigger 0.4 gives 2.5.
                m_targetProgression = 2 +
                                        Mathf.Clamp01((trigger - m_currentAnimSetInfo.animSet.c_minFade[3]) / 
                                        m_currentAnimSetInfo.animSet.c_fadeAmt[3]);
            } else {
                // Otherwise stick strength maps into 1 to 2 over c_fadeAmt[1]. For example, with a
                // minimum of 0.2 and a range of 0.5, magnitude 0.45 gives 1.5.
                m_targetProgression = 1 +
                                        Mathf.Clamp01((input.magnitude - m_currentAnimSetInfo.animSet.c_minFade[1]) / 
                                        m_currentAnimSetInfo.animSet.c_fadeAmt[1]);
            }

            m_targetProgression = Mathf.Clamp(m_targetProgression, 0, 3);

            //If starting from dead stop we need to snap some anim data so we don't slide into position
            if (m_currProgression == 0 && !IsWalking) {
                // From a full stop the first walk clip becomes the base at time 0, and the
                // baseline is set to its first motion sample, so the first Move delta is zero
                // rather than a jump.
                m_baseAnim = (int)m_currentAnims[0];

                if (IsAnimValid((CharAnimController.eCharMoveAnim)m_baseAnim)) {
                    m_animStates[m_baseAnim].time = 0;

                    if(m_currentAnimSetInfo.HasProp()) {
                        m_walkExtras[m_baseAnim].time = 0;
                    }

                    if (m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim] != null) {
                        m_posDelta = m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim].GetFirstPosition();
                    } else {
                        m_posDelta = Vector3.zero;
                    }
                }

                //Pick random walk variations
                if (m_currentAnimSetInfo.animSet.m_walkExtras.Length > 0) {
                    // Starting from a stop also re-arms the shared extras timer with the walk
                    // range, or resets it when the set has no walk extras.
                    m_idleExtraTimer.Init(UnityEngine.Random.Range(m_currentAnimSetInfo.animSet.c_minWalkExtrasTime, m_currentAnimSetInfo.animSet.c_maxWalkExtrasTime));
                    m_idleExtraTimer.Restart();
                } else {
                    m_idleExtraTimer.Reset();
                }
            }

            //Move to target instantly if target is too far away from current, prevents sliding during hard turns
            if (m_targetProgression - m_currProgression > 2) {
                // Gaps over 2 are closed at once down to 1. For example, current 0 and target 2.8
                // becomes current 1.8, so a sudden jog skips the slow walk-through.
                m_currProgression = m_targetProgression - 1;
            } else if (m_targetProgression - m_currProgression < -2) {
                m_currProgression = m_targetProgression + 1;
            }

        }

        /// <summary>
        /// While walk clips are still enabled, progression is forced to 0, so UpdateWalkAnims fades
        /// each walk slot down at c_maxIdleFade per second and gives idle the remaining weight.
        /// Once none is enabled, every non-idle slot is zeroed and idle is set to full weight.
        /// </summary>
        public void UpdateBlendIdle() {
            if(IsWalking) {

                // With both values at 0, Ceil gives 0, so the step below changes nothing.
                m_currProgression = m_targetProgression = 0;
                if(m_targetProgression == 0) {
                    float addOn = Mathf.Ceil(m_currProgression) * m_currentAnimSetInfo.animSet.c_maxIdleFade * Time.deltaTime;
                    m_currProgression = Mathf.Clamp(m_currProgression - addOn, 0, 3);
                }
                else {
                    float addOn = Mathf.Ceil(m_currProgression) * m_currentAnimSetInfo.animSet.c_maxFade * Time.deltaTime;
                    m_currProgression = Mathf.Clamp(m_currProgression - addOn, 0, 3);
                }
                

                // The state reads walk until the last walk clip has faded out.
                m_currentFade = m_currProgression - Mathf.Floor(m_currProgression);
                m_currFadeSpeed = m_currentAnimSetInfo.animSet.c_maxIdleFade;

                m_charAnimState = CharAnimController.eCharMoveAnim.kWalk;
                UpdateWalkAnims();
            } else {
                // Stored times are kept, because resetPrevTime is false.
                for (int i = 1; i < m_animStates.Length; ++i) {
                    ResetAnimState(i, false);
                }
                if(IsAnimValid(CharAnimController.eCharMoveAnim.kIdle)) {
                    m_animStates[0].weight = 1;

                    if(m_currentAnimSetInfo.HasProp()) {
                        m_walkExtras[0].weight = 1;
                    }
                }
            }
        }

        public void UpdateBlendTriggered()
        {
            //Reset all anims except the boundary anim
            if (IsWalking)
            {
                // Walk clips that are still playing are cut at once, except the boundary slot.
                for (int i = 0; i < m_animStates.Length; ++i)
                {
                    if(i != 4)
                        ResetAnimState(i, false);
                }
            }

            // The boundary clip owns root motion. Move with a zero extra delta applies its motion
            // and also calls Rotate.
            m_baseAnim = 4;

            m_charAnimState = CharAnimController.eCharMoveAnim.kBoundary;

            Move(Vector3.zero, true);

            if (IsAnimValid((CharAnimController.eCharMoveAnim)m_baseAnim))
            {
                // The clip's rotation sample at the current time is added to the current yaw every
                // frame.
                RotateFromAnimData(m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim].GetRotationAtTime(m_animStates[m_baseAnim].time));
            }

            if (IsAnimValid(CharAnimController.eCharMoveAnim.kBoundary))
            {
                // Finished: slot 4 is cleared, the camera is unblocked, any reminder lock is
                // released, and the character is sent back to idle facing the way the clip left
                // it.
                if (m_animStates[4].time >= m_animStates[4].length)
                {
                    m_baseAnim = 4;
                    ResetAnimState(m_baseAnim, false);
                    m_baseAnim = 0;
                    m_boundaryAnim = false;
                    T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = false;
                    m_objectiveReminderAnimLock = false;
                    m_behavCamAngle = m_rotateTrans.localEulerAngles.y;
                    ResetAngle();
                    SetupIdle();
                    UpdateBlendIdle();
                    m_resetTargetGoal = true;
                }
                else if (m_animStates[4].time >= m_animStates[4].length - m_blendTime)
                {
                    // A clip no longer than m_blendTime switches to idle at once.
                    if (m_animStates[4].length - m_blendTime > 0)
                    {
                        BlendToIdle(CharAnimController.eCharMoveAnim.kBoundary, m_blendTime);
                    }
                    else
                    {
                        _1A25B0A83.T_EF48DC26.Msg("No blend applied value to large.");
                        BlendToIdle(CharAnimController.eCharMoveAnim.kBoundary, 0);
                    }
                    m_currProgression = 0;
                    m_charAnimState = CharAnimController.eCharMoveAnim.kIdle;
                }
            }
        }

        /// <summary>
        /// Raises the push clip to full weight with a 0.2 s SmoothDamp while scaling every other
        /// slot and the idle extra by the remaining weight. The agent is moved by the push offset
        /// each frame, and the push ends at the clip's end with the same return to idle as a
        /// boundary.
        /// </summary>
        public void UpdatePushBlend()
        {
            if (m_animStates.Length > m_baseAnim && m_animStates[m_baseAnim].weight < 1)
            { 
                // For example, at a push weight of 0.6, every other weight is multiplied by 0.4 on
                // that frame.
                m_animStates[m_baseAnim].weight = Mathf.SmoothDamp(m_animStates[m_baseAnim].weight, 1, ref m_pushBlendVelocity, c_blendSmoothTime);

                if (m_currentAnimSetInfo.HasProp()) {
                    m_walkExtras[m_baseAnim].weight = m_animStates[m_baseAnim].weight;
                }

                for (int i = 0; i < m_animStates.Length; i++)
                {
                    if (i != m_baseAnim)
                    {
                        m_animStates[i].weight *= 1 - m_animStates[m_baseAnim].weight;

                        if (m_currentAnimSetInfo.HasProp()) {
                            m_walkExtras[i].weight = m_animStates[i].weight;
                        }
                    }
                }

                if (m_idleExtra != null)
                {
                    m_idleExtra.weight *= 1 - m_animStates[m_baseAnim].weight;
                    if (m_idleExtraProp != null)
                    {
                        m_idleExtraProp.weight = m_idleExtra.weight;
                    }
                }
            }
            else
            {
                // Once at full weight, all other slots are cleared and the idle extra is dropped
                // with its timer reset.
                for (int i = 0; i < m_animStates.Length; i++)
                {
                    if (i != m_baseAnim)
                    {
                        ResetAnimState(i, false);
                    }
                }
                m_idleExtra = null;
                m_idleExtraProp = null;
                m_idleExtraIndex = -1;
                m_idleExtraTimer.Reset();
            }

            // The push offset is applied through the agent, and the expected position is advanced
            // by it, so it is not counted as outside movement.
            m_lastFramePos = transform.position + m_cachedPosition;
            m_navAgent.Move(m_cachedPosition);
            // For example, at 60 fps the factor is 0.97 − 0.0021 ≈ 0.968, so about 3% of the
            // offset goes each frame.
            m_cachedPosition = m_cachedPosition * Mathf.Max(0f, (.97f - Time.deltaTime / 8f)); ///////////Push Back Start Decay(.97 - Time.deltaTime / 8)

            // At the clip's end generic movement is allowed again, and the character returns to
            // idle facing the way the push left it.
            if (m_animStates.Length > m_baseAnim && m_animStates[m_baseAnim].time >= m_animStates[m_baseAnim].length)
            {
                T_A6E913D1.Instance.m_gameModeManager.genericMovementBlock = false;
                ResetAnimState(m_baseAnim, false);
                m_baseAnim = 0;
                m_pushAnim = false;
                m_behavCamAngle = m_rotateTrans.localEulerAngles.y;
                m_calcAngle= m_behavCamAngle;
                m_objectiveReminderAnimLock = false;
                ResetAngle();
                SetupIdle();
                UpdateBlendIdle();
                m_resetTargetGoal = true;
            }
            else if (m_animStates.Length > m_baseAnim && 
                     m_animStates[m_baseAnim].time >= m_animStates[m_baseAnim].length - m_blendTime)
            {
                // A clip no longer than m_blendTime switches to idle at once.
                if (m_animStates[m_baseAnim].length - m_blendTime > 0)
                {
                    BlendToIdle((CharAnimController.eCharMoveAnim)m_baseAnim, m_blendTime);
                }
                else
                {
                    _1A25B0A83.T_EF48DC26.Msg("No blend applied value to large.");
                    BlendToIdle((CharAnimController.eCharMoveAnim)m_baseAnim, 0);
                }              

                m_currProgression = 0;
                m_charAnimState = CharAnimController.eCharMoveAnim.kIdle;
            }
            // The expected position ends the frame at the rotate transform's current position.
            m_lastFramePos = m_rotateTrans.position;
        }

        public void UpdateBlend()
        {
            // The step is at most c_maxFade × deltaTime. For example, 2 per second at 0.02 s moves
            // at most 0.04 toward the target.
            float toAdd = m_currentAnimSetInfo.animSet.c_maxFade * Time.deltaTime;
            float progressInc = Mathf.Clamp(m_targetProgression - m_currProgression, -toAdd, toAdd);

            m_currProgression = Mathf.Clamp(m_currProgression + progressInc,0,3);
            // UpdateWalkAnims reads these two values, so they must be set first.
            m_currentFade = m_currProgression - Mathf.Floor(m_currProgression);
            m_currFadeSpeed = m_currentAnimSetInfo.animSet.c_maxFade;
            UpdateWalkAnims();

            //Sync walk extra timesteps
            if (m_baseAnim < m_currentAnimSetInfo.animSet.c_stepTimings.Length && m_baseAnim < m_animStates.Length)
            {
                // For walk bases (not idle, not boundary), the base clip's step table locates the
                // normalized time. For example, steps [0, 0.5, 1] at 0.75 give segment 2 with 0.5
                // of the way through it.
                float lerpBetweenSteps = 0;
                int progressDex = 1;
                if (m_baseAnim!= 0 && m_baseAnim != 4)
                {
                    
                    while (progressDex < m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps.Length)
                    {
                        float currentAnimProgress = m_animStates[m_baseAnim].time / m_animStates[m_baseAnim].length;
                        if(currentAnimProgress >= 0.5f && currentAnimProgress <= 1f)
                        {
                            // The two-state toggle makes one footstep per half cycle: one on
                            // entering the second half and one on returning to the first, even
                            // though this sits inside the search loop.
                            if(m_footStepInitialize == 1)
                            {
                                PlayWalkSound();
                                m_footStepInitialize++;
                            }
                        }
                        else if(currentAnimProgress <= 0.5f && currentAnimProgress >= 0f && m_footStepInitialize == 2)
                        {
                            PlayWalkSound();
                            m_footStepInitialize--;
                        }

                        if(currentAnimProgress < m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps[progressDex]) { 
                            lerpBetweenSteps = (currentAnimProgress - m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps[progressDex - 1]) / (m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps[progressDex] - m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps[progressDex - 1]);
                            break;

                        }
                        progressDex++;
                    }
                }

                // The segment index is clamped using slot 0's table length, so the tables are
                // expected to have matching step counts.
                progressDex = Mathf.Clamp(progressDex, 1, (m_currentAnimSetInfo.animSet.c_stepTimings[0].steps.Length - 1));
                //Grab the normlized tiem per step and change walk cycle time based on idle time diff
                for(int i = 1; i <= 5; i++)
                {
                    // Other walk slots (1, 2, 3, 5) with real weight jump to the same point in
                    // their own step tables. For example, steps [0, 0.4, 1] in segment 2 at 0.5
                    // give 0.4 + 0.6 × 0.5 = 0.7 of their length.
                    if(i != 4 && i != m_baseAnim && i < m_animStates.Length)
                    {
                        if (m_animStates[i].weight > m_currentAnimSetInfo.animSet.c_minWeight)
                        {

                            float lerpedTime = m_currentAnimSetInfo.animSet.c_stepTimings[i].steps[progressDex - 1]+ (m_currentAnimSetInfo.animSet.c_stepTimings[i].steps[progressDex] - m_currentAnimSetInfo.animSet.c_stepTimings[i].steps[progressDex - 1]) * lerpBetweenSteps;
                            m_animStates[i].time = m_animStates[i].length * lerpedTime;

                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[i].time = m_animStates[i].time;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three reminder states: enter fades everything else out and the look clip (6) in, hold
        /// keeps only slot 8, and exit rewinds slot 6 while fading slot 7 in. Weight steps are per
        /// frame, not per second.
        /// </summary>
        private void HandleObjectiveReminderAnims(Vector3 moveVector)
        {
            //Play look at vtr
            if (m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookEnter)
            {             
                //Fade to looking at vtr
                for (int i = 0; i < m_animStates.Length; i++)
                {
                    // Every slot other than 6 loses 0.025 per frame, and a slot already at 0 is
                    // fully reset.
                    if (i != 6)
                    {
                        if (m_animStates[i].weight > 0)
                        {
                            m_animStates[i].weight -= .025f;
                        }
                        else
                        {
                            ResetAnimState(i, true);
                        }
                    }
                }

                // Idle extras fade out at 0.06 per frame alongside.
                TurnOffIdleExtra();

                if (IsAnimValid(CharAnimController.eCharMoveAnim.kObjectiveLookEnter))
                {
                    if(m_animStates[6].weight < 1f)
                    {
                        // Slot 6 needs about 40 frames at 0.025 to reach full weight. When it
                        // finishes, hold starts.
                        m_animStates[6].weight += .025f;
                    }
                    else
                    {
                        m_animStates[6].weight = 1f;
                    }

                    if(m_currentAnimSetInfo.HasProp()) {
                        m_walkExtras[6].weight = 1;
                    }

                    if (m_animStates[6].time >= m_animStates[6].length)
                    {
                        LaunchObjectiveReminderMotion(CharAnimController.eCharMoveAnim.kObjectiveLookHold, false);
                    }
                }
            }
            //Play backwards from look at vtr
            else if (m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookExit)
            {
                // Only slots 6 and 7 survive: 6 loses 0.06 per frame while its time steps back by
                // 0.03 s, and 7 gains 0.01 per frame up to 1.
                for (int i = 0; i < m_animStates.Length; i++)
                {
                    if (i != 7 && i != 6)
                    {
                        ResetAnimState(i);
                    }
                    else if (i == 6)
                    {
                        if (m_animStates[i].weight > 0)
                        {
                            m_animStates[i].weight -= 0.06f;
                            m_animStates[i].time -= c_maxPushAdjustment;
                            m_prevAnimTimes[i] = 0f;
                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[i].weight = 0.06f;
                                m_walkExtras[i].time -= c_maxPushAdjustment;
                            }
                        }
                        else
                        {
                            ResetAnimState(i);
                        }
                    }
                    else if (i == 7 && m_animStates[i].weight < 1f)
                    {
                        m_animStates[i].weight += .01f;
                        if (m_currentAnimSetInfo.HasProp()) {
                            m_walkExtras[i].weight += .01f;
                        }
                    }
                    else if (i == 7 && m_animStates[i].weight >= 1)
                    {
                        m_animStates[i].weight = 1f;
                        if (m_currentAnimSetInfo.HasProp()) {
                            m_walkExtras[i].weight = 1f;
                        }
                    }
                }

                if (IsAnimValid(CharAnimController.eCharMoveAnim.kObjectiveLookExit))
                {
                    // Exit ends when slot 7 finishes or as soon as movement input appears,
                    // returning to idle at full weight and releasing the lock.
                    if(m_animStates[7].time >= m_animStates[7].length || moveVector.sqrMagnitude > .01f)
                    {
                        m_objectiveReminderAnimLock = false;

                        if (IsAnimValid(CharAnimController.eCharMoveAnim.kIdle))
                        {
                            m_animStates[0].weight = 1;
                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[0].weight = 1;
                            }
                        }

                        m_currProgression = 0;
                        m_charAnimState = CharAnimController.eCharMoveAnim.kIdle;                      
                    }
                }
            }
            //Play looking at vtr idle
            else if (m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookHold)
            {
                // Hold clears every slot except 8, including the stored times, and pins slot 8 at
                // full weight.
                for (int i = 0; i < m_animStates.Length; i++)
                {
                    if (i != 8)
                    {
                        ResetAnimState(i, true);
                    }
                }

                TurnOffIdleExtra();

                if (IsAnimValid(CharAnimController.eCharMoveAnim.kObjectiveLookHold))
                {
                    m_animStates[8].weight = 1;
                }

                if(m_currentAnimSetInfo.HasProp()) {
                    m_walkExtras[8].weight = 1;
                }
            }
        }

        /// <summary>
        /// Called each frame near the end of a one-shot clip. Each call restarts idle's time at 0
        /// and adds deltaTime to m_boundaryBlendTime, and every slot other than idle and the
        /// outgoing clip is reset.
        /// </summary>
        public void BlendToIdle(CharAnimController.eCharMoveAnim fromAnim, float blendTime)
        {
            m_boundaryBlendTime += Time.deltaTime;
            EnableAnimState(0, true, m_boundaryBlendTime);

            for (int i = m_animStates.Length-1; i>=0; i--)
            {
                if ((int)fromAnim != i && i != 0)
                {
                    ResetAnimState(i);
                }
                else if (m_animStates[i].enabled)
                {
                    // The idle weight grows as accumulated time over blendTime, and the outgoing
                    // clip gets the rest. For example, with blendTime 1 and 0.25 s in, idle is
                    // 0.25 and the outgoing clip is 0.75. A blendTime of 0 switches to idle at
                    // once. m_boundaryBlendTime must be reset before the next blend starts.
                    m_animStates[0].weight = blendTime > 0 ? m_boundaryBlendTime / blendTime : 1f;
                    m_animStates[(int)fromAnim].weight = blendTime > 0 ? (blendTime - m_boundaryBlendTime) / blendTime : 0f;

                    if (m_currentAnimSetInfo.HasProp()) {
                        m_walkExtras[0].weight = m_animStates[0].weight;
                        m_walkExtras[(int)fromAnim].weight = m_animStates[(int)fromAnim].weight;
                    }
                }
            }
        }

        /// <summary>
        /// Core cross-fade: the slots at the floor and ceiling of m_currProgression move toward 1 −
        /// fade and fade, at most m_currFadeSpeed per second each. Other enabled slots fade down,
        /// and idle takes whatever the three walk slots leave. The base clip is then synced and its
        /// root motion applied.
        /// </summary>
        public void UpdateWalkAnims() {
            if (m_animStates != null) {
                // Runs from the last slot down to 0, so the walk weights are already updated when
                // idle takes their remainder.
                for (int i = m_animStates.Length - 1; i >= 0; i--) {
                    // Progression position of the slot: 0 for idle, j + 1 for m_currentAnims[j],
                    // and −1 when the slot has none. If a slot appears twice, the first match
                    // wins.
                    int currIndex = -1;
                    if (i == 0) {
                        currIndex = 0;
                    } else {
                        for (int j = 0; j < m_currentAnims.Length; j++) {
                            if ((int)m_currentAnims[j] == i) {
                                currIndex = j + 1;
                                break;
                            }
                        }
                    }

                    // Only enabled slots or the slots at the floor and ceiling are touched, so
                    // unrelated disabled clips keep weight 0.
                    if (m_animStates[i].enabled || 
                        currIndex == Mathf.Floor(m_currProgression) || 
                        currIndex == Mathf.Ceil(m_currProgression)) {
                        // At a whole progression the matching walk slot climbs toward 1, and idle
                        // (at 0) becomes 1 minus the three walk weights.
                        if(currIndex == Mathf.FloorToInt(m_currProgression) && currIndex == Mathf.CeilToInt(m_currProgression)) {
                            if (i!= 0) {
                                m_animStates[i].weight = Mathf.Clamp01(m_animStates[i].weight + m_currFadeSpeed * Time.deltaTime);

                                if (m_currentAnimSetInfo.HasProp()) {
                                    m_walkExtras[i].weight = m_animStates[i].weight;
                                }
                            }
                            else {
                                m_animStates[i].weight = Mathf.Clamp01(1 - (m_animStates[(int)m_currentAnims[0]].weight + m_animStates[(int)m_currentAnims[1]].weight + m_animStates[(int)m_currentAnims[2]].weight));
                                if (m_currentAnimSetInfo.HasProp()) {
                                    m_walkExtras[i].weight = m_animStates[i].weight;
                                }
                            }
                        }
                        else if (currIndex == Mathf.CeilToInt(m_currProgression)) {
                            // Upper slot aims at the fraction and lower slot at its complement.
                            // For example, at 1.3 the first walk clip heads for 0.7 and the second
                            // for 0.3, each limited to the fade speed per frame.
                            m_animStates[i].weight = Mathf.Clamp01(m_animStates[i].weight + Mathf.Clamp(Mathf.Lerp(0, 1, m_currentFade) - m_animStates[i].weight, -m_currFadeSpeed * Time.deltaTime, m_currFadeSpeed * Time.deltaTime));
                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[i].weight = m_animStates[i].weight;
                            }
                        }
                        else if (currIndex == Mathf.FloorToInt(m_currProgression)) {
                            m_animStates[i].weight = Mathf.Clamp01(m_animStates[i].weight + Mathf.Clamp(Mathf.Lerp(1, 0, m_currentFade) - m_animStates[i].weight, -m_currFadeSpeed * Time.deltaTime, m_currFadeSpeed * Time.deltaTime));
                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[i].weight = m_animStates[i].weight;
                            }
                        }
                        else if (m_animStates[i].enabled && m_animStates[i].weight > 0) {
                            // Slots that are no longer current lose the fade speed per second
                            // until they drop below the set's c_minWeight.
                            m_animStates[i].weight -= m_currFadeSpeed * Time.deltaTime;
                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[i].weight = m_animStates[i].weight;
                            }
                        }

                        if (m_animStates[i].weight > m_currentAnimSetInfo.animSet.c_minWeight) {
                            m_animStates[i].enabled = true;

                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[i].enabled = true;
                            }
                        }
                        else if (m_animStates[i].weight <= m_currentAnimSetInfo.animSet.c_minWeight) {
                            // Weights at or below the set's c_minWeight are zeroed and disabled,
                            // which ends IsWalking and the drain gate.
                            m_animStates[i].weight = 0;
                            m_animStates[i].enabled = false;

                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[i].weight = 0;
                                m_walkExtras[i].enabled = false;
                            }
                        }
                    }
                }
                #region SyncTime
                //Update sync anims
                int targetAnim = Mathf.RoundToInt(m_currProgression);
                // Base to switch to: 0 for idle, otherwise m_currentAnims[round − 1] clamped to
                // 0..2. For example, 2.6 rounds to 3 and picks m_currentAnims[2].
                int myAnim = 0;
                if (targetAnim > 0) {
                    targetAnim = Mathf.Clamp(targetAnim - 1, 0, 2);
                    myAnim = (int)m_currentAnims[targetAnim];
                }
                // Switching requires motion data for both clips. The new clip is placed at the
                // matching step point, then takes over as base with its baseline set to its new
                // time.
                if (myAnim != m_baseAnim) {
                    if(m_currentAnimSetInfo.animSet.m_motionData.Length > myAnim && m_currentAnimSetInfo.animSet.m_motionData[myAnim] != null && m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim] != null) {
            
                        //Sync anims based on the certain positions we want it to play at
                        if(myAnim < m_currentAnimSetInfo.animSet.c_stepTimings.Length && m_baseAnim < m_currentAnimSetInfo.animSet.c_stepTimings.Length) {
                            float lerpBetweenSteps = 0;
                            int progressDex = 1;
                            
                            // Same step-segment search as UpdateBlend, but on the old base.
                            while(progressDex < m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps.Length) {
                                float currentAnimProgress = m_animStates[m_baseAnim].time / m_animStates[m_baseAnim].length;
                                if (currentAnimProgress < m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps[progressDex]) {
                                    lerpBetweenSteps = (currentAnimProgress - m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps[progressDex - 1]) / (m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps[progressDex] - m_currentAnimSetInfo.animSet.c_stepTimings[m_baseAnim].steps[progressDex - 1]);
                                    break;

                                }
                                progressDex++;
                            }

                            progressDex = Mathf.Clamp(progressDex, 1, (m_currentAnimSetInfo.animSet.c_stepTimings[0].steps.Length - 1));
                            //Grab the normlized tiem per step and change walk cycle time based on idle time diff
                            float lerpedTime = m_currentAnimSetInfo.animSet.c_stepTimings[myAnim].steps[progressDex - 1] + (m_currentAnimSetInfo.animSet.c_stepTimings[myAnim].steps[progressDex] - m_currentAnimSetInfo.animSet.c_stepTimings[myAnim].steps[progressDex - 1]) * lerpBetweenSteps;

                            m_animStates[myAnim].time = m_animStates[myAnim].length * lerpedTime;

                            if(m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[myAnim].time = m_animStates[myAnim].time;
                            }
                        }
                        //Just sync up the anims to the same percentage (backup if no timings exist)
                        else {
                            // Without step tables both clips are put at the same normalized time.
                            m_animStates[myAnim].time = m_animStates[myAnim].length * (m_animStates[m_baseAnim].time / m_animStates[m_baseAnim].length);
                            if (m_currentAnimSetInfo.HasProp()) {
                                m_walkExtras[myAnim].time = m_animStates[myAnim].time;
                            }
                        }                       

                        m_posDelta = m_currentAnimSetInfo.animSet.m_motionData[myAnim].GetPositionAtTime(m_animStates[myAnim].time);
                        m_baseAnim = myAnim;
                    }
                } else if(m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim] != null) {
                    // With no switch, the baseline is the base clip's position at last frame's
                    // time, so Move's delta is this frame's advance.
                    m_posDelta = m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim].GetPositionAtTime(m_prevAnimTimes[m_baseAnim]);
                }
                #endregion SyncTime
                #region MoveAnims
                
                Vector3 lastPosn = Vector3.zero;
                Vector3 posDelta = Vector3.zero;
                // Wrap: the motion left up to the clip's end is collected, the baseline goes back
                // to the first sample, and time wraps with %. For example, with length 1 at time
                // 1.1, pos(1) − baseline is kept, time becomes 0.1, and Move adds pos(0.1) −
                // first.
                if (m_animStates[m_baseAnim].time > m_animStates[m_baseAnim].length) {
                    if (m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim] != null) {
                        lastPosn = m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim].GetPositionAtTime(m_animStates[m_baseAnim].length);
                        posDelta = lastPosn - m_posDelta;
                        m_posDelta = m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim].GetFirstPosition();
                    } else {
                        lastPosn = Vector3.zero;
                        posDelta = lastPosn - m_posDelta;
                        m_posDelta = Vector3.zero;
                    }
                    
                    m_animStates[m_baseAnim].time = m_animStates[m_baseAnim].time % m_animStates[m_baseAnim].length;

                    if (m_currentAnimSetInfo.HasProp()) {
                        m_walkExtras[myAnim].time = m_animStates[myAnim].time;
                    }
                }

                //Sync anims to baseAnim for the next update cycle
                for (int i = 1; i < 6; i++) {
                    // Other enabled walk slots follow the base clip's normalized time, and
                    // UpdateBlend's step sync refines that for slots with weight.
                    if(i != m_baseAnim && m_animStates.Length > i && m_animStates[i].enabled) {
                        m_animStates[i].time = m_animStates[i].length * (m_animStates[m_baseAnim].time / m_animStates[m_baseAnim].length);

                        if (m_currentAnimSetInfo.HasProp()) {
                            m_walkExtras[i].time = m_animStates[i].time;
                        }
                    }
                }

                // Root motion only moves the agent while the character is meant to be moving, so
                // an idle fade leaves it in place.
                if (m_targetProgression > 0) {
                    Move(posDelta, true);
                }
                #endregion MoveAnims
            }
        }

        public void ActivateNavAgent() {
            m_navAgent.enabled = true;
        }
        public void DeactivateNavAgent() {
            m_navAgent.enabled = false;
        }

        /// <summary>
        /// Adds the base clip's root-motion change since the last sample to delta, advances the
        /// baseline, and sends the result through the agent. It also records the predicted position
        /// so that Update does not treat this move as outside movement.
        /// </summary>
        public void Move(Vector3 delta, bool rotate = true) {
            if (rotate) {
                Rotate();
            }
            Vector3 posAtTime = Vector3.zero;
            if(m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim] != null) {
                posAtTime = m_currentAnimSetInfo.animSet.m_motionData[m_baseAnim].GetPositionAtTime(m_animStates[m_baseAnim].time);
            } else {
                posAtTime = Vector3.zero;
            }

            delta += posAtTime - m_posDelta;
            m_posDelta = posAtTime;

            // During a boundary or push the delta turns with the character's own rotation.
            // Otherwise it turns with the input heading, and only while there is input.
            if (m_boundaryAnim || m_pushAnim) {
                m_pastPosition = m_rotateTrans.position;
                m_lastFramePos = transform.position + (m_rotateTrans.localRotation * delta);
                m_navAgent.Move(m_rotateTrans.localRotation * delta);
            } else if (m_moveDirection != Vector3.zero) {
                m_pastPosition = m_rotateTrans.position;
                m_lastFramePos = transform.position + (m_rotDelta * delta);
                m_navAgent.Move(m_rotDelta * delta);         
            }
        }

        public void Rotate() {
            // Eases the facing yaw toward the target along the difference T_D3A1C202.MinimumAngle
            // returns: 0.2 s once progression is at 1 or more, 0.3 s between 0 and 1, and no turn
            // at 0.
            if (m_calcAngle != m_behavCamAngle && m_turnDir != 0) {
                float angleDiff = T_D3A1C202.MinimumAngle(m_behavCamAngle, T_D3A1C202.NormalizeAngle(m_calcAngle, 360), 360);
                Vector3 rotDelta = Vector3.zero;
                if (Mathf.FloorToInt(m_currProgression) != 0) {
                    rotDelta.y = Mathf.SmoothDamp(m_behavCamAngle, m_behavCamAngle + angleDiff, ref m_rotateVelocity, c_blendSmoothTime) - m_behavCamAngle;
                } else if (Mathf.CeilToInt(m_currProgression) != 0) {
                    rotDelta.y = Mathf.SmoothDamp(m_behavCamAngle, m_behavCamAngle + angleDiff, ref m_rotateVelocity, .3f) - m_behavCamAngle;
                }

                // The yaw is normalized after each step, and only the y angle of the rotate
                // transform changes.
                m_behavCamAngle += rotDelta.y;
                m_behavCamAngle = T_D3A1C202.NormalizeAngle(m_behavCamAngle, 360);

                m_rotateTrans.localEulerAngles = new Vector3(m_rotateTrans.localEulerAngles.x, m_behavCamAngle, m_rotateTrans.localEulerAngles.z);
            }

        }
        
        /// <summary>
        /// Adds the sampled y turn to the current local yaw, and x and z stay as they are.
        /// </summary>
        public void RotateFromAnimData(Vector3 turning) {
                
            //Apply rotation
            float rotation = turning.y + m_rotateTrans.localEulerAngles.y;
            m_rotateTrans.localEulerAngles = new Vector3 (m_rotateTrans.localEulerAngles.x, rotation, m_rotateTrans.localEulerAngles.z);           

        }

        /// <summary>
        /// Plays one footstep: a run cue when the base is slot 3 and a walk cue otherwise. The
        /// suffix comes from the navmesh area within 0.1 units; with no navmesh there, no sound
        /// plays.
        /// </summary>
        public void PlayWalkSound() {
            if(CriAudioManager.Singleton == null) {
                return;
            }

            CriAudioManager.CriPlayParams playParams;
            NavMeshHit hit = new NavMeshHit();

            bool playRunSFX = false;
            if(m_baseAnim == 3) { //Running
                playRunSFX = true;
            }

            if(NavMesh.SamplePosition(transform.position, out hit, c_probeDistance, NavMesh.AllAreas)) {
                int mask = hit.mask;

                string material = string.Empty;
                // The highest set area bit picks the entry: index = bit − 3 for bits 4 to 30. For
                // example, only bit 6 (mask 64) gives index 3. Masks using only bits 0 to 3 give
                // index 0.
                int maskCalc = 4;
                // Only a mask with bit 31 set is negative here, and it takes the last table entry.
                if(mask >> maskCalc < 0) {
                    material = m_materialIdentifier[m_materialIdentifier.Length -1];
                } else { 
                    while(mask >> maskCalc > 0) {
                        maskCalc++;
                    }

                    material = m_materialIdentifier[maskCalc - 4];
                }

                // An empty table entry falls back to the concrete suffix.
                if(string.IsNullOrEmpty(material)) {
                    material = c_materialConcrete; // -default concrete id if none are found
                }

                int currOutfit = -1;
                if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null) {
                    currOutfit = T_A6E913D1.Instance.m_gameDataManager.GetCurrentOutfitID();
                }

                // For outfit IDs 13 to 18 a wood floor uses the mill-wood suffix instead.
                if(currOutfit >= 0) {
                    switch(currOutfit) {
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                        case 18:
                            if(string.Equals(material, c_materialWood)) {
                                material = c_materialMillWood;
                            }
                            break;
                    }
                }

                if(playRunSFX) {
                    playParams = CriAudioManager.CriPlayParams.DefaultPerams();
                    playParams.ClipName = m_RunSFX + material;
                    playParams.cueSheet = "Global";
                    CriAudioManager.Singleton.Play(playParams, 0L, -1f, false);
                } else {
                    playParams = CriAudioManager.CriPlayParams.DefaultPerams();
                    playParams.ClipName = m_WalkSFX + material;
                    playParams.cueSheet = "Global";
                    CriAudioManager.Singleton.Play(playParams, 0L, -1f, false);
                }     
            }
        }

        /// <summary>
        /// Replaces the three progression slots directly. ResetWalkAnims restores the ones Init
        /// chose.
        /// </summary>
        public void SetWalkAnims(CharAnimController.eCharMoveAnim moveAnim0, CharAnimController.eCharMoveAnim moveAnim1, CharAnimController.eCharMoveAnim moveAnim2)
        {
            m_currentAnims[0] = moveAnim0;
            m_currentAnims[1] = moveAnim1;
            m_currentAnims[2] = moveAnim2;
        }

        public void ResetWalkAnims()
        {
            m_currentAnims[0] = m_defaultWalkAnim[0];
            m_currentAnims[1] = m_defaultWalkAnim[1];
            m_currentAnims[2] = m_defaultWalkAnim[2];
        }

        /// <summary>
        /// Starts a reminder state. Enter fades slot 6 in from 0 and sets the lock; exit plays slot
        /// 7 from the start, or when playForward is true from a point derived from slot 6; hold
        /// loops slot 8. Only enter sets the lock.
        /// </summary>
        public void LaunchObjectiveReminderMotion(CharAnimController.eCharMoveAnim animToPlay, bool playForward)
        {
            m_charAnimState = animToPlay;

            if (m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookEnter)
            {
                m_baseAnim = 6;
                EnableAnimState(m_baseAnim, true, 0);
                // ClampForever holds the last frame while time keeps running, so the later time ≥
                // length checks can fire.
                m_animStates[m_baseAnim].wrapMode =  WrapMode.ClampForever;

                if (m_currentAnimSetInfo.HasProp()) {
                    m_walkExtras[m_baseAnim].wrapMode = WrapMode.ClampForever;
                }

                m_targetProgression = 0;
                m_objectiveReminderAnimLock = true;
            }
            else if (m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookExit && !playForward)
            {
                m_baseAnim = 7;
                EnableAnimState(m_baseAnim, true, 1);
                m_animStates[m_baseAnim].wrapMode = WrapMode.ClampForever;

                if (m_currentAnimSetInfo.HasProp()) {
                    m_walkExtras[m_baseAnim].wrapMode = WrapMode.ClampForever;
                }

                m_targetProgression = 0;
            }
            else if (m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookExit && playForward)
            {
                m_baseAnim = 7;
                EnableAnimState(m_baseAnim, true, 1);
                m_animStates[m_baseAnim].wrapMode = WrapMode.ClampForever;
                // Start point is 1 − 1.825 × slot 6's progress. For example, 40% through enter
                // starts exit at 27% of its length.
                float normalized = m_animStates[6].time / m_animStates[6].length;
                normalized = (1 - normalized * 1.825f);

                m_animStates[m_baseAnim].time = m_animStates[m_baseAnim].length * normalized;

                if (m_currentAnimSetInfo.HasProp()) {
                    m_walkExtras[m_baseAnim].wrapMode = WrapMode.ClampForever;

                    m_walkExtras[m_baseAnim].time = m_animStates[m_baseAnim].time;
                }

                m_targetProgression = 0;
            }
            else if (m_charAnimState == CharAnimController.eCharMoveAnim.kObjectiveLookHold)
            {
                m_baseAnim = 8;
                EnableAnimState(m_baseAnim, true, 1);
                // Hold loops until something outside calls for the exit.
                m_animStates[m_baseAnim].wrapMode = WrapMode.Loop;

                if (m_currentAnimSetInfo.HasProp()) {
                    m_walkExtras[m_baseAnim].wrapMode = WrapMode.Loop;
                }

                m_targetProgression = 0;
            }
        }

        public bool DefaultAnimsInitialized()
        {
            // All three defaults still at the enum's zero value, as they are before any Init fills
            // them, count as not initialized.
            if (m_defaultWalkAnim[0] == 0 && m_defaultWalkAnim[1] == 0 && m_defaultWalkAnim[2] == 0)
            {
                return false;
            }

            return true;
        }
    
        /// <summary>
        /// With no extra running, the shared timer is advanced, and when it elapses a weighted
        /// random extra is blended in: idle extras while idle, walk extras while moving. A running
        /// extra is dropped when it ends, re-arming the timer, or faded out once when something
        /// interrupts it.
        /// </summary>
        private void HandleIdleExtras(bool InIdle) {
            //Idle Extras Start
            if (m_idleExtra == null && m_walkExtra == null)
            {
                if (m_idleExtraTimer.Running)
                {
                    m_idleExtraTimer.Update(Time.deltaTime);
                    // A set with no extras of the needed kind resets the timer instead, so nothing
                    // more starts until the timer is re-armed.
                    if (m_idleExtraTimer.IsElapsed)
                    {
                        //Play idle Extra
                        if (InIdle)
                        {
                            if (m_currentAnimSetInfo.animSet.m_idleExtras.Length > 0)
                            {
                                m_idleExtraIndex = GetRandomAnimIndex(m_currentAnimSetInfo.animSet.m_idleExtrasWeights, m_timeTilIdleExtra, m_previousIdleExtraIndex);
                                m_previousIdleExtraIndex = m_idleExtraIndex;
                                // Blend with its default arguments fades the extra in by name, and
                                // the state is looked up by the same name.
                                m_animation.Blend(m_currentAnimSetInfo.animSet.GetIdleExtraName(m_idleExtraIndex));
                                m_idleExtra = m_animation[m_currentAnimSetInfo.animSet.GetIdleExtraName(m_idleExtraIndex)];
                                m_ranIdleExtra = false;

                                if (m_currentAnimSetInfo.HasProp())
                                {
                                    m_currentAnimSetInfo.animSet.m_PropAnimComp.Blend(m_currentAnimSetInfo.animSet.GetIdleExtraName(m_idleExtraIndex));
                                    m_idleExtraProp = m_currentAnimSetInfo.animSet.m_PropAnimComp[m_currentAnimSetInfo.animSet.GetIdleExtraName(m_idleExtraIndex)];
                                }
                            }
                            else
                            {
                                m_idleExtraTimer.Reset();
                            }
                        }
                        //Play Walk Extra
                        else
                        {
                            if (m_currentAnimSetInfo.animSet.m_walkExtras.Length > 0)
                            {
                                m_walkExtraIndex = GetRandomAnimIndex(m_currentAnimSetInfo.animSet.m_walkExtrasWeights, m_timeTilWalkExtra, m_previousWalkExtraIndex);
                                m_previousWalkExtraIndex = m_walkExtraIndex;
                                m_animation.Blend(m_currentAnimSetInfo.animSet.GetWalkExtraName(m_walkExtraIndex));
                                m_walkExtra = m_animation[m_currentAnimSetInfo.animSet.GetWalkExtraName(m_walkExtraIndex)];
                                m_ranIdleExtra = false;

                                if (m_currentAnimSetInfo.HasProp())
                                {
                                    m_currentAnimSetInfo.animSet.m_PropAnimComp.Blend(m_currentAnimSetInfo.animSet.GetWalkExtraName(m_walkExtraIndex));
                                    m_walkExtraProp = m_currentAnimSetInfo.animSet.m_PropAnimComp[m_currentAnimSetInfo.animSet.GetWalkExtraName(m_walkExtraIndex)];
                                }
                            }
                            else
                            {
                                m_idleExtraTimer.Reset();
                            }
                        }
                    }
                }
            }
            else if(m_idleExtra != null)
            {
                //Reset timer if we maxed out extra or it is off
                if ((m_idleExtra.enabled == false && m_idleExtra.time == 0) || m_idleExtra.time >= m_idleExtra.length)
                {
                    m_idleExtra = null;
                    m_idleExtraProp = null;
                    m_idleExtraIndex = -1;
                    m_idleExtraTimer.Init(UnityEngine.Random.Range(m_currentAnimSetInfo.animSet.c_minIdleExtrasTime, m_currentAnimSetInfo.animSet.c_maxIdleExtrasTime));
                    m_idleExtraTimer.Restart();
                    m_ranIdleExtra = false;
                }
                else
                {
                    //Cut the extra regular anims off early to play boundary + when the anim is about to end
                    if (!m_ranIdleExtra && (m_boundaryAnim || IsWalking || (m_idleExtra.enabled && m_idleExtra.length - m_idleExtra.time < m_currentAnimSetInfo.animSet.c_extrasFadeOutTime)))
                    {
                        // Boundary, walking or the last c_extrasFadeOutTime seconds fade the idle
                        // extra to weight 0, just once.
                        m_animation.Blend(m_currentAnimSetInfo.animSet.GetIdleExtraName(m_idleExtraIndex), 0, m_currentAnimSetInfo.animSet.c_extrasFadeOutTime);
                        m_ranIdleExtra = true;

                        if (m_currentAnimSetInfo.HasProp())
                        {
                            m_currentAnimSetInfo.animSet.m_PropAnimComp.Blend(m_currentAnimSetInfo.animSet.GetIdleExtraName(m_idleExtraIndex), 0, m_currentAnimSetInfo.animSet.c_extrasFadeOutTime);
                        }
                    }
                }
            }
            else if (m_walkExtra != null)
            {
                //Reset timer if we maxed out extra or it is off
                if ((m_walkExtra.enabled == false && m_walkExtra.time == 0) || m_walkExtra.time >= m_walkExtra.length)
                {
                    // A finished walk extra is dropped, and the timer is re-armed with a new walk
                    // delay.
                    m_walkExtra = null;
                    m_walkExtraProp = null;
                    m_walkExtraIndex = -1;
                    m_idleExtraTimer.Init(UnityEngine.Random.Range(m_currentAnimSetInfo.animSet.c_minWalkExtrasTime, m_currentAnimSetInfo.animSet.c_maxWalkExtrasTime));
                    m_idleExtraTimer.Restart();
                    m_ranIdleExtra = false;
                }
                else
                {
                    // Walk extras are only cut short by a boundary.
                    if (!m_ranIdleExtra && m_boundaryAnim)
                    {
                        m_animation.Blend(m_currentAnimSetInfo.animSet.GetWalkExtraName(m_walkExtraIndex), 0, m_currentAnimSetInfo.animSet.c_extrasFadeOutTime);
                        m_ranIdleExtra = true;

                        if (m_currentAnimSetInfo.HasProp())
                        {
                            m_currentAnimSetInfo.animSet.m_PropAnimComp.Blend(m_currentAnimSetInfo.animSet.GetWalkExtraName(m_walkExtraIndex), 0, m_currentAnimSetInfo.animSet.c_extrasFadeOutTime);
                        }
                    }
                }
            }

            // The last debug slot shows whichever extra is running, or zeros.
            if (m_updateDebug)
            {
                if (m_idleExtra != null)
                {
                    m_weights[m_weights.Length - 1] = m_idleExtra.weight;
                    m_times[m_times.Length - 1] = m_idleExtra.time;
                    m_enabled[m_enabled.Length - 1] = m_idleExtra.enabled;
                }
                else if (m_walkExtra != null)
                {
                    m_weights[m_weights.Length - 1] = m_walkExtra.weight;
                    m_times[m_times.Length - 1] = m_walkExtra.time;
                    m_enabled[m_enabled.Length - 1] = m_walkExtra.enabled;
                }
                else
                {
                    m_weights[m_weights.Length - 1] = 0;
                    m_times[m_times.Length - 1] = 0;
                    m_enabled[m_enabled.Length - 1] = false;
                }
            }
            //Idle Extras End
        }

        /// <summary>
        /// Weighted pick that skips currentIndex: its weight comes off the total, and a random
        /// point in [0, total] is walked down the list. For example, weights [1, 2, 1] with current
        /// 1 give a total of 2, so r ≤ 1 picks 0 and otherwise 2.
        /// </summary>
        private static int GetRandomAnimIndex(List<float> weights, float totalWeight, int currentIndex)
        {
            // Null weights give 0, and so does a walk that runs out without reaching zero.
            if (weights == null)
            {
                return 0;
            }

            if (currentIndex >= 0 && currentIndex < weights.Count)
            {       
                totalWeight -= weights[currentIndex];
            }

            float randomWeight = UnityEngine.Random.Range(0, totalWeight);

            for(int i = 0; i < weights.Count; i++)
            {
                if (i == currentIndex)
                {
                    continue;
                }

                randomWeight -= weights[i];
                if(randomWeight <= 0)
                {
                    return i;
                }
            }

            return 0;
        }
        /// <summary>
        /// Lowers every idle extra clip by 0.06 per call, about 17 frames to silence from full
        /// weight, and resets a clip's time and enabled flag once it reaches 0.
        /// </summary>
        private void TurnOffIdleExtra()
        {
            float change = .06f;
            //Idle Extra stuff

            for (int i = 0; i < m_currentAnimSetInfo.animSet.m_idleExtras.Length; i++)
            {
                // Prop copies lose weight by the same step.
                m_animation[m_currentAnimSetInfo.animSet.GetIdleExtraName(i)].weight -= change;
                if (m_currentAnimSetInfo.HasProp())
                {
                    m_currentAnimSetInfo.animSet.m_PropAnimComp[m_currentAnimSetInfo.animSet.GetIdleExtraName(i)].weight -= change;
                }

                if (m_animation[m_currentAnimSetInfo.animSet.GetIdleExtraName(i)].weight <= 0)
                {
                    m_animation[m_currentAnimSetInfo.animSet.GetIdleExtraName(i)].weight = 0;
                    m_animation[m_currentAnimSetInfo.animSet.GetIdleExtraName(i)].time = 0;
                    m_animation[m_currentAnimSetInfo.animSet.GetIdleExtraName(i)].enabled = false;
                    if (m_currentAnimSetInfo.HasProp())
                    {
                        m_currentAnimSetInfo.animSet.m_PropAnimComp[m_currentAnimSetInfo.animSet.GetIdleExtraName(i)].weight = 0;
                        m_currentAnimSetInfo.animSet.m_PropAnimComp[m_currentAnimSetInfo.animSet.GetIdleExtraName(i)].time = 0;
                        m_currentAnimSetInfo.animSet.m_PropAnimComp[m_currentAnimSetInfo.animSet.GetIdleExtraName(i)].enabled = false;
                    }
                    
                }
            }
            //Idle Extra End
        }

        /// <summary>
        /// Runs Evaluate on the first T_F5604BA3 found on this object or its children, when there
        /// is one.
        /// </summary>
        public void EvaluateMaterialSwap() {
            T_F5604BA3 charMatSwap = gameObject.GetComponentInChildren<T_F5604BA3>();
            if(charMatSwap != null) {
                charMatSwap.Evaluate();
            }
        }
}
