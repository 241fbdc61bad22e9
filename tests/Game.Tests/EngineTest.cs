using System;
using System.IO;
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

	// A GameMaster as the boot scene places it. The UI-loaded handlers and the UI bundle manager live
	// for the whole process, so a fresh boot starts without those of earlier tests' game masters.
	protected static T_A6E913D1 BootGameMaster()
	{
		T_E7B3064D.s_uiSceneLoaded = null;
		T_1A8A2194.s_bundleManager = null;
		return Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
	}

	// As a scene would: the component's fields are set before its Awake runs.
	protected static T Place<T>(GameObject go, Action<T> setup = null) where T : Component
	{
		bool active = go.activeSelf;
		go.SetActive(false);
		T component = go.AddComponent<T>();
		setup?.Invoke(component);
		go.SetActive(active);
		return component;
	}
}
