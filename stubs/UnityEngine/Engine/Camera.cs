// Stand-in for UnityEngine (Unity engine): Camera with real projection math from its transform and
// settings over Screen's size; stores what is set, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

	public class Camera : Behaviour
	{
		private Matrix4x4? m_worldToCamera;
		private Matrix4x4? m_projection;
		private float? m_aspect;
		private Dictionary<CameraEvent, List<CommandBuffer>> m_commandBuffers = new Dictionary<CameraEvent, List<CommandBuffer>>();

		internal override void ResetCopiedState()
		{
			base.ResetCopiedState();
			m_commandBuffers = m_commandBuffers.ToDictionary(kv => kv.Key, kv => kv.Value.ToList());
		}

		// The first enabled camera tagged "MainCamera", as Unity finds it.
		public static Camera main
		{
			get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && ((Camera)c).CompareTag("MainCamera")); }
		}

		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public RenderTexture targetTexture { get; set; }
		public int targetDisplay { get; set; }
		public bool hdr { get; set; }
		public bool useOcclusionCulling { get; set; } = true;

		// Reverts the settings to Unity's defaults.
		public void Reset()
		{
			fieldOfView = 60f; nearClipPlane = 0.3f; farClipPlane = 1000f; orthographic = false; orthographicSize = 5f;
			depth = 0f; rect = new Rect(0f, 0f, 1f, 1f); m_worldToCamera = null; m_projection = null; m_aspect = null;
		}

		internal Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin), y0 = Mathf.Clamp01(r.yMin), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
				return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
			}
		}

		public float aspect
		{
			get { if (m_aspect.HasValue) return m_aspect.Value; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
			set { m_aspect = value; }
		}

		// Camera space looks down -z (OpenGL convention), as in Unity.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				if (m_worldToCamera.HasValue) return m_worldToCamera.Value;
				Matrix4x4 flip = Matrix4x4.identity;
				flip.m22 = -1f;
				return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
			set { m_worldToCamera = value; }
		}

		private Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_projection.HasValue) return m_projection.Value;
				if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
				float h = orthographicSize, w = h * aspect;
				return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
			}
			set { m_projection = value; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
			float w = clip.w != 0f ? clip.w : 1f;
			Rect p = pixelRect;
			return new Vector3(p.x + (clip.x / w + 1f) * 0.5f * p.width, p.y + (clip.y / w + 1f) * 0.5f * p.height, -c.z);
		}

		// z of the screen point is the distance in front of the camera, in world units.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float nx = p.width != 0f ? (position.x - p.x) / p.width * 2f - 1f : 0f;
			float ny = p.height != 0f ? (position.y - p.y) / p.height * 2f - 1f : 0f;
			Vector3 onNear = projectionMatrix.inverse.MultiplyPoint(new Vector3(nx, ny, -1f));
			Vector3 c = orthographic || onNear.z == 0f ? new Vector3(onNear.x, onNear.y, -position.z) : onNear * (position.z / -onNear.z);
			return cameraToWorldMatrix.MultiplyPoint3x4(c);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 a = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 b = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Rect p = pixelRect;
			return ScreenPointToRay(new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z));
		}

		// A projection whose near plane is the given camera-space plane (Lengyel's oblique clipping).
		public Matrix4x4 CalculateObliqueMatrix(Vector4 clipPlane)
		{
			Matrix4x4 m = projectionMatrix;
			Vector4 q = m.inverse * new Vector4(Mathf.Sign(clipPlane.x), Mathf.Sign(clipPlane.y), 1f, 1f);
			float d = clipPlane.x * q.x + clipPlane.y * q.y + clipPlane.z * q.z + clipPlane.w * q.w;
			Vector4 c = clipPlane * (2f / d);
			m.m20 = c.x - m.m30;
			m.m21 = c.y - m.m31;
			m.m22 = c.z - m.m32;
			m.m23 = c.w - m.m33;
			return m;
		}

		public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
		{
			if (!m_commandBuffers.TryGetValue(evt, out List<CommandBuffer> list)) m_commandBuffers[evt] = list = new List<CommandBuffer>();
			list.Add(buffer);
		}

		public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer)
		{
			if (m_commandBuffers.TryGetValue(evt, out List<CommandBuffer> list)) list.Remove(buffer);
		}
	}

	public static class GL
	{
		public static bool invertCulling { get; set; }

		// The stand-in's device is OpenGL-like, so the GPU matrix is the projection itself.
		public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) { return proj; }
	}

	// Nothing is rendered here: a capture writes an empty image file where Unity writes the frame.
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename, int superSize = 1) { System.IO.File.WriteAllBytes(filename, new byte[0]); }
	}

	public static class Screen
	{
		private static readonly Resolution s_desktop = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get { return s_desktop; } }

		/// <summary>
		/// A fixed list here; Unity lists the modes the connected monitor supports.
		/// </summary>
		public static Resolution[] resolutions
		{
			get
			{
				return new[] { (1280, 720), (1366, 768), (1600, 900), (1920, 1080) }
					.Select(r => new Resolution { width = r.Item1, height = r.Item2, refreshRate = 60 }).ToArray();
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
		/// <summary>
		/// preferredRefreshRate is ignored here; Unity uses it when choosing a fullscreen display
		/// mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public class Display
	{
		public static Display main { get; } = new Display();
		public int systemWidth { get { return Screen.currentResolution.width; } }
	}

	public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}
}
