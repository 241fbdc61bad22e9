// Stand-in for UnityEngine (Unity engine): renderers, meshes, materials, shaders and textures; they
// store what is set and hand it back, nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15 }

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();
		private Shader(string name) { this.name = name; }

		// No shader is compiled: every name is found, the same Shader each time.
		public static Shader Find(string name)
		{
			// Unity's Shader.Find returns null for a name that has no shader. Here, any name that
			// is not cached, or whose cached Shader fails Alive, gets a new Shader.
			if (!s_found.TryGetValue(name, out Shader s) || !Alive(s)) s_found[name] = s = new Shader(name);
			return s;
		}
	}

	public sealed class ShaderVariantCollection : Object
	{
		/// <summary>
		/// Does nothing here, while Unity's WarmUp compiles the collection's shader variants ahead
		/// of their first use.
		/// </summary>
		public void WarmUp() { }
	}

	// Properties are kept by name; HasProperty knows those set (no shader source declares any). A color
	// and a vector are one kind of property, as in Unity.
	public class Material : Object
	{
		private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
		private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; name = ""; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_vectors = new Dictionary<string, Vector4>(source.m_vectors);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return m_textures.TryGetValue("_MainTex", out Texture t) ? t : null; } set { SetTexture("_MainTex", value); } }

		public bool HasProperty(string name)
		{
			return m_floats.ContainsKey(name) || m_vectors.ContainsKey(name) || m_textures.ContainsKey(name) || m_offsets.ContainsKey(name);
		}

		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name) { return m_floats.TryGetValue(name, out float v) ? v : 0f; }
		public void SetColor(string name, Color value) { m_vectors[name] = value; }
		public Color GetColor(string name) { return m_vectors.TryGetValue(name, out Vector4 v) ? (Color)v : new Color(0f, 0f, 0f, 0f); }
		public void SetVector(string name, Vector4 value) { m_vectors[name] = value; }
		public Vector4 GetVector(string name) { return m_vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero; }
		public void SetTexture(string name, Texture value) { m_textures[name] = value; }
		public Texture GetTexture(string name) { return m_textures.TryGetValue(name, out Texture t) ? t : null; }
		public void SetTextureOffset(string name, Vector2 value) { m_offsets[name] = value; }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public sealed class Texture2D : Texture { }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool isPowerOfTwo { get; set; }
		/// <summary>
		/// Reports success without creating anything. Unity's Create makes the texture on the
		/// graphics device and returns false if it cannot.
		/// </summary>
		public bool Create() { return true; }
		/// <summary>
		/// Frees nothing here, while Unity's Release drops the texture's memory on the graphics
		/// device.
		/// </summary>
		public void Release() { }
	}

	// Nothing is decoded: playing only flips the flag.
	public sealed class MovieTexture : Texture
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class Font : Object { }

	public sealed class Mesh : Object
	{
		public Mesh() { name = ""; }
		internal Bounds bounds { get; set; }
		internal Mesh Copy() { return new Mesh { name = name + " Instance", bounds = bounds }; }
	}

	public sealed class MeshFilter : Component
	{
		private Mesh m_shared;
		private bool m_instanced;

		public Mesh sharedMesh { get { return m_shared; } set { m_shared = value; m_instanced = false; } }

		// As in Unity, reading mesh gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (!m_instanced) { m_shared = m_shared != null ? m_shared.Copy() : new Mesh(); m_instanced = true; }
				return m_shared;
			}
			set { sharedMesh = value; }
		}

		internal override void ResetCopiedState() { m_instanced = false; }
	}

	public class Renderer : Component
	{
		private Material[] m_materials = new Material[0];
		private HashSet<Material> m_instances = new HashSet<Material>();

		public bool enabled { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public int sortingOrder { get; set; }
		public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
		// Nothing is drawn: the world bounds are what the host sets (a zero box at the origin by default).
		public Bounds bounds { get; set; }

		internal override void ResetCopiedState()
		{
			m_materials = (Material[])m_materials.Clone();
			m_instances = new HashSet<Material>();
		}

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}

		// As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
		public Material material
		{
			get { return m_materials.Length > 0 ? Instance(0) : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { for (int i = 0; i < m_materials.Length; i++) Instance(i); return (Material[])m_materials.Clone(); }
			set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		private Material Instance(int index)
		{
			Material m = m_materials[index];
			if (m == null || m_instances.Contains(m)) return m;
			Material copy = new Material(m) { name = m.name + " (Instance)" };
			m_instances.Add(copy);
			return m_materials[index] = copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public sealed class Skybox : Behaviour { }
}

namespace UnityEngine.Rendering
{
	public enum CameraEvent
	{
		BeforeDepthTexture = 0, AfterDepthTexture, BeforeDepthNormalsTexture, AfterDepthNormalsTexture,
		BeforeGBuffer, AfterGBuffer, BeforeLighting, AfterLighting, BeforeFinalPass, AfterFinalPass,
		BeforeForwardOpaque, AfterForwardOpaque, BeforeImageEffectsOpaque, AfterImageEffectsOpaque,
		BeforeSkybox, AfterSkybox, BeforeForwardAlpha, AfterForwardAlpha, BeforeImageEffects,
		AfterImageEffects, AfterEverything
	}

	public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2 }
	public enum LightShadowResolution { FromQualitySettings = -1, Low = 0, Medium = 1, High = 2, VeryHigh = 3 }

	// Records the draws it is asked for; nothing runs them.
	public class CommandBuffer
	{
		private readonly List<(Renderer renderer, Material material, int submesh)> m_draws = new List<(Renderer, Material, int)>();
		public string name { get; set; } = "";
		public void Clear() { m_draws.Clear(); }
		public void DrawRenderer(Renderer renderer, Material material, int submeshIndex = 0) { m_draws.Add((renderer, material, submeshIndex)); }
	}
}
