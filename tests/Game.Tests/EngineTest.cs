using System;
using System.IO;
using System.Text;
using UnityEngine;

// Each test starts on a fresh engine stand-in, with its paths under a folder of its own.
public abstract class EngineTest : IDisposable
{
	protected readonly string m_root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		PlayerLoop.Reset();
		PlayerLoop.SetRoot(m_root);
	}

	public virtual void Dispose()
	{
		PlayerLoop.Reset();
		if (Directory.Exists(m_root)) Directory.Delete(m_root, true);
	}

	protected static void Frames(int count, float deltaTime = 0.1f)
	{
		for (int i = 0; i < count; i++) PlayerLoop.Frame(deltaTime);
	}

	// A GameMaster as the boot scene places it, with the orbit camera control and the other
	// components the scene gives its object. The UI-loaded handlers and the UI bundle manager live
	// for the whole process, so a fresh boot starts without those of earlier tests' game masters.
	internal static T_A6E913D1 BootGameMaster(Action<GameObject> addToScene = null)
	{
		T_E7B3064D.s_uiSceneLoaded = null;
		T_1A8A2194.s_bundleManager = null;
		return Place<T_A6E913D1>(new GameObject("GameMaster"), g =>
		{
			g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame;
			g.gameObject.AddComponent<T_9D30EC99>();
			addToScene?.Invoke(g.gameObject);
		});
	}

	// A data file as the exporter writes it: JSON, XOR-encoded with the game's own file code.
	internal static string WriteEncoded(string path, string json)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(json);
		T_3EF937CB.DecryptByteInPlace(bytes);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
		return path;
	}

	// The game data file: the data project holding the given episodes, outfits, songs and videos.
	internal static void WriteGameData(params string[] children)
	{
		WriteEncoded(Path.Combine(Application.streamingAssetsPath, "Data", "DataScripts", "GameData.et.bytes"),
			"{\"$type\":\"_15C6DD6D9.T_8BE82202\",\"nodeName\":\"GameData\",\"m_children\":[" + string.Join(",", children) + "]}");
	}

	// As a scene would: the component's fields are set before its Awake runs.
	internal static T Place<T>(GameObject go, Action<T> setup = null) where T : Component
	{
		bool active = go.activeSelf;
		go.SetActive(false);
		T component = go.AddComponent<T>();
		setup?.Invoke(component);
		go.SetActive(active);
		return component;
	}
}
