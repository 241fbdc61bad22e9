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

	// CHAR-16
	[Fact]
	public void MocapObjectEntriesRoundTripTranslateAndRotateThroughTheByteReader()
	{
		var entry = new Mocap.FilmObjectEntry { m_objIndex = 7, m_size = 24 };
		entry.Init(2);
		Quaternion turn = new Quaternion(0.1f, -0.2f, 0.3f, 0.927362f);
		Quaternion flip = new Quaternion(-0.8f, 0.2f, 0.1f, 0.556776f);
		entry.SetTranslate(new Vector3(1.5f, -2.25f, 0.01f), 0);
		entry.SetRotate(turn, 0);
		entry.SetTranslate(new Vector3(-10f, 0f, 3f), 1);
		entry.SetRotate(flip, 1);
		var stream = new System.IO.MemoryStream();
		var writer = new System.IO.BinaryWriter(stream);
		entry.Write(writer);
		string name = new string('a', 150);
		writer.Write(name);
		writer.Write(123456789u);

		var reader = new FileReadBuffer(stream.ToArray());
		var read = new Mocap.FilmObjectEntry();
		read.Read(reader);
		Assert.Equal(7, read.m_objIndex);
		Assert.Equal(24, read.m_size);
		Vector3 position = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		read.ReadTranslate(ref position, reader);
		read.ReadRotate(ref rotation, reader);
		Assert.Equal(new Vector3(1.5f, -2.25f, 0.01f), position);
		Assert.Equal(turn.x, rotation.x, 3);
		Assert.Equal(turn.y, rotation.y, 3);
		Assert.Equal(turn.z, rotation.z, 3);
		Assert.Equal(turn.w, rotation.w, 3);
		read.ReadTranslate(ref position, reader);
		read.ReadRotate(ref rotation, reader);
		Assert.Equal(new Vector3(-10f, 0f, 3f), position);
		Assert.Equal(flip.x, rotation.x, 3);
		Assert.Equal(flip.y, rotation.y, 3);
		Assert.Equal(flip.z, rotation.z, 3);
		Assert.Equal(flip.w, rotation.w, 3);
		Assert.Equal(name, reader.ReadString());
		Assert.Equal(123456789u, reader.ReadUInt32());
		Assert.Equal(reader.Length(), reader.Position());

		Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("out of range"));
		entry.SetTranslate(new Vector3(11f, 0f, 0f), 0);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Error, a short value is out of range"));
	}

	// CHAR-12
	[Fact]
	public void BakerWritesSixtyFramesOfASkeletonIntoAFrameFileAndAHeaderFile()
	{
		var lead = new GameObject("lead");
		var hips = new GameObject("Hips").transform;
		hips.SetParent(lead.transform);
		var spine = new GameObject("Spine").transform;
		spine.SetParent(hips);
		var neck = new GameObject("Neck").transform;
		neck.SetParent(spine);
		new GameObject("Hair").transform.SetParent(neck);
		var skeleton = lead.AddComponent<T_FBE2EFC2>();
		skeleton.m_faceRoot = hips;

		string file = System.IO.Path.Combine(m_root, "bake");
		System.IO.Directory.CreateDirectory(m_root);
		var baker = new _18B699770.T_34C28110();
		baker.StartBakeScene(file);
		Assert.Equal(0, baker.AddObject(skeleton));
		baker.StartBakeSequence("take");
		for (int i = 0; i < 60; i++)
		{
			spine.localPosition = new Vector3(0f, i * 0.01f, 0f);
			baker.BakeFrame();
		}
		baker.SaveBakedScene();
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Wrote test baked anim file " + file));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("CreateBakeVersionNumber can only be used when creating an animation bake"));

		byte[] headerBytes = System.IO.File.ReadAllBytes(file + ".bytes");
		var header = new Mocap.MocapSequenceFileHeader();
		header.Read(new FileReadBuffer(headerBytes));
		Assert.Equal(1, header.m_dataVersion);
		Assert.True(header.m_additiveData);
		Assert.Equal(1, header.m_numObjects);
		Assert.Equal(new[] { "take" }, header.m_sequenceIds);
		Assert.Equal(new[] { 0u }, header.m_sequenceOffsets);
		string names = System.Text.Encoding.UTF8.GetString(headerBytes);
		Assert.Contains("Neck", names);
		Assert.DoesNotContain("Hair", names);

		var frames = new FileReadBuffer(System.IO.File.ReadAllBytes(file + ".str.bytes"));
		var sequence = new Mocap.MocapChunkedSequenceHeader();
		sequence.Read(frames);
		Assert.Equal(60, sequence.m_numFrames);
		Assert.Equal(1, sequence.m_numChunks);
		Assert.Equal(386u, sequence.m_headerSize);
		Assert.Equal(386u + 60 * 46, (uint)frames.Length());
		frames.Seek((int)sequence.m_frameEntries[10].m_offset, System.IO.SeekOrigin.Begin);
		var frame = new Mocap.FilmFrameEntry();
		frame.Read(frames);
		Assert.Equal(10, frame.frameNum);
		Assert.Equal(46u, frame.size);
		var bones = new Mocap.FilmObjectEntry();
		bones.Read(frames);
		Vector3 position = Vector3.one;
		Quaternion rotation = Quaternion.identity;
		bones.ReadTranslate(ref position, frames);
		bones.ReadRotate(ref rotation, frames);
		Assert.Equal(Vector3.zero, position);
		bones.ReadTranslate(ref position, frames);
		Assert.Equal(0.1f, position.y, 4);
	}

	// CHAR-3
	[Fact]
	public void WalkZonesSwapWalkAnimsAndMovingNpcsPushTheMainCharacterAway()
	{
		T_A6E913D1 gm = BootGameMaster();
		Frames(2);
		gm.m_gameModeManager.SetMode(eGameMode.kFreeRoam);

		var bobObject = new GameObject("bob");
		var bobCollider = bobObject.AddComponent<CapsuleCollider>();
		bobCollider.radius = 0.3f;
		var obstacle = bobObject.AddComponent<UnityEngine.AI.NavMeshObstacle>();
		var bob = Place<T_5B6C65BE>(bobObject, n => { n.m_collider = bobCollider; n.m_obstacle = obstacle; });
		Frames(3);
		Assert.True(obstacle.enabled);
		Assert.False(bobCollider.enabled);
		for (int i = 0; i < 3; i++)
		{
			bobObject.transform.position += new Vector3(0f, 0f, 0.1f);
			Frames(1);
		}
		Assert.False(obstacle.enabled);
		Assert.True(bobCollider.enabled);

		var leadObject = new GameObject("lead");
		leadObject.transform.position = new Vector3(0f, 0f, 0.1f);
		var lead = leadObject.AddComponent<T_C3DD66D9>();
		Assert.Same(lead, gm.m_mainCharacter);
		var leadCollider = leadObject.GetComponent<CapsuleCollider>();

		var zone = Place<T_F80B2F8B>(new GameObject("zone"));
		PlayerLoop.SendMessage(zone.gameObject, "OnTriggerEnter", leadCollider);
		Assert.Equal(new CharAnimController.eCharMoveAnim[3], lead.m_currentAnims);
		var walkSet = new GameObject("walkset").AddComponent<CharAnimController>();
		walkSet.m_clips = new AnimationClip[0];
		walkSet.m_motionDataAssets = new TextAsset[0];
		walkSet.m_idleExtras = new AnimationClip[0];
		walkSet.m_walkExtras = new AnimationClip[0];
		lead.ChangeAnimSet(new T_59B7B63D { m_prefabAsset = new Projects.ReferencedAsset { m_asset = walkSet.gameObject } });
		PlayerLoop.SendMessage(zone.gameObject, "OnTriggerStay", leadCollider);
		Assert.Equal(new[] { CharAnimController.eCharMoveAnim.kWalkSlow, CharAnimController.eCharMoveAnim.kWalk, CharAnimController.eCharMoveAnim.kWalkFast }, lead.m_currentAnims);
		PlayerLoop.SendMessage(zone.gameObject, "OnTriggerExit", leadCollider);
		Assert.Equal(new[] { CharAnimController.eCharMoveAnim.kWalkSlow, CharAnimController.eCharMoveAnim.kWalk, CharAnimController.eCharMoveAnim.kJog }, lead.m_currentAnims);

		PlayerLoop.SendMessage(bobObject, "OnTriggerEnter", leadCollider);
		Assert.Same(bob, lead.m_nearestChar);
		Assert.False(lead.m_pushAnim);
		Assert.Equal(0.3f - 0.8f, leadObject.transform.position.z, 4);

		leadObject.transform.position = new Vector3(0f, 0f, 0.6f);
		PlayerLoop.SendMessage(bobObject, "OnTriggerStay", leadCollider);
		Assert.True(lead.m_pushAnim);
		Assert.Equal(0.6f, leadObject.transform.position.z, 4);
		PlayerLoop.SendMessage(bobObject, "OnTriggerStay", leadCollider);
		Assert.DoesNotContain("EnforcePush!", PlayerLoop.Log);
		Frames(2, 0.06f);
		PlayerLoop.SendMessage(bobObject, "OnTriggerStay", leadCollider);
		Assert.Contains("EnforcePush!", PlayerLoop.Log);
	}
}
