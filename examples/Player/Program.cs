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

		// The boot scene: one GameMaster object, its fields as the scene sets them before Awake.
		var gameMaster = new GameObject("GameMaster");
		gameMaster.SetActive(false);
		gameMaster.AddComponent<T_A6E913D1>().m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame;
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
