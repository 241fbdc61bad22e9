// Stand-in for Unity Standard Assets image effects (UnityStandardAssets.ImageEffects): camera effects that keep their settings; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[RequireComponent(typeof(Camera))]
	public class ImageEffectBase : MonoBehaviour
	{
		public Shader shader;
	}

	[RequireComponent(typeof(Camera))]
	public class PostEffectsBase : MonoBehaviour { }

	[RequireComponent(typeof(Camera))]
	public class SunShafts : PostEffectsBase
	{
		public enum SunShaftsResolution { Low = 0, Normal = 1, High = 2 }
		public enum ShaftsScreenBlendMode { Screen = 0, Add = 1 }

		public SunShaftsResolution resolution = SunShaftsResolution.Normal;
		public ShaftsScreenBlendMode screenBlendMode = ShaftsScreenBlendMode.Screen;
		public Transform sunTransform;
		public int radialBlurIterations = 2;
		public Color sunColor = Color.white;
		public Color sunThreshold = new Color(0.87f, 0.74f, 0.65f);
		public float sunShaftBlurRadius = 2.5f;
		public float sunShaftIntensity = 1.15f;
		public float maxRadius = 0.75f;
		public bool useDepthTexture = true;
	}
}
