/*
 * Runs a third-person orbit camera around a character. The pivot sits m_height above the
 * character's root, and the camera's offset from that pivot is kept in spherical form in
 * m_sIdealSpherical: x is distance, y is yaw in radians and z is elevation in radians. Each
 * LateUpdate reads mouse and joystick input with momentum, updates the follow spring, pitch, yaw,
 * look height and zoom, and resolves hits on the camera collision layer with sphere and line
 * casts. It then builds this object's transform and copies it to MainCameraUtility.main. Head,
 * point and line locks replace the orbit with fixed positions and angles in degrees. While a
 * CameraTimelineObject is driven, LateUpdate also blends lens and post effect settings during a
 * freeroam start transition and runs point-at tweens.
 */
using System;
using _15C6DD6D9;
using _1A25B0A83;
using UnityEngine;

public class T_884A92DB : MonoBehaviour
{
	/// <summary>
	/// When this is true and m_camera is not null, LateUpdate pushes the timeline camera's values
	/// and the start-transition or tween pose into MainCameraUtility.main. SetDrivenCam sets it
	/// according to whether a camera was given.
	/// </summary>
	[NonSerialized]
	public bool m_isCameraDriver;

	/// <summary>
	/// Timeline camera whose lens and post effect properties ApplyTransitionValues writes. It is
	/// set through SetDrivenCam, which also hands the main camera's pose back to the previous one.
	/// </summary>
	[NonSerialized]
	public CameraTimelineObject m_camera;

	[NonSerialized]
	public float m_targetVelStep = 10f;

	[NonSerialized]
	public float m_maxTargetVel = 100f;

	/// <summary>
	/// Deferred PutCameraInPlace, registered when no character exists yet. The Character getter
	/// invokes it on any read that finds a character. PutCameraInPlace clears it first, so the
	/// invocation does not recurse.
	/// </summary>
	private Action m_onCharacterAvailable;

	private T_C3DD66D9 m_character;

	/// <summary>
	/// Cached by the rotationPivotLimit setter. It is true when the yaw pair (x, y) or the pitch
	/// pair (z, w) is entirely non-negative.
	/// </summary>
	private bool m_hasRotationPivotLimit;

	[NonSerialized]
	public float m_targetVel;

	[NonSerialized]
	public bool m_isPositionLocked;

	[NonSerialized]
	public bool m_isPositionHeadLocked;

	[NonSerialized]
	public bool m_isPointLocked;

	[NonSerialized]
	public bool m_isLineLocked;

	/// <summary>
	/// Fixed position used for pivot, target and camera while m_isPointLocked is set.
	/// UpdatePointLock copies it every frame.
	/// </summary>
	[NonSerialized]
	public Vector3 m_pointLockLocation = Vector3.zero;

	/// <summary>
	/// End points of the segment the line lock slides the look target along. m_lineLockLerp 0 gives
	/// start and 1 gives end.
	/// </summary>
	private Vector3 m_lineLockStart = Vector3.zero;

	private Vector3 m_lineLockEnd = Vector3.zero;

	/// <summary>
	/// Sideways correction added to the line target so the view does not jump at lock time. It
	/// shrinks as the player gives input.
	/// </summary>
	private Vector3 m_lineLockOffset = Vector3.zero;

	private float m_lineLockLerp = 0.5f;

	private bool m_lineLockInvertHorizontal;

	private bool m_lineLockIgnoreVertical;

	[NonSerialized]
	public bool m_isInteractionBlocked;

	[NonSerialized]
	public bool m_isCustomizationFreeLook;

	[NonSerialized]
	public bool m_isFreelook;

	/// <summary>
	/// Child object used as a scratch transform. It turns forward, right and up vectors into a
	/// rotation in the lock and start-transition paths.
	/// </summary>
	private GameObject m_templateObject;

	/// <summary>
	/// Elevation of m_centeredAimDirection in degrees, signed by its y. It centres the ±89.99 clamp
	/// on m_lockedPitch.
	/// </summary>
	private float m_lockedPitchOffset;

	/// <summary>
	/// Degrees accumulated from input while a lock is active. GetCurrentAimValues returns these two
	/// as (yaw, pitch).
	/// </summary>
	private float m_lockedYaw;

	private float m_lockedPitch;

	private float m_lookHeightAdd;

	[NonSerialized]
	public Vector3 m_manualOffset;

	private float m_verticalOffset;

	private float m_currentHorizontalOffset;

	/// <summary>
	/// Extra distance derived from look pitch. A negative value brings the camera closer when
	/// looking down; a positive one moves it away when looking up. m_lookZoom follows
	/// m_lookZoomTarget with smoothing.
	/// </summary>
	private float m_lookZoomTarget;

	private float m_lookZoom;

	/// <summary>
	/// Counts LateUpdate passes since a new target was set. The first two passes each re-run
	/// PutCameraInPlace and snap the lens values.
	/// </summary>
	private int m_initFrameCount;

	private SCameraTarget m_cameraTarget;

	private float m_currentPitch;

	private float m_currentYaw;

	/// <summary>
	/// Set when a reset fires and cleared once the reset input is no longer held, so holding the
	/// button resets only once.
	/// </summary>
	private bool m_resetHeld;

	/// <summary>
	/// True while the player is steering the orbit. When false, yaw is handed to
	/// UpdateAutoFollowYaw and pitch returns to level.
	/// </summary>
	private bool m_userControlled;

	/// <summary>
	/// Measures idle time after the last camera input. Once it has elapsed, UpdateUserControlled
	/// returns control to auto follow.
	/// </summary>
	private T_3A129DE7 m_autoReturnTimer;

	/// <summary>
	/// Per-frame yaw and pitch deltas from ReadInput. They are in radians for the orbit and are
	/// converted to degrees in lock mode.
	/// </summary>
	private float m_inputYaw;

	private float m_inputPitch;

	private float m_targetPitch;

	private float m_targetYaw;

	/// <summary>
	/// Extra follow distance while the character moves forward. m_followSpringTarget is the value
	/// it is easing toward.
	/// </summary>
	private float m_followSpring;

	private float m_followSpringTarget;

	private float m_pitchReturnVelocity;

	/// <summary>
	/// Set by auto follow and by centered aiming. The next user-controlled frame then rebases
	/// target yaw and pitch on the current view instead of stale values.
	/// </summary>
	private bool m_needsYawResync;

	private float m_moveAngle;

	/// <summary>
	/// Yaw that auto follow eases toward the movement direction. UpdateUserYaw copies the user yaw
	/// here, so switching modes does not jump.
	/// </summary>
	private float m_followYaw;

	private float m_followYawVelocity;

	[Tooltip("The minimum achievable momentum when the camera has stopped moving and momentum begins decaying. Values lower than zero are not recommended.")]
	public float m_camMomentumMin;

	private bool m_isMouseInput;

	/// <summary>
	/// Approximations of a quarter turn and a full turn in radians, used for angle wrapping and
	/// spherical conversion.
	/// </summary>
	private const float c_halfPi = 1.57f;

	private const float c_twoPi = 6.283f;

	/// <summary>
	/// Distance to a detected corner ahead of the camera. 0 means none, and a smaller distance
	/// replaces a larger one.
	/// </summary>
	private float m_cornerDistance;

	[Tooltip("This is the minimum amount that the character must be turned toward the corner when determining if the camera should pre-emptively move when a corner is detected. If the character is facing away (and not moving to round the corner) there will be no preemptive corner movement. A value of 0 will cause preemptive movement to trigger when walking straight, negative values will cause preemptive movement even when the character is facing away from the detected corner. ")]
	public float m_iCornerMinMoveAngle;

	[NonSerialized]
	public Vector2 m_revertMouseSensitivity;

	[NonSerialized]
	public Vector2 m_revertJoystickSensitivity;

	public bool m_invertY;

	public bool m_invertX;

	/// <summary>
	/// Tween state read in LateUpdate: 0 none, 1 rotating toward m_exitTweenGoalOrientation, -1
	/// holding there, 2 rotating back to identity.
	/// </summary>
	private int m_specificTween;

	private Action m_onTweenComplete;

	public float m_exitTweenLerp;

	public Quaternion m_exitTweenStartOrientation;

	public Quaternion m_exitTweenGoalOrientation;

	public bool m_freeroamStartTransitionOverride;

	private bool m_isFreeroamStart;

	public bool m_haltTransitionPreemtively;

	/// <summary>
	/// Progress of the freeroam start transition. A value of 0 marks the first frame, on which the
	/// start pose is captured.
	/// </summary>
	public float m_startTransitionLerp;

	private Vector3 m_startTransitionPosition;

	private Vector3 m_startTransitionGoalPosition;

	private float m_startTransitionDistance;

	private Quaternion m_startTransitionGoalRotation;

	private Quaternion m_startTransitionStartRotation;

	public float m_initialStartFocalLength;

	public float m_initialStartDOFAperture;

	public T_23E75CD1.ColorStrokesSettings m_fromColorStrokesSettings;

	public T_23E75CD1.ColorCorrectionSettings m_fromColorCorrectionSettings;

	public T_23E75CD1.VignetteSettings m_fromVignetteSettings;

	[NonSerialized]
	public float m_cameraStartTransitionTime;

	[NonSerialized]
	public float m_cameraStartMaxTransitionSpeed = 20f;

	[NonSerialized]
	public bool m_cameraUseDefaultStartTransition = false;

	private float m_tweenLerpVelocity;

	private float m_verticalTrackingVelocity;

	private float m_collisionDistanceVelocity;

	private float m_collisionBlendVelocity;

	private float m_collisionHeightVelocity;

	private float m_heightLimitVelocity;

	private float m_lastJoystickX;

	private float m_lastJoystickY;

	private float m_followSpringVelocity;

	private float m_lookHeightVelocity;

	private float m_pitchVelocity;

	private float m_lookZoomVelocity;

	private float m_lastExtendedPitch;

	private Camera m_extendedViewCamera;

	private ExtendedViewThirdPerson m_extendedView;

	private HeadPoseMirroring m_headPoseMirroring;

	private float m_yawVelocity;

	private float m_lastExtendedYaw;

	private float m_lastLockedExtendedYaw;

	private float m_lastLockedExtendedPitch;

	private const float c_followSpringTriggerBase = 1.5f;

	private Vector4 m_initialTarget = Vector4.zero;

	private Vector4 m_sCameraPos = Vector4.zero;

	/// <summary>
	/// Desired orbit offset. x is distance, y is yaw in radians (atan2 of z over x) and z is
	/// elevation in radians, positive above the pivot.
	/// </summary>
	[NonSerialized]
	public Vector4 m_sIdealSpherical = Vector4.zero;

	private Vector4 m_sCurrentSpherical = Vector4.zero;

	[NonSerialized]
	public Vector4 m_sTargetVelocity = Vector4.zero;

	/// <summary>
	/// Smoothed pivot. x and z follow the character directly, while y is eased by UpdateFollow.
	/// </summary>
	[NonSerialized]
	public Vector4 m_sTargetPos = Vector4.zero;

	/// <summary>
	/// Unsmoothed pivot: the character position raised by m_height.
	/// </summary>
	[NonSerialized]
	public Vector4 m_sIdealTarget = Vector4.zero;

	private Vector3 m_centeredAimDirection = Vector3.zero;

	/// <summary>
	/// Spherical form of the negated aim direction, giving the yaw and elevation the camera sits at
	/// when aimed. Pivot limits are centred on it.
	/// </summary>
	private Vector3 m_centeredAimSpherical = Vector3.zero;

	/// <summary>
	/// Aim that LateUpdate applies once after the first two frames, with m_retroactiveAimValues as
	/// locked yaw and pitch. It is then cleared to zero.
	/// </summary>
	public Vector3 m_retroactiveCenterAimDirection = Vector3.zero;

	public Vector2 m_retroactiveAimValues = Vector2.zero;

	/// <summary>
	/// Pivot limits in degrees. x and y bound yaw on each side, and z and w bound pitch. A negative
	/// value in a pair disables that pair, so the default of -1 disables both.
	/// </summary>
	private Vector4 m_rotationPivotLimit = -Vector4.one;

	[Header("Camera Offset & Limit Values")]
	[Tooltip("This moves the character left in camera space. The greater the value of Horiz Offset, the farther left the player is moved. There will be undefined behavior if this value is negative.")]
	public float m_horizontalOffset = 0.45f;

	[Tooltip("This value raises the center of rotation and focus of the follow camera. Greater values should be used with taller characters. This value is added to the character’s root transform and should be used to adjust for the difference between that root and the desired camera height.")]
	public float m_height = 1.4f;

	[Tooltip("This is the maximum achievable angle when looking down. The value is a ratio where 1 is straight down and 0 is horizontal.")]
	public float m_maxLookDown = 0.8f;

	[Tooltip("This is the maximum achievable angle when looking up. The value is a ratio where -1 is straight up and 0 is horizontal.")]
	public float m_maxLookUp = -0.5f;

	[Tooltip("This value is added to height as the camera angle approaches Max Look Down from horizontal. ")]
	public float m_lookDownHeightAdd = 0.3f;

	[Tooltip("This value is added to height as the camera angle approaches Max Look Up from horizontal. ")]
	public float m_lookUpHeightAdd = -0.08f;

	[Tooltip("Determines the amount of time that should be taken to transition the camera height based on Look Down Height Add and Look Up Height Add.")]
	[HideInInspector]
	public float m_heightChangeTime = 0.05f;

	[Tooltip("The camera will approach the character by this amount as the camera angle approaches Max Look Down from horizontal. The lower this value, the closer to the character the camera will be. Values that are lower than Camera Follow Distance will produce undefined behavior.")]
	public float m_lookDownZoomFactor = -0.51f;

	[Tooltip("The camera will approach the character by this amount as the camera angle approaches Max Look Up from horizontal. The lower this value, the closer to the character the camera will be. Values that are lower than Camera Follow Distance will produce undefined behavior.")]
	public float m_lookUpZoomFactor = 0.3f;

	[Tooltip("This determines the amount of time that should be taken when transitioning from the Look Down Zoom Factor zoom level to the Look Up Zoom Factor zoom level. ")]
	[HideInInspector]
	public float m_lookZoomUpTime = 0.33f;

	[HideInInspector]
	public float m_lookZoomUpMaxSpeed = 3f;

	[Tooltip("This determines the amount of time that should be taken when transitioning from the Look Up Zoom Factor zoom level to the Look Down Zoom Factor zoom level. ")]
	[HideInInspector]
	public float m_lookZoomDownTime = 0.05f;

	[Tooltip("This is the maximum velocity the camera can achieve when orbiting vertically around the character. This value only takes effect if the user is on PC controls and is meant to limit the amount achievable change when mouse sensitivity is high. ")]
	[HideInInspector]
	public float m_maxViewChangeSpeed = 500f;

	[Space(5f)]
	[Header("Camera Follow Values")]
	[Tooltip("This value determines how far the camera should be from the character. This is the base-line value that will be used, and is modified by values like Look Down Zoom Factor and Follow Spring.")]
	public float m_followDist = 0.9f;

	[Tooltip("This is the amount of time that should be taken when transitioning the follow spring value based on the current movement of the character.")]
	[HideInInspector]
	public float m_followSpringTime = 0.5f;

	[Tooltip("This is a speed multiplier used when the follow spring is retracting the camera closer to the character. Values greater than 1 will cause the camera to return quicker than it extended, values lower than 1 will cause the camera to return slower. ")]
	[HideInInspector]
	public float m_followSpringReturnMultiplier = 1.3f;

	[Tooltip("The maximum achievable length of the follow spring. Higher values will cause the camera to fall farther behind while the character is moving. ")]
	[HideInInspector]
	public float m_followSpringMax = 0.14f;

	[Tooltip("This is the amount of time that should elapse between the player ceasing camera control input and the camera returning to its position behind the character. It is important to note that this value will only count time while the user has input control to the character. If the player sets the controller down, this time will not elapse. ")]
	public float m_cameraAutoReturnWait = 1.75f;

	[Tooltip("The time that should be taken to transition the camera from its user controlled, vertical position back to its normal, level position.")]
	[HideInInspector]
	public float m_cameraVerticalReturnTime = 1.2f;

	[Tooltip("This value limits the velocity when orbiting the camera from its user controlled, vertical position back to its normal, level position. If this value is low, the time set by Camera Vertical Return Time will be overrun.")]
	[HideInInspector]
	public float m_cameraVerticalMaxReturnSpeed = 0.5f;

	[Tooltip("This is the minimum player movement that must be achieved for the follow camera’s automatic orientation to calculate. This value is used to keep the camera from attempting to auto-orient while the character is walking into an impassable object. ")]
	[HideInInspector]
	public float m_playerMinimumFollowMovement = 0.003f;

	private Vector3 m_lastCharacterPosition = Vector3.zero;

	[Tooltip("The time that should be taken to transition the camera from its user controller, horizontal position back to its normal position behind the character’s movement direction.")]
	[HideInInspector]
	public float m_cameraHorizontalReturnTime = 0.8f;

	[Tooltip("This value limits the velocity when orbiting the camera from its user controlled, horizontal position back to its normal position behind the character’s movement direction. If this value is low, the time set by Camera Horizontal Return Time will be overrun.")]
	[HideInInspector]
	public float m_cameraHorizontalMaxReturnSpeed = 3f;

	[Tooltip("This value modifies the follow camera’s automatic orientation speed as the character’s movement approaches orthographic left. This value is used to help make the orthographic left and right movement relative to the camera feel equal in both directions. This is needed because the camera is over the character’s right shoulder and not centered behind the character.")]
	[HideInInspector]
	public float m_camLeftFollowOffset = 0.8f;

	[Tooltip("This is the time that should be taken when the camera is attempting to adjust its height to the character’s height while the character is increasing in height. ")]
	[HideInInspector]
	public float m_cameraUpVerticalTrackingTime = 0.3f;

	[Tooltip("This is the time that should be taken when the camera is attempting to adjust its height to the character’s height while the character is decreasing in height. ")]
	[HideInInspector]
	public float m_cameraDownVerticalTrackingTime = 0.05f;

	[Space(5f)]
	[Header("Joystick Acceleration Values")]
	[Tooltip("This determines how quickly the momentum builds up while moving the camera. This value is based on time so this is how much momentum will be gained per second. ")]
	public float m_camMomentumStep = 3.5f;

	[Tooltip("The maximum achievable momentum when moving the camera. This value should never be lower than -1, if it is then the camera will begin to move backwards when momentum is gained. Values between -1 and 0 will produce an inverse momentum effect. ")]
	public float m_camMomentumMax = 4f;

	/// <summary>
	/// Joystick momentum added to input each frame. It builds in the direction the stick is pushed
	/// and is reset to m_camMomentumMin on release, reversal, mouse use or a pivot clamp.
	/// </summary>
	private float m_momentumY = 0.7f;

	private float m_momentumX = 0.7f;

	[Tooltip("This value determines how quickly momentum decays when the controls are released. Higher values will result in slower momentum decay. A value of 0 will disable this feature. Negative values will cause undefined behavior.")]
	public float m_camMomentumCarrythrough = 0.33f;

	public float m_collisionMomentumCompensator = 1.5f;

	/// <summary>
	/// Per-frame input scale on each axis. OverrideFreedom can only lower it, and ReadInput resets
	/// it to 1 at the end.
	/// </summary>
	private Vector2 m_freedom = Vector2.one;

	[Space(5f)]
	[Header("Mouse and Joystick Sensitivity")]
	[Tooltip("The sensitivity of the mouse in vertical space.")]
	public float m_mouseVFactor = 2.35f;

	[Tooltip("The sensitivity of the mouse in horizontal space.")]
	public float m_mouseHFactor = 3.5f;

	[Tooltip("This determines how responsive the mouse is when moving. Higher values will make the mouse feel sluggish, but very low values (below 0.1) will produce jerky movement. ")]
	public float m_mouseMoveDampFactor = 0.3f;

	[Tooltip("The sensitivity of the joystick in vertical space.")]
	public float m_joystickVFactor = 1.5f;

	[Tooltip("The Sensitivity of the joystick in horizontal space.")]
	public float m_joystickHFactor = 1f;

	[Tooltip("The amount of axis around zero that should be ignored when the player moves the mouse or the joystick. Keep this value low, but if there is camera movement when there should be no user input, increase this value.")]
	public float m_deadZone = 0.1f;

	public float m_mouseDeadZone = 0.01f;

	[Space(5f)]
	[Header("Camera Collision Values")]
	[Tooltip("This is the radius around the camera that should be taken into account when placing the camera in the world once it has been determined that the camera is intersecting camera collision geometry.")]
	public float m_collisionRadius = 0.09f;

	[Tooltip("For the purposes of Follow Camera, (Private) Is Cramped Space is used to track whether there is enough room above the character’s head for the camera to successfully move overhead in extreme collision cases. The Cramped Check Radius determines the radius of the vertical sphere cast that determines whether there will be space.")]
	public float m_crampedCheckRadius = 0.25f;

	[Tooltip("This is the height added to the camera’s Height as the camera is pushed towards the player by collision. This is also the height used when checking if the camera will be Cramped. ")]
	public float m_collisionHeightAdd = 0.55f;

	[Tooltip("This value is used to place the camera in the character’s head or on the character’s shoulder in very extreme collision cases where the camera is Cramped and the camera must continue facing the desired direction. In these rare cases, the camera will move to the Shoulder Offset location instead of its usual position above the character’s head. This position is relative to the center of the character that the follow camera typically looks at and is relative to the Horizontal Offset.")]
	public Vector2 m_shoulderOffset = new Vector2(0f, 0.2f);

	[Tooltip("This value determines the minimum distance that the camera can be before it begins to clip inside the geometry of the character. If the camera is pushed this close to the character, the character’s geometry will be turned off until the camera is more than this far away from the character.")]
	public float m_crampedCharacterClipMinimum = 0.28f;

	[Tooltip("This is the amount of time that should be taken while the camera travels from its current position to its appropriate un-occluded position. This will only be relevant if something comes between the camera and the character without touching the camera.")]
	public float m_collisionTravelTime = 0.1f;

	[Tooltip("This is the amount of time that should be taken when the camera travels from any collided position back to its original position. ")]
	public float m_collisionReturnTravelTime = 0.5f;

	[Tooltip("This is the amount of time that should be waited before attempting to return the camera from any collided position back to its original position. This helps keep the camera from bouncing back and forth in tight environments.")]
	public float m_collisionReturnDelay = 0.7f;

	[Tooltip("This is the amount of spread that should be used when determining partial occlusion of the character. The higher this value, the larger objects can pass between the character and the camera without triggering occlusion or collision. Note, anything that touches the camera will automatically cause the camera to fix its position, regardless of this setting.")]
	public float m_partialOcclusionSpread = 0.3f;

	/// <summary>
	/// True from the first pull-in until ReturnFromCollision brings the distance back to the ideal.
	/// m_isColliding reflects only the current frame's occlusion test.
	/// </summary>
	private bool m_isCollided;

	private T_3A129DE7 m_collisionReturnTimer;

	[Space(5f)]
	[Tooltip("Intelligent Corner Detection uses two detection regions to the left and right of the camera, the detect radius determines the distance those are from the center of the camera. Larger values will mean a more preemptive corner response, but values that are too large will cause the camera to detect corners in areas that may not be desired, such as Doorways.")]
	public float m_iCornerDetectRadius = 0.3f;

	[Tooltip("This is the minimum thickness that must be detected in order to trigger preemptive movement. Larger values mean that a thicker part of the corner or object must be detected before movement is triggered, but also means small objects that are thinner than the minimum will be ignored by intelligent corner detection. ")]
	public float m_iCornerMinThickness = 0.05f;

	public float m_OptionSensitivity = 1f;

	/// <summary>
	/// Height added to the camera as collision pulls it in, blended in by m_collisionBlend.
	/// </summary>
	private float m_collisionHeight;

	/// <summary>
	/// Camera distance after collision. CalculateCollisions writes it into m_sIdealSpherical.x.
	/// </summary>
	private float m_collisionDistance;

	/// <summary>
	/// 0 with no collision and 1 when fully collided. It weights the collision height and shoulder
	/// offset against the normal offsets.
	/// </summary>
	private float m_collisionBlendValue;

	/// <summary>
	/// True when the upward sphere cast above the pivot hits something within m_collisionHeightAdd.
	/// </summary>
	private bool m_isCrampedSpace;

	private bool m_isColliding;

	/// <summary>
	/// How far the overhead space falls short of m_collisionHeightAdd. It lowers the raised cast
	/// origin and the collision height.
	/// </summary>
	private float m_crampedOverlap;

	/// <summary>
	/// Ceiling for the camera's vertical offset. In cramped space it is eased toward the overhead
	/// hit height.
	/// </summary>
	private float m_heightLimit = 0f;

	[Space(5f)]
	[Tooltip("This is the name of the layer that contains camera collision colliders, any colliders outside of this layer will be ignored. ")]
	public string m_cameraCollisionLayer = "CameraCollision";

	[Space(5f)]
	[Header("Back-end balancing variables, Edit these with a programmer's help")]
	public float c_invertReturnDampAdditive = 0.8f;

	public float c_invertReturnPiAdditive = -1.4f;

	[NonSerialized]
	public float m_revertMomentumCarrythrough;

	[NonSerialized]
	public float m_revertMomentumMax;

	[NonSerialized]
	public float m_exitTweenTime = 2f;

	[NonSerialized]
	public float m_ambientLookHoldTime = 0.1f;

	[Tooltip("This value drives the focal length in all non-freelook and non-customization free cameras")]
	public float m_staticFocalLength = 30.68f;

	[Tooltip("This value is driven by freelook and customization nodes, values set here are not guaranteed to persist")]
	public float m_focalLengthOverride = 30.68f;

	public Vector3 m_cameraTransitionVel = Vector3.zero;

	/// <summary>
	/// When true, the height limit tracks its rest value directly. Cramped space clears it so the
	/// limit eases back instead.
	/// </summary>
	private bool m_heightLimitSettled = true;

	/// <summary>
	/// Reading re-targets to the main character whenever it has changed, unless
	/// CustomizationWindow.s_DLCOutfitSelect is set, and fires any deferred placement callback. The
	/// setter goes through SetTargetPlayer.
	/// </summary>
	public T_C3DD66D9 Character
	{
		get
		{
			if (m_character != T_A6E913D1.Instance.m_mainCharacter && !CustomizationWindow.s_DLCOutfitSelect)
			{
				SetTargetPlayer(T_A6E913D1.Instance.m_mainCharacter);
			}
			if (m_character != null && m_onCharacterAvailable != null)
			{
				m_onCharacterAvailable();
			}
			return m_character;
		}
		set
		{
			SetTargetPlayer(value);
		}
	}

	public Vector3 centeredAimDirection
	{
		get
		{
			return m_centeredAimDirection;
		}
		// Stores a unit vector, or zero for a zero input; PutCameraInPlace treats zero as no
		// centered aim. The spherical copy uses the opposite direction because the camera sits
		// behind the aim.
		set
		{
			m_centeredAimDirection = value.normalized;
			m_centeredAimSpherical = (Vector3)CartesianToSpherical(-m_centeredAimDirection);
		}
	}

	public Vector4 rotationPivotLimit
	{
		get
		{
			return m_rotationPivotLimit;
		}
		// Example: (30, 45, -1, -1) bounds yaw to 30 and 45 degrees on either side and leaves
		// pitch free. (-1, 10, 20, 20) enables only the pitch pair.
		set
		{
			m_rotationPivotLimit = value;
			if ((m_rotationPivotLimit.x >= 0f && m_rotationPivotLimit.y >= 0f) || (m_rotationPivotLimit.z >= 0f && m_rotationPivotLimit.w >= 0f))
			{
				m_hasRotationPivotLimit = true;
			}
			else
			{
				m_hasRotationPivotLimit = false;
			}
		}
	}

	public bool IsLocked
	{
		get
		{
			return m_isPositionLocked || m_isPositionHeadLocked || m_isPointLocked || m_isLineLocked;
		}
		// Only false is accepted, and it clears all four lock flags. True logs a warning and
		// changes nothing; locks are entered through LockCameraToPoint, LockCameraToLine or the
		// public flags.
		set
		{
			if (!value)
			{
				m_isPointLocked = (m_isPositionLocked = (m_isPositionHeadLocked = (m_isLineLocked = value)));
			}
			else
			{
				T_EF48DC26.WarningMsg("FollowCamera.IsLocked cannot be set to true.");
			}
		}
	}

	public bool UserControlled
	{
		get
		{
			return m_userControlled;
		}
	}

	/// <summary>
	/// Reading gives the larger of the two axis factors. Writing sets both, so any difference
	/// between the vertical and horizontal factors is lost.
	/// </summary>
	public float m_mouseSensitivity
	{
		get
		{
			return Mathf.Max(m_mouseVFactor, m_mouseHFactor);
		}
		set
		{
			m_mouseHFactor = (m_mouseVFactor = value);
		}
	}

	public float m_joystickSensitivity
	{
		get
		{
			return Mathf.Max(m_joystickVFactor, m_joystickHFactor);
		}
		set
		{
			m_joystickHFactor = (m_joystickVFactor = value);
		}
	}

	/// <summary>
	/// Writes above 1 are dropped and the previous value is kept. NaN passes this test, which is
	/// why CalculateCollisions checks for it after smoothing.
	/// </summary>
	private float m_collisionBlend
	{
		get
		{
			return m_collisionBlendValue;
		}
		set
		{
			if (!(value > 1f))
			{
				m_collisionBlendValue = value;
			}
		}
	}

	/// <summary>
	/// Writing 0 also zeroes the exit lerp and shows the UI unless a freeroam start is running.
	/// Every write zeroes the shared tween velocity, so a new tween starts from rest.
	/// </summary>
	public int specificTween
	{
		get
		{
			return m_specificTween;
		}
		set
		{
			if (value == 0)
			{
				m_exitTweenLerp = 0f;
				if (!isFreeroamStart)
				{
					T_F8FE3E1C.s_hideUI = false;
				}
			}
			m_tweenLerpVelocity = 0f;
			m_specificTween = value;
		}
	}

	public bool isFreeroamStart
	{
		get
		{
			return m_isFreeroamStart;
		}
		// Turning this on first snaps the camera into place, so the goal pose exists. It then
		// hides the UI and zeroes transition progress and velocities.
		set
		{
			if (value)
			{
				PutCameraInPlace();
				T_F8FE3E1C.s_hideUI = true;
				m_cameraTransitionVel = Vector3.zero;
				m_tweenLerpVelocity = 0f;
				m_startTransitionLerp = 0f;
			}
			else
			{
				T_F8FE3E1C.s_hideUI = false;
			}
			m_isFreeroamStart = value;
		}
	}

	public float currentTransitionLerp { get; set; }

	/// <summary>
	/// Focal length a transition ends at: m_staticFocalLength outside freelook modes, and the
	/// override inside them. Writing outside freelook only logs a warning.
	/// </summary>
	private float m_desiredStartFocalLength
	{
		get
		{
			if (!m_isFreelook && !m_isCustomizationFreeLook)
			{
				return m_staticFocalLength;
			}
			return m_focalLengthOverride;
		}
		set
		{
			if (!m_isFreelook && !m_isCustomizationFreeLook)
			{
				T_EF48DC26.WarningMsg("Cannot set FollowCamera.m_desiredStartFocalLength because it is not a freelook");
			}
			else
			{
				m_focalLengthOverride = value;
			}
		}
	}

	/// <summary>
	/// Substitutes 0.0001 when the frame delta is zero or negative, so every SmoothDamp here that
	/// passes it receives a positive step.
	/// </summary>
	private float SafeDeltaTime()
	{
		return (Time.deltaTime > 0f) ? Time.deltaTime : 0.0001f;
	}

	/// <summary>
	/// Creates the scratch child object, seeds momentum with m_camMomentumMin and builds both
	/// timers from their inspector durations. It also snapshots sensitivities and momentum so
	/// RevertDrivableValues has a baseline.
	/// </summary>
	public void Awake()
	{
		m_templateObject = new GameObject();
		m_templateObject.name = "FollowCamTemplateObject";
		m_templateObject.transform.parent = base.transform;
		m_cameraTarget = default(SCameraTarget);
		if (T_A6E913D1.Instance != null && Character != null)
		{
			SetTargetPlayer(Character);
		}
		m_currentPitch = 0f;
		m_resetHeld = false;
		m_inputYaw = 0f;
		m_inputPitch = 0f;
		m_momentumX = (m_momentumY = m_camMomentumMin);
		m_userControlled = false;
		m_autoReturnTimer = new T_3A129DE7();
		m_autoReturnTimer.Init(m_cameraAutoReturnWait);
		m_autoReturnTimer.Reset();
		m_collisionReturnTimer = new T_3A129DE7();
		m_collisionReturnTimer.Init(m_collisionReturnDelay);
		m_collisionReturnTimer.Reset();
		m_revertMouseSensitivity = new Vector2(m_mouseHFactor, m_mouseVFactor);
		m_revertJoystickSensitivity = new Vector2(m_joystickHFactor, m_joystickVFactor);
		m_revertMomentumCarrythrough = m_camMomentumCarrythrough;
		m_revertMomentumMax = m_camMomentumMax;
	}

	/// <summary>
	/// Registers this component as the follow camera on T_A6E913D1.Instance. It re-snapshots the
	/// drivable values, picking up any changes made between Awake and Start.
	/// </summary>
	private void Start()
	{
		T_A6E913D1.Instance.m_followCamera = this;
		m_revertMouseSensitivity = new Vector2(m_mouseHFactor, m_mouseVFactor);
		m_revertJoystickSensitivity = new Vector2(m_joystickHFactor, m_joystickVFactor);
		m_revertMomentumCarrythrough = m_camMomentumCarrythrough;
		m_revertMomentumMax = m_camMomentumMax;
	}

	public void OnDisable()
	{
		T_EF48DC26.WarningMsg("Something has disabled the Follow Camera, nothing should be disabling the follow camera. Clear out the Main Character or set isInteractionBlocked to true to disable follow camera functionality.");
	}

	/// <summary>
	/// Does nothing when the same character is passed. Otherwise it seeds the orbit behind the
	/// character and zeroes m_initFrameCount, so the next two LateUpdates fully re-place the
	/// camera. Null clears the target without moving the camera.
	/// </summary>
	public void SetTargetPlayer(T_C3DD66D9 character)
	{
		if (m_character != character)
		{
			m_character = character;
			if (m_character != null)
			{
				Vector4 position = ((Component)character).transform.position;
				Vector4 forward = ((Component)character).transform.forward;
				InitializeTarget(position, forward);
				m_lastCharacterPosition = ((Component)m_character).transform.position;
				m_resetHeld = false;
				m_initFrameCount = 0;
			}
		}
	}

	/// <summary>
	/// Puts the camera one follow distance behind the pivot along the character's forward. It then
	/// derives spherical values from the resulting transform and aims m_followYaw opposite the
	/// character's facing. Example: a root at (0,0,0) facing +Z, with height 1.4 and distance 0.9,
	/// starts the camera at (0, 1.4, -0.9).
	/// </summary>
	private void InitializeTarget(Vector4 position, Vector4 forward)
	{
		position.y += m_height;
		m_cameraTarget.pos = position;
		m_cameraTarget.forward = forward;
		m_initialTarget = position;
		m_sCameraPos = m_initialTarget - forward * GetFollowDistance();
		m_sCameraPos.w = 1f;
		SetCameraPosition(m_sCameraPos);
		// SetCameraPosition has derived the distance from the transform. It is replaced here by
		// the follow distance, and the collision distance starts at that unclamped value.
		m_sIdealSpherical.x = GetFollowDistance();
		m_collisionDistance = m_sIdealSpherical.x;
		m_resetHeld = false;
		m_sCameraPos = (Vector4)base.transform.position;
		UpdateIdealTarget();
		SetSphericalFromPosition(m_sCameraPos, m_sTargetPos);
		m_followYaw = T_D3A1C202.NormalizeAngle(Mathf.Atan2((((Component)Character).transform.forward * -1f).z, (((Component)Character).transform.forward * -1f).x), c_twoPi);
	}

	/// <summary>
	/// Per-frame driver, and the order matters. Input comes first, then follow and locks, then the
	/// reset check, then the transform, then the outputs to the main camera, and last the character
	/// mesh visibility.
	/// </summary>
	public void LateUpdate()
	{
		// A halt request ends the transition at once with final lens values. So does a freeroam
		// start with zero time or zero speed, which would never progress.
		if (m_haltTransitionPreemtively || (isFreeroamStart && (m_cameraStartTransitionTime == 0f || m_cameraStartMaxTransitionSpeed == 0f)))
		{
			isFreeroamStart = false;
			if (m_camera != null)
			{
				ApplyTransitionValues(1f);
				m_camera.useDepthOfField = false;
				m_camera.ApplyValues(MainCameraUtility.main);
			}
			m_haltTransitionPreemtively = false;
		}
		if (Character == null)
		{
			return;
		}
		// During the first two frames after a new target, the camera is re-placed each frame.
		// Freelook keeps the timeline camera's focal length instead of the transition's final
		// value.
		if (m_initFrameCount < 2)
		{
			PutCameraInPlace();
			if (m_camera != null)
			{
				if (!m_isFreelook && !m_isCustomizationFreeLook)
				{
					ApplyTransitionValues(1f);
					m_camera.useDepthOfField = false;
				}
				else
				{
					float focalLength = m_camera.focalLength;
					ApplyTransitionValues(1f);
					m_camera.focalLength = focalLength;
				}
				m_camera.ApplyValues(MainCameraUtility.main);
			}
			m_initFrameCount++;
		}
		else if (m_retroactiveCenterAimDirection != Vector3.zero)
		{
			m_lockedYaw = m_retroactiveAimValues.x;
			m_lockedPitch = m_retroactiveAimValues.y;
			centeredAimDirection = m_retroactiveCenterAimDirection;
			m_retroactiveCenterAimDirection = Vector3.zero;
		}
		// Input is read in unblocked customization freelook. It is also read in free roam when no
		// interact press is being used at a hotspot and there is no start transition, block or
		// pause. Otherwise input and momentum are zeroed.
		if ((m_isCustomizationFreeLook && !m_isInteractionBlocked) || ((!T_408CFC35.s_inHotspotRange || T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kInteract, true, true, true) == eInputState.kNone || !T_A6E913D1.Instance.m_dawnUI.InteractActive) && T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam && !m_isFreeroamStart && !m_isInteractionBlocked && !T_A6E913D1.Instance.Paused))
		{
			ReadInput();
		}
		else
		{
			ClearInput();
		}
		if (!IsLocked)
		{
			UpdateFollowSpring();
			UpdateFollow();
		}
		if (m_isPositionHeadLocked)
		{
			UpdateHeadLock();
		}
		else if (m_isPointLocked)
		{
			UpdatePointLock();
		}
		CheckResetCamera();
		// During a start transition only the goal pose is computed, leaving this transform where
		// PutCameraInPlace put it.
		if (m_isFreeroamStart)
		{
			m_startTransitionGoalPosition = ComputeCameraPosition(m_sIdealTarget, m_sCameraPos);
			m_startTransitionGoalRotation = ComputeCameraRotation(m_sIdealTarget, m_sCameraPos);
		}
		else
		{
			UpdateCameraTransform(m_sTargetPos, m_sCameraPos);
		}
		m_lastCharacterPosition = ((Component)Character).transform.position;
		if (m_isCameraDriver && m_camera != null)
		{
			if (isFreeroamStart)
			{
				// On the first transition frame, the timeline camera's current pose and aperture
				// become the starting point. The aperture is taken as 0 when depth of field is
				// off.
				if (!m_isInteractionBlocked && m_startTransitionLerp == 0f)
				{
					specificTween = 0;
					m_startTransitionPosition = m_camera.localPosition;
					m_startTransitionStartRotation = m_camera.localRotation;
					if (m_camera.useDepthOfField)
					{
						m_initialStartDOFAperture = m_camera.aperture;
					}
					else
					{
						m_initialStartDOFAperture = 0f;
					}
					m_startTransitionDistance = Vector3.Distance(m_startTransitionPosition, m_startTransitionGoalPosition);
				}
				m_isInteractionBlocked = true;
				// Progress and position both ease with a smooth time of one fifth of the
				// transition time. Position is also capped by the max transition speed.
				m_startTransitionLerp = Mathf.SmoothDamp(m_startTransitionLerp, 1f, ref m_tweenLerpVelocity, m_cameraStartTransitionTime / 5f, float.PositiveInfinity, SafeDeltaTime());
				m_startTransitionPosition = Vector3.SmoothDamp(m_startTransitionPosition, m_startTransitionGoalPosition, ref m_cameraTransitionVel, m_cameraStartTransitionTime / 5f, m_cameraStartMaxTransitionSpeed, SafeDeltaTime());
				// Progress is the smaller of the eased value and the share of the distance
				// covered, so rotation and effects cannot outrun a speed-capped position. Example:
				// a distance of 10 with 4 left gives 0.6, so an eased 0.8 becomes 0.6. Very short
				// moves use the eased value alone.
				if (m_startTransitionDistance > 0.01f)
				{
					currentTransitionLerp = Mathf.Min(m_startTransitionLerp, 1f - (m_startTransitionPosition - m_startTransitionGoalPosition).magnitude / m_startTransitionDistance);
				}
				else
				{
					currentTransitionLerp = m_startTransitionLerp;
				}
				ApplyTransitionValues(currentTransitionLerp);
				m_camera.ApplyValues(MainCameraUtility.main);
				((Component)MainCameraUtility.main).transform.position = m_startTransitionPosition;
				((Component)MainCameraUtility.main).transform.rotation = Quaternion.Slerp(m_startTransitionStartRotation, m_startTransitionGoalRotation, currentTransitionLerp);
				// At 0.999 the transition ends. Input is released, the final focal length is set,
				// and the transition time and speed go back to their defaults.
				if (currentTransitionLerp - 0.999f >= 0f)
				{
					isFreeroamStart = false;
					m_freeroamStartTransitionOverride = false;
					m_isInteractionBlocked = false;
					m_camera.focalLength = m_desiredStartFocalLength;
					m_camera.useDepthOfField = false;
					m_startTransitionLerp = 0f;
					currentTransitionLerp = 0f;
					m_cameraStartTransitionTime = 0f;
					m_cameraStartMaxTransitionSpeed = 500f;
				}
			}
			else if (specificTween > 0)
			{
				// Tween rotations are relative to this object's forward, so the camera keeps
				// following while turned. State 1 ends in -1 and holds; state 2 ends in 0. The
				// completion callback runs once and is cleared.
				m_exitTweenLerp = Mathf.SmoothDamp(m_exitTweenLerp, 1f, ref m_tweenLerpVelocity, m_exitTweenTime / 5f, float.PositiveInfinity, SafeDeltaTime());
				Quaternion tweenRotation = ((Component)MainCameraUtility.main).transform.rotation;
				if (specificTween == 1)
				{
					tweenRotation = Quaternion.Slerp(m_exitTweenStartOrientation, m_exitTweenGoalOrientation, m_exitTweenLerp);
				}
				else if (specificTween == 2)
				{
					tweenRotation = Quaternion.Slerp(m_exitTweenGoalOrientation, Quaternion.identity, m_exitTweenLerp);
				}
				if ((double)m_exitTweenLerp - 0.999 >= 0.0)
				{
					m_exitTweenLerp = 0f;
					if (specificTween == 1)
					{
						specificTween = -1;
					}
					else
					{
						specificTween = 0;
					}
					if (m_onTweenComplete != null)
					{
						m_onTweenComplete();
						m_onTweenComplete = null;
					}
				}
				m_camera.ApplyValues(MainCameraUtility.main);
				((Component)MainCameraUtility.main).transform.position = base.transform.position;
				((Component)MainCameraUtility.main).transform.up = Vector3.up;
				((Component)MainCameraUtility.main).transform.forward = tweenRotation * base.transform.forward;
			}
			else if (specificTween == -1)
			{
				m_camera.ApplyValues(MainCameraUtility.main);
				((Component)MainCameraUtility.main).transform.position = base.transform.position;
				((Component)MainCameraUtility.main).transform.up = Vector3.up;
				((Component)MainCameraUtility.main).transform.forward = m_exitTweenGoalOrientation * base.transform.forward;
			}
			else
			{
				// Normal follow: the main camera copies this transform, and any custom start
				// transition settings are reset.
				m_cameraStartTransitionTime = 0f;
				m_cameraStartMaxTransitionSpeed = 500f;
				m_cameraUseDefaultStartTransition = false;
				((Component)MainCameraUtility.main).transform.position = base.transform.position;
				((Component)MainCameraUtility.main).transform.rotation = base.transform.rotation;
			}
		}
		else if (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam || m_isCustomizationFreeLook)
		{
			// Without a driven camera, the main camera copies this transform only in free roam or
			// customization freelook.
			MainCameraUtility.main.nearClipPlane = 0.01f;
			((Component)MainCameraUtility.main).transform.position = base.transform.position;
			((Component)MainCameraUtility.main).transform.rotation = base.transform.rotation;
		}
		// Distance from the camera to the pivot raised by the shoulder height. The character mesh
		// is hidden when the camera is this close in cramped space. It is shown again once the
		// camera is at least m_crampedCharacterClipMinimum away, whether cramped or not.
		float characterDistance = Vector3.Distance(base.transform.position, new Vector3(m_sTargetPos.x, m_sTargetPos.y + m_shoulderOffset.y, m_sTargetPos.z));
		if (T_C3DD66D9.s_mainCharacterMesh != null && characterDistance < m_crampedCharacterClipMinimum && m_isCrampedSpace)
		{
			T_C3DD66D9.s_mainCharacterMesh.SetActive(false);
		}
		else if (T_C3DD66D9.s_mainCharacterMesh != null && !T_C3DD66D9.s_mainCharacterMesh.activeSelf && characterDistance >= m_crampedCharacterClipMinimum)
		{
			T_C3DD66D9.s_mainCharacterMesh.SetActive(true);
		}
	}

	/// <summary>
	/// Blends focal length, aperture (toward 0), color strokes, vignette and color correction from
	/// the captured from-settings toward the T_23E75CD1 default settings. Below 1 the stroke and
	/// vignette overrides are switched on; at 1 or above they are switched off. PropertyChanged
	/// notifies the timeline camera after each group.
	/// </summary>
	private void ApplyTransitionValues(float lerp)
	{
		m_camera.focalLength = Mathf.Lerp(m_initialStartFocalLength, m_desiredStartFocalLength, lerp);
		m_camera.aperture = Mathf.Lerp(m_initialStartDOFAperture, 0f, lerp);
		if (lerp < 1f)
		{
			m_camera.useColorStrokes = true;
			m_camera.colorStroke0Position = Vector3.Lerp(m_fromColorStrokesSettings.m_colorStroke0Position, T_23E75CD1.s_defaultColorStrokesSettings.m_colorStroke0Position, lerp);
			m_camera.colorStroke0Size = Vector3.Lerp(m_fromColorStrokesSettings.m_colorStroke0Size, T_23E75CD1.s_defaultColorStrokesSettings.m_colorStroke0Size, lerp);
			m_camera.colorStroke0Color = Color32.Lerp(m_fromColorStrokesSettings.m_colorStroke0Color, T_23E75CD1.s_defaultColorStrokesSettings.m_colorStroke0Color, lerp);
			m_camera.colorStroke1Position = Vector3.Lerp(m_fromColorStrokesSettings.m_colorStroke1Position, T_23E75CD1.s_defaultColorStrokesSettings.m_colorStroke1Position, lerp);
			m_camera.colorStroke1Size = Vector3.Lerp(m_fromColorStrokesSettings.m_colorStroke1Size, T_23E75CD1.s_defaultColorStrokesSettings.m_colorStroke1Size, lerp);
			m_camera.colorStroke1Color = Color32.Lerp(m_fromColorStrokesSettings.m_colorStroke1Color, T_23E75CD1.s_defaultColorStrokesSettings.m_colorStroke1Color, lerp);
			m_camera.PropertyChanged("useColorStrokes");
			m_camera.useCustomVignette = true;
			m_camera.vignetting = Mathf.Lerp(m_fromVignetteSettings.m_vignetting, T_23E75CD1.s_defaultVignetteSettings.m_vignetting, lerp);
			m_camera.smoothness = Mathf.Lerp(m_fromVignetteSettings.m_smoothness, T_23E75CD1.s_defaultVignetteSettings.m_smoothness, lerp);
			m_camera.chromaticAberration = Mathf.Lerp(m_fromVignetteSettings.m_chromaticAberration, T_23E75CD1.s_defaultVignetteSettings.m_chromaticAberration, lerp);
			m_camera.PropertyChanged("useCustomVignette");
		}
		else
		{
			m_camera.useColorStrokes = false;
			m_camera.PropertyChanged("useColorStrokes");
			m_camera.useCustomVignette = false;
			m_camera.PropertyChanged("useCustomVignette");
		}
		m_camera.colorCorrectionWeight = Mathf.Lerp(m_fromColorCorrectionSettings.m_colorCorrectionWeight, T_23E75CD1.s_defaultColorCorrectionSettings.m_colorCorrectionWeight, lerp);
		m_camera.colorCorrectionFalloffStart = Mathf.Lerp(m_fromColorCorrectionSettings.m_colorCorrectionFalloffStart, T_23E75CD1.s_defaultColorCorrectionSettings.m_colorCorrectionFalloffStart, lerp);
		m_camera.colorCorrectionFalloffWidth = Mathf.Lerp(m_fromColorCorrectionSettings.m_colorCorrectionFalloffWidth, T_23E75CD1.s_defaultColorCorrectionSettings.m_colorCorrectionFalloffWidth, lerp);
	}

	/// <summary>
	/// Moves the pivot and updates pitch and yaw unless locked. It then recomputes distance and
	/// offsets and runs collision before building m_sCameraPos.
	/// </summary>
	private void UpdateFollow()
	{
		UpdateIdealTarget();
		m_sTargetPos.x = m_sIdealTarget.x;
		m_sTargetPos.z = m_sIdealTarget.z;
		// Rising uses m_cameraUpVerticalTrackingTime (0.3 s by default) and falling uses the much
		// shorter down time (0.05 s), so drops are followed tightly.
		if (m_sIdealTarget.y > m_sTargetPos.y)
		{
			m_sTargetPos.y = Mathf.SmoothDamp(m_sTargetPos.y, m_sIdealTarget.y, ref m_verticalTrackingVelocity, m_cameraUpVerticalTrackingTime, float.PositiveInfinity, SafeDeltaTime());
		}
		else
		{
			m_sTargetPos.y = Mathf.SmoothDamp(m_sTargetPos.y, m_sIdealTarget.y, ref m_verticalTrackingVelocity, m_cameraDownVerticalTrackingTime, float.PositiveInfinity, SafeDeltaTime());
		}
		// Pivot limits apply only while a centered aim exists, because they are measured from its
		// spherical angles.
		if (centeredAimDirection != Vector3.zero && m_hasRotationPivotLimit)
		{
			ApplyPivotLimits();
		}
		if (!IsLocked)
		{
			UpdatePitch();
			if (m_userControlled)
			{
				UpdateUserYaw();
			}
			else
			{
				UpdateAutoFollowYaw();
			}
		}
		UpdateLookHeight();
		m_sIdealSpherical.x = GetFollowDistance();
		// Offsets shrink as the collision blend grows. Example: blend 0.5 turns a horizontal
		// offset of 0.45 into 0.225. With look height 0.15, no overlap and collision height 0.55,
		// the vertical offset is 0.15*0.5 + 0.55*0.5 = 0.35.
		m_currentHorizontalOffset = m_horizontalOffset * Mathf.Max(0f, 1f - m_collisionBlend);
		m_verticalOffset = m_lookHeightAdd * Mathf.Max(0f, 1f - m_collisionBlend) * (1f - m_crampedOverlap / m_collisionHeightAdd) + m_collisionHeight * m_collisionBlend;
		CalculateCollisions();
		// m_sCameraPos excludes m_manualOffset; SetCameraMatrix adds it when the transform is
		// written.
		m_sCameraPos = m_sTargetPos + SphericalToCartesian(m_sIdealSpherical);
	}

	/// <summary>
	/// Finds this frame's camera distance. It uses an upward cast for head room, four offset line
	/// casts and a sphere check for occlusion, and sideways casts for corners. It then pulls the
	/// camera in, approaches a corner or returns toward the ideal distance, and writes the result
	/// into m_sIdealSpherical.x.
	/// </summary>
	public void CalculateCollisions()
	{
		m_manualOffset = base.transform.right;
		m_manualOffset *= m_currentHorizontalOffset;
		m_manualOffset.y += m_verticalOffset;
		RaycastHit hit;
		Vector3 origin = m_sTargetPos;
		// Expected camera position at the current collision distance, including the screen
		// offsets. It is the end point of every cast below.
		Vector3 cameraPos = (Vector3)m_sTargetPos + (Vector3)SphericalToCartesian(new Vector3(m_collisionDistance, m_sIdealSpherical.y, m_sIdealSpherical.z)) + m_manualOffset;
		Vector3 castDir = Vector3.Normalize(cameraPos - origin);
		// Cramped test: a sphere of m_crampedCheckRadius swept up from the pivot by
		// m_collisionHeightAdd, on the camera collision layer only.
		RaycastHit[] hits = Physics.SphereCastAll(origin, m_crampedCheckRadius, Vector3.up, m_collisionHeightAdd, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer));
		m_crampedOverlap = 0f;
		if (hits.Length > 0)
		{
			int i;
			for (i = 0; i < hits.Length; i++)
			{
				// Hits at distance 0 start inside a collider and are skipped; the first positive
				// hit sets the cramped state. Example: a hit at 0.3 with height add 0.55 and
				// radius 0.25 gives overlap 0.55 - 0.3 + 0.0625 = 0.3125. The origin then rises by
				// max(0.2, 0.2375) = 0.2375.
				if (hits[i].distance > 0f)
				{
					m_isCrampedSpace = true;
					m_heightLimit = Mathf.SmoothDamp(m_heightLimit, origin.y + hits[i].distance, ref m_heightLimitVelocity, m_collisionTravelTime, float.PositiveInfinity, SafeDeltaTime());
					m_heightLimitSettled = false;
					m_crampedOverlap = m_collisionHeightAdd - hits[i].distance + m_crampedCheckRadius / 4f;
					origin = (Vector3)m_sTargetPos + Vector3.up * Mathf.Max(m_shoulderOffset.y, m_collisionHeightAdd - m_crampedOverlap);
					castDir = cameraPos - origin;
					break;
				}
			}
			// Reaching the end of the loop means every hit had distance 0, which does not count as
			// cramped.
			if (i == hits.Length)
			{
				m_isCrampedSpace = false;
			}
		}
		else
		{
			m_isCrampedSpace = false;
		}
		if (!m_isCrampedSpace)
		{
			m_crampedOverlap = 0f;
			// Out of cramped space, the height limit returns to this object's height plus
			// m_height. It snaps once within 0.01 and otherwise eases over the return travel time.
			if (Mathf.Abs(m_heightLimit - (base.transform.position.y + m_height)) < 0.01f)
			{
				m_heightLimitSettled = true;
			}
			if (m_heightLimitSettled)
			{
				m_heightLimit = base.transform.position.y + m_height;
			}
			else
			{
				m_heightLimit = Mathf.SmoothDamp(m_heightLimit, base.transform.position.y + m_height, ref m_heightLimitVelocity, m_collisionReturnTravelTime);
			}
		}
		// Four lines start m_partialOcclusionSpread above, below, right and left of the origin and
		// converge to within 0.01 of the camera. Only all four blocked counts as occluded, so
		// thinner objects can pass between.
		float endSpread = 0.01f;
		int occludedCount = 0;
		if (Physics.Linecast(origin + Vector3.up * m_partialOcclusionSpread, cameraPos + Vector3.up * endSpread, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)))
		{
			occludedCount++;
		}
		if (Physics.Linecast(origin + -Vector3.up * m_partialOcclusionSpread, cameraPos + -Vector3.up * endSpread, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)))
		{
			occludedCount++;
		}
		if (Physics.Linecast(origin + base.transform.right * m_partialOcclusionSpread, cameraPos + base.transform.right * endSpread, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)))
		{
			occludedCount++;
		}
		if (Physics.Linecast(origin + -base.transform.right * m_partialOcclusionSpread, cameraPos + -base.transform.right * endSpread, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)))
		{
			occludedCount++;
		}
		// Any collider touching the camera sphere forces a collision response regardless of the
		// occlusion count.
		bool isTouching = Physics.CheckSphere(cameraPos, m_collisionRadius, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer));
		// Corner detection runs only while the character moves. For each side, the
		// origin-to-camera line is shifted sideways by the detect radius.
		if (Character.IsMoving)
		{
			Vector3 cornerStart = origin + -base.transform.right * m_iCornerDetectRadius;
			Vector3 cornerEnd = cameraPos + -base.transform.right * m_iCornerDetectRadius;
			// A corner needs a clear sideways step and a blocked shifted line. Casting the same
			// line backwards finds the far edge, and the line length minus both hit distances is
			// the thickness. Example: length 1.0 with hits at 0.4 forward and 0.5 back gives 0.1,
			// above the 0.05 minimum. The character must also face that side by more than
			// m_iCornerMinMoveAngle, and only a nearer corner replaces the stored one.
			if (!Physics.Linecast(origin, cornerStart, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)) && Physics.Linecast(cornerStart, cornerEnd, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)) && hit.distance > 0f)
			{
				float leftCornerDistance = hit.distance;
				if (Physics.Linecast(cornerEnd, cornerStart, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)) && Vector3.Distance(cornerEnd, cornerStart) - hit.distance - leftCornerDistance > m_iCornerMinThickness && 90f - Vector3.Angle(((Component)Character).transform.forward, -base.transform.right) > m_iCornerMinMoveAngle && (m_cornerDistance == 0f || m_cornerDistance > leftCornerDistance))
				{
					m_cornerDistance = leftCornerDistance;
				}
			}
			cornerStart = origin + base.transform.right * m_iCornerDetectRadius;
			cornerEnd = cameraPos + base.transform.right * m_iCornerDetectRadius;
			if (!Physics.Linecast(origin, cornerStart, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)) && Physics.Linecast(cornerStart, cornerEnd, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)) && hit.distance > 0f)
			{
				float rightCornerDistance = hit.distance;
				if (Physics.Linecast(cornerEnd, cornerStart, out hit, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)) && Vector3.Distance(cornerEnd, cornerStart) - hit.distance - rightCornerDistance > m_iCornerMinThickness && 90f - Vector3.Angle(((Component)Character).transform.forward, base.transform.right) > m_iCornerMinMoveAngle && (m_cornerDistance == 0f || m_cornerDistance > rightCornerDistance))
				{
					m_cornerDistance = rightCornerDistance;
				}
			}
		}
		// Outside cramped space, the collision cast starts m_collisionHeightAdd above the pivot,
		// matching the height the camera rises to when pulled in.
		if (!m_isCrampedSpace)
		{
			origin += Vector3.up * m_collisionHeightAdd;
			castDir = cameraPos - origin;
		}
		// From here on, cameraPos is an offset from the pivot, not a world position.
		cameraPos -= (Vector3)m_sTargetPos;
		// Full occlusion or contact pulls the camera in. Momentum is zeroed so the stick does not
		// keep pushing into geometry, and contact uses a 0.001 s travel time to snap out.
		if (occludedCount >= 4 || isTouching)
		{
			if (!m_collisionReturnTimer.Running)
			{
				m_collisionReturnTimer.Restart();
			}
			if (!Character.IsMoving)
			{
				m_collisionReturnTimer.Reset();
			}
			m_cornerDistance = 0f;
			m_momentumX = (m_momentumY = 0f);
			m_isColliding = true;
			float travelTime = m_collisionTravelTime;
			if (isTouching)
			{
				travelTime = 0.001f;
			}
			float castDistance = Vector3.Distance(origin, cameraPos + (Vector3)m_sTargetPos);
			if (Physics.SphereCast(origin, m_collisionRadius, castDir, out hit, castDistance, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)))
			{
				Vector3 hitPoint = hit.point;
				hitPoint += hit.normal * m_collisionRadius;
				float hitDistance = Vector3.Distance(hitPoint, origin);
				// The law of sines in the triangle of origin, offset pivot and hit point turns the
				// distance from the raised origin into a distance from the offset pivot. The
				// smaller of the two distances is kept.
				float originAngle = Vector3.Angle(hitPoint - origin, -Vector3.up) * ((float)Math.PI / 180f);
				float targetAngle = Vector3.Angle(hitPoint - ((Vector3)m_sTargetPos + m_manualOffset), Vector3.up) * ((float)Math.PI / 180f);
				hitDistance = Mathf.Min(hitDistance, Mathf.Abs(Mathf.Sin(originAngle) / (Mathf.Sin(targetAngle) / hitDistance)));
				// Share of the ideal distance that is lost. Example: ideal 0.9 and hit 0.6 give
				// 0.333.
				float blend = Mathf.Clamp01((m_sIdealSpherical.x - hitDistance) / m_sIdealSpherical.x);
				// A hit no closer than the ideal distance gives no blend, so a second cast runs
				// straight from the pivot along the camera offset. Example: cast length 1.2, ideal
				// 0.9 and nearest hit 1.0 give blend 0.2/1.2 = 0.167 and distance 0.9 - 0.2 = 0.7.
				if (blend == 0f)
				{
					castDir = cameraPos;
					castDistance = Mathf.Max(m_sIdealSpherical.x, castDir.magnitude);
					hits = Physics.SphereCastAll((Vector3)m_sTargetPos, m_collisionRadius, castDir, castDistance, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer));
					if (hits.Length > 0)
					{
						hitDistance = castDistance;
						for (int j = 0; j < hits.Length; j++)
						{
							if (hits[j].distance < hitDistance)
							{
								hitDistance = hits[j].distance;
							}
						}
						blend = Mathf.Clamp01((castDistance - hitDistance) / castDistance);
						if (hitDistance > m_sIdealSpherical.x)
						{
							hitDistance = Mathf.Max(0.01f, m_sIdealSpherical.x - (castDistance - hitDistance));
						}
					}
					else
					{
						T_EF48DC26.WarningMsg("Camera Collision: Cannot Collide with alternate collision");
					}
				}
				if (blend > 0f)
				{
					// Moving outward waits for the return timer and uses the slower return time.
					// Moving inward happens at once and restarts the timer, which keeps the camera
					// from bouncing in tight spaces. The blend follows the same rule in the other
					// direction.
					if (hitDistance > m_collisionDistance)
					{
						if (m_collisionReturnTimer.IsElapsed)
						{
							m_collisionDistance = Mathf.SmoothDamp(m_collisionDistance, Mathf.Max(0.001f, hitDistance), ref m_collisionDistanceVelocity, m_collisionReturnTravelTime, float.PositiveInfinity, SafeDeltaTime());
						}
					}
					else
					{
						m_collisionDistance = Mathf.SmoothDamp(m_collisionDistance, Mathf.Max(0.001f, hitDistance), ref m_collisionDistanceVelocity, travelTime, float.PositiveInfinity, SafeDeltaTime());
						m_collisionReturnTimer.Restart();
					}
					if (blend < m_collisionBlend)
					{
						if (m_collisionReturnTimer.IsElapsed)
						{
							m_collisionBlend = Mathf.SmoothDamp(m_collisionBlend, blend, ref m_collisionBlendVelocity, m_collisionReturnTravelTime, float.PositiveInfinity, SafeDeltaTime());
						}
					}
					else
					{
						m_collisionBlend = Mathf.SmoothDamp(m_collisionBlend, blend, ref m_collisionBlendVelocity, travelTime, float.PositiveInfinity, SafeDeltaTime());
						if (float.IsNaN(m_collisionBlend))
						{
							m_collisionBlend = blend;
						}
					}
					m_isCollided = true;
					UpdateCollisionOffsets(travelTime);
					// A snap must not leave velocity behind that would carry the values on into
					// the next frame.
					if (travelTime == 0.001f)
					{
						m_collisionBlendVelocity = 0f;
						m_collisionDistanceVelocity = 0f;
					}
				}
				else
				{
					ReturnFromCollision();
				}
			}
			else
			{
				ReturnFromCollision();
			}
		}
		else if (m_cornerDistance > 0f)
		{
			// Corner approach: the camera eases in to the corner distance with the normal travel
			// time. A corner no closer than the current distance is dropped, and one reached
			// within 0.01 is cleared.
			m_isCollided = true;
			float cornerBlend = Mathf.Clamp01((m_sIdealSpherical.x - m_cornerDistance) / m_sIdealSpherical.x);
			if (m_cornerDistance < m_collisionDistance)
			{
				m_collisionDistance = Mathf.SmoothDamp(m_collisionDistance, Mathf.Max(0.001f, m_cornerDistance), ref m_collisionDistanceVelocity, m_collisionTravelTime, float.PositiveInfinity, SafeDeltaTime());
				m_collisionBlend = Mathf.SmoothDamp(m_collisionBlend, cornerBlend, ref m_collisionBlendVelocity, m_collisionTravelTime, float.PositiveInfinity, SafeDeltaTime());
				m_collisionReturnTimer.Restart();
				UpdateCollisionOffsets();
			}
			else
			{
				m_cornerDistance = 0f;
				ReturnFromCollision();
			}
			if (Mathf.Abs(m_collisionDistance - m_cornerDistance) < 0.01f)
			{
				m_cornerDistance = 0f;
			}
		}
		else
		{
			m_isColliding = false;
			ReturnFromCollision();
		}
		// The floor keeps the spherical conversion away from a zero radius.
		m_sIdealSpherical.x = Mathf.Max(0.0001f, m_collisionDistance);
	}

	private void SecondaryCollision(Vector3 cameraPos, int depth = 0)
	{
		if (depth > 2)
		{
			return;
		}
		Debug.Log((object)("SecondaryCollision " + depth));
		RaycastHit hit;
		float castDistance = Vector3.Magnitude(cameraPos - (Vector3)m_sTargetPos);
		if (Physics.SphereCast((Vector3)m_sTargetPos, m_collisionRadius, cameraPos - (Vector3)m_sTargetPos, out hit, castDistance, 1 << LayerMask.NameToLayer(m_cameraCollisionLayer)))
		{
			m_isColliding = true;
			m_isCollided = true;
			m_collisionReturnTimer.Restart();
			m_collisionDistance = Mathf.Max(0.01f, hit.distance - m_collisionRadius);
			m_collisionBlend = Mathf.Clamp01((m_sIdealSpherical.x - m_collisionDistance) / m_sIdealSpherical.x);
			UpdateCollisionOffsets();
			m_collisionDistanceVelocity = 0f;
			m_collisionBlendVelocity = 0f;
		}
		else
		{
			Debug.Log((object)"Could not execute Secondary Collision cast");
			return;
		}
		m_sIdealSpherical.x = m_collisionDistance;
		m_manualOffset = base.transform.right;
		m_manualOffset *= m_currentHorizontalOffset;
		m_manualOffset.y += m_verticalOffset;
		cameraPos = (Vector3)m_sTargetPos + (Vector3)SphericalToCartesian(m_sIdealSpherical) + m_manualOffset;
		if (Physics.CheckSphere((Vector3)(SphericalToCartesian(m_sIdealSpherical) + m_sTargetPos), m_collisionRadius))
		{
			SecondaryCollision(cameraPos, depth + 1);
		}
	}

	/// <summary>
	/// Eases the collision height and recomputes the vertical and horizontal offsets. In open space
	/// the height goes to m_collisionHeightAdd. In cramped space it goes to the remaining head
	/// room, but not below the shoulder height, and the horizontal offset shifts toward
	/// m_shoulderOffset.x as the blend rises.
	/// </summary>
	private void UpdateCollisionOffsets(float travelTimeOverride = 0f)
	{
		float travelTime = m_collisionReturnTravelTime;
		if (travelTimeOverride != 0f)
		{
			travelTime = travelTimeOverride;
		}
		if (!m_isCrampedSpace)
		{
			m_collisionHeight = Mathf.SmoothDamp(m_collisionHeight, m_collisionHeightAdd, ref m_collisionHeightVelocity, m_collisionReturnTravelTime, float.PositiveInfinity, SafeDeltaTime());
			m_verticalOffset = m_lookHeightAdd * Mathf.Max(0f, 1f - m_collisionBlend) * (1f - m_crampedOverlap / m_collisionHeightAdd) + m_collisionHeight * m_collisionBlend;
			m_currentHorizontalOffset = m_horizontalOffset * Mathf.Max(0f, 1f - m_collisionBlend);
		}
		else
		{
			if (m_collisionHeightAdd - m_crampedOverlap < m_shoulderOffset.y)
			{
				m_collisionHeight = Mathf.SmoothDamp(m_collisionHeight, m_shoulderOffset.y, ref m_collisionHeightVelocity, travelTime, float.PositiveInfinity, SafeDeltaTime());
			}
			else
			{
				m_collisionHeight = Mathf.SmoothDamp(m_collisionHeight, m_collisionHeightAdd - m_crampedOverlap, ref m_collisionHeightVelocity, travelTime, float.PositiveInfinity, SafeDeltaTime());
			}
			m_verticalOffset = m_lookHeightAdd * Mathf.Max(0f, 1f - m_collisionBlend) * (1f - m_crampedOverlap / m_collisionHeightAdd) + m_collisionHeight * m_collisionBlend;
			m_currentHorizontalOffset = m_horizontalOffset * Mathf.Max(0f, 1f - m_collisionBlend) + m_shoulderOffset.x * m_collisionBlend;
		}
	}

	/// <summary>
	/// If the camera was never pulled in, or is already beyond the ideal distance, blend and
	/// distance snap back. Otherwise they ease back only when the return timer is idle or elapsed.
	/// While it is still counting, velocities are zeroed so the later return starts from rest.
	/// </summary>
	private void ReturnFromCollision(float travelTimeOverride = 0f)
	{
		float travelTime = m_collisionReturnTravelTime;
		if (travelTimeOverride != 0f)
		{
			travelTime = travelTimeOverride;
		}
		if (!m_isCollided || m_collisionDistance > m_sIdealSpherical.x)
		{
			m_collisionBlend = 0f;
			m_collisionDistance = m_sIdealSpherical.x;
		}
		else if (!m_collisionReturnTimer.Running || m_collisionReturnTimer.IsElapsed)
		{
			m_collisionBlend = Mathf.SmoothDamp(m_collisionBlend, 0f, ref m_collisionBlendVelocity, travelTime, float.PositiveInfinity, SafeDeltaTime());
			m_collisionDistance = Mathf.SmoothDamp(m_collisionDistance, Mathf.Abs(m_sIdealSpherical.x), ref m_collisionDistanceVelocity, travelTime, float.PositiveInfinity, SafeDeltaTime());
			m_collisionReturnTimer.Reset();
			if (m_collisionDistance >= m_sIdealSpherical.x)
			{
				m_isCollided = false;
			}
		}
		else
		{
			m_collisionDistanceVelocity = 0f;
			m_collisionBlendVelocity = 0f;
		}
		UpdateCollisionOffsets();
		if (travelTime < 0.01f)
		{
			m_collisionBlendVelocity = 0f;
			m_collisionDistanceVelocity = 0f;
			m_collisionHeightVelocity = 0f;
		}
	}

	/// <summary>
	/// Re-seeds the whole orbit state from the character. With no centered aim, the camera goes
	/// behind the character under auto follow. Otherwise it goes opposite the aim under user
	/// control, with mouse-style smoothing and a yaw resync. It then runs the update chain once
	/// with zoom snapped and collision reset, writes the transform and records it as the start
	/// transition goal.
	/// </summary>
	public void PutCameraInPlace()
	{
		m_onCharacterAvailable = null;
		// Without a character the call is deferred through m_onCharacterAvailable, which the
		// Character getter fires once a character exists.
		if (Character == null)
		{
			T_EF48DC26.WarningMsg("FollowCamera.PutCameraInPlace(), Could not find associated character when initializing FollowCamera, cancelling initial position solve.");
			m_onCharacterAvailable = (Action)Delegate.Combine(m_onCharacterAvailable, (Action)PutCameraInPlace);
		}
		else
		{
			if (m_haltTransitionPreemtively)
			{
				return;
			}
			if (m_centeredAimDirection == Vector3.zero)
			{
				m_userControlled = false;
				m_autoReturnTimer.Reset();
				m_sCameraPos = -((Component)Character).transform.forward * m_followDist + Vector3.up * (m_height + ((Component)Character).transform.position.y);
				m_sIdealSpherical = CartesianToSpherical(-((Component)Character).transform.forward * m_followDist);
				m_sIdealSpherical.z = 0f;
			}
			else
			{
				m_sCameraPos = -m_centeredAimDirection * m_followDist + Vector3.up * (m_height + ((Component)Character).transform.position.y);
				m_sIdealSpherical.x = m_followDist;
				m_sIdealSpherical.y = T_D3A1C202.NormalizeAngle(Mathf.Atan2(0f - m_centeredAimDirection.z, 0f - m_centeredAimDirection.x), c_twoPi);
				// Pitch comes from the aim's negated y component, clamped to the look limits.
				m_sIdealSpherical.z = Mathf.Clamp(0f - m_centeredAimDirection.y, m_maxLookUp, m_maxLookDown);
				m_userControlled = true;
				m_autoReturnTimer.Restart();
				m_isMouseInput = true;
				m_needsYawResync = true;
				base.transform.forward = Vector3.Normalize(m_centeredAimDirection);
			}
			m_lockedYaw = 0f;
			m_lockedPitch = 0f;
			m_currentPitch = m_sIdealSpherical.z;
			m_targetPitch = m_currentPitch;
			m_currentYaw = T_D3A1C202.NormalizeAngle(m_sIdealSpherical.y, c_twoPi);
			m_followYaw = T_D3A1C202.NormalizeAngle(Mathf.Atan2((((Component)m_character).transform.forward * -1f).z, (((Component)m_character).transform.forward * -1f).x), c_twoPi);
			m_targetYaw = m_currentYaw;
			m_followSpring = (m_followSpringTarget = 0f);
			m_lookZoomTarget = (m_lookZoom = (m_lookZoomVelocity = 0f));
			UpdateIdealTarget();
			m_sTargetPos = m_sIdealTarget;
			m_currentHorizontalOffset = m_horizontalOffset;
			m_verticalOffset = m_lookHeightAdd;
			// The initial ceiling is 2.5 times the vertical offset above the pivot.
			m_heightLimit = m_sTargetPos.y + m_verticalOffset * 2.5f;
			m_collisionHeight = m_collisionHeightAdd;
			m_collisionHeightVelocity = (m_collisionDistanceVelocity = 0f);
			// Spring, look height and pitch are settled first so UpdateFollow below sees them;
			// zoom is snapped rather than eased.
			UpdateFollowSpring();
			UpdateLookHeight(true);
			UpdatePitch();
			m_lookZoom = m_lookZoomTarget;
			m_lookZoomVelocity = 0f;
			UpdateFollow();
			m_lookZoomVelocity = 0f;
			m_collisionReturnTimer.Reset();
			// Collision starts cleared, at the ideal distance.
			m_collisionDistance = m_sIdealSpherical.x;
			m_collisionBlend = 0f;
			ClearInput();
			UpdateCameraTransform(m_sTargetPos, m_sCameraPos);
			m_isInteractionBlocked = false;
			m_startTransitionGoalPosition = base.transform.position;
			m_startTransitionGoalRotation = base.transform.rotation;
			// A running exit tween is cancelled.
			if (m_exitTweenLerp != 0f)
			{
				specificTween = 0;
			}
		}
	}

	/// <summary>
	/// Holds the pivot and this object at the character's head height. Rotation is left to the lock
	/// branch of UpdateCameraTransform.
	/// </summary>
	private void UpdateHeadLock()
	{
		float y = ((Component)Character).transform.position.y + m_height;
		float x = ((Component)Character).transform.position.x;
		float z = ((Component)Character).transform.position.z;
		m_sTargetPos = new Vector4(x, y, z, 0f);
		m_sIdealTarget = new Vector4(x, y, z, 0f);
		base.transform.position = new Vector3(x, y, z);
	}

	private void UpdatePointLock()
	{
		m_sTargetPos = m_pointLockLocation;
		m_sIdealTarget = m_pointLockLocation;
		m_sCameraPos = m_pointLockLocation;
		base.transform.position = m_pointLockLocation;
	}

	/// <summary>
	/// Starts from the current locked angles so the view does not jump to older ones.
	/// </summary>
	public void LockCameraToPoint(Vector3 location)
	{
		m_isPointLocked = true;
		m_pointLockLocation = location;
		m_currentPitch = m_lockedPitch;
		m_currentYaw = m_lockedYaw;
	}

	/// <summary>
	/// Estimates where the main camera's forward ray meets the segment and starts the lock there.
	/// The angle the segment subtends is split by the ratio of the angles to each end. With the
	/// corner angle at the end, the law of sines gives the length from the end to that point.
	/// Example: a 4-unit segment with a side length of 1 gives lerp 0.75, a point 1 unit from end
	/// toward start.
	/// </summary>
	public void LockCameraToLine(Vector3 start, Vector3 end, bool invertHorizontal = false, bool ignoreVertical = false)
	{
		m_isLineLocked = true;
		m_lineLockStart = start;
		m_lineLockEnd = end;
		m_lineLockInvertHorizontal = invertHorizontal;
		m_lineLockIgnoreVertical = ignoreVertical;
		Vector3 lineDir = start - end;
		Vector3 endToCamera = ((Component)MainCameraUtility.main).transform.position - end;
		Vector3 cameraToEnd = end - ((Component)MainCameraUtility.main).transform.position;
		Vector3 cameraToStart = start - ((Component)MainCameraUtility.main).transform.position;
		float lineAngle = Vector3.Angle(cameraToStart, cameraToEnd);
		float startAngle = Vector3.Angle(((Component)MainCameraUtility.main).transform.forward, cameraToStart);
		float endAngle = Vector3.Angle(((Component)MainCameraUtility.main).transform.forward, cameraToEnd);
		float viewAngle = lineAngle * (endAngle / (endAngle + startAngle));
		float endCornerAngle = Vector3.Angle(lineDir, endToCamera);
		float remainingAngle = 180f - (viewAngle + endCornerAngle);
		float sideLength = cameraToEnd.magnitude / Mathf.Sin(remainingAngle * ((float)Math.PI / 180f)) * Mathf.Sin(viewAngle * ((float)Math.PI / 180f));
		m_lineLockLerp = (lineDir.magnitude - sideLength) / lineDir.magnitude;
		m_lineLockLerp = Mathf.Clamp01(m_lineLockLerp);
		Vector3 linePoint = end + lineDir * (1f - m_lineLockLerp);
		Vector3 cameraToLinePoint = linePoint - ((Component)MainCameraUtility.main).transform.position;
		float offsetAngle = Vector3.Angle(((Component)MainCameraUtility.main).transform.forward, cameraToLinePoint);
		float offsetLength = Mathf.Tan(offsetAngle * ((float)Math.PI / 180f)) * cameraToLinePoint.magnitude;
		// The remaining miss between forward and that point becomes a sideways offset. It lies
		// normal to the plane of the line and the camera, with a length of tan(angle) times the
		// distance.
		m_lineLockOffset = Vector3.Cross(lineDir, endToCamera).normalized;
		m_lineLockOffset *= 0f - offsetLength;
	}

	public void UnlockCamera()
	{
		if (IsLocked)
		{
			IsLocked = false;
			PutCameraInPlace();
		}
	}

	/// <summary>
	/// Before switching, the previous timeline camera takes the main camera's current pose. Null
	/// stops driving. Otherwise the final lens and effect values are applied at once, keeping the
	/// timeline focal length in freelook.
	/// </summary>
	public void SetDrivenCam(CameraTimelineObject camera)
	{
		if (camera != m_camera)
		{
			if (m_camera != null)
			{
				m_camera.localPosition = ((Component)MainCameraUtility.main).transform.position;
				m_camera.localRotation = ((Component)MainCameraUtility.main).transform.rotation;
			}
			m_camera = camera;
			if (m_camera == null)
			{
				m_isCameraDriver = false;
				return;
			}
			m_isCameraDriver = true;
			if (m_isFreelook || m_isCustomizationFreeLook)
			{
				float focalLength = camera.focalLength;
				ApplyTransitionValues(1f);
				m_camera.focalLength = focalLength;
				m_camera.PropertyChanged("focalLength");
			}
			else
			{
				ApplyTransitionValues(1f);
			}
		}
	}

	/// <summary>
	/// Snapshots the current values, then applies the overrides. A second call before
	/// RevertDrivableValues snapshots the overrides, so a revert returns only to the state before
	/// the latest call.
	/// </summary>
	public void SetDrivableValues(Vector2 mouseSensitivity, Vector2 joystickSensitivity, float momentumCarrythrough, float momentumMax)
	{
		m_revertMouseSensitivity = new Vector2(m_mouseHFactor, m_mouseVFactor);
		m_revertJoystickSensitivity = new Vector2(m_joystickHFactor, m_joystickVFactor);
		m_revertMomentumCarrythrough = m_camMomentumCarrythrough;
		m_revertMomentumMax = m_camMomentumMax;
		m_mouseHFactor = mouseSensitivity.x;
		m_mouseVFactor = mouseSensitivity.y;
		m_joystickHFactor = joystickSensitivity.x;
		m_joystickVFactor = joystickSensitivity.y;
		m_camMomentumCarrythrough = momentumCarrythrough;
		m_camMomentumMax = momentumMax;
	}

	public void RevertDrivableValues()
	{
		m_mouseHFactor = m_revertMouseSensitivity.x;
		m_mouseVFactor = m_revertMouseSensitivity.y;
		m_joystickHFactor = m_revertJoystickSensitivity.x;
		m_joystickVFactor = m_revertJoystickSensitivity.y;
		m_camMomentumCarrythrough = m_revertMomentumCarrythrough;
		m_camMomentumMax = m_revertMomentumMax;
	}

	/// <summary>
	/// A zero direction aims back behind the character. Any other direction puts the camera
	/// opposite it under user control.
	/// </summary>
	public void AimCamera(Vector3 direction)
	{
		centeredAimDirection = direction;
		PutCameraInPlace();
	}

	public Vector2 GetCurrentAimValues()
	{
		return new Vector2(m_lockedYaw, m_lockedPitch);
	}

	/// <summary>
	/// The same callback is removed before it is added, so it is not registered twice. From the
	/// returning state, the new tween starts at the partly returned orientation; otherwise it
	/// starts at identity. Progress happens in LateUpdate only while a timeline camera is driven.
	/// </summary>
	public void PointAt(Vector3 point, Action onComplete = null)
	{
		m_onTweenComplete -= onComplete;
		m_onTweenComplete += onComplete;
		T_F8FE3E1C.s_hideUI = true;
		m_isInteractionBlocked = true;
		if (specificTween == 2)
		{
			m_exitTweenGoalOrientation = Quaternion.FromToRotation(((Component)MainCameraUtility.main).transform.forward, point - ((Component)MainCameraUtility.main).transform.position);
			m_exitTweenStartOrientation = Quaternion.Slerp(m_exitTweenGoalOrientation, Quaternion.identity, m_exitTweenLerp);
			m_exitTweenLerp = 0f;
			specificTween = 1;
		}
		else
		{
			m_exitTweenStartOrientation = Quaternion.identity;
			m_exitTweenGoalOrientation = Quaternion.FromToRotation(base.transform.forward, point - base.transform.position);
			specificTween = 1;
		}
	}

	/// <summary>
	/// Works only from the holding state. It snaps the main camera to the held orientation and
	/// starts the return tween.
	/// </summary>
	public void StopPointingAt(Action onComplete = null)
	{
		if (specificTween == -1)
		{
			T_F8FE3E1C.s_hideUI = false;
			m_isInteractionBlocked = false;
			specificTween = 2;
			((Component)MainCameraUtility.main).transform.rotation = m_exitTweenGoalOrientation * base.transform.rotation;
			m_onTweenComplete -= onComplete;
			m_onTweenComplete += onComplete;
		}
	}

	/// <summary>
	/// Combines mouse and joystick into m_inputYaw and m_inputPitch. Mouse values are per-frame
	/// deltas and reset momentum. Stick values add momentum and are scaled by frame time. Both are
	/// negated, so positive axis values lower yaw and pitch.
	/// </summary>
	private void ReadInput()
	{
		float momentumStep = m_camMomentumStep * Time.deltaTime;
		Vector3 mouseInput = T_A6E913D1.Instance.m_inputManager.GetAxisVector3(eGameInput.kCameraXMouse, eGameInput.kNone, eGameInput.kCameraYMouse);
		Vector3 joystickInput = T_A6E913D1.Instance.m_inputManager.GetAxisVector3(eGameInput.kCameraXJoy, eGameInput.kNone, eGameInput.kCameraYJoy);
		if (m_invertX)
		{
			joystickInput.x *= -1f;
			mouseInput.x *= -1f;
		}
		if (m_invertY)
		{
			joystickInput.z *= -1f;
			mouseInput.z *= -1f;
		}
		m_inputYaw = 0f;
		m_inputPitch = 0f;
		// The mouse dead zone is applied after the option sensitivity, then the result is scaled
		// by the axis factor. Example: 0.05 with dead zone 0.01 and H factor 3.5 gives -0.14.
		if (mouseInput != Vector3.zero)
		{
			m_inputYaw = (0f - ApplyDeadZone(mouseInput.x * m_OptionSensitivity, m_mouseDeadZone)) * m_mouseHFactor;
			m_inputPitch = (0f - ApplyDeadZone(mouseInput.z * m_OptionSensitivity, m_mouseDeadZone)) * m_mouseVFactor;
			if (m_inputYaw != 0f || m_inputPitch != 0f)
			{
				m_isMouseInput = true;
				m_momentumX = (m_momentumY = m_camMomentumMin);
			}
		}
		if (joystickInput != Vector3.zero)
		{
			float joystickX = ApplyDeadZone(joystickInput.x, m_deadZone);
			float joystickY = ApplyDeadZone(joystickInput.z, m_deadZone);
			// After a full collision zeroes momentum, stick input is boosted by
			// m_collisionMomentumCompensator to keep it responsive.
			if (m_isColliding)
			{
				if (m_momentumX == 0f || m_momentumY == 0f)
				{
					joystickY *= m_collisionMomentumCompensator;
					joystickX *= m_collisionMomentumCompensator;
				}
			}
			// Example: stick x of 0.5 after the dead zone, with H factor 1, option 1 and momentum
			// 0, gives -0.5 this frame.
			m_inputYaw += (0f - joystickX * m_joystickHFactor + m_momentumX) * m_OptionSensitivity;
			m_inputPitch += (0f - joystickY * m_joystickVFactor + m_momentumY) * m_OptionSensitivity;
			if (Mathf.Abs(joystickX) > 0.001f)
			{
				if (joystickX < 0f)
				{
					if (m_lastJoystickX > 0f)
					{
						m_inputYaw += m_momentumX;
						m_momentumX = m_camMomentumMin;
					}
					// Momentum grows toward the push direction by m_camMomentumStep per second
					// times the stick value. It is bounded by m_camMomentumMax times (|stick| +
					// dead zone). Example: stick -0.5 with step 3.5 at 60 fps adds about 0.029 a
					// frame, up to 4 * 0.6 = 2.4. On reversal, leftover momentum is spent once and
					// reset.
					m_momentumX = Mathf.Min(m_camMomentumMax * (Mathf.Abs(joystickX) + m_deadZone), m_momentumX + momentumStep * (0f - joystickX));
				}
				else
				{
					if (m_lastJoystickX < 0f)
					{
						m_inputYaw += m_momentumX;
						m_momentumX = m_camMomentumMin;
					}
					m_momentumX = Mathf.Max((0f - m_camMomentumMax) * (Mathf.Abs(joystickX) + m_deadZone), m_momentumX - momentumStep * joystickX);
				}
				m_isMouseInput = false;
			}
			else
			{
				m_momentumX = m_camMomentumMin;
			}
			m_lastJoystickX = joystickX;
			if (Mathf.Abs(joystickY) > 0.001f)
			{
				if (joystickY < 0f)
				{
					if (m_lastJoystickY > 0f)
					{
						m_inputPitch += m_momentumY;
						m_momentumY = m_camMomentumMin;
					}
					m_momentumY = Mathf.Min(m_camMomentumMax * (Mathf.Abs(joystickY) + m_deadZone), m_momentumY + momentumStep * (0f - joystickY));
				}
				else
				{
					if (m_lastJoystickY < 0f)
					{
						m_inputPitch += m_momentumY;
						m_momentumY = m_camMomentumMin;
					}
					m_momentumY = Mathf.Max((0f - m_camMomentumMax) * (Mathf.Abs(joystickY) + m_deadZone), m_momentumY - momentumStep * joystickY);
				}
				m_isMouseInput = false;
			}
			else
			{
				m_momentumY = m_camMomentumMin;
			}
			m_lastJoystickY = joystickY;
		}
		// Stick frames only: with no input left, the remaining momentum is spent once as
		// carry-through. Multiplying by Time.deltaTime turns per-second stick rates into per-frame
		// deltas, which mouse values already are.
		if (!m_isMouseInput)
		{
			if (m_inputYaw == 0f)
			{
				m_inputYaw += m_momentumX;
				m_momentumX = m_camMomentumMin;
			}
			if (m_inputPitch == 0f)
			{
				m_inputPitch += m_momentumY;
				m_momentumY = m_camMomentumMin;
			}
			m_inputYaw *= Time.deltaTime;
			m_inputPitch *= Time.deltaTime;
		}
		m_inputYaw *= m_freedom.x;
		m_inputPitch *= m_freedom.y;
		// Without input, the auto-return timer advances only while the character moves or a resync
		// is pending.
		if (m_inputYaw == 0f && m_inputPitch == 0f)
		{
			if (Character.IsMoving || m_needsYawResync)
			{
				UpdateUserControlled();
			}
		}
		else
		{
			UpdateUserControlled();
		}
		// Freedom overrides last for a single ReadInput.
		ResetFreedom();
	}

	public void RestartUserInteractTimer()
	{
		m_userControlled = true;
		m_autoReturnTimer.Restart();
	}

	private void ClearInput()
	{
		m_inputYaw = (m_inputPitch = 0f);
		m_momentumX = (m_momentumY = 0f);
		OverrideFreedom(1f, 1f);
	}

	/// <summary>
	/// Keeps the smaller value, so callers in one frame combine to the strictest limit.
	/// ClearInput's call with 1 leaves existing limits in place.
	/// </summary>
	public void OverrideFreedom(float horizontal, float vertical)
	{
		m_freedom.x = Mathf.Min(m_freedom.x, horizontal);
		m_freedom.y = Mathf.Min(m_freedom.y, vertical);
	}

	private void ResetFreedom()
	{
		m_freedom.x = (m_freedom.y = 1f);
	}

	/// <summary>
	/// Stops orbit motion where it is. Input, momentum and velocities are zeroed, and the target
	/// angles are set to the current ones; in lock mode the current angles are set to the locked
	/// ones.
	/// </summary>
	public void Halt()
	{
		m_inputYaw = (m_inputPitch = 0f);
		m_momentumX = (m_momentumY = 0f);
		ResetFreedom();
		if (IsLocked)
		{
			m_currentPitch = m_lockedPitch;
			m_currentYaw = m_lockedYaw;
		}
		else
		{
			m_targetYaw = m_currentYaw;
			m_targetPitch = m_currentPitch;
		}
		m_pitchVelocity = 0f;
		m_yawVelocity = 0f;
	}

	/// <summary>
	/// Advances the running collision return timer by the frame time; no other method here calls
	/// its Update. Input marks the player as in control and restarts a running auto-return timer.
	/// Idle frames count that timer up, and once it has elapsed, yaw goes back to auto follow.
	/// </summary>
	public void UpdateUserControlled()
	{
		if (m_collisionReturnTimer.Running)
		{
			m_collisionReturnTimer.Update(Time.deltaTime);
		}
		if (m_inputYaw != 0f || m_inputPitch != 0f)
		{
			m_userControlled = true;
			if (m_autoReturnTimer.Running)
			{
				m_autoReturnTimer.Restart();
			}
		}
		else if (m_userControlled)
		{
			if (!m_autoReturnTimer.Running)
			{
				m_autoReturnTimer.Start();
			}
			m_autoReturnTimer.Update(Time.deltaTime);
			if (m_autoReturnTimer.IsElapsed)
			{
				m_userControlled = false;
				m_isMouseInput = false;
				m_autoReturnTimer.Reset();
			}
		}
	}

	/// <summary>
	/// Forward move is the character's non-normalised z move, or 0 when walking is disabled or the
	/// move is backwards. Example: trigger 0 with forward 0.6 gives a target of 0.14 * 0.6 = 0.084.
	/// Trigger 1 with full stick and forward motion gives 0.14 * 2 = 0.28.
	/// </summary>
	private void UpdateFollowSpring()
	{
		float forwardMove = 0f;
		if (T_C3DD66D9.CanWalk && Character != null)
		{
			forwardMove = Character.m_nonNormalMoveDirection.z;
		}
		forwardMove = Mathf.Max(0f, forwardMove);
		float springAmount = Character.m_trigger * Vector3.Magnitude(T_A6E913D1.Instance.m_inputManager.GetAxisVector3(eGameInput.kMovementXPositive, eGameInput.kNone, eGameInput.kMovementYPositive));
		if (forwardMove == 0f)
		{
			springAmount = 0f;
		}
		if (springAmount > 0f)
		{
			springAmount += 1f;
		}
		else
		{
			springAmount += forwardMove;
		}
		m_followSpringTarget = m_followSpringMax * springAmount;
		// Retraction is faster by the return multiplier (0.5 / 1.3 ≈ 0.38 s). Extension slows as
		// the trigger rises (0.5 * 2.5 = 1.25 s at trigger 1).
		if (m_followSpring > m_followSpringTarget)
		{
			m_followSpring = Mathf.SmoothDamp(m_followSpring, m_followSpringTarget, ref m_followSpringVelocity, m_followSpringTime / m_followSpringReturnMultiplier, float.PositiveInfinity, SafeDeltaTime());
		}
		else
		{
			m_followSpring = Mathf.SmoothDamp(m_followSpring, m_followSpringTarget, ref m_followSpringVelocity, m_followSpringTime * (c_followSpringTriggerBase + Character.m_trigger), float.PositiveInfinity, SafeDeltaTime());
		}
	}

	/// <summary>
	/// Height added from current pitch, scaled by each look limit. Example: pitch 0.4 with max down
	/// 0.8 and add 0.3 gives 0.15; pitch -0.25 with max up -0.5 and add -0.08 gives -0.04. It snaps
	/// while the target looks down or when immediate is set, and otherwise eases over
	/// m_heightChangeTime.
	/// </summary>
	private void UpdateLookHeight(bool immediate = false)
	{
		float heightAdd = Mathf.Max(0f, m_currentPitch) / m_maxLookDown * m_lookDownHeightAdd + Mathf.Min(0f, m_currentPitch) / m_maxLookUp * m_lookUpHeightAdd;
		if (m_targetPitch > 0.01f || immediate)
		{
			m_lookHeightAdd = heightAdd;
		}
		else
		{
			m_lookHeightAdd = Mathf.SmoothDamp(m_lookHeightAdd, heightAdd, ref m_lookHeightVelocity, m_heightChangeTime, float.PositiveInfinity, SafeDeltaTime());
		}
	}

	private void UpdatePitch()
	{
		// Extended view adds the change in its pitch since the last frame, scaled by field of view
		// over 40 and converted from degrees, so only the deltas move the target. Outside these
		// modes the stored value resets.
		if (Opt_GraphicsPrefs.EyeTracking.IsExtendedViewAvailable() && m_isCameraDriver && !T_A6E913D1.Instance.Paused && !m_isInteractionBlocked && !IsLocked && (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam || T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kCustomization) && (!isFreeroamStart || m_isFreelook))
		{
			if (MainCameraUtility.main != null)
			{
				if (!m_headPoseMirroring || MainCameraUtility.main != m_extendedViewCamera)
				{
					HeadPoseMirroring existingMirroring = ((Component)MainCameraUtility.main).GetComponent<HeadPoseMirroring>();
					m_headPoseMirroring = ((existingMirroring != null) ? existingMirroring : (((Component)MainCameraUtility.main).gameObject.AddComponent(typeof(HeadPoseMirroring)) as HeadPoseMirroring));
				}
				ExtendedViewBase.GrabExtendedView<ExtendedViewThirdPerson>(MainCameraUtility.main, ref m_extendedViewCamera, ref m_extendedView);
				if ((bool)m_extendedView && Character != null)
				{
					float fovScale = MainCameraUtility.main.fieldOfView / 40f;
					float extendedPitch = m_extendedView.Pitch * fovScale;
					m_targetPitch += (float)Math.PI / 180f * (extendedPitch - m_lastExtendedPitch);
					m_lastExtendedPitch = extendedPitch;
				}
			}
			else
			{
				m_lastExtendedPitch = 0f;
			}
		}
		else
		{
			m_lastExtendedPitch = 0f;
		}
		// Under player control the target is clamped to the look limits and zoom is derived from
		// it. Example: target 0.4 with max down 0.8 and factor -0.51 gives zoom -0.255, moving the
		// camera closer. Without player control, both go to 0.
		if (m_userControlled)
		{
			if (m_needsYawResync)
			{
				m_targetPitch = m_currentPitch;
				m_lookZoomTarget = m_lookZoom;
			}
			m_targetPitch += m_inputPitch;
			m_targetPitch = Mathf.Clamp(m_targetPitch, m_maxLookUp, m_maxLookDown);
			if (m_targetPitch > 0f)
			{
				m_lookZoomTarget = Mathf.Lerp(0f, m_lookDownZoomFactor, m_targetPitch / m_maxLookDown);
			}
			else if (m_targetPitch < 0f)
			{
				m_lookZoomTarget = Mathf.Lerp(0f, m_lookUpZoomFactor, Mathf.Abs(m_targetPitch / m_maxLookUp));
			}
			if (m_lookZoomTarget <= m_lookZoom || m_targetPitch > 0.25f)
			{
				if (!m_isMouseInput)
				{
					m_lookZoom = Mathf.SmoothDamp(m_lookZoom, m_lookZoomTarget, ref m_lookZoomVelocity, m_camMomentumCarrythrough / m_joystickSensitivity, float.PositiveInfinity, SafeDeltaTime());
				}
				else
				{
					m_lookZoom = m_lookZoomTarget;
				}
			}
			else
			{
				m_lookZoom = Mathf.SmoothDamp(m_lookZoom, m_lookZoomTarget, ref m_lookZoomVelocity, m_lookZoomUpTime, m_lookZoomUpMaxSpeed, SafeDeltaTime());
			}
		}
		else
		{
			m_targetPitch = 0f;
			m_lookZoomTarget = 0f;
			if (m_lookZoomTarget <= m_lookZoom)
			{
				m_lookZoom = Mathf.SmoothDamp(m_lookZoom, m_lookZoomTarget, ref m_lookZoomVelocity, m_cameraVerticalReturnTime, m_cameraVerticalMaxReturnSpeed, SafeDeltaTime());
			}
			else
			{
				m_lookZoom = Mathf.SmoothDamp(m_lookZoom, m_lookZoomTarget, ref m_lookZoomVelocity, m_cameraVerticalReturnTime, m_cameraVerticalMaxReturnSpeed, SafeDeltaTime());
			}
		}
		// Smooth times differ by mode. Auto return uses the vertical return time and max speed.
		// Mouse uses damp / sensitivity / 100 (0.3 / 3.5 / 100 ≈ 0.0009 s, near instant). Stick
		// uses carry-through / sensitivity (0.33 / 1.5 = 0.22 s).
		if (!m_userControlled)
		{
			m_currentPitch = Mathf.SmoothDamp(m_currentPitch, m_targetPitch, ref m_pitchReturnVelocity, m_cameraVerticalReturnTime, m_cameraVerticalMaxReturnSpeed, SafeDeltaTime());
		}
		else if (m_isMouseInput)
		{
			m_currentPitch = Mathf.SmoothDamp(m_currentPitch, m_targetPitch, ref m_pitchVelocity, m_mouseMoveDampFactor / m_mouseSensitivity / 100f, m_maxViewChangeSpeed, SafeDeltaTime());
		}
		else
		{
			m_currentPitch = Mathf.SmoothDamp(m_currentPitch, m_targetPitch, ref m_pitchVelocity, m_camMomentumCarrythrough / m_joystickSensitivity, m_maxViewChangeSpeed, SafeDeltaTime());
		}
		m_sIdealSpherical.z = m_currentPitch;
	}

	/// <summary>
	/// Mirrors the pitch path. Extended-view yaw deltas are subtracted, a pending resync rebases on
	/// the current ideal yaw, input is added, and the result is smoothed with the mouse or stick
	/// time. m_currentYaw itself is not wrapped; only the stored copy is.
	/// </summary>
	private void UpdateUserYaw()
	{
		if (Opt_GraphicsPrefs.EyeTracking.IsExtendedViewAvailable() && m_isCameraDriver && !T_A6E913D1.Instance.Paused && !IsLocked && !m_isInteractionBlocked && (T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kFreeRoam || T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kCustomization) && (!isFreeroamStart || m_isFreelook))
		{
			Camera mainCamera = MainCameraUtility.main;
			if ((bool)mainCamera)
			{
				ExtendedViewBase.GrabExtendedView<ExtendedViewThirdPerson>(MainCameraUtility.main, ref m_extendedViewCamera, ref m_extendedView);
				if ((bool)m_extendedView && Character != null)
				{
					float fovScale = mainCamera.fieldOfView / 40f;
					float extendedYaw = m_extendedView.Yaw * fovScale;
					m_targetYaw -= (float)Math.PI / 180f * (extendedYaw - m_lastExtendedYaw);
					m_lastExtendedYaw = extendedYaw;
				}
			}
			else
			{
				m_lastExtendedYaw = 0f;
			}
		}
		else
		{
			m_lastExtendedYaw = 0f;
		}
		if (m_needsYawResync)
		{
			m_targetYaw = m_sIdealSpherical.y;
			m_currentYaw = m_targetYaw;
			m_needsYawResync = false;
		}
		m_targetYaw += m_inputYaw;
		if (m_isMouseInput)
		{
			m_currentYaw = Mathf.SmoothDamp(m_currentYaw, m_targetYaw, ref m_yawVelocity, m_mouseMoveDampFactor / m_mouseSensitivity / 100f, float.PositiveInfinity, SafeDeltaTime());
		}
		else
		{
			m_currentYaw = Mathf.SmoothDamp(m_currentYaw, m_targetYaw, ref m_yawVelocity, m_camMomentumCarrythrough / m_joystickSensitivity, float.PositiveInfinity, SafeDeltaTime());
		}
		m_sIdealSpherical.y = T_D3A1C202.NormalizeAngle(m_currentYaw, c_twoPi);
		m_followYaw = m_sIdealSpherical.y;
	}

	/// <summary>
	/// Eases m_followYaw toward the direction the character came from, so the camera swings behind
	/// its motion. Per-frame movement below m_playerMinimumFollowMovement is ignored.
	/// </summary>
	private void UpdateAutoFollowYaw()
	{
		m_needsYawResync = true;
		Vector3 movement = (((Component)Character).transform.position - m_lastCharacterPosition) * -1f;
		if (movement.magnitude > m_playerMinimumFollowMovement)
		{
			m_moveAngle = T_D3A1C202.NormalizeAngle(Mathf.Atan2(movement.z, movement.x), c_twoPi);
			m_followYaw = T_D3A1C202.NormalizeAngle(m_followYaw, c_twoPi);
			float angleDelta = T_D3A1C202.MinimumAngle(m_followYaw, m_moveAngle, c_twoPi);
			// Return speed falls as the move direction turns away from the camera yaw. With the
			// defaults, a gap of 0 gives 1.8, clamped to 1. A gap of π/2 gives 1.8 - 1.571/1.742 ≈
			// 0.90. A gap of π gives about 0, so walking toward the camera does not spin it.
			float returnSpeedScale = Mathf.Clamp01(1f + c_invertReturnDampAdditive - Mathf.Abs(T_D3A1C202.MinimumAngle(m_moveAngle, m_sIdealSpherical.y, c_twoPi)) / ((float)Math.PI + c_invertReturnPiAdditive));
			// Leftward movement uses 0.8 / 0.8 = 1.0 s with the defaults instead of 0.8 s.
			if (Character.m_moveDirection.x < 0f)
			{
				m_followYaw = Mathf.SmoothDamp(m_followYaw, m_followYaw + angleDelta, ref m_followYawVelocity, m_cameraHorizontalReturnTime / m_camLeftFollowOffset, m_cameraHorizontalMaxReturnSpeed * returnSpeedScale, SafeDeltaTime());
			}
			else
			{
				m_followYaw = Mathf.SmoothDamp(m_followYaw, m_followYaw + angleDelta, ref m_followYawVelocity, m_cameraHorizontalReturnTime, m_cameraHorizontalMaxReturnSpeed * returnSpeedScale, SafeDeltaTime());
			}
			m_sIdealSpherical.y = T_D3A1C202.NormalizeAngle(m_followYaw, c_twoPi);
		}
	}

	/// <summary>
	/// Clamps target plus input within the limits around the aim yaw, then alters the input so the
	/// sum lands on the bound. Momentum resets on a clamp so it does not push past. Pitch limits
	/// apply only in freelook. Example: aim yaw 1.0 with 10 degrees each way gives bounds 0.8255 to
	/// 1.1745, so target 1.15 plus input 0.05 has its input cut to about 0.0245.
	/// </summary>
	private void ApplyPivotLimits()
	{
		if (rotationPivotLimit.x >= 0f && rotationPivotLimit.y >= 0f)
		{
			float unclampedYaw = m_targetYaw + m_inputYaw;
			float clampedYaw = Mathf.Clamp(m_targetYaw + m_inputYaw, T_D3A1C202.NormalizeAngle((0f - m_rotationPivotLimit.y) * ((float)Math.PI / 180f) + m_centeredAimSpherical.y, c_twoPi), T_D3A1C202.NormalizeAngle(m_rotationPivotLimit.x * ((float)Math.PI / 180f) + m_centeredAimSpherical.y, c_twoPi));
			if (clampedYaw != unclampedYaw)
			{
				m_momentumX = m_camMomentumMin;
				m_inputYaw += clampedYaw - unclampedYaw;
			}
		}
		if (!m_isFreelook || (!(rotationPivotLimit.z >= 0f) || !(rotationPivotLimit.w >= 0f)))
		{
			return;
		}
		float unclampedPitch = m_targetPitch + m_inputPitch;
		float clampedPitch = Mathf.Clamp(m_targetPitch + m_inputPitch, (0f - m_rotationPivotLimit.z) * ((float)Math.PI / 180f) + m_centeredAimSpherical.z, m_rotationPivotLimit.w * ((float)Math.PI / 180f) + m_centeredAimSpherical.z);
		if (clampedPitch != unclampedPitch)
		{
			m_momentumY = m_camMomentumMin;
			m_inputPitch += clampedPitch - unclampedPitch;
		}
	}

	/// <summary>
	/// Reset fires on the press only, and not in freelook or while blocked.
	/// </summary>
	private void CheckResetCamera()
	{
		if (m_isFreelook || m_isCustomizationFreeLook || m_isInteractionBlocked)
		{
			return;
		}
		eInputState resetState = T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kResetCamera, true, true, true);
		if (m_resetHeld)
		{
			if (resetState != eInputState.kHeld)
			{
				m_resetHeld = false;
			}
		}
		else if (resetState == eInputState.kDown)
		{
			ResetCamera();
		}
	}

	/// <summary>
	/// Three paths. Line lock moves the target along the segment and then uses the orbit build.
	/// Other locks rotate in place from degree angles and return. Otherwise the camera faces the
	/// target from position.
	/// </summary>
	private void UpdateCameraTransform(Vector4 target, Vector4 position)
	{
		if (m_isLineLocked)
		{
			if (m_lineLockInvertHorizontal)
			{
				m_inputYaw *= -1f;
			}
			if (m_lineLockIgnoreVertical)
			{
				m_inputPitch *= 0f;
			}
			// Input of one sign moves along the line, while mixed signs cancel the move. Example:
			// yaw 0.02 and pitch 0.01 lower the lerp by 0.02.
			if (m_inputYaw >= 0f && m_inputPitch >= 0f)
			{
				m_lineLockLerp -= Mathf.Max(m_inputYaw, m_inputPitch);
			}
			else if (m_inputYaw <= 0f && m_inputPitch <= 0f)
			{
				m_lineLockLerp -= Mathf.Min(m_inputYaw, m_inputPitch);
			}
			m_lineLockLerp = Mathf.Clamp01(m_lineLockLerp);
			target = Vector3.Lerp(m_lineLockStart, m_lineLockEnd, m_lineLockLerp);
			target += (Vector4)m_lineLockOffset;
			// The offset loses (|yaw| + |pitch|) * frame time / 2 of itself each frame.
			m_lineLockOffset -= m_lineLockOffset * ((Mathf.Abs(m_inputYaw) + Mathf.Abs(m_inputPitch)) * Time.deltaTime / 2f);
		}
		else if (IsLocked)
		{
			// Input radians are converted to degrees (57.29578 per radian), and yaw is negated.
			float yawDelta = (0f - m_inputYaw) * 57.29578f;
			float pitchDelta = m_inputPitch * 57.29578f;
			m_lockedYaw += yawDelta;
			m_lockedPitch += pitchDelta;
			ExtendedViewBase.GrabExtendedView<ExtendedViewThirdPerson>(MainCameraUtility.main, ref m_extendedViewCamera, ref m_extendedView);
			if ((bool)m_extendedView && Opt_GraphicsPrefs.EyeTracking.IsExtendedViewAvailable())
			{
				float fovScale = MainCameraUtility.main.fieldOfView / 40f;
				float extendedPitch = m_extendedView.Pitch * fovScale;
				float extendedYaw = m_extendedView.Yaw * fovScale;
				m_lockedYaw += extendedYaw - m_lastLockedExtendedYaw;
				m_lockedPitch += extendedPitch - m_lastLockedExtendedPitch;
				m_lastLockedExtendedYaw = extendedYaw;
				m_lastLockedExtendedPitch = extendedPitch;
			}
			Transform template = m_templateObject.transform;
			if (m_centeredAimDirection != Vector3.zero)
			{
				template.forward = m_centeredAimDirection;
				m_lockedPitchOffset = Vector3.Angle(new Vector3(m_centeredAimDirection.x, 0f, m_centeredAimDirection.z), centeredAimDirection);
				if (m_centeredAimDirection.y < 0f)
				{
					m_lockedPitchOffset *= -1f;
				}
			}
			else
			{
				template.forward = new Vector3(0f, 0f, 1f);
				m_lockedPitchOffset = 0f;
			}
			// Clamped to just under ±90 degrees around the aim's elevation, so the pitch stays
			// short of straight up or down relative to the aim.
			m_lockedPitch = Mathf.Clamp(m_lockedPitch, -89.99f + m_lockedPitchOffset, 89.99f + m_lockedPitchOffset);
			if (m_hasRotationPivotLimit)
			{
				if (m_rotationPivotLimit.x >= 0f && m_rotationPivotLimit.y >= 0f)
				{
					m_lockedYaw = Mathf.Clamp(m_lockedYaw, 0f - m_rotationPivotLimit.x, m_rotationPivotLimit.y);
				}
				if (m_rotationPivotLimit.z >= 0f && m_rotationPivotLimit.w >= 0f)
				{
					m_lockedPitch = Mathf.Clamp(m_lockedPitch, 0f - m_rotationPivotLimit.z, m_rotationPivotLimit.w);
				}
			}
			// Mouse input applies the locked angles at once, while stick input eases the current
			// angles toward them. Yaw turns about world up first, then pitch turns about the
			// horizontal axis of the result.
			if (m_isMouseInput)
			{
				m_currentPitch = m_lockedPitch;
				m_currentYaw = m_lockedYaw;
				template.forward = Quaternion.AngleAxis(m_lockedYaw, Vector3.up) * template.forward;
				Vector3 pitchAxis = Vector3.Cross(Vector3.up, template.forward);
				template.forward = Quaternion.AngleAxis(m_lockedPitch, pitchAxis) * template.forward;
			}
			else
			{
				m_currentPitch = Mathf.SmoothDamp(m_currentPitch, m_lockedPitch, ref m_pitchVelocity, m_camMomentumCarrythrough / m_joystickSensitivity, m_maxViewChangeSpeed, SafeDeltaTime());
				m_currentYaw = Mathf.SmoothDamp(m_currentYaw, m_lockedYaw, ref m_yawVelocity, m_camMomentumCarrythrough / m_joystickSensitivity, float.PositiveInfinity, SafeDeltaTime());
				template.forward = Quaternion.AngleAxis(m_currentYaw, Vector3.up) * template.forward;
				Vector3 pitchAxis = Vector3.Cross(Vector3.up, template.forward);
				template.forward = Quaternion.AngleAxis(m_currentPitch, pitchAxis) * template.forward;
			}
			base.transform.forward = template.forward;
			return;
		}
		// Orbit basis: forward points toward the target, a horizontal helper gives right, up comes
		// from their cross product, and right is then recomputed. Example: forward +Z gives helper
		// (-1,0,0), up (0,1,0) and final right (1,0,0).
		Vector4 forward = target - position;
		forward.Normalize();
		Vector4 right = new Vector4(0f - forward.z, 0f, forward.x);
		right.Normalize();
		Vector4 up = Vector3.Cross(right, forward);
		up.Normalize();
		right = Vector3.Cross(up, forward);
		right.Normalize();
		SetCameraMatrix(position, right, up, forward);
		if (!IsLocked)
		{
			m_lastLockedExtendedYaw = 0f;
			m_lastLockedExtendedPitch = 0f;
		}
		// While locked, only line lock reaches this point. Extended-view angles are added to the
		// locked ones, clamped by the pivot limits, and rotate the orbit result.
		if (!Opt_GraphicsPrefs.EyeTracking.IsExtendedViewAvailable() || !m_isCameraDriver || T_A6E913D1.Instance.Paused || m_isInteractionBlocked || !IsLocked || ((T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kFreeRoam && T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kCustomization) || (isFreeroamStart && !m_isFreelook)) || !(MainCameraUtility.main != null))
		{
			return;
		}
		ExtendedViewBase.GrabExtendedView<ExtendedViewThirdPerson>(MainCameraUtility.main, ref m_extendedViewCamera, ref m_extendedView);
		if (m_extendedView != null)
		{
			float fovScale = Camera.main.fieldOfView / 40f;
			float pitch = m_lockedPitch + m_extendedView.Pitch * fovScale;
			float yaw = m_lockedYaw + m_extendedView.Yaw * fovScale;
			if (m_hasRotationPivotLimit)
			{
				if (m_rotationPivotLimit.x >= 0.0 && m_rotationPivotLimit.y >= 0.0)
				{
					yaw = Mathf.Clamp(yaw, 0f - m_rotationPivotLimit.x, m_rotationPivotLimit.y);
				}
				if (m_rotationPivotLimit.z >= 0.0 && m_rotationPivotLimit.w >= 0.0)
				{
					pitch = Mathf.Clamp(pitch, 0f - m_rotationPivotLimit.z, m_rotationPivotLimit.w);
				}
			}
			base.transform.forward = Quaternion.AngleAxis(yaw, Vector3.up) * base.transform.forward;
			Vector3 pitchAxis = Vector3.Cross(Vector3.up, base.transform.forward);
			base.transform.forward = Quaternion.AngleAxis(pitch, pitchAxis) * base.transform.forward;
		}
	}

	/// <summary>
	/// Uses the same basis and offset as SetCameraMatrix without touching the transform, to give
	/// the start transition goal; the negated helper equals the final right. Example: position y
	/// 2.0, offset 0.35 and limit 2.2 trim the offset to 0.2.
	/// </summary>
	private Vector3 ComputeCameraPosition(Vector4 target, Vector4 position)
	{
		Vector4 forward = target - position;
		forward.Normalize();
		Vector4 right = new Vector4(0f - forward.z, 0f, forward.x);
		right.Normalize();
		m_manualOffset = -right * m_currentHorizontalOffset;
		m_manualOffset.y += m_verticalOffset;
		if (position.y + m_manualOffset.y > m_heightLimit)
		{
			m_manualOffset.y -= position.y + m_manualOffset.y - m_heightLimit;
		}
		return (Vector3)position + m_manualOffset;
	}

	/// <summary>
	/// Turns the orbit basis into a quaternion through the scratch transform. Forward is set last,
	/// so it decides the final rotation.
	/// </summary>
	private Quaternion ComputeCameraRotation(Vector4 target, Vector4 position)
	{
		Vector4 forward = target - position;
		forward.Normalize();
		Vector4 right = new Vector4(0f - forward.z, 0f, forward.x);
		right.Normalize();
		Vector4 up = Vector3.Cross(right, forward);
		up.Normalize();
		right = Vector3.Cross(up, forward);
		right.Normalize();
		Transform template = m_templateObject.transform;
		template.up = up;
		template.right = right;
		template.forward = forward;
		return template.rotation;
	}

	/// <summary>
	/// Shifts values past the threshold toward zero and zeroes the band inside it. Example: 0.3
	/// with threshold 0.1 gives 0.2, and -0.05 gives 0.
	/// </summary>
	private float ApplyDeadZone(float value, float deadZone)
	{
		float result = value;
		float threshold = deadZone;
		if (result > threshold)
		{
			result -= threshold;
		}
		else if (result < 0f - threshold)
		{
			result += threshold;
		}
		else
		{
			result = 0f;
		}
		return result;
	}

	/// <summary>
	/// Base distance plus the follow spring, faded out toward either pitch limit, plus look zoom,
	/// never under 0.01. Example: spring 0.14 at pitch 0.4 with max down 0.8 halves to 0.07. With
	/// zoom -0.255 the result is 0.9 + 0.07 - 0.255 = 0.715.
	/// </summary>
	private float GetFollowDistance()
	{
		float spring = m_followSpring;
		float pitch = m_sIdealSpherical.z;
		if (pitch > 0f)
		{
			spring *= 1f - pitch / m_maxLookDown;
		}
		else if (pitch < 0f)
		{
			spring *= 1f - pitch / m_maxLookUp;
		}
		float distance = m_followDist + spring + m_lookZoom;
		return Mathf.Max(distance, 0.01f);
	}

	private void UpdateIdealTarget()
	{
		m_sIdealTarget = ((Component)Character).transform.position;
		m_sIdealTarget.y += m_height;
	}

	/// <summary>
	/// Elevation is π/2 minus the polar angle, positive above the origin. Example: (1, 0, 0) gives
	/// distance 1, yaw 0 and elevation 0, while (0, 0.9, 0) gives elevation of about 1.57. A
	/// zero-length input leaves all components at 0.
	/// </summary>
	private Vector4 CartesianToSpherical(Vector4 cartesian)
	{
		Vector4 spherical = Vector4.zero;
		spherical.x = cartesian.magnitude;
		spherical.y = Mathf.Atan2(cartesian.z, cartesian.x);
		if (cartesian.magnitude != 0f)
		{
			spherical.z = -1f * (Mathf.Acos(cartesian.y / cartesian.magnitude) - c_halfPi);
		}
		return spherical;
	}

	/// <summary>
	/// Inverse of CartesianToSpherical, since sin(z + π/2) and -cos(z + π/2) equal cos z and sin z.
	/// Example: distance 0.9 at elevation 0.8 gives a height of about 0.646 and a horizontal reach
	/// of about 0.627.
	/// </summary>
	private Vector4 SphericalToCartesian(Vector4 spherical)
	{
		Vector4 cartesian = Vector4.zero;
		cartesian.x = spherical.x * Mathf.Cos(spherical.y) * Mathf.Sin(spherical.z + c_halfPi);
		cartesian.y = -1f * spherical.x * Mathf.Cos(spherical.z + c_halfPi);
		cartesian.z = spherical.x * Mathf.Sin(spherical.y) * Mathf.Sin(spherical.z + c_halfPi);
		return cartesian;
	}

	/// <summary>
	/// Rebuilds the ideal and current spherical values and the current pitch from a camera position
	/// relative to a target.
	/// </summary>
	private void SetSphericalFromPosition(Vector4 cameraPosition, Vector4 targetPosition)
	{
		m_sCameraPos = cameraPosition;
		m_sCurrentSpherical = CartesianToSpherical(cameraPosition - targetPosition);
		m_sIdealSpherical = m_sCurrentSpherical;
		m_currentPitch = m_sIdealSpherical.z;
	}

	/// <summary>
	/// Writes the position to the transform and reads it back, so later steps use the transform's
	/// values.
	/// </summary>
	private void SetCameraPosition(Vector4 position)
	{
		UpdateIdealTarget();
		position.w = 1f;
		m_sCameraPos = position;
		base.transform.position = m_sCameraPos;
		m_sCameraPos = (Vector4)base.transform.position;
		UpdateIdealTarget();
		SetSphericalFromPosition(m_sCameraPos, m_sTargetPos);
	}

	/// <summary>
	/// Head, point and position locks place the camera exactly at position. Otherwise the right and
	/// vertical offsets are added, with the vertical part capped so the camera stays under
	/// m_heightLimit. A NaN offset is dropped, and a zero forward is not applied.
	/// </summary>
	private void SetCameraMatrix(Vector4 position, Vector4 right, Vector4 up, Vector4 forward)
	{
		if (m_isPointLocked || m_isPositionHeadLocked || m_isPositionLocked)
		{
			m_manualOffset = Vector3.zero;
		}
		else
		{
			m_manualOffset = right * m_currentHorizontalOffset;
			m_manualOffset.y += m_verticalOffset;
			if (position.y + m_manualOffset.y > m_heightLimit)
			{
				m_manualOffset.y -= position.y + m_manualOffset.y - m_heightLimit;
			}
		}
		if (float.IsNaN(position.x) || float.IsNaN(position.y) || float.IsNaN(position.z))
		{
			Debug.Log((object)"FailedToResolveCollision");
		}
		if (float.IsNaN(m_manualOffset.x) || float.IsNaN(m_manualOffset.y) || float.IsNaN(m_manualOffset.z))
		{
			m_manualOffset = Vector3.zero;
		}
		base.transform.position = (Vector3)position + m_manualOffset;
		base.transform.right = right;
		base.transform.up = up;
		if (forward != Vector4.zero)
		{
			base.transform.forward = forward;
		}
	}

	private void SetCameraMatrix(Vector4[] matrix)
	{
		if (matrix.Length == 4)
		{
			SetCameraMatrix(matrix[3], matrix[0], matrix[1], matrix[2]);
		}
		else
		{
			T_EF48DC26.ErrorMsg("Incorrect matrix sent to setCameraMatrix");
		}
	}

	/// <summary>
	/// Temporarily shortens both collision times to 0.001 s so three UpdateFollow passes nearly
	/// settle collision at once. The finally block restores them even if a step throws.
	/// </summary>
	private void ResetCamera()
	{
		m_resetHeld = true;
		float savedTravelTime = m_collisionTravelTime;
		float savedReturnTravelTime = m_collisionReturnTravelTime;
		try
		{
			m_collisionTravelTime = 0.001f;
			m_collisionReturnTravelTime = 0.001f;
			AimCamera(Vector3.zero);
			for (int i = 0; i < 3; i++)
			{
				UpdateFollow();
			}
		}
		finally
		{
			m_collisionTravelTime = savedTravelTime;
			m_collisionReturnTravelTime = savedReturnTravelTime;
		}
	}

	public class ExternalCameraInput
	{
		public Vector4 playerForward;

		public float externalTiltAdjust;

		public float externalSinOfSpin;
	}

	/// <summary>
	/// Starting pivot and forward, written by InitializeTarget.
	/// </summary>
	public struct SCameraTarget
	{
		public Vector4 pos;

		public Vector4 forward;
	}
}
