using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ZzExploreMine : EngineTest
{
	private readonly ITestOutputHelper m_out;
	public ZzExploreMine(ITestOutputHelper o) { m_out = o; }

	[Fact]
	public void Explore()
	{
		var gm = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Debug.logger.logEnabled = true;
		Frames(3);
		PlayerLoop.Log.Clear();
		T_4374D5FF.WriteNumber("vol", 0.5f);
		T_4374D5FF.WriteNumber("SubtitleSize", 2);
		T_4374D5FF.WriteNumber("USE_VIBRATION", 0);
		T_4374D5FF.WriteString("KeyBind_Forward", "113");
		try { T_4374D5FF.PrefsInitializedOnLoad(); } catch (Exception e) { m_out.WriteLine("EXC " + e); }
		m_out.WriteLine("sub " + T_2F0DA2D9.SubtitleSize + " rumble disabled " + gm.m_rumbleManager.Disable + " fwd " + string.Join(",", gm.m_inputManager.GetKeyBinding(eGameInput.kMovementYPositive).m_key));
		try { T_4374D5FF.RestoreDefaults(); } catch (Exception e) { m_out.WriteLine("EXC " + e); }
		m_out.WriteLine("after restore: vol " + T_4374D5FF.HasNumberKey("vol") + " sub " + T_4374D5FF.ReadNumber("SubtitleSize", -1) + " " + T_2F0DA2D9.SubtitleSize + " fwd " + T_4374D5FF.ReadString("KeyBind_Forward"));
		string json = System.Text.Encoding.ASCII.GetString(T_4374D5FF.WriteToBuffer());
		m_out.WriteLine(json.Substring(0, Math.Min(400, json.Length)));
		T_4374D5FF.Save();
		Frames(5);
		foreach (var l in PlayerLoop.Log.Take(60)) m_out.WriteLine(l.Length > 300 ? l.Substring(0, 300) : l);
		foreach (var f in Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories)) m_out.WriteLine(f);
		m_out.WriteLine("screen " + Screen.width + "x" + Screen.height + " fs " + Screen.fullScreen + " fps " + Application.targetFrameRate + " q " + Opt_GraphicsPrefs.Video.GetQualityLevel());
	}
}
