using System.Collections.Generic;
using UnityEngine;
using Xunit;
using _19480244B;
using _15C6DD6D9;
using DialogNodes;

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
		eyes.materials = new[] { new Material(Shader.Find("Custom/RedEyeShader")) };
		var tears = Place<T_74D0D8D7>(new GameObject("character"), t => { t.m_head = head; t.m_eyes = eyes; });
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

	private static AnimationNode Clip(string name)
	{
		return new AnimationNode { clipName = name, animAsset = new Projects.ReferencedAsset { m_asset = new AnimationClip { name = name, length = 1f } } };
	}

	// CHAR-5
	[Fact]
	public void EmotionEventsShareTheFaceBudgetAndSetTheStrongestPoses()
	{
		var lead = new GameObject("character");
		var face = new GameObject("Face_Root");
		face.transform.SetParent(lead.transform);
		lead.AddComponent<T_FBE2EFC2>().m_faceRoot = face.transform;
		var animation = lead.AddComponent<Animation>();
		var poses = new EmotionPoseAnimationSet { poseAnimations = new[] { new PoseAnimation { poseAnim = Clip("E_Smile") }, new PoseAnimation { poseAnim = Clip("E_Frown") } } };
		var actor = new Actor { nodeName = "lead" };
		actor.m_children.Add(poses);
		var anims = new List<AnimInfo>();
		var handler = new T_F181330C(ref anims, lead, animation, actor);
		Assert.Equal(new[] { "E_Smile", "E_Frown" }, anims.ConvertAll(a => a.m_name));

		var happy = new ActorEmotionEvent { startTime = 0f, duration = 2f, crossFade = 0.5f, blend = 0.8f, emotionWeight = new List<float> { 1f, 0.5f } };
		handler.ResetSortedWeightObjects();
		Assert.Equal(0.6f, handler.HandleEmotionEvent(ref anims, happy, 1f, 1f), 4);
		handler.ProcessWeights(ref anims, 0);
		Assert.Equal(0.4f, anims[0].m_weight, 4);
		Assert.Equal(0.2f, anims[1].m_weight, 4);
		handler.ResetSortedWeightObjects();
		handler.ProcessWeights(ref anims, T_F181330C.MAX_NUM_ANIMS_ALLOWED);
		Assert.Equal(0.4f, anims[0].m_weight, 4);

		var broken = new EmotionPoseAnimationSet { poseAnimations = new[] { new PoseAnimation { nodeName = "pout", poseAnim = new AnimationNode { clipName = "E_Pout" } } } };
		var other = new Actor { nodeName = "bob" };
		other.m_children.Add(broken);
		var noFace = new List<AnimInfo>();
		var mute = new T_F181330C(ref noFace, lead, animation, other);
		Assert.Contains(PlayerLoop.Log, l => l.StartsWith("A Face Pose doesn't have a clip") && l.EndsWith("pout"));
		Assert.Equal(1f, mute.HandleEmotionEvent(ref noFace, happy, 1f, 1f));
	}

	// CHAR-6
	[Fact]
	public void LookAtEventsAccumulateTargetAndWeights()
	{
		var lookAt = new T_288628AB();
		var lamp = new _169E4A3E.T_4B84CB26 { localPosition = new Vector3(0f, 1f, 2f) };
		var glance = new ActorLookAtEvent { startTime = 0f, duration = 4f, target = lamp, offset = new Vector3(0f, 0.1f, 0f), headWeight = 0.7f };
		Assert.Equal(0f, lookAt.HandleLookAtEvent(glance, 1f, false, 1f));
		Assert.Equal(new Vector3(0f, 1.1f, 2f), lookAt.mainTargetPos);
		Assert.Equal(0.7f, lookAt.headWeight, 4);
		Assert.True(lookAt.active);

		var late = new ActorLookAtEvent { startTime = 0f, duration = 4f, target = lamp };
		Assert.Equal(0f, lookAt.HandleLookAtEvent(late, 1f, false, 0f));
		Assert.Equal(0.5f, lookAt.HandleLookAtEvent(glance, 9f, false, 0.5f));

		lookAt.ResetLookAts();
		Assert.Equal(Vector3.zero, lookAt.mainTargetPos);
		Assert.Equal(0f, lookAt.headWeight);
		Assert.False(lookAt.active);
	}

	// CHAR-7
	[Fact]
	public void PrerecordedLineGivesVisemeWeightsBetweenItsKeyframes()
	{
		var line = new PrerecordedDialogLineNode
		{
			AnimationTrack = new T_760B8346
			{
				Frames = new List<T_E6DC38C8>
				{
					new T_E6DC38C8 { Time = 0f, Elements = new List<T_7F406960> { new T_7F406960 { VisemeIndex = 2, Weight = 0.2f } } },
					new T_E6DC38C8 { Time = 1f, Elements = new List<T_7F406960> { new T_7F406960 { VisemeIndex = 2, Weight = 0.6f }, new T_7F406960 { VisemeIndex = 0, Weight = 1f } } },
				}
			}
		};
		var weights = new float[4];
		line.GetVisemeWeights(1.5f, 1f, 1f, weights);
		Assert.Equal(0.4f, weights[2], 4);
		Assert.Equal(0.5f, weights[0], 4);
		line.GetVisemeWeights(1.5f, 1f, 0.5f, weights);
		Assert.Equal(0.2f, weights[2], 4);
		line.GetVisemeWeights(3f, 1f, 1f, weights);
		Assert.Equal(0.6f, weights[2], 4);

		var jawSet = new VisemeBoneWeights { boneWeights = new List<BoneWeightEntry> { new BoneWeightEntry { boneName = "Root/Head/Jaw", boneWeight = 0.8f } } };
		jawSet.PostCreate();
		Assert.Equal(0.8f, jawSet.GetBoneWeight("Jaw"));
		Assert.Equal(0f, jawSet.GetBoneWeight("Lip"));
	}

	// CHAR-8
	[Fact]
	public void PosesBlendPerBoneByTheirMask()
	{
		var left = new T_9DCAD687("Jaw", Vector3.zero, Vector3.one, Quaternion.identity);
		var right = new T_9DCAD687("Jaw", new Vector3(2f, 0f, 0f), Vector3.one, Quaternion.identity);
		Assert.Equal(new Vector3(1f, 0f, 0f), T_9DCAD687.Blend(left, right, 0.5f).GetPosition());
		Assert.Equal(Vector3.zero, T_9DCAD687.Blend(left, right, 0.00005f).GetPosition());

		var mask = new VisemeBoneWeights { boneWeights = new List<BoneWeightEntry> { new BoneWeightEntry { boneName = "Head/Jaw", boneWeight = 0.5f } } };
		mask.PostCreate();
		T_9DCAD687[] blended = T_9DCAD687.BlendArray(new[] { left }, new[] { right }, mask, 0.5f);
		Assert.Equal(new Vector3(0.5f, 0f, 0f), blended[0].GetPosition());

		var bones = new[] { new GameObject("a").transform, new GameObject("b").transform };
		Assert.ThrowsAny<System.Exception>(() => T_9DCAD687.ApplyToTransformArray(new[] { right }, bones));
		Assert.Equal(Vector3.zero, bones[0].localPosition);
	}
}

