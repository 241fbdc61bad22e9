// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes load by name as empty scenes (the
// game's scenes are not in the repo); loads and unloads finish on the next frame and raise their events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		private readonly int m_handle;
		internal Scene(int handle) { m_handle = handle; }

		public int handle { get { return m_handle; } }
		public string name { get { return SceneManager.Data(m_handle)?.name; } }
		/// <summary>
		/// Gives the scene name here; Unity gives the scene's asset path.
		/// </summary>
		public string path { get { return SceneManager.Data(m_handle)?.name; } }
		public bool isLoaded { get { return SceneManager.Data(m_handle)?.loaded ?? false; } }
		/// <summary>
		/// Always -1 here; Unity gives the scene's index in the build settings and -1 only for
		/// scenes not in them.
		/// </summary>
		public int buildIndex { get { return -1; } }
		public bool IsValid() { return SceneManager.Data(m_handle) != null; }

		public GameObject[] GetRootGameObjects()
		{
			int h = m_handle;
			return GameObject.s_all.Where(g => Object.Alive(g) && (object)g.transform.parent == null && g.m_sceneHandle == h).ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return m_handle; }
	}

	public static class SceneManager
	{
		internal sealed class SceneData { public int handle; public string name; public bool loaded; }

		private static readonly List<SceneData> s_scenes = new List<SceneData>();
		private static readonly List<Action> s_pending = new List<Action>();
		private static int s_nextHandle = 1;
		private static int s_active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		static SceneManager() { Reset(); }

		internal static int ActiveHandle { get { return s_active; } }
		internal static SceneData Data(int handle) { return s_scenes.FirstOrDefault(s => s.handle == handle); }

		internal static void Reset()
		{
			s_scenes.Clear();
			s_pending.Clear();
			s_active = Create("Boot").handle;
		}

		private static Scene Create(string name)
		{
			var data = new SceneData { handle = s_nextHandle++, name = name, loaded = true };
			s_scenes.Add(data);
			return new Scene(data.handle);
		}

		public static int sceneCount { get { return s_scenes.Count; } }
		public static Scene GetActiveScene() { return new Scene(s_active); }
		public static Scene GetSceneAt(int index) { return new Scene(s_scenes[index].handle); }
		public static Scene GetSceneByName(string name) { return new Scene(s_scenes.FirstOrDefault(s => s.name == name)?.handle ?? 0); }

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			Scene previous = GetActiveScene();
			s_active = scene.handle;
			activeSceneChanged?.Invoke(previous, scene);
			return true;
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			if (!scene.IsValid() || (object)go.transform.parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
			go.m_sceneHandle = scene.handle;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			s_pending.Add(() =>
			{
				if (mode == LoadSceneMode.Single)
					foreach (SceneData old in s_scenes.ToArray()) Unload(old);
				Scene scene = Create(sceneName);
				if (mode == LoadSceneMode.Single) s_active = scene.handle;
				op.Finish();
				sceneLoaded?.Invoke(scene, mode);
			});
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (!scene.IsValid() || s_scenes.Count < 2) return null;
			var op = new AsyncOperation();
			s_pending.Add(() => { SceneData data = Data(scene.handle); if (data != null) Unload(data); op.Finish(); });
			return op;
		}

		private static void Unload(SceneData data)
		{
			var scene = new Scene(data.handle);
			foreach (GameObject go in scene.GetRootGameObjects()) go.DestroyNow();
			s_scenes.Remove(data);
			data.loaded = false;
			if (s_active == data.handle && s_scenes.Count > 0) s_active = s_scenes[0].handle;
			sceneUnloaded?.Invoke(scene);
		}

		internal static void RunPending()
		{
			Action[] pending = s_pending.ToArray();
			s_pending.Clear();
			foreach (Action a in pending) a();
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// Ignored here; in Unity, false holds a scene load at progress 0.9 until it is set back to
		/// true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event System.Action<AsyncOperation> completed;

		internal void Finish()
		{
			isDone = true;
			completed?.Invoke(this);
		}
	}
}
