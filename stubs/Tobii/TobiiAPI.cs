// Stand-in for the Tobii Unity SDK (eye tracker): no tracker is connected unless a test connects one; gaze and head pose are invalid then.
using UnityEngine;

namespace Tobii.Gaming
{
	public static class TobiiAPI
	{
		public static GazePoint GetGazePoint() { return Internal.TobiiHost.GetInstance().LastGazePoint; }
		public static HeadPose GetHeadPose() { return Internal.TobiiHost.GetInstance().LastHeadPose; }
	}

	public struct GazePoint
	{
		public const float MaxAge = 0.5f;
		public static GazePoint Invalid { get { return new GazePoint(new Vector2(float.NaN, float.NaN), -1f, -1L); } }

		public GazePoint(Vector2 viewport, float timestamp, long preciseTimestamp)
		{
			Viewport = viewport; Timestamp = timestamp; PreciseTimestamp = preciseTimestamp;
		}

		public Vector2 Viewport { get; private set; }
		public float Timestamp { get; private set; }
		public long PreciseTimestamp { get; private set; }
		public bool IsValid { get { return Timestamp >= 0f && !float.IsNaN(Viewport.x) && !float.IsNaN(Viewport.y); } }

		public bool IsRecent() { return IsRecent(MaxAge); }
		public bool IsRecent(float maxAge) { return IsValid && Time.unscaledTime - Timestamp <= maxAge; }
	}

	public struct HeadPose
	{
		public const float MaxAge = 0.5f;
		public static HeadPose Invalid { get { return new HeadPose(Vector3.zero, Quaternion.identity, -1f, -1L); } }

		public HeadPose(Vector3 position, Quaternion rotation, float timestamp, long preciseTimestamp)
		{
			Position = position; Rotation = rotation; Timestamp = timestamp; PreciseTimestamp = preciseTimestamp;
		}

		public Vector3 Position { get; private set; }
		public Quaternion Rotation { get; private set; }
		public float Timestamp { get; private set; }
		public long PreciseTimestamp { get; private set; }
		public bool IsValid { get { return Timestamp >= 0f; } }

		public bool IsRecent() { return IsRecent(MaxAge); }
		public bool IsRecent(float maxAge) { return IsValid && Time.unscaledTime - Timestamp <= maxAge; }
	}

	public struct DisplayInfo
	{
		public static DisplayInfo Invalid { get { return new DisplayInfo(float.NaN, float.NaN); } }

		public DisplayInfo(float displayWidthMm, float displayHeightMm)
		{
			DisplayWidthMm = displayWidthMm; DisplayHeightMm = displayHeightMm;
		}

		public float DisplayWidthMm { get; private set; }
		public float DisplayHeightMm { get; private set; }
		public bool IsValid { get { return !float.IsNaN(DisplayWidthMm) && !float.IsNaN(DisplayHeightMm); } }
	}
}

namespace Tobii.Gaming.Internal
{
	public struct FocusedObject
	{
		public static FocusedObject Invalid { get { return new FocusedObject(null); } }

		public FocusedObject(GameObject gameObject) { GameObject = gameObject; }

		public GameObject GameObject { get; private set; }
		public bool IsValid { get { return GameObject != null; } }
	}

	public struct GameViewInfo
	{
		public static GameViewInfo DefaultGameViewInfo { get { return new GameViewInfo(new Rect(0f, 0f, 1f, 1f)); } }

		public GameViewInfo(Rect normalizedGameViewBounds) { NormalizedGameViewBounds = normalizedGameViewBounds; }

		public Rect NormalizedGameViewBounds { get; private set; }
	}

	// The SDK returns it as ITobiiHost; that interface is internal to the game assembly here, so the class itself is returned.
	public sealed class TobiiHost
	{
		private static TobiiHost s_instance;

		private bool m_connected;
		private GazePoint m_gaze = GazePoint.Invalid;
		private HeadPose m_head = HeadPose.Invalid;

		public static TobiiHost GetInstance() { MakeSureInitialized(); return s_instance; }
		public static void MakeSureInitialized() { if (s_instance == null) s_instance = new TobiiHost(); }

		/// <summary>
		/// Always true here, even after Shutdown.
		/// </summary>
		public bool IsInitialized { get { return true; } }
		public bool IsUpdating { get { return m_connected; } }
		/// <summary>
		/// A connected tracker always reports a fixed 531 by 299 mm display here; the SDK reports
		/// the monitor the tracker is set up for.
		/// </summary>
		public DisplayInfo DisplayInfo { get { return m_connected ? new DisplayInfo(531f, 299f) : DisplayInfo.Invalid; } }
		/// <summary>
		/// Always the whole screen here, whatever the window.
		/// </summary>
		public GameViewInfo GameViewInfo { get { return GameViewInfo.DefaultGameViewInfo; } }
		internal GazePoint LastGazePoint { get { return m_connected ? m_gaze : GazePoint.Invalid; } }
		internal HeadPose LastHeadPose { get { return m_connected ? m_head : HeadPose.Invalid; } }

		public void Shutdown() { m_connected = false; }

		// Test hooks (no game or host code calls them): connect or disconnect a tracker, and feed it a
		// gaze point and head pose stamped with the current unscaled time.
		public static void ConnectForTest(bool connected)
		{
			TobiiHost host = GetInstance();
			host.m_connected = connected;
			if (!connected) { host.m_gaze = GazePoint.Invalid; host.m_head = HeadPose.Invalid; }
		}

		public static void FeedForTest(Vector2 gazeViewport, Vector3 headPosition, Quaternion headRotation)
		{
			TobiiHost host = GetInstance();
			long now = (long)(Time.unscaledTime * 1000000.0);
			host.m_gaze = new GazePoint(gazeViewport, Time.unscaledTime, now);
			host.m_head = new HeadPose(headPosition, headRotation, Time.unscaledTime, now);
		}
	}
}
