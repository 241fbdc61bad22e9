// Stand-in for UnityEngine (Unity engine): the host's handle on the engine. Unity itself runs this
// loop; here the host program (examples/Player) and the tests drive it, frame by frame. The game's
// own code never calls it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<(Object obj, float at)> s_pendingDestroy = new List<(Object, float)>();

		// Every line Debug writes, for the host to read back.
		public static readonly List<string> Log = new List<string>();
		public static event Action<string, LogType> LogWritten;

		public static bool QuitRequested { get; internal set; }

		// Points Application's paths at folders under root (Data/, Data/StreamingAssets, Persistent/).
		public static void SetRoot(string root)
		{
			Application.s_dataPath = Path.Combine(root, "Data");
			Application.s_streamingAssetsPath = Path.Combine(root, "Data", "StreamingAssets");
			Application.s_persistentDataPath = Path.Combine(root, "Persistent");
			Directory.CreateDirectory(Application.s_streamingAssetsPath);
			Directory.CreateDirectory(Application.s_persistentDataPath);
		}

		// Destroys every object and clears time, input and the log: a fresh engine for the next run.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_all.ToArray()) if (go.transform.parent == null) go.DestroyNow();
			GameObject.s_all.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_pendingDestroy.Clear();
			Log.Clear();
			Debug.logger.logEnabled = true;
			Debug.logger.logEnabled = true;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			SceneManagement.SceneManager.Reset();
			AssetBundle.UnloadAllAssetBundles(true);
		}

		public static void Frame() { Frame(1f / 60f); }

		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			SceneManagement.SceneManager.RunPending();
			RunStarts();
			Each(b => Messages.Send(b, "FixedUpdate"));
			RunStarts();
			Each(b => Messages.Send(b, "Update"));
			ResumeCoroutines(false);
			Each(b => Messages.Send(b, "LateUpdate"));
			ResumeCoroutines(true);
			RunDestroys();
			Input.EndFrame();
		}

		// Sends a message to every active and enabled script, as Unity does for OnApplicationFocus,
		// OnApplicationPause and OnApplicationQuit.
		public static void Broadcast(string message, params object[] args) { Each(b => Messages.Send(b, message, args)); }

		// Sends a message to the scripts of one object, as the physics engine does for OnTriggerEnter.
		public static void SendMessage(GameObject target, string message, params object[] args)
		{
			foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
				if (b.isActiveAndEnabled) Messages.Send(b, message, args);
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void ReleaseKey(KeyCode key) { Input.Release(key); }
		public static void SetAxis(string axis, float value) { Input.s_axes[axis] = value; }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
		public static void SetJoystickNames(params string[] names) { Input.s_joystickNames = names; }

		internal static void Register(MonoBehaviour b) { s_behaviours.Add(b); }
		internal static void AddCoroutine(Coroutine c) { s_coroutines.Add(c); }

		internal static void QueueDestroy(Object obj, float delay) { s_pendingDestroy.Add((obj, Time.time + delay)); }

		internal static void WriteLog(string line, LogType type)
		{
			Log.Add(line);
			LogWritten?.Invoke(line, type);
		}

		private static void Each(Action<MonoBehaviour> send)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (b.m_destroyed) { s_behaviours.Remove(b); continue; }
				if (b.gameObject != null && b.m_started && b.isActiveAndEnabled) send(b);
			}
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (b.m_started || b.m_destroyed || b.gameObject == null || !b.isActiveAndEnabled) continue;
				b.m_started = true;
				Messages.Send(b, "Start");
			}
		}

		private static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) { s_coroutines.Remove(c); continue; }
				if (c.WaitsForEndOfFrame == endOfFrame && (endOfFrame || c.Ready())) c.Advance();
			}
		}

		private static void RunDestroys()
		{
			foreach (var pending in s_pendingDestroy.ToArray())
			{
				if (pending.at > Time.time) continue;
				s_pendingDestroy.Remove(pending);
				if (Object.Alive(pending.obj)) pending.obj.DestroyNow();
			}
		}
	}
}
