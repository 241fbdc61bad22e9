using System;
using System.Collections.Generic;
using System.Reflection;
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

	private static T_A6E913D1 Boot()
	{
		var gm = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Debug.logger.logEnabled = true;
		return gm;
	}

	// UTIL-3
	[Fact]
	public void WeightedShuffleDrawsEachResultAsOftenAsItsCountBeforeRefilling()
	{
		var shuffle = new WH_WeightedShuffle();
		MethodInfo pick = typeof(WH_WeightedShuffle).GetMethod("pickRandomResult", BindingFlags.NonPublic | BindingFlags.Instance);
		shuffle.Init(new[] { 2, 1 });
		for (int round = 0; round < 3; round++)
		{
			var drawn = new List<int>();
			for (int i = 0; i < 3; i++) drawn.Add((int)pick.Invoke(shuffle, null));
			drawn.Sort();
			Assert.Equal(new[] { 0, 0, 1 }, drawn);
		}
		shuffle.Init(new[] { 0 });
		var error = Assert.Throws<TargetInvocationException>(() => pick.Invoke(shuffle, null));
		Assert.IsType<IndexOutOfRangeException>(error.InnerException);
	}

	// Named events: a story command fires a name with its argument to every callback registered
	// under it; a destroyed listener has removed itself.
	[Fact]
	public void StoryCommandEventsReachTheListenersRegisteredUnderTheirName()
	{
		Boot();
		var lampA = new GameObject("lampA");
		lampA.AddComponent<Light>();
		lampA.AddComponent<T_29D26423>();
		var lampB = new GameObject("lampB");
		lampB.AddComponent<Light>().enabled = false;
		lampB.AddComponent<T_29D26423>();
		Frames(1);
		var toggle = new STGeneralCommand { flags = new List<string> { "toggle", "lights" } };
		toggle.Do(null);
		Assert.False(lampA.GetComponent<Light>().enabled);
		Assert.True(lampB.GetComponent<Light>().enabled);
		new STGeneralCommand { flags = new List<string> { "toggle", "doors" } }.Do(null);
		new STGeneralCommand { flags = new List<string> { "lights" } }.Do(null);
		Assert.False(lampA.GetComponent<Light>().enabled);

		UnityEngine.Object.Destroy(lampA);
		Frames(1);
		toggle.Do(null);
		Assert.False(lampB.GetComponent<Light>().enabled);
	}

	// UTIL-7
	[Fact]
	public void BoneListIsRefreshedFromTheRigOnlyWhenItChanged()
	{
		var rig = new GameObject("Root");
		var hips = new GameObject("Hips");
		hips.transform.SetParent(rig.transform);
		var spine = new GameObject("Spine");
		spine.transform.SetParent(hips.transform);
		var bones = rig.AddComponent<T_FBE2EFC2>();
		bones.UpdateBoneList(true);
		Assert.Equal(new[] { "Hips", "Spine" }, bones.m_boneList);
		Assert.Equal("Root/Hips/Spine", T_FBE2EFC2.GetFullTransformPath(spine.transform));
		Assert.Equal(3, T_FBE2EFC2.GetTransformDepth(spine.transform));

		List<string> kept = bones.m_boneList;
		bones.UpdateBoneList(true);
		Assert.Same(kept, bones.m_boneList);
		UnityEngine.Object.DestroyImmediate(hips);
		bones.UpdateBoneList(true);
		Assert.Same(kept, bones.m_boneList);
	}
}
