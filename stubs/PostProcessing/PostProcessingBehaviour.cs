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
	public class ChromaticAberrationModel : PostProcessingModel { }
	public class ColorStrokesModel : PostProcessingModel { }
	public class BuiltinDebugViewsModel : PostProcessingModel { }
	public class DepthOfFieldModel : PostProcessingModel { }
	public class EyeAdaptationModel : PostProcessingModel { }
	public class FogModel : PostProcessingModel { }
	public class MotionBlurModel : PostProcessingModel { }
	public class ScreenSpaceReflectionModel : PostProcessingModel { }
	public class UserLutModel : PostProcessingModel { }
	public class VolumetricFogModel : PostProcessingModel { }
	public class VignetteModel : PostProcessingModel { }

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
		public UserLutModel userLut = new UserLutModel();
		public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
		public VignetteModel vignette = new VignetteModel();
	}
}
