/*
 * Holds a timeline camera's settings (pose, focal length, clipping, orthographic size, fade,
 * colour strokes, depth of field, colour correction, vignette, fog) and pushes them onto Unity
 * cameras. A single edit goes through PropertyChanged, which finds a per-name static setter and
 * applies it to MainCameraUtility.main when control mode is kMain, and to camMgr.pipCamera when
 * this object is camMgr.pipCameraInstance; ApplyValues pushes the whole state at once. On each
 * timeline step, TimeChanged recomputes the fade from active transition events and PostTimeChange
 * rewrites the pose. Shake offsets from shake events are blended by cross-fade weight, cached per
 * time and added to the pose pushes.
 */
namespace _15C6DD6D9 {
    /// <summary>
    /// Camera state lives in auto-properties and a few backing fields; writing a property does not
    /// touch any camera until PropertyChanged, ApplyValues or a timeline callback pushes it.
    /// </summary>
    public class CameraTimelineObject : _169E4A3E.T_4B84CB26 {
        public const string c_focalLengthPropertyName = "focalLength";

        public const string c_orbitRotationPropertyName = "orbitRotation";

        public const string c_orbitPositionPropertyName = "orbitPosition";

        public enum eCameraControl {
            kNone = 0,
            kMain = 1,
        }

        /// <summary>
        /// Static, so it is shared by every camera object: while it is true and no transition is
        /// active, UpdateFade leaves the current fade as it is instead of resetting it to zero and
        /// black.
        /// </summary>
        public static bool m_sceneTransition = false;

        /// <summary>
        /// Starts as kNone (the enum default). Only kMain makes this object drive
        /// MainCameraUtility.main, run shake updates and pass the orbit position on.
        /// </summary>
        private CameraTimelineObject.eCameraControl m_controlMode;

        /// <summary>
        /// While true, ApplyPropertyToCamera pushes nothing, so single property edits are not
        /// written back to the cameras. The full pushes in ApplyValues and PostTimeChange do not
        /// check it.
        /// </summary>
        public bool m_updatingFromCamNav;

        /// <summary>
        /// When true, m_camTransOverride joins the active transitions that UpdateFade averages.
        /// TimeChanged clears it after its fade update, so it has to be set again before each step
        /// that should use it.
        /// </summary>
        public bool m_usedCameraTransOverrideThisFrame;

        /// <summary>
        /// Defaults written by InitValues: a 0.1 to 50000 clip range, focal length 50 and
        /// orthographic size 5.
        /// </summary>
        private static float s_defaultNearClip = 0.1f;

        private static float s_defaultFarClip = 50000f;

        private static float s_defaultFocalLength = 50f;

        private static float s_defaultOrthographicSize = 5f;

        /// <summary>
        /// Public and static, so changing it alters the start position of every camera initialised
        /// afterwards.
        /// </summary>
        public static UnityEngine.Vector3 s_defaultPosition = new UnityEngine.Vector3(-10f, 10f, 10f);

        /// <summary>
        /// Starting values for the two colour-stroke parameter sets. They are used only when
        /// useColorStrokes is true.
        /// </summary>
        private UnityEngine.Vector3 m_colorStroke0Position = new UnityEngine.Vector3(0f, 1.2f, 0.2f);

        private UnityEngine.Vector3 m_colorStroke0Size = new UnityEngine.Vector3(2.4f, 1.24f, 0.2f);

        private UnityEngine.Color32 m_colorStroke0Color = new UnityEngine.Color32(4, 23, 187, 206);

        private UnityEngine.Vector3 m_colorStroke1Position = new UnityEngine.Vector3(0f, -1.2f, 0.4f);

        private UnityEngine.Vector3 m_colorStroke1Size = new UnityEngine.Vector3(3f, 1f, 0.5f);

        private UnityEngine.Color32 m_colorStroke1Color = new UnityEngine.Color32(0, 82, 29, 15);

        private UnityEngine.Vector3 m_orbitPosition = UnityEngine.Vector3.zero;

        public enum eBlurSamples {
            kOff = 0,
            kCamera_Default = 1,
            k8 = 2,
            k16 = 3,
            k32 = 4,
            k64 = 5,
            k128 = 6,
            k256 = 7,
        }

        /// <summary>
        /// Starts at the same 5 that InitValues writes from s_defaultOrthographicSize.
        /// </summary>
        private float m_orthographicSize = 5f;

        /// <summary>
        /// An extra transition that can be fed into the fade without being on the timeline. It
        /// counts only while m_usedCameraTransOverrideThisFrame is true.
        /// </summary>
        public T_54CA09FB m_camTransOverride = new T_54CA09FB();

        /// <summary>
        /// Reused buffer filled by GetActiveTransitions. Its contents are replaced on every call,
        /// so callers must read the result before the next call.
        /// </summary>
        private System.Collections.Generic.List<T_54CA09FB> m_activeTransitions = new System.Collections.Generic.List<T_54CA09FB>();

        /// <summary>
        /// Maps a property name, as passed to PropertyChanged, to the static setter that copies
        /// that property onto a camera. It is filled once in the static constructor, and names not
        /// found in it are ignored.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, CameraTimelineObject.CameraPropSetFunc> s_propertySetters = new System.Collections.Generic.Dictionary<string, CameraTimelineObject.CameraPropSetFunc>();

        /// <summary>
        /// Setters are static and take the instance explicitly, so one table can serve all camera
        /// objects.
        /// </summary>
        private delegate void CameraPropSetFunc(CameraTimelineObject instance, UnityEngine.Camera camera);

        public CameraTimelineObject() {
        }

        public CameraTimelineObject.eCameraControl GetControlMode {
            get { return m_controlMode; }
        }

        public float focalLength {
            get;
            set;
        }

        public bool useDepthOfField {
            get;
            set;
        }

        public bool dofVisualize {
            get;
            set;
        }

        public float focalDistance {
            get;
            set;
        }

        public float dofFocalLength {
            get;
            set;
        }

        public float aperture {
            get;
            set;
        }

        public bool useColorStrokes {
            get;
            set;
        }

        public UnityEngine.Vector3 colorStroke0Position {
            get {
                return m_colorStroke0Position;
            }

            set {
                m_colorStroke0Position = value;
            }
        }

        public UnityEngine.Vector3 colorStroke0Size {
            get {
                return m_colorStroke0Size;
            }

            set {
                m_colorStroke0Size = value;
            }
        }

        public UnityEngine.Color32 colorStroke0Color {
            get {
                return m_colorStroke0Color;
            }

            set {
                m_colorStroke0Color = value;
            }
        }

        public UnityEngine.Vector3 colorStroke1Position {
            get {
                return m_colorStroke1Position;
            }

            set {
                m_colorStroke1Position = value;
            }
        }

        public UnityEngine.Vector3 colorStroke1Size {
            get {
                return m_colorStroke1Size;
            }

            set {
                m_colorStroke1Size = value;
            }
        }

        public UnityEngine.Color32 colorStroke1Color {
            get {
                return m_colorStroke1Color;
            }

            set {
                m_colorStroke1Color = value;
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each name may be registered only once. The
        /// string keys must match the names that PropertyChanged receives, or the edit is silently
        /// skipped.
        /// </summary>
        static CameraTimelineObject() {
            s_propertySetters.Add(c_positionPropertyName, SetPositionProp);
            s_propertySetters.Add(c_rotationPropertyName, SetRotationProp);
            s_propertySetters.Add(c_focalLengthPropertyName, SetFocalLengthProp);
            s_propertySetters.Add("clippingNear", SetClippingNearProp);
            s_propertySetters.Add("clippingFar", SetClippingFarProp);
            s_propertySetters.Add("orthographicSize", SetOrthographicSizeProp);
            s_propertySetters.Add("fadeValue", SetFadeValueProp);
            s_propertySetters.Add("useColorStrokes", SetUseColorStrokesProp);
            s_propertySetters.Add("colorStroke0Position", SetColorStroke0PositionProp);
            s_propertySetters.Add("colorStroke0Size", SetColorStroke0SizeProp);
            s_propertySetters.Add("colorStroke0Color", SetColorStroke0ColorProp);
            s_propertySetters.Add("colorStroke1Position", SetColorStroke1PositionProp);
            s_propertySetters.Add("colorStroke1Size", SetColorStroke1SizeProp);
            s_propertySetters.Add("colorStroke1Color", SetColorStroke1ColorProp);
            s_propertySetters.Add("useDepthOfField", SetUseDepthOfFieldProp);
            s_propertySetters.Add("dofVisualize", SetDofVisualizeProp);
            s_propertySetters.Add("focalDistance", SetFocalDistanceProp);
            s_propertySetters.Add("dofFocalLength", SetDofFocalLengthProp);
            s_propertySetters.Add("aperture", SetApertureProp);
            s_propertySetters.Add("kernelSize", SetKernelSizeProp);
            s_propertySetters.Add("renderBeforeAlpha", SetRenderBeforeAlphaProp);
            s_propertySetters.Add("colorCorrectionDebug", SetColorCorrectionDebugProp);
            s_propertySetters.Add("colorCorrectionFalloffStart", SetColorCorrectionFalloffStartProp);
            s_propertySetters.Add("colorCorrectionFalloffWidth", SetColorCorrectionFalloffWidthProp);
            s_propertySetters.Add("colorCorrectionWeight", SetColorCorrectionWeightProp);
            s_propertySetters.Add("useCustomVignette", SetUseCustomVignetteProp);
            s_propertySetters.Add("vignetting", SetVignettingProp);
            s_propertySetters.Add("smoothness", SetSmoothnessProp);
            s_propertySetters.Add("chromaticAberration", SetChromaticAberrationProp);
            s_propertySetters.Add("useCustomGlobalFog", SetUseCustomGlobalFogProp);
            s_propertySetters.Add("globalFogColor", SetGlobalFogColorProp);
            s_propertySetters.Add("globalFogMinDistance", SetGlobalFogMinDistanceProp);
            s_propertySetters.Add("globalFogMaxDistance", SetGlobalFogMaxDistanceProp);
        }

        [_169E4A3E.T_A83E49E2]
        public float focalSize {
            get;
            set;
        }

        [_169E4A3E.T_A83E49E2]
        public float maxBlurDistance {
            get;
            set;
        }

        [_169E4A3E.T_A83E49E2]
        public bool nearBlur {
            get;
            set;
        }

        [_169E4A3E.T_A83E49E2]
        public float nearBlurOverlapSize {
            get;
            set;
        }

        [_169E4A3E.T_A83E49E2]
        public float blurredCorners {
            get;
            set;
        }

        [_169E4A3E.T_A83E49E2]
        public float blurDistance {
            get;
            set;
        }

        public int kernelSize {
            get;
            set;
        }

        public bool renderBeforeAlpha {
            get;
            set;
        }

        public UnityEngine.Vector3 orbitPosition {
            get {
                return m_orbitPosition;
            }

            set {
                m_orbitPosition = value;
            }
        }

        public bool colorCorrectionDebug {
            get;
            set;
        }

        public float colorCorrectionFalloffStart {
            get;
            set;
        }

        public float colorCorrectionFalloffWidth {
            get;
            set;
        }

        public float colorCorrectionWeight {
            get;
            set;
        }

        public bool useCustomVignette {
            get;
            set;
        }

        public float vignetting {
            get;
            set;
        }

        public float smoothness {
            get;
            set;
        }

        public float chromaticAberration {
            get;
            set;
        }

        public bool useCustomGlobalFog {
            get;
            set;
        }

        public UnityEngine.Color32 globalFogColor {
            get;
            set;
        }

        public float globalFogMinDistance {
            get;
            set;
        }

        public float globalFogMaxDistance {
            get;
            set;
        }

        public float clippingNear {
            get;
            set;
        }

        public float clippingFar {
            get;
            set;
        }

        public CameraTimelineObject.eBlurSamples blurSamples {
            get;
            set;
        }

        public float orthographicSize {
            get {
                return m_orthographicSize;
            }

            set {
                m_orthographicSize = value;
            }
        }

        public bool orthographic {
            get;
            set;
        }

        public bool lockedToTopDown {
            get;
            set;
        }

        public float fadeValue {
            get;
            set;
        }

        public UnityEngine.Color fadeColor {
            get;
            set;
        }

        protected override bool _1BF2ADBE5 {
            get { return true; }
        }

        /// <summary>
        /// Resets view defaults on this object only. Nothing is pushed to a camera until a later
        /// ApplyValues or property change.
        /// </summary>
        public virtual void InitValues() {
            orthographic = false;
            lockedToTopDown = false;
            clippingFar = s_defaultFarClip;
            clippingNear = s_defaultNearClip;
            focalLength = s_defaultFocalLength;
            localPosition = s_defaultPosition;
            orthographicSize = s_defaultOrthographicSize;
        }

        /// <summary>
        /// The base handling runs first, and then the changed value is copied to whichever cameras
        /// this object currently drives.
        /// </summary>
        public override void PropertyChanged(string propertyName) {
            base.PropertyChanged(propertyName);
            ApplyPropertyToCameras(propertyName);
        }

        /// <summary>
        /// Both checks are independent, so one object can update the main camera and the pipCamera
        /// in the same call.
        /// </summary>
        private void ApplyPropertyToCameras(string propertyName) {
            if (GetControlMode == CameraTimelineObject.eCameraControl.kMain) {
                ApplyPropertyToCamera(MainCameraUtility.main, propertyName);
            }
            if (PrototyperClient.s_instance.camMgr.pipCameraInstance == this) {
                ApplyPropertyToCamera(PrototyperClient.s_instance.camMgr.pipCamera, propertyName);
            }
        }

        /// <summary>
        /// The shake offset is added here as well, so a single position edit does not cancel an
        /// active shake.
        /// </summary>
        private static void SetPositionProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraPosition(camera, instance.localPosition + instance.m_shakePositionOffset);
        }

        /// <summary>
        /// Rotation shake is composed by quaternion multiplication, with the shake applied after
        /// the object's local rotation.
        /// </summary>
        private static void SetRotationProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraRotation(camera, instance.localRotation * instance.m_shakeRotationOffset);
        }

        /// <summary>
        /// The same 1280f is passed in ApplyValues, so single edits and full pushes give the same
        /// field of view for a given focal length.
        /// </summary>
        private static void SetFocalLengthProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraFOVFromFocalLength(camera, instance.focalLength, 1280f);
        }

        private static void SetClippingNearProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraNearClip(camera, instance.clippingNear);
        }

        private static void SetClippingFarProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraFarClip(camera, instance.clippingFar);
        }

        private static void SetOrthographicSizeProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraOrthographicSize(camera, instance.orthographicSize);
        }

        /// <summary>
        /// Fade value and colour always go together; UpdateFade also routes through this setter
        /// under the name "fadeValue".
        /// </summary>
        private static void SetFadeValueProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraFadeValue(camera, instance.fadeValue, instance.fadeColor);
        }

        /// <summary>
        /// Toggling the flag pushes both stroke parameter sets at once. This lets the per-field
        /// setters below skip their writes while strokes are off without losing values.
        /// </summary>
        private static void SetUseColorStrokesProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraColorStrokesValues(camera, instance.useColorStrokes, instance.colorStroke0Position, instance.colorStroke0Size, instance.colorStroke0Color, instance.colorStroke1Position, instance.colorStroke1Size, instance.colorStroke1Color);
        }

        /// <summary>
        /// Stroke edits made while useColorStrokes is false stay on the object only. They reach the
        /// camera when the flag is turned on or when ApplyValues runs.
        /// </summary>
        private static void SetColorStroke0PositionProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            if (instance.useColorStrokes) {
                T_421B9CDF.SetCameraColorStrokesPosition0(camera, instance.colorStroke0Position);
            }
        }

        private static void SetColorStroke0SizeProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            if (instance.useColorStrokes) {
                T_421B9CDF.SetCameraColorStrokesSize0(camera, instance.colorStroke0Size);
            }
        }

        private static void SetColorStroke0ColorProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            if (instance.useColorStrokes) {
                T_421B9CDF.SetCameraColorStrokesColor0(camera, instance.colorStroke0Color);
            }
        }

        private static void SetColorStroke1PositionProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            if (instance.useColorStrokes) {
                T_421B9CDF.SetCameraColorStrokesPosition1(camera, instance.colorStroke1Position);
            }
        }

        private static void SetColorStroke1SizeProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            if (instance.useColorStrokes) {
                T_421B9CDF.SetCameraColorStrokesSize1(camera, instance.colorStroke1Size);
            }
        }

        private static void SetColorStroke1ColorProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            if (instance.useColorStrokes) {
                T_421B9CDF.SetCameraColorStrokesColor1(camera, instance.colorStroke1Color);
            }
        }

        private static void SetUseDepthOfFieldProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraDOFActive(camera, instance.useDepthOfField);
        }

        private static void SetDofVisualizeProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraDOFVisualizeActive(camera, instance.dofVisualize);
        }

        private static void SetFocalDistanceProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraDOFFocalDist(camera, instance.focalDistance);
        }

        private static void SetDofFocalLengthProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraDOFFocalLength(camera, instance.dofFocalLength);
        }

        private static void SetApertureProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraDOFAperture(camera, instance.aperture);
        }

        private static void SetKernelSizeProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraDOFKernelSize(camera, instance.kernelSize);
        }

        private static void SetRenderBeforeAlphaProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraDOFRenderBeforeAlpha(camera, instance.renderBeforeAlpha);
        }

        private static void SetColorCorrectionDebugProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraCCDebug(camera, instance.colorCorrectionDebug);
        }

        private static void SetColorCorrectionFalloffStartProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraCCFallofStart(camera, instance.colorCorrectionFalloffStart);
        }

        private static void SetColorCorrectionFalloffWidthProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraCCFallofWidth(camera, instance.colorCorrectionFalloffWidth);
        }

        private static void SetColorCorrectionWeightProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraCCFallofWeight(camera, instance.colorCorrectionWeight);
        }

        /// <summary>
        /// Works like the colour-stroke toggle: turning the flag on pushes all three values,
        /// because the per-field setters below write only while it is on.
        /// </summary>
        private static void SetUseCustomVignetteProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraVignetteAndChromaticAberrationValues(camera, instance.useCustomVignette, instance.vignetting, instance.smoothness, instance.chromaticAberration);
        }

        private static void SetVignettingProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            if (instance.useCustomVignette) {
                T_421B9CDF.SetCameraVignetting(camera, instance.vignetting);
            }
        }

        private static void SetSmoothnessProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            if (instance.useCustomVignette) {
                T_421B9CDF.SetCameraSmoothness(camera, instance.smoothness);
            }
        }

        private static void SetChromaticAberrationProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            if (instance.useCustomVignette) {
                T_421B9CDF.SetCameraChromaticAberration(camera, instance.chromaticAberration);
            }
        }

        /// <summary>
        /// The fog per-field setters below always call through and pass useCustomGlobalFog along,
        /// instead of checking it here as the stroke and vignette setters do.
        /// </summary>
        private static void SetUseCustomGlobalFogProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraGlobalFogValues(camera, instance.useCustomGlobalFog, instance.globalFogColor, instance.globalFogMinDistance, instance.globalFogMaxDistance);
        }

        private static void SetGlobalFogColorProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraGlobalFogColor(camera, instance.globalFogColor, instance.useCustomGlobalFog);
        }

        private static void SetGlobalFogMinDistanceProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraGlobalFogMinDistance(camera, instance.globalFogMinDistance, instance.useCustomGlobalFog);
        }

        private static void SetGlobalFogMaxDistanceProp(CameraTimelineObject instance, UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraGlobalFogMaxDistance(camera, instance.globalFogMaxDistance, instance.useCustomGlobalFog);
        }

        /// <summary>
        /// Shared path for single-property pushes. Nothing is written while the object is inactive,
        /// while debug flying is on, or while m_updatingFromCamNav is set. An unknown name is
        /// ignored.
        /// </summary>
        private void ApplyPropertyToCamera(UnityEngine.Camera camera, string propertyName) {
            if (active && !T_A6E913D1.Instance.m_gameModeManager.isDebugFlying && !m_updatingFromCamNav) {
                CameraTimelineObject.CameraPropSetFunc setter = null;
                if (s_propertySetters.TryGetValue(propertyName, out setter)) {
                    setter(this, camera);
                }
            }
        }

        /// <summary>
        /// Full push of every camera setting. The shake is updated first so that the pose written
        /// next uses current offsets; the fade comes last because it depends on the transitions
        /// active at the timeline's current time.
        /// </summary>
        public void ApplyValues(UnityEngine.Camera camera) {
            // Passes no force flag, so if the timeline time equals m_lastShakeTime the cached
            // offsets are reused.
            UpdateShake(T_14474339.GetTimeline().CurrentTime);
            T_421B9CDF.SetCameraPosition(camera, localPosition + m_shakePositionOffset);
            T_421B9CDF.SetCameraRotation(camera, localRotation * m_shakeRotationOffset);
            // Only the main controller passes the orbit position on. When the controller is a
            // T_9D30EC99, it also gets the top-down lock and has its m_cameraValuesDirty cleared
            // after these values are set.
            if (m_controlMode == CameraTimelineObject.eCameraControl.kMain) {
                T_BE09BA06.s_instance.ApplyOrbitObjectPos(orbitPosition);
                if (T_BE09BA06.s_instance is T_9D30EC99) {
                    var orbitCamera = T_BE09BA06.s_instance as T_9D30EC99;
                    orbitCamera.lockToTopDown = lockedToTopDown;
                    orbitCamera.m_cameraValuesDirty = false;
                }
            }
            // Unlike the single setters, this pushes the orthographic flag together with the lens
            // and clip values.
            T_421B9CDF.SetCameraViewValues(camera, focalLength, clippingFar, clippingNear, orthographic, orthographicSize, 1280f);
            T_421B9CDF.SetCameraColorStrokesValues(camera, useColorStrokes, colorStroke0Position, colorStroke0Size, colorStroke0Color, colorStroke1Position, colorStroke1Size, colorStroke1Color);
            T_421B9CDF.SetCameraDOFValues(camera, useDepthOfField, dofVisualize, focalDistance, dofFocalLength, aperture, kernelSize, renderBeforeAlpha);
            T_421B9CDF.SetCameraCCValues(camera, colorCorrectionDebug, colorCorrectionFalloffStart, colorCorrectionFalloffWidth, colorCorrectionWeight);
            T_421B9CDF.SetCameraVignetteAndChromaticAberrationValues(camera, useCustomVignette, vignetting, smoothness, chromaticAberration);
            T_421B9CDF.SetCameraGlobalFogValues(camera, useCustomGlobalFog, globalFogColor, globalFogMinDistance, globalFogMaxDistance);
            UpdateFade(camera, T_14474339.GetTimeline().CurrentTime);
        }

        /// <summary>
        /// Pose-only version of ApplyValues. It does not call UpdateShake, so it uses whatever
        /// shake offsets were last computed.
        /// </summary>
        public void ApplyPosRotValues(UnityEngine.Camera camera) {
            T_421B9CDF.SetCameraPosition(camera, localPosition + m_shakePositionOffset);
            T_421B9CDF.SetCameraRotation(camera, localRotation * m_shakeRotationOffset);
            if (m_controlMode == CameraTimelineObject.eCameraControl.kMain) {
                T_BE09BA06.s_instance.ApplyOrbitObjectPos(orbitPosition);
                if (T_BE09BA06.s_instance is T_9D30EC99) {
                    var orbitCamera = T_BE09BA06.s_instance as T_9D30EC99;
                    orbitCamera.lockToTopDown = lockedToTopDown;
                    orbitCamera.m_cameraValuesDirty = false;
                }
            }
        }

        /// <summary>
        /// Returns true when the transform already holds this object's shaken pose within 0.0001
        /// per comparison. It returns false for a null camera.
        /// </summary>
        public bool CheckControllableValuesMatch(UnityEngine.Camera camera, UnityEngine.GameObject controlObject) {
            if (camera == null) {
                return false;
            }
            UnityEngine.Transform target = camera.transform;
            // When a control object is given, its transform is compared instead of the camera's
            // own.
            if (controlObject != null) {
                target = controlObject.transform;
            }
            if (!_1A25B0A83.T_EBF8CB7E.Vector3Equal(target.localPosition, localPosition + m_shakePositionOffset, 0.0001f)) {
                return false;
            }
            if (!_1A25B0A83.T_EBF8CB7E.QuaternionEqual(target.localRotation, localRotation * m_shakeRotationOffset, 0.0001f)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The fade is refreshed only for the main camera here. The override flag is cleared
        /// afterwards, so an override set before this step counts for exactly this fade update.
        /// </summary>
        public override void TimeChanged(T_156BDACC.TimelineInfo timelineInfo) {
            base.TimeChanged(timelineInfo);
            if (GetControlMode == CameraTimelineObject.eCameraControl.kMain) {
                UpdateFade(MainCameraUtility.main, timelineInfo.CurrentTime);
            }
            m_usedCameraTransOverrideThisFrame = false;
        }

        /// <summary>
        /// Example: two active transitions with fadeValue 0.2 and 0.6 give fadeValue 0.4. The
        /// colour comes from the first transition only, scaled from 0-255 to 0-1, so 255 becomes
        /// 1.0.
        /// </summary>
        private void UpdateFade(UnityEngine.Camera camera, float time) {
            System.Collections.Generic.List<T_54CA09FB> transitions = GetActiveTransitions(time);
            if (transitions != null && transitions.Count > 0) {
                fadeColor = new UnityEngine.Color(transitions[0].fadeColor.r / 255f, transitions[0].fadeColor.g / 255f, transitions[0].fadeColor.b / 255f, transitions[0].fadeColor.a / 255f);
                fadeValue = 0f;
                for (int i = 0; i < transitions.Count; i++) {
                    fadeValue += transitions[i].fadeValue;
                }
                // Count is at least 1 on this branch, so the division is safe and the result is a
                // plain mean.
                fadeValue /= transitions.Count;
                ApplyPropertyToCamera(camera, "fadeValue");
            } else if (!m_sceneTransition) {
                fadeValue = 0f;
                fadeColor = UnityEngine.Color.black;
                ApplyPropertyToCamera(camera, "fadeValue");
            }
            // The UI fade is updated on every call, even when the camera push was skipped, using
            // whatever fadeValue and fadeColor now hold.
            if (T_A6E913D1.Instance.m_dawnUI != null) {
                T_A6E913D1.Instance.m_dawnUI.UpdateFade(fadeValue, fadeColor);
            }
        }

        /// <summary>
        /// Collects the enabled transition events on this object that are active at the given time,
        /// plus the override when its flag is set. It returns null only when there are no events
        /// and no override.
        /// </summary>
        private System.Collections.Generic.List<T_54CA09FB> GetActiveTransitions(float time) {
            m_activeTransitions.Clear();
            if (timelineEvents != null) {
                for (int i = 0; i < timelineEvents.Count; i++) {
                    var transition = timelineEvents[i] as T_54CA09FB;
                    if (transition != null && transition.IsActiveAt(time) && transition.enabled) {
                        m_activeTransitions.Add(transition);
                    }
                }
                if (m_usedCameraTransOverrideThisFrame) {
                    m_activeTransitions.Add(m_camTransOverride);
                }
                return m_activeTransitions;
            } else {
                if (m_usedCameraTransOverrideThisFrame) {
                    m_activeTransitions.Add(m_camTransOverride);
                    return m_activeTransitions;
                } else {
                    return null;
                }
            }
        }

        /// <summary>
        /// Rewrites the main camera's pose after every time change with fresh shake offsets. This
        /// is skipped in free-roam and customization modes, and when the object is inactive.
        /// </summary>
        public override void PostTimeChange(T_156BDACC.TimelineInfo timelineInfo) {
            base.PostTimeChange(timelineInfo);
            if (active && T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kFreeRoam && T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kCustomization) {
                UpdateShake(timelineInfo.CurrentTime);
                if (m_controlMode == CameraTimelineObject.eCameraControl.kMain) {
                    T_421B9CDF.SetCameraPosition(MainCameraUtility.main, localPosition + m_shakePositionOffset);
                    T_421B9CDF.SetCameraRotation(MainCameraUtility.main, localRotation * m_shakeRotationOffset);
                }
            }
        }

        /// <summary>
        /// CreateEmptyInstance runs before the base load step. The handlers are registered after it, in both
        /// the load path and the create path.
        /// </summary>
        public override void PostLoadLate() {
            CreateEmptyInstance();
            base.PostLoadLate();
            RegisterEventHandlers();
        }

        public override void PostCreate() {
            CreateEmptyInstance();
            base.PostCreate();
            RegisterEventHandlers();
        }

        /// <summary>
        /// Must run after CreateEmptyInstance and the base step, as both lifecycle paths above do.
        /// Camera, shake and offset-shake events are routed to the matching handlers.
        /// </summary>
        private void RegisterEventHandlers() {
            RegisterEventHandler(typeof(T_2AFDDAA6), new _169E4A3E.T_4B84CB26.EventHandler(OnCameraEvent));
            RegisterEventHandler(typeof(T_572354F6), new _169E4A3E.T_4B84CB26.EventHandler(OnShakeEvent));
            RegisterEventHandler(typeof(T_6EDAA2CA), new _169E4A3E.T_4B84CB26.EventHandler(OnOffsetShakeEvent));
        }

        private void OnCameraEvent(_169E4A3E.T_198FE454 timelineEvent, T_156BDACC.TimelineInfo timelineInfo) {
        }

        /// <summary>
        /// Aims the driven cameras directly, without the shake rotation, and changes no stored
        /// property. The next pose push writes localRotation back.
        /// </summary>
        public void SetLookAt(UnityEngine.Vector3 target) {
            if (GetControlMode == CameraTimelineObject.eCameraControl.kMain && active) {
                T_421B9CDF.SetCameraLookAt(MainCameraUtility.main, target);
            }
            if (PrototyperClient.s_instance.camMgr.pipCameraInstance == this && active) {
                T_421B9CDF.SetCameraLookAt(PrototyperClient.s_instance.camMgr.pipCamera, target);
            }
        }

        public override void Selected() {
            base.Selected();
        }

        public override void Unselected() {
            base.Unselected();
        }

        /// <summary>
        /// Setting the current mode again does nothing. Switching to kMain on an active object
        /// pushes the full state at once; switching away leaves the camera as it was.
        /// </summary>
        public void SetControlMode(CameraTimelineObject.eCameraControl mode) {
            if (m_controlMode == mode) {
                return;
            }
            m_controlMode = mode;
            if (GetControlMode == CameraTimelineObject.eCameraControl.kMain && active) {
                ApplyValues(MainCameraUtility.main);
            }
            if (PrototyperClient.s_instance.camMgr.pipCameraInstance == this && active) {
                ApplyValues(PrototyperClient.s_instance.camMgr.pipCamera);
            }
        }

        /// <summary>
        /// Pushes the full state to the client's m_pipCamera when it exists. It does not make this
        /// object camMgr.pipCameraInstance, so later single property edits may not reach that
        /// camera.
        /// </summary>
        public void SetAsPIPCamera() {
            UnityEngine.Camera pipCamera = PrototyperClient.s_instance.m_pipCamera;
            if (pipCamera != null) {
                ApplyValues(pipCamera);
            }
        }

        public void UpdateLookAt(float time) {
        }

        // shake
        private System.Collections.Generic.Dictionary<string, _169E4A3E.T_198FE454> m_activeShakes = new System.Collections.Generic.Dictionary<string, _169E4A3E.T_198FE454>();

        /// <summary>
        /// Time at which the shakes in the shake dictionary above were collected. -1 means nothing
        /// is collected, and UpdateShake rescans whenever this differs from the time it is given.
        /// </summary>
        private float m_shakeGatherTime = -1f;

        /// <summary>
        /// Reused list of timelines scanned by GatherActiveShakes; it is rebuilt on each scan.
        /// </summary>
        private System.Collections.Generic.List<T_156BDACC> m_shakeTimelines = new System.Collections.Generic.List<T_156BDACC>();

        /// <summary>
        /// Records a shake delivered by the timeline and stamps the gather time. An UpdateShake at
        /// the same time then uses the delivered shakes without rescanning.
        /// </summary>
        private void OnShakeEvent(_169E4A3E.T_198FE454 timelineEvent, T_156BDACC.TimelineInfo timelineInfo) {
            var shake = timelineEvent as T_572354F6;
            if (shake == null) {
                return;
            }
            if (m_activeShakes == null) {
                m_activeShakes = new System.Collections.Generic.Dictionary<string, _169E4A3E.T_198FE454>();
            }
            // Keyed by uniqueId, so a shake delivered twice is counted once.
            m_activeShakes[shake.uniqueId] = shake;
            m_shakeGatherTime = timelineInfo.CurrentTime;
        }

        /// <summary>
        /// Same bookkeeping as OnShakeEvent for offset shakes, which also carry a rotation offset.
        /// </summary>
        private void OnOffsetShakeEvent(_169E4A3E.T_198FE454 timelineEvent, T_156BDACC.TimelineInfo timelineInfo) {
            var shake = timelineEvent as T_6EDAA2CA;
            if (shake == null) {
                return;
            }
            if (m_activeShakes == null) {
                m_activeShakes = new System.Collections.Generic.Dictionary<string, _169E4A3E.T_198FE454>();
            }
            m_activeShakes[shake.uniqueId] = shake;
            m_shakeGatherTime = timelineInfo.CurrentTime;
        }

        /// <summary>
        /// Rebuilds the active shake set by scanning the main timeline, the continuous timeline if
        /// there is one, and every used timeline. Each timeline is checked at its own CurrentTime,
        /// not at the given time.
        /// </summary>
        private void GatherActiveShakes(float time) {
            m_shakeGatherTime = time;
            if (m_activeShakes == null) {
                m_activeShakes = new System.Collections.Generic.Dictionary<string, _169E4A3E.T_198FE454>();
            }
            m_activeShakes.Clear();
            m_shakeTimelines.Clear();
            m_shakeTimelines.Add(T_14474339.GetTimeline());
            if (T_14474339.continuousTimeline != null) {
                m_shakeTimelines.Add(T_14474339.continuousTimeline);
            }
            m_shakeTimelines.AddRange(T_14474339.UsedTimelines);
            foreach (T_156BDACC timeline in m_shakeTimelines) {
                if (timeline != null) {
                    // A timeline with no owning sequence is checked against this object's own
                    // events; otherwise the events for that sequence are looked up.
                    System.Collections.Generic.List<_169E4A3E.T_198FE454> list = timeline.OwningSequence == null ? timelineEvents : GetTimelineEventsForMode(timeline.OwningSequence);
                    if (list != null && list.Count > 0) {
                        foreach (_169E4A3E.T_198FE454 timelineEvent in list) {
                            var rangeEvent = timelineEvent as _169E4A3E.TimelineEvent;
                            if (rangeEvent != null && rangeEvent.enabled && rangeEvent.IsActiveAt(timeline.CurrentTime)) {
                                if (timelineEvent is T_572354F6 || timelineEvent is T_6EDAA2CA) {
                                    // Overwriting by uniqueId keeps an event that is active on
                                    // several scanned timelines from being counted twice.
                                    m_activeShakes[timelineEvent.uniqueId] = timelineEvent;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends all active shakes into one position and rotation offset. Repeated calls at the
        /// same time are skipped unless force is true. It runs only for the main controller and
        /// only when the object has timeline events; otherwise the offsets keep their last values.
        /// </summary>
        public void UpdateShake(float currentTime, bool force = false) {
            if (m_lastShakeTime == currentTime && !force) {
                return;
            }
            if (GetControlMode != CameraTimelineObject.eCameraControl.kMain) {
                return;
            }
            if (timelineEvents == null) {
                return;
            }
            UnityEngine.Vector3 positionOffset = UnityEngine.Vector3.zero;
            UnityEngine.Vector3 rotationOffset = UnityEngine.Vector3.zero;
            float totalWeight = 0f;
            if (m_activeShakes == null) {
                m_activeShakes = new System.Collections.Generic.Dictionary<string, _169E4A3E.T_198FE454>();
            }
            // Shakes delivered by the handlers at this exact time are used as they are; any other
            // time triggers a full rescan.
            if (m_shakeGatherTime != currentTime) {
                GatherActiveShakes(currentTime);
            }
            // Each shake adds its offset scaled by its crossFade, and the crossFade values are
            // summed as the total weight.
            foreach (var entry in m_activeShakes) {
                if (entry.Value is T_572354F6) {
                    var shake = entry.Value as T_572354F6;
                    shake.GenerateShakeOffsets();
                    positionOffset += shake.currentShake * shake.crossFade;
                    totalWeight += shake.crossFade;
                } else if (entry.Value is T_6EDAA2CA) {
                    var offsetShake = entry.Value as T_6EDAA2CA;
                    offsetShake.GenerateShakeOffsets();
                    positionOffset += offsetShake.m_positionOffset * offsetShake.crossFade;
                    rotationOffset += offsetShake.m_rotationOffset * offsetShake.crossFade;
                    totalWeight += offsetShake.crossFade;
                }
            }
            // Normalises only when the weights sum above 1. For example, weights 0.8 and 0.6 give
            // 1.4, so the offsets are scaled by 1/1.4. A single shake at 0.5 is not scaled up and
            // shows at half strength.
            if (totalWeight > 1f) {
                positionOffset *= 1f / totalWeight;
                rotationOffset *= 1f / totalWeight;
            }
            m_shakePositionOffset = positionOffset;
            // The summed rotation is treated as Euler angles in degrees and turned into a
            // quaternion.
            m_shakeRotationOffset = UnityEngine.Quaternion.Euler(rotationOffset);
            m_lastShakeTime = currentTime;
            // Resetting the gather time and clearing the set forces the next update at a new time
            // to collect shakes again.
            m_shakeGatherTime = -1f;
            m_activeShakes.Clear();
        }

        /// <summary>
        /// Current blended shake position, added to localPosition in every pose write in this
        /// class.
        /// </summary>
        private UnityEngine.Vector3 m_shakePositionOffset = UnityEngine.Vector3.zero;

        /// <summary>
        /// Current blended shake rotation, applied after localRotation in every pose write in this
        /// class.
        /// </summary>
        private UnityEngine.Quaternion m_shakeRotationOffset = UnityEngine.Quaternion.identity;

        /// <summary>
        /// Time of the last completed shake blend. It starts at 0, so a first UpdateShake at time 0
        /// is skipped unless forced.
        /// </summary>
        private float m_lastShakeTime;

        /// <summary>
        /// Clears the reused buffers after the base unload so that no events from the unloaded data
        /// are kept.
        /// </summary>
        public override void Unload() {
            base.Unload();
            m_activeTransitions.Clear();
            m_activeShakes.Clear();
            m_shakeTimelines.Clear();
        }
    }
}
