using System.Collections.Generic;
using UnityEngine;
using Xunit;
using _19480244B;

public class CharacterTests : EngineTest
{
	// CHAR-11
	[Fact]
	public void MotionKeyframesInterpolateBetweenTheKeysAroundTheTime()
	{
		var track = new Vector3TimeSortedList();
		track.AddPoint(1f, new Vector3(2f, 0f, 0f));
		track.AddPoint(0f, Vector3.zero);
		Assert.Equal(new[] { 0f, 1f }, track.Points.ConvertAll(p => p.Time));
		Assert.Equal(new Vector3(1f, 0f, 0f), track.GetInterpolatedValueAtTime(0.5f));
		Assert.Equal(new Vector3(0.5f, 0f, 0f), track.GetInterpolatedValueAtTime(0.25f));
		Assert.Equal(new Vector3(2f, 0f, 0f), track.GetInterpolatedValueAtTime(3f));
	}

	[Fact]
	public void KeyframeListsHoldTheFirstFrameAKeyMarkedNotToInterpolateAndReplaceKeysAtTheSameTime()
	{
		var track = new Vector3TimeSortedList();
		track.AddPoint(0f, Vector3.zero);
		track.AddPoint(1f, new Vector3(4f, 0f, 0f));
		track.AddPoint(1.00005f, new Vector3(2f, 0f, 0f));
		Assert.Equal(2, track.Points.Count);
		Assert.Equal(Vector3.zero, track.GetInterpolatedValueAtTime(0.02f));
		track.Points[1].IgnoreInterpolate = true;
		Assert.Equal(Vector3.zero, track.GetInterpolatedValueAtTime(0.5f));

		var floats = new FloatTimeSortedList();
		floats.AddPoint(new T_963B8065 { Time = 0f, Value = 10f });
		floats.AddPoint(new T_963B8065 { Time = 2f, Value = 20f });
		Assert.Equal(17.5f, floats.GetInterpolatedValueAtTime(1.5f), 4);
		Assert.Equal(10f, floats.GetValueAtTime(1.9f).Value);
	}

	[Fact]
	public void CurvesFollowTheirKeysAndHoldOutsideThem()
	{
		var curve = new _169E4A3E.T_AC451CA3 { x = new[] { 0f, 1f, 3f }, fx = new[] { 0f, 2f, 2f }, fx1 = new[] { 2f, 2f, 0f } };
		Assert.Equal(1f, curve.EvaluateCurve(0.5f), 4);
		Assert.Equal(2f, curve.EvaluateCurve(1f), 4);
		Assert.Equal(0f, curve.EvaluateCurve(-1f));
		Assert.Equal(2f, curve.EvaluateCurve(5f));
	}

	// CHAR-18
	[Fact]
	public void TearsAndRedEyesDriveTheCharacterShaders()
	{
		var head = new GameObject("head").AddComponent<SkinnedMeshRenderer>();
		head.materials = new[] { new Material(Shader.Find("Custom/Hair")), new Material(Shader.Find("Custom/LISCharacterCrying")) };
		var eyes = new GameObject("eyes").AddComponent<SkinnedMeshRenderer>();
		eyes.materials = new[] { new Material(Shader.Find("Dawn/LISRedEyeShader")) };
		var tears = Place<T_74D0D8D7>(new GameObject("chloe"), t => { t.m_head = head; t.m_eyes = eyes; });
		tears.m_tearFade = 0.5f;
		tears.m_wetFade = 0.25f;
		tears.m_redFade = 0.2f;
		tears.m_redEyeWell = 1.5f;
		Frames(1);
		Assert.Equal(new Vector4(0.5f, 0.25f, 0.2f, 0f), head.materials[1].GetVector("_TearsStrength"));
		Vector4 red = eyes.sharedMaterial.GetVector("_RedStrength");
		Assert.Equal(1f, red.x);
		Assert.Equal(0.6f, red.y, 4);
	}
}

