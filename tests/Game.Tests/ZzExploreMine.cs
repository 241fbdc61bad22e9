using System;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using Xunit.Abstractions;

public class ZzExploreMine : EngineTest
{
	private readonly ITestOutputHelper m_out;
	public ZzExploreMine(ITestOutputHelper o) { m_out = o; }

	[Fact]
	public void Explore()
	{
		var gm0 = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Frames(2);
		PlayerLoop.Reset(); PlayerLoop.SetRoot(m_root);
		GamePad.SetStateForTest(PlayerIndex.One, true);
		var gm = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Debug.logger.logEnabled = true;
		var rumble = new _15C6DD6D9.T_A797A44A { Duration = 5f, LeftMotorStrength = 0.6f, RightMotorStrength = 0.6f, Pulse = true, PulseDuration = 0.5f, PulsePauseDuration = 0.25f };
		rumble.Started();
		for (int i = 0; i < 8; i++) { Frames(1, 0.125f); GamePad.GetVibrationForTest(PlayerIndex.One, out float l, out _); m_out.WriteLine(i + " " + l + " paused " + gm.m_rumbleManager.PauseRumbles + " dis " + gm.m_rumbleManager.Disable); }
		foreach (var l in PlayerLoop.Log.Where(x => !x.Contains("main timeline")).Take(40)) m_out.WriteLine(l.Length > 300 ? l.Substring(0, 300) : l);
		GamePad.SetStateForTest(PlayerIndex.One, false);
	}
}
