// Stand-in for Unity's Post-processing Stack v1 as the game modified it (UnityEngine.PostProcessing): profile effects keep enabled/blocked; nothing is drawn.
using UnityEngine;

namespace UnityEngine.PostProcessing
{
	public class PostProcessingBehaviour : MonoBehaviour
	{
		public PostProcessingProfile profile;
	}

	// In the modified stack each profile effect is a component that can be blocked (held off) without losing its enabled setting.
	public abstract class PostProcessingComponentBase
	{
		public bool enabled;
		public bool blocked;

		public bool active { get { return enabled && !blocked; } }
	}

	public abstract class PostProcessingModel : PostProcessingComponentBase
	{
		public virtual void Reset() { enabled = false; blocked = false; }
	}

	public class AmbientOcclusionModel : PostProcessingModel { }
	public class AntialiasingModel : PostProcessingModel { }
	public class BloomModel : PostProcessingModel { }

	public class ChromaticAberrationModel : PostProcessingModel
	{
		public struct Settings { public float intensity; }
		public Settings settings { get; set; }
	}

	// The game's own effect: two coloured light volumes (position, size, colour) drawn over the image.
	public class ColorStrokesModel : PostProcessingModel
	{
		public struct Settings
		{
			public Vector3 lightSrcPos0, lightSrcSize0;
			public Color lightSrcColor0;
			public Vector3 lightSrcPos1, lightSrcSize1;
			public Color lightSrcColor1;
		}
		public Settings settings { get; set; }
	}

	// Colour grading with the game's brightness adjustment in its basic settings.
	public class ColorGradingModel : PostProcessingModel
	{
		public struct BasicSettings { public float postExposure, temperature, tint, hueShift, saturation, contrast, brightnessAdjust; }
		public struct Settings { public BasicSettings basic; }
		public Settings settings { get; set; }
	}

	public class BuiltinDebugViewsModel : PostProcessingModel { }

	// visualize (focus-plane view) and renderBeforeAlpha are the game's additions.
	public class DepthOfFieldModel : PostProcessingModel
	{
		public enum KernelSize { Small, Medium, Large, VeryLarge }
		public struct Settings
		{
			public float focusDistance, aperture, focalLength;
			public bool useCameraFov;
			public KernelSize kernelSize;
			public bool visualize, renderBeforeAlpha;
		}
		public Settings settings { get; set; }
	}

	public class EyeAdaptationModel : PostProcessingModel { }
	public class FogModel : PostProcessingModel { }
	public class MotionBlurModel : PostProcessingModel { }
	public class ScreenSpaceReflectionModel : PostProcessingModel { }

	// The game's user LUT is blended by weight with a distance falloff, and can show a debug view.
	public class UserLutModel : PostProcessingModel
	{
		public struct Settings { public float weight, falloffStart, falloffWidth; public bool debug; }
		public Settings settings { get; set; }
	}

	public class VolumetricFogModel : PostProcessingModel { }

	public class VignetteModel : PostProcessingModel
	{
		public struct Settings { public float intensity, smoothness; }
		public Settings settings { get; set; }
	}

	public class PostProcessingProfile : ScriptableObject
	{
		public BuiltinDebugViewsModel debugViews = new BuiltinDebugViewsModel();
		public FogModel fog = new FogModel();
		public VolumetricFogModel vfog = new VolumetricFogModel();
		public AntialiasingModel antialiasing = new AntialiasingModel();
		public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
		public ScreenSpaceReflectionModel screenSpaceReflection = new ScreenSpaceReflectionModel();
		public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
		public MotionBlurModel motionBlur = new MotionBlurModel();
		public EyeAdaptationModel eyeAdaptation = new EyeAdaptationModel();
		public BloomModel bloom = new BloomModel();
		public ColorStrokesModel colorStrokes = new ColorStrokesModel();
		public ColorGradingModel colorGrading = new ColorGradingModel();
		public UserLutModel userLut = new UserLutModel();
		public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
		public VignetteModel vignette = new VignetteModel();
	}
}
