// Stand-in for UnityEngine (Unity engine): lights, lightmaps, render and quality settings; they store
// what is set and hand it back, nothing is lit or drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1 }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
	public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = new Color(1f, 0.95686275f, 0.8392157f, 1f);
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public int cullingMask { get; set; } = -1;
		public LightShadows shadows { get; set; }
		public LightShadowResolution shadowResolution { get; set; } = LightShadowResolution.FromQualitySettings;
		public float shadowBias { get; set; } = 0.05f;
		public float shadowStrength { get; set; } = 1f;
		// No lightmap is baked here, so no light is baked.
		public bool isBaked { get { return false; } }
	}

	public sealed class LightProbes : Object { }

	public sealed class LightmapData
	{
		public Texture2D lightmapLight { get; set; }
		public Texture2D lightmapDir { get; set; }
	}

	public static class LightmapSettings
	{
		private static LightmapData[] s_lightmaps = new LightmapData[0];
		public static LightmapData[] lightmaps { get { return (LightmapData[])s_lightmaps.Clone(); } set { s_lightmaps = value != null ? (LightmapData[])value.Clone() : new LightmapData[0]; } }
		public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.CombinedDirectional;
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Material skybox { get; set; }
		public static float haloStrength { get; set; } = 0.5f;
		public static float flareStrength { get; set; } = 1f;
		public static float flareFadeSpeed { get; set; } = 3f;
	}

	public static class QualitySettings
	{
		public static int pixelLightCount { get; set; } = 4;
		public static int vSyncCount { get; set; } = 1;
		public static float shadowDistance { get; set; } = 150f;
		public static int shadowCascades { get; set; } = 4;
		public static float shadowCascade2Split { get; set; } = 1f / 3f;
		public static Vector3 shadowCascade4Split { get; set; } = new Vector3(0.06666667f, 0.2f, 0.46666667f);
		public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
	}
}
