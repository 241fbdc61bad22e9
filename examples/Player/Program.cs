// The start: does Unity's part for the game's boot scene and no more. It points the engine's paths
// at a folder, creates the boot scene's GameMaster, runs the player loop frame by frame and prints
// the log, until the game quits or the frame count (first argument, default 600) is reached.
// Usage: dotnet run --project examples/Player -- [frames] [data folder]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
		string root = args.Length > 1 ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
		PlayerLoop.SetRoot(root);
		// The game turns the engine's console logging off in its Awake; the host still prints the log.
		PlayerLoop.LogWritten += (line, type) => { if (!Debug.logger.logEnabled) Console.WriteLine(type == LogType.Log ? line : type + ": " + line); };

		// The boot scene: one GameMaster object, its fields as the scene sets them before Awake, with
		// the components that nothing in the game creates and that it reaches for (timeline manager,
		// keyboard source, mouse manager, Steam start-up, the loading-screen client, the orbit camera
		// control that a camera object in charge of the main camera feeds) and the asset
		// config. The config's encoded
		// block is scene data the repo does not hold, so it falls back to its own defaults; its build
		// check stays in force and quits the game when they do not validate.
		var gameMaster = new GameObject("GameMaster");
		gameMaster.SetActive(false);
		gameMaster.AddComponent<T_A6E913D1>().m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame;
		gameMaster.AddComponent<T_14474339>();
		gameMaster.AddComponent<T_7642E9D5>();
		gameMaster.AddComponent<MouseManager>();
		gameMaster.AddComponent<T_BED54664>();
		gameMaster.AddComponent<PrototyperClient>();
		gameMaster.AddComponent<T_9D30EC99>();
		gameMaster.AddComponent<T_3DD59789>();
		gameMaster.SetActive(true);

		int frame = 0;
		while (frame < frames && !PlayerLoop.QuitRequested)
		{
			PlayerLoop.Frame(1f / 60f);
			frame++;
		}
		Console.WriteLine(PlayerLoop.QuitRequested ? "Player: the game quit after " + frame + " frames." : "Player: ran " + frame + " frames.");
		PlayerLoop.Reset();
		return 0;
	}
}
