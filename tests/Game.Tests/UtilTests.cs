using System;
using UnityEngine;
using Xunit;

public class UtilTests : EngineTest
{
	// UTIL-1
	[Fact]
	public void SetAttributeWritesTheFieldPickedByClassAndPropertyIds()
	{
		var wet = Place<T_6FC2A254>(new GameObject("wet"));
		T_65A0379D.SetAttributeFloat(wet, 1875026516u, 3840109956u, 0.4f);
		Assert.Equal(0.4f, wet.m_wetStrength);
		Assert.DoesNotContain("Unknown Class or Property", PlayerLoop.Log);

		T_65A0379D.SetAttributeFloat(wet, 1875026516u, 1u, 0.9f);
		T_65A0379D.SetAttributeFloat(wet, 7u, 3840109956u, 0.9f);
		T_65A0379D.SetAttributeVector2(wet, 1875026516u, 3840109956u, Vector2.one);
		Assert.Equal(0.4f, wet.m_wetStrength);
		Assert.Equal(3, PlayerLoop.Log.FindAll(l => l == "Unknown Class or Property").Count);
	}

	// UTIL-2
	[Fact]
	public void DebugOutputRoutesEveryChannelToTheConsole()
	{
		Type type = typeof(T_65A0379D).Assembly.GetType("_1A25B0A83.DebugOutput");
		var output = (_1A25B0A83.IOutput)Activator.CreateInstance(type, true);
		var errors = 0;
		PlayerLoop.LogWritten += (line, logType) => { if (logType == LogType.Error) errors++; };
		output._145EFAE88("broken", true);
		output._1260ACCFA("careful", false);
		output._12C2FD698("plain", true);
		output._1CEC5F911("bright", false);
		output._140A7A799("Title", "Body");
		output._163A400F1("facts");
		output._1B86EC22A("busy");
		output._182DD07DA();
		output._1E42CA95D();
		Assert.Equal(new[] { "broken", "careful", "plain", "<color=#0000f000>bright</color>", "Dialog: Title", "Dialog: Body", "Info: facts", "Status: busy" }, PlayerLoop.Log);
		Assert.Equal(3, errors);
	}

	// The jitter steps through its four positions on the countdown timer: a first random delay
	// under 0.3 s, then a full 0.3 s after every step.
	[Fact]
	public void JitterStepsOnTheTimerRestartedAfterEachStep()
	{
		var go = new GameObject("jitter");
		var jitter = Place<T_46F34931>(go);
		jitter.SetPosition(new Vector3(10f, 10f, 0f));
		var cycle = new[] { new Vector3(10f, 10f, 0f), new Vector3(11f, 10f, 0f), new Vector3(16f, 5f, 0f), new Vector3(5f, 5f, 0f) };
		int index = Array.IndexOf(cycle, go.transform.localPosition);
		Assert.True(index >= 0);
		Frames(1, 0.3f);
		index = (index + 1) % 4;
		Assert.Equal(cycle[index], go.transform.localPosition);
		Frames(1, 0.2f);
		Assert.Equal(cycle[index], go.transform.localPosition);
		Frames(1, 0.2f);
		index = (index + 1) % 4;
		Assert.Equal(cycle[index], go.transform.localPosition);
	}
}
