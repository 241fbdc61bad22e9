// Stand-in for UnityEngine (Unity engine): AudioListener, GUITexture, SystemInfo, StackTraceUtility
// and WWW; they store what is set, nothing is heard, drawn or downloaded.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public sealed class AudioListener : Behaviour { }

	// Its screen rectangle is worked out as Unity does: the transform's position and scale are
	// fractions of the screen, pixelInset adds pixels.
	public sealed class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }

		private Rect ScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = Screen.width, h = Screen.height;
			float sw = s.x * w, sh = s.y * h;
			Rect inset = pixelInset;
			return new Rect(p.x * w - sw * 0.5f + inset.x, p.y * h - sh * 0.5f + inset.y, sw + inset.width, sh + inset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return enabled && gameObject.activeInHierarchy && ScreenRect().Contains(screenPosition); }
	}

	// The stand-in has no graphics device: it reports Unity's "Null Device"; the shader level is that
	// of the Direct3D 11 class cards the game was built for.
	public static class SystemInfo
	{
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsShaderLevel { get; set; } = 50;
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string processorType { get { return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? RuntimeInformation.ProcessArchitecture.ToString(); } }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new System.Diagnostics.StackTrace(1, true).ToString(); }
	}

	// The game only disposes of one; nothing is downloaded.
	public sealed class WWW : IDisposable
	{
		public void Dispose() { }
	}
}
