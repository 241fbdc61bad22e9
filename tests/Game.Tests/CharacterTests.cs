/*
 * Checks the character systems by building objects in code, advancing the engine with Frames and
 * reading state or messages from PlayerLoop.Log. It covers keyframe and curve tracks, face and eye
 * shader values, emotion, look-at and viseme weights, per-bone pose blending, the mocap byte
 * format, and the baker and streaming players that write and read that format. It also covers walk
 * zones and NPC pushing, anim sets and props, outfits, actor timeline clips, root-motion walks,
 * behaviors and free-roam movement. The Bake helper writes a real take that the baked-animation
 * tests load back, so they depend on the baker's output. Tests that use the GameMaster boot it and
 * let two frames pass before calling its managers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using _19480244B;
using _15C6DD6D9;
using DialogNodes;

/// <summary>
/// Every test here uses the EngineTest harness: Place to add a component with fields set before it
/// starts, Frames to step the engine, and PlayerLoop.Log to check which messages were logged.
/// </summary>
public class CharacterTests : EngineTest
{
	// CHAR-11
	[Fact]
	public void MotionKeyframesInterpolateBetweenTheKeysAroundTheTime()
	{
		// Points are added out of order to show that the list sorts by time, whatever the order
		// they arrive in.
		var track = new Vector3TimeSortedList();
		track.AddPoint(1f, new Vector3(2f, 0f, 0f));
		track.AddPoint(0f, Vector3.zero);
		// Shows the list now holds the points in ascending time order, even though the key at 1
		// was added first.
		Assert.Equal(new[] { 0f, 1f }, track.Points.ConvertAll(p => p.Time));
		// Linear interpolation between (0, 0) and (1, 2): at 0.5 x is 1, and at 0.25 x is 0.5.
		Assert.Equal(new Vector3(1f, 0f, 0f), track.GetInterpolatedValueAtTime(0.5f));
		Assert.Equal(new Vector3(0.5f, 0f, 0f), track.GetInterpolatedValueAtTime(0.25f));
		// A time past the last key holds the last value instead of extrapolating.
		Assert.Equal(new Vector3(2f, 0f, 0f), track.GetInterpolatedValueAtTime(3f));
	}

	[Fact]
	public void KeyframeListsHoldTheFirstFrameAKeyMarkedNotToInterpolateAndReplaceKeysAtTheSameTime()
	{
		var track = new Vector3TimeSortedList();
		track.AddPoint(0f, Vector3.zero);
		track.AddPoint(1f, new Vector3(4f, 0f, 0f));
		// A key only 0.00005 after an existing one counts as the same time and replaces it, so the
		// count stays at 2.
		track.AddPoint(1.00005f, new Vector3(2f, 0f, 0f));
		Assert.Equal(2, track.Points.Count);
		// The expected value at 0.02 is exactly zero, not the 0.04 a plain interpolation toward x
		// = 2 would give, so the value near the first key is held.
		Assert.Equal(Vector3.zero, track.GetInterpolatedValueAtTime(0.02f));
		// With IgnoreInterpolate set on the second key, the first key's value is held all the way
		// up to it.
		track.Points[1].IgnoreInterpolate = true;
		Assert.Equal(Vector3.zero, track.GetInterpolatedValueAtTime(0.5f));

		var floats = new FloatTimeSortedList();
		floats.AddPoint(new T_963B8065 { Time = 0f, Value = 10f });
		floats.AddPoint(new T_963B8065 { Time = 2f, Value = 20f });
		// Linear between (0, 10) and (2, 20): at 1.5 that is 10 + 0.75 × 10 = 17.5.
		Assert.Equal(17.5f, floats.GetInterpolatedValueAtTime(1.5f), 4);
		// GetValueAtTime returns the key at or before the time without blending, so 1.9 still
		// gives the value 10 from the key at 0.
		Assert.Equal(10f, floats.GetValueAtTime(1.9f).Value);
	}

	[Fact]
	public void CurvesFollowTheirKeysAndHoldOutsideThem()
	{
		// Three keys at x = 0, 1 and 3, with values in fx and the extra numbers in fx1.
		var curve = new _169E4A3E.T_AC451CA3 { x = new[] { 0f, 1f, 3f }, fx = new[] { 0f, 2f, 2f }, fx1 = new[] { 2f, 2f, 0f } };
		// Halfway between the first two keys, the curve gives 1, midway between their values 0 and
		// 2.
		Assert.Equal(1f, curve.EvaluateCurve(0.5f), 4);
		Assert.Equal(2f, curve.EvaluateCurve(1f), 4);
		// Before the first key the curve holds 0, and after the last key it holds 2.
		Assert.Equal(0f, curve.EvaluateCurve(-1f));
		Assert.Equal(2f, curve.EvaluateCurve(5f));
	}

	// CHAR-18
	[Fact]
	public void TearsAndRedEyesDriveTheCharacterShaders()
	{
		var head = new GameObject("head").AddComponent<SkinnedMeshRenderer>();
		// The crying values go to the material in slot 1, so the hair material in slot 0 is there
		// to check that the right slot is found.
		head.materials = new[] { new Material(Shader.Find("Custom/Hair")), new Material(Shader.Find("Custom/LISCharacterCrying")) };
		var eyes = new GameObject("eyes").AddComponent<SkinnedMeshRenderer>();
		eyes.materials = new[] { new Material(Shader.Find("Custom/RedEyeShader")) };
		// Place sets both renderers before the component starts, so its first update already has
		// them.
		var tears = Place<T_74D0D8D7>(new GameObject("character"), t => { t.m_head = head; t.m_eyes = eyes; });
		tears.m_tearFade = 0.5f;
		tears.m_wetFade = 0.25f;
		tears.m_redFade = 0.2f;
		tears.m_redEyeWell = 1.5f;
		Frames(1);
		// The tear, wet and red fades go into x, y and z of _TearsStrength, and w stays 0.
		Assert.Equal(new Vector4(0.5f, 0.25f, 0.2f, 0f), head.materials[1].GetVector("_TearsStrength"));
		Vector4 red = eyes.sharedMaterial.GetVector("_RedStrength");
		Assert.Equal(1f, red.x);
		// The eye shader's _RedStrength is expected to be (1, 0.6) in x and y for the red fade 0.2
		// and well 1.5 set above.
		Assert.Equal(0.6f, red.y, 4);
	}

	private static AnimationNode Clip(string name)
	{
		// A one-second clip that the pose and timeline handlers can find by the name in both
		// clipName and the clip asset.
		return new AnimationNode { clipName = name, animAsset = new Projects.ReferencedAsset { m_asset = new AnimationClip { name = name, length = 1f } } };
	}

	// CHAR-5
	[Fact]
	public void EmotionEventsShareTheFaceBudgetAndSetTheStrongestPoses()
	{
		var lead = new GameObject("character");
		var face = new GameObject("Face_Root");
		face.transform.SetParent(lead.transform);
		// The face root must lie under the character and be set on the skeleton component, as the
		// emotion handler finds the face through it.
		lead.AddComponent<T_FBE2EFC2>().m_faceRoot = face.transform;
		var animation = lead.AddComponent<Animation>();
		var poses = new EmotionPoseAnimationSet { poseAnimations = new[] { new PoseAnimation { poseAnim = Clip("E_Smile") }, new PoseAnimation { poseAnim = Clip("E_Frown") } } };
		var actor = new Actor { nodeName = "lead" };
		actor.m_children.Add(poses);
		var anims = new List<AnimInfo>();
		// Building the handler fills anims with one entry per pose clip, in the set's order, and
		// the later weight indices refer to that order.
		var handler = new T_F181330C(ref anims, lead, animation, actor);
		Assert.Equal(new[] { "E_Smile", "E_Frown" }, anims.ConvertAll(a => a.m_name));

		// Evaluated at time 1, past the 0.5 cross-fade, with blend 0.8 and weights 1 and 0.5 for
		// smile and frown.
		var happy = new ActorEmotionEvent { startTime = 0f, duration = 2f, crossFade = 0.5f, blend = 0.8f, emotionWeight = new List<float> { 1f, 0.5f } };
		handler.ResetSortedWeightObjects();
		// The expected 0.6 equals 1 minus the 0.4 smile weight applied below.
		Assert.Equal(0.6f, handler.HandleEmotionEvent(ref anims, happy, 1f, 1f), 4);
		handler.ProcessWeights(ref anims, 0);
		// Smile 0.4 and frown 0.2: the frown is half the smile, as its event weight 0.5 is half of
		// 1.
		Assert.Equal(0.4f, anims[0].m_weight, 4);
		Assert.Equal(0.2f, anims[1].m_weight, 4);
		handler.ResetSortedWeightObjects();
		// After a reset, a pass with MAX_NUM_ANIMS_ALLOWED leaves the smile at the 0.4 set by the
		// previous pass.
		handler.ProcessWeights(ref anims, T_F181330C.MAX_NUM_ANIMS_ALLOWED);
		Assert.Equal(0.4f, anims[0].m_weight, 4);
		// A second event in the same frame adds its share without scaling the first one's.
		var sad = new ActorEmotionEvent { startTime = 0f, duration = 2f, crossFade = 1f, blend = 0.5f, emotionWeight = new List<float> { 0f, 1f } };
		handler.HandleEmotionEvent(ref anims, happy, 1f, 1f);
		// The sad event puts its blend 0.5 on the frown only, so the frown goes from 0.2 to 0.7
		// and the smile stays 0.4.
		handler.HandleEmotionEvent(ref anims, sad, 1f, 1f);
		handler.ProcessWeights(ref anims, 0);
		Assert.Equal(0.4f, anims[0].m_weight, 4);
		Assert.Equal(0.7f, anims[1].m_weight, 4);

		// A pose whose node has no clip asset; the handler logs it with the pose's node name at
		// the end of the message.
		var broken = new EmotionPoseAnimationSet { poseAnimations = new[] { new PoseAnimation { nodeName = "pout", poseAnim = new AnimationNode { clipName = "E_Pout" } } } };
		var other = new Actor { nodeName = "bob" };
		other.m_children.Add(broken);
		var noFace = new List<AnimInfo>();
		var mute = new T_F181330C(ref noFace, lead, animation, other);
		Assert.Contains(PlayerLoop.Log, l => l.StartsWith("A Face Pose doesn't have a clip") && l.EndsWith("pout"));
		// With no usable pose, the emotion event takes nothing and 1 comes back.
		Assert.Equal(1f, mute.HandleEmotionEvent(ref noFace, happy, 1f, 1f));
	}

	// CHAR-6
	[Fact]
	public void LookAtEventsAccumulateTargetAndWeights()
	{
		var lookAt = new T_288628AB();
		var lamp = new _169E4A3E.T_4B84CB26 { localPosition = new Vector3(0f, 1f, 2f) };
		// The target's local position plus the offset gives the point looked at; the head weight
		// is 0.7.
		var glance = new ActorLookAtEvent { startTime = 0f, duration = 4f, target = lamp, offset = new Vector3(0f, 0.1f, 0f), headWeight = 0.7f };
		// At time 1 the call returns 0 and records the target, the weight and the active flag on
		// the component.
		Assert.Equal(0f, lookAt.HandleLookAtEvent(glance, 1f, false, 1f));
		// Lamp (0, 1, 2) plus offset (0, 0.1, 0) gives (0, 1.1, 2).
		Assert.Equal(new Vector3(0f, 1.1f, 2f), lookAt.mainTargetPos);
		Assert.Equal(0.7f, lookAt.headWeight, 4);
		Assert.True(lookAt.active);

		var late = new ActorLookAtEvent { startTime = 0f, duration = 4f, target = lamp };
		Assert.Equal(0f, lookAt.HandleLookAtEvent(late, 1f, false, 0f));
		// At time 9, past the four-second event, the call returns the 0.5 passed as its last
		// argument.
		Assert.Equal(0.5f, lookAt.HandleLookAtEvent(glance, 9f, false, 0.5f));

		// ResetLookAts clears the target, the weight and the active flag, so the next frame's
		// events start again from zero.
		lookAt.ResetLookAts();
		Assert.Equal(Vector3.zero, lookAt.mainTargetPos);
		Assert.Equal(0f, lookAt.headWeight);
		Assert.False(lookAt.active);
	}

	// CHAR-7
	[Fact]
	public void PrerecordedLineGivesVisemeWeightsBetweenItsKeyframes()
	{
		// Two keyframes one second apart; viseme 2 goes from 0.2 to 0.6, and viseme 0 only appears
		// in the second frame, at 1.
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
		// Weights at time 1.5 with a start of 1 are read half a second into the line. Viseme 2
		// gives 0.2 + 0.5 × 0.4 = 0.4, and viseme 0, missing at the first key, gives 0.5 × 1 =
		// 0.5.
		line.GetVisemeWeights(1.5f, 1f, 1f, weights);
		Assert.Equal(0.4f, weights[2], 4);
		Assert.Equal(0.5f, weights[0], 4);
		// The third argument scales the result, and 0.5 halves viseme 2 to 0.2.
		line.GetVisemeWeights(1.5f, 1f, 0.5f, weights);
		Assert.Equal(0.2f, weights[2], 4);
		// Past the last keyframe the last frame's weights are held, so viseme 2 stays at 0.6.
		line.GetVisemeWeights(3f, 1f, 1f, weights);
		Assert.Equal(0.6f, weights[2], 4);

		var jawSet = new VisemeBoneWeights { boneWeights = new List<BoneWeightEntry> { new BoneWeightEntry { boneName = "Root/Head/Jaw", boneWeight = 0.8f } } };
		// PostCreate makes the bone list searchable by the last part of each path, so
		// "Root/Head/Jaw" is found as "Jaw".
		jawSet.PostCreate();
		Assert.Equal(0.8f, jawSet.GetBoneWeight("Jaw"));
		// A bone that isn't in the list gets weight 0.
		Assert.Equal(0f, jawSet.GetBoneWeight("Lip"));
	}

	// CHAR-8
	[Fact]
	public void PosesBlendPerBoneByTheirMask()
	{
		var left = new T_9DCAD687("Jaw", Vector3.zero, Vector3.one, Quaternion.identity);
		var right = new T_9DCAD687("Jaw", new Vector3(2f, 0f, 0f), Vector3.one, Quaternion.identity);
		// Blend interpolates the two poses of the same bone: halfway between x = 0 and x = 2 is 1.
		Assert.Equal(new Vector3(1f, 0f, 0f), T_9DCAD687.Blend(left, right, 0.5f).GetPosition());
		// A blend of 0.00005 is small enough that the result is the left pose's position exactly.
		Assert.Equal(Vector3.zero, T_9DCAD687.Blend(left, right, 0.00005f).GetPosition());

		var mask = new VisemeBoneWeights { boneWeights = new List<BoneWeightEntry> { new BoneWeightEntry { boneName = "Head/Jaw", boneWeight = 0.5f } } };
		mask.PostCreate();
		// The mask's 0.5 for Jaw multiplies the blend 0.5, giving 0.25 of the way from 0 to 2, so
		// x = 0.5.
		T_9DCAD687[] blended = T_9DCAD687.BlendArray(new[] { left }, new[] { right }, mask, 0.5f);
		Assert.Equal(new Vector3(0.5f, 0f, 0f), blended[0].GetPosition());

		var bones = new[] { new GameObject("a").transform, new GameObject("b").transform };
		// One pose for two bones makes the call throw, and the first bone is left as it was.
		Assert.ThrowsAny<System.Exception>(() => T_9DCAD687.ApplyToTransformArray(new[] { right }, bones));
		Assert.Equal(Vector3.zero, bones[0].localPosition);
	}

	// CHAR-16
	[Fact]
	public void MocapObjectEntriesRoundTripTranslateAndRotateThroughTheByteReader()
	{
		// Init(2) gives the entry room for two bone transforms, which are then set by index 0 and
		// 1.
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
		// A 150-character string is longer than 127, so BinaryWriter writes its length prefix in
		// two bytes. Reading it back checks that the reader follows the same prefix format.
		string name = new string('a', 150);
		writer.Write(name);
		writer.Write(123456789u);

		// The reader must consume exactly the bytes the entry wrote, or the string and uint after
		// it would be misread.
		var reader = new FileReadBuffer(stream.ToArray());
		var read = new Mocap.FilmObjectEntry();
		read.Read(reader);
		Assert.Equal(7, read.m_objIndex);
		Assert.Equal(24, read.m_size);
		Vector3 position = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		// Translates and rotates are read in the order written: object 0 and then object 1, each
		// translate before its rotate.
		read.ReadTranslate(ref position, reader);
		read.ReadRotate(ref rotation, reader);
		Assert.Equal(new Vector3(1.5f, -2.25f, 0.01f), position);
		// Rotations only compare to three decimals, since they don't come back exactly as written.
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
		// Position equal to Length shows that every written byte was read and nothing is left
		// over.
		Assert.Equal(reader.Length(), reader.Position());

		Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("out of range"));
		// 10 on an axis stayed in range above, while 11 does not fit the short encoding and is
		// logged.
		entry.SetTranslate(new Vector3(11f, 0f, 0f), 0);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Error, a short value is out of range"));
	}

	// CHAR-12: the bake tool poses its skeletons frame by frame for its seconds at 60 fps, bakes
	// each frame, writes the header and frame files under its fixed path, then replays the take.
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
		// The two-second idle clip lets the test check afterwards that the tool stopped it by
		// setting its speed to 0.
		lead.AddComponent<Animation>().AddClip(new AnimationClip { length = 2f }, "idle");

		// The tool writes to J:/tmp/TestBakedAnim, a folder relative to the working one here.
		string cwd = System.IO.Directory.GetCurrentDirectory();
		// The tool writes to a path rooted at a folder named "J:". With the working folder set to
		// m_root, that path lands inside the test's own folder.
		System.IO.Directory.CreateDirectory(System.IO.Path.Combine(m_root, "J:", "tmp"));
		System.IO.Directory.SetCurrentDirectory(m_root);
		try
		{
			var tool = new GameObject("baker");
			tool.AddComponent<_18B699770.T_38770746>();
			// The skeleton list and a one-second length are set before the tool starts, so it
			// records 60 frames of this skeleton.
			Place<BakerRoot>(tool, b => { b.m_skeletons = new[] { skeleton }; b.m_secondsToBake = 1; });
			// 64 frames at 1/60 s cover the one-second bake with a few frames to spare. The spine
			// rises 0.01 each frame, so a baked frame can be checked against its number.
			for (int i = 0; i < 64; i++)
			{
				spine.localPosition = new Vector3(0f, i * 0.01f, 0f);
				Frames(1, 1f / 60f);
			}
			Assert.Equal(0f, lead.GetComponent<Animation>()["idle"].speed);
			Assert.Contains(PlayerLoop.Log, l => l.Contains("Wrote test baked anim file J:/tmp/TestBakedAnim"));
			Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("Error opening file") || l.Contains("Error with file load"));
		}
		finally
		{
			// The working folder is restored even if an assertion fails, so later tests resolve
			// their paths as before.
			System.IO.Directory.SetCurrentDirectory(cwd);
		}
		string file = System.IO.Path.Combine(m_root, "J:", "tmp", "TestBakedAnim");
		// This message is expected in a good run as well.
		Assert.Contains(PlayerLoop.Log, l => l.Contains("CreateBakeVersionNumber can only be used when creating an animation bake"));

		byte[] headerBytes = System.IO.File.ReadAllBytes(file + ".bytes");
		var header = new Mocap.MocapSequenceFileHeader();
		header.Read(new FileReadBuffer(headerBytes));
		Assert.Equal(1, header.m_dataVersion);
		Assert.True(header.m_additiveData);
		// One object, the skeleton, and one sequence starting at offset 0 in the frame file.
		Assert.Equal(1, header.m_numObjects);
		Assert.Equal(new[] { "TestBakedAnim" }, header.m_sequenceIds);
		Assert.Equal(new[] { 0u }, header.m_sequenceOffsets);
		string names = System.Text.Encoding.UTF8.GetString(headerBytes);
		// The bone names are stored as text in the header. Neck is in it but the Hair leaf below
		// Neck is not, so not every transform under the face root is baked.
		Assert.Contains("Neck", names);
		Assert.DoesNotContain("Hair", names);

		var frames = new FileReadBuffer(System.IO.File.ReadAllBytes(file + ".str.bytes"));
		var sequence = new Mocap.MocapChunkedSequenceHeader();
		sequence.Read(frames);
		Assert.Equal(60, sequence.m_numFrames);
		Assert.Equal(1, sequence.m_numChunks);
		// The frame file is a 386-byte header followed by 60 frames of 46 bytes each: 386 + 2760 =
		// 3146 bytes.
		Assert.Equal(386u, sequence.m_headerSize);
		Assert.Equal(386u + 60 * 46, (uint)frames.Length());
		// Each frame table entry holds its frame's byte offset, so a single frame can be read
		// without reading the ones before it.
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
		// The first bone, the hips, never moved, so its translate is zero.
		Assert.Equal(Vector3.zero, position);
		bones.ReadTranslate(ref position, frames);
		// The second bone is the spine, set to 10 × 0.01 = 0.1 for frame 10.
		Assert.Equal(0.1f, position.y, 4);
	}

	// CHAR-3
	[Fact]
	public void WalkZonesSwapWalkAnimsAndMovingNpcsPushTheMainCharacterAway()
	{
		T_A6E913D1 gm = BootGameMaster();
		// Two frames let the GameMaster set up its managers before the game mode is changed.
		Frames(2);
		gm.m_gameModeManager.SetMode(eGameMode.kFreeRoam);

		var bobObject = new GameObject("bob");
		var bobCollider = bobObject.AddComponent<CapsuleCollider>();
		bobCollider.radius = 0.3f;
		var obstacle = bobObject.AddComponent<UnityEngine.AI.NavMeshObstacle>();
		var bob = Place<T_5B6C65BE>(bobObject, n => { n.m_collider = bobCollider; n.m_obstacle = obstacle; });
		// While the NPC stands still, its nav-mesh obstacle is on and its collider is off.
		Frames(3);
		Assert.True(obstacle.enabled);
		Assert.False(bobCollider.enabled);
		// Moving 0.1 on z each frame makes the NPC count as moving, and the obstacle and collider
		// swap.
		for (int i = 0; i < 3; i++)
		{
			bobObject.transform.position += new Vector3(0f, 0f, 0.1f);
			Frames(1);
		}
		Assert.False(obstacle.enabled);
		Assert.True(bobCollider.enabled);

		var leadObject = new GameObject("lead");
		leadObject.transform.position = new Vector3(0f, 0f, 0.1f);
		// Adding the character component at z = 0.1 makes it the GameMaster's main character.
		var lead = leadObject.AddComponent<T_C3DD66D9>();
		Assert.Same(lead, gm.m_mainCharacter);
		var leadCollider = leadObject.GetComponent<CapsuleCollider>();

		var zone = Place<T_F80B2F8B>(new GameObject("zone"));
		PlayerLoop.SendMessage(zone.gameObject, "OnTriggerEnter", leadCollider);
		// Before an anim set is loaded, the zone leaves the three move slots at their default
		// value.
		Assert.Equal(new CharAnimController.eCharMoveAnim[3], lead.m_currentAnims);
		var walkSet = new GameObject("walkset").AddComponent<CharAnimController>();
		walkSet.m_clips = new AnimationClip[0];
		walkSet.m_motionDataAssets = new TextAsset[0];
		walkSet.m_idleExtras = new AnimationClip[0];
		walkSet.m_walkExtras = new AnimationClip[0];
		lead.ChangeAnimSet(new T_59B7B63D { m_prefabAsset = new Projects.ReferencedAsset { m_asset = walkSet.gameObject } });
		// Inside the zone, the fastest slot becomes kWalkFast.
		PlayerLoop.SendMessage(zone.gameObject, "OnTriggerStay", leadCollider);
		Assert.Equal(new[] { CharAnimController.eCharMoveAnim.kWalkSlow, CharAnimController.eCharMoveAnim.kWalk, CharAnimController.eCharMoveAnim.kWalkFast }, lead.m_currentAnims);
		PlayerLoop.SendMessage(zone.gameObject, "OnTriggerExit", leadCollider);
		// On leaving the zone, the third slot goes back to kJog, while the first two stay the
		// same.
		Assert.Equal(new[] { CharAnimController.eCharMoveAnim.kWalkSlow, CharAnimController.eCharMoveAnim.kWalk, CharAnimController.eCharMoveAnim.kJog }, lead.m_currentAnims);

		PlayerLoop.SendMessage(bobObject, "OnTriggerEnter", leadCollider);
		Assert.Same(bob, lead.m_nearestChar);
		Assert.False(lead.m_pushAnim);
		// The NPC now stands at z = 0.3, after three 0.1 steps, so on entry the lead is placed 0.8
		// behind it: 0.3 - 0.8 = -0.5.
		Assert.Equal(0.3f - 0.8f, leadObject.transform.position.z, 4);

		leadObject.transform.position = new Vector3(0f, 0f, 0.6f);
		// While the lead stays in the trigger, the push animation is turned on and the lead is not
		// moved again.
		PlayerLoop.SendMessage(bobObject, "OnTriggerStay", leadCollider);
		Assert.True(lead.m_pushAnim);
		Assert.Equal(0.6f, leadObject.transform.position.z, 4);
		PlayerLoop.SendMessage(bobObject, "OnTriggerStay", leadCollider);
		Assert.DoesNotContain("EnforcePush!", PlayerLoop.Log);
		// Two frames of 0.06 s, 0.12 s in all, pass before the next stay logs EnforcePush, while
		// an immediate second stay does not.
		Frames(2, 0.06f);
		PlayerLoop.SendMessage(bobObject, "OnTriggerStay", leadCollider);
		Assert.Contains("EnforcePush!", PlayerLoop.Log);
	}

	// An anim-set prefab as the bundles hold it: its clips in eCharMoveAnim order.
	private static GameObject AnimSet(string name, params string[] clips)
	{
		// Clips are placed by position, so the n-th name fills the n-th eCharMoveAnim slot. The
		// extra arrays are set empty so the controller finds arrays rather than nulls.
		var set = new GameObject(name).AddComponent<CharAnimController>();
		set.m_clips = System.Array.ConvertAll(clips, c => new AnimationClip { name = c, length = 1f });
		set.m_motionDataAssets = new TextAsset[0];
		set.m_idleExtras = new AnimationClip[0];
		set.m_walkExtras = new AnimationClip[0];
		return set.gameObject;
	}

	// CHAR-2
	[Fact]
	public void AnimSetsBuildTheCharactersMoveStatesAndOnlyActorsTakeThemFromTheTimeline()
	{
		BootGameMaster();
		Frames(2);
		var lead = new GameObject("lead").AddComponent<T_C3DD66D9>();
		// With three clips, only the idle, slow and walk slots get animations, and kWalk is valid
		// while kJog is not.
		lead.ChangeAnimSet(new T_59B7B63D { m_prefabAsset = new Projects.ReferencedAsset { m_asset = AnimSet("walkset", "idle", "slow", "walk") } });
		Assert.Contains("<color=green>CharController.ChangeAnimSet: changed character animation set to walkset.</color>", PlayerLoop.Log);
		Assert.True(lead.IsAnimValid(CharAnimController.eCharMoveAnim.kWalk));
		Assert.False(lead.IsAnimValid(CharAnimController.eCharMoveAnim.kJog));
		// Animation states are named after the move enum, not after the clip, and move clips loop.
		Assert.Equal("walk", lead.m_animation["kWalk"].clip.name);
		Assert.Equal(WrapMode.Loop, lead.m_animation["kWalk"].wrapMode);
		// The set prefab is instantiated under the character, and the current set points at that
		// instance.
		Assert.Same(lead.CurrentAnimSet.animSet, lead.GetComponentInChildren<CharAnimController>());

		// A reference with no asset makes ChangeAnimSet log an error.
		lead.ChangeAnimSet(new T_59B7B63D { m_prefabAsset = new Projects.ReferencedAsset() });
		Assert.Contains(PlayerLoop.Log, l => l.Contains("ChangeAnimSet() - Anim Set is null! Unable to change current Anim Set"));
		// A step data built from a single value logs that it has too few entries.
		new CharAnimController.stepData(0.5f);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("CharController StepData: There were too few entries"));

		// An owner that is a plain scene object cannot take an anim set, and Started logs the
		// owner's node name.
		var prop = new T_B84D0946 { charAnimSet = new T_59B7B63D(), owner = new _169E4A3E.T_4B84CB26 { nodeName = "lamp" } };
		prop.Started();
		Assert.Contains(PlayerLoop.Log, l => l.Contains("CharAnimSetEvent.Started(): AnimSets not supported for lamp"));

		// On an actor, the timeline event swaps the set and puts the prop in the socket under Reference.
		StoryWorld.State();
		var prefab = new GameObject("max_prefab");
		// The prefab is kept inactive so it doesn't run as a character itself, and only the
		// actor's instance of it does.
		prefab.SetActive(false);
		var hand = new GameObject("Hand").transform;
		hand.SetParent(new GameObject("Arm").transform);
		hand.parent.SetParent(new GameObject("Reference").transform);
		// The socket is found by name under the Reference root, three levels down: Reference, Arm,
		// Hand.
		hand.parent.parent.SetParent(prefab.transform);
		prefab.AddComponent<T_C3DD66D9>();
		var ann = new Actors.ActorInstance { nodeName = "ann", actor = new Actor { nodeName = "ann", m_prefabAsset = new Projects.ReferencedAsset { m_asset = prefab } } };
		ann.PostLoadLate();
		ann.Enable(true);
		var camera = new _19480244B.T_E1C2C083 { m_prefabAsset = new Projects.ReferencedAsset { m_asset = new GameObject("camera_prop") } };
		var photo = new T_B84D0946 { owner = ann, attachSocket = "Hand", attachObject = camera, charAnimSet = new T_59B7B63D { m_prefabAsset = new Projects.ReferencedAsset { m_asset = AnimSet("photoset", "idle", "slow", "walk") } } };
		photo.Started();
		Assert.Equal("photoset", ann.m_controller.CurrentAnimSet.animSetPrefab.name);
		Assert.Equal("Hand", ann.m_controller.CurrentAnimSet.socketName);
		Transform socket = ann.Instance.transform.Find("Reference/Arm/Hand");
		Assert.Equal(1, socket.childCount);
		// The attached prop is a copy of the prop asset, so its name only starts with the asset's
		// name.
		Assert.StartsWith("camera_prop", socket.GetChild(0).name);
		// Swapped in again, the prop in the socket is replaced.
		photo.Started();
		// The second Started replaces the old prop. One frame passes so Unity's deferred Destroy
		// takes the first copy before the child count is checked.
		Frames(1);
		Assert.Equal(1, socket.childCount);
	}

	private static string Outfit(string name, int value, bool dlc = false)
	{
		// The directory at the bundle path gives the outfit a file path that exists under
		// StreamingAssets/Bundles.
		System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Application.streamingAssetsPath, "Bundles", name + ".bytes"));
		// The JSON record for one outfit: its name serves as node name, name key and bundle name,
		// along with the variable value that selects it and the dlc flag.
		return "{\"$type\":\"JALVEVIA.T_50C082ED\",\"nodeName\":\"" + name + "\",\"nameKey\":\"" + name + "\",\"bundleName\":\"" + name + "\",\"variableValue\":" + value + ",\"dlc\":" + (dlc ? "true" : "false") + "}";
	}

	// CHAR-17
	[Fact]
	public void OutfitSwapsLoadTheOutfitsCharacterBundleAndUnownedDlcFallsBack()
	{
		WriteGameData("{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E1\",\"episodeNumber\":1}",
			Outfit("hoodie", 0), Outfit("jacket", 1), Outfit("tank", 2), Outfit("deluxe", 3, true));
		T_A6E913D1 gm = BootGameMaster();
		Frames(2);
		// The outfit variable holds 9, and the assertions depend on that value.
		StoryWorld.State(("chloe_outfit", 9));
		GameDataManager data = gm.m_gameDataManager;

		data.SwapOutfits(1);
		// SwapOutfits sets the bundle name at once, and the bundle itself is loaded over the next
		// frames.
		Assert.Equal("jacket.bytes", data.currentCharacterAsset.bundleName);
		Frames(3);
		Assert.Equal("jacket.bytes", data.currentCharacterAsset.assetBundle.name);
		Assert.Equal(1, data.GetCurrentOutfitID());

		data.SwapOutfits(3);
		// Outfit 3 is DLC that isn't owned, so the swap falls back to hoodie and keeps jacket as
		// the stashed asset.
		Assert.Equal("hoodie", data.currentOutfitObject.bundleName);
		Assert.Equal("hoodie.bytes", data.currentCharacterAsset.bundleName);
		Assert.Equal("jacket.bytes", data.stashedCharacterAsset.bundleName);

		data.SwapOutfits(2);
		Frames(3);
		// After the swap to 2, EnsureCorrectOutfit logs that it didn't find the outfit and the
		// current outfit ID becomes 0.
		data.EnsureCorrectOutfit();
		Assert.Contains("Didn't find the outfit in question, just using the first one", PlayerLoop.Log);
		Assert.Equal(0, data.GetCurrentOutfitID());
	}

	// CHAR-4
	[Fact]
	public void ActorsPlayTheirTimelineClipsAtTheSequenceTimeAndSwapVariationsOnTheActorEvent()
	{
		T_A6E913D1 gm = BootGameMaster();
		// The timeline manager must sit on the GameMaster for the actor's timeline calls below.
		gm.gameObject.AddComponent<T_14474339>();
		Frames(2);
		GameStateModel model = StoryWorld.State(("dressed", 0));
		var seq = new T_58A5E6E2 { nodeName = "talk", sequenceEndTime = 2f, timelineEventsPerSceneObject = new Dictionary<_169E4A3E.T_4B84CB26, List<_169E4A3E.T_198FE454>>() };
		var pajamas = new Actors.ActorInstance { nodeName = "lead_pajamas", actor = new Actor { nodeName = "pajamas", m_prefabAsset = new Projects.ReferencedAsset { m_asset = new GameObject("pajamas_prefab") } } };
		var lead = new Actors.ActorInstance { nodeName = "lead", actor = new Actor { nodeName = "jeans", m_prefabAsset = new Projects.ReferencedAsset { m_asset = new GameObject("jeans_prefab") } } };
		// The variation applies while dressed is 0, so the lead is first built from the pajamas
		// actor.
		lead.m_children.Add(new ActorVariation { conditional = new STConditionalCommand { leftVariable = "dressed", rightVal = 0 }, actor = pajamas });
		// The wave clip is on track 5, and its layer is expected to be 30 minus the track index,
		// 25. The shrug clip has no asset, so it is not found.
		var wave = new T_90901777 { owner = lead, mode = seq, animation = Clip("wave"), track = new _169E4A3E.T_C89750F { index = 5 }, startTime = 0f, duration = 1f, crossFade = 1f, blend = 1f };
		var shrug = new T_90901777 { owner = lead, mode = seq, animation = new AnimationNode { clipName = "shrug" }, track = new _169E4A3E.T_C89750F { index = 6 }, startTime = 0f, duration = 1f, crossFade = 1f, blend = 1f };
		// The sequence's event table must list the lead's events, as the actor looks up its clips
		// there when the time changes.
		seq.timelineEventsPerSceneObject[lead] = new List<_169E4A3E.T_198FE454> { wave, shrug };
		lead.PostLoadLate();
		wave.PostLoadLate();
		shrug.PostLoadLate();
		lead.Enable(true);
		Assert.Same(pajamas.actor, lead.EvaluatedActor);
		Assert.StartsWith("pajamas_prefab", lead.Instance.name);

		// Time goes from 0.4 to 0.5 while playing, so the one-second wave clip is halfway through
		// at full weight.
		lead.TimeChanged(new T_156BDACC.TimelineInfo { PreviousTime = 0.4f, CurrentTime = 0.5f, PlayState = TimelineGamePlayState.Play, OwningSeq = seq });
		lead.PostTimelineUpdates(0.5f);
		AnimationState state = lead.m_animation["wave"];
		Assert.Equal(0.5f, state.time, 4);
		Assert.Equal(1f, state.weight);
		Assert.True(state.enabled);
		Assert.Equal(30 - 5, state.layer);
		Assert.Contains("Animation clip shrug couldn't be found on the asset lead.", PlayerLoop.Log);
		Assert.Contains("ActorInstance does not contain an animation named: shrug", PlayerLoop.Log);

		// Setting dressed to 1 alone changes nothing. Firing the Actor callback with the
		// upper-case node name makes the lead check its variations again and rebuild from the
		// jeans actor.
		model.SetValue("dressed", 1);
		gm.m_eventManager.FireCallbacks("Actor", "LEAD");
		Assert.Same(lead.actor, lead.EvaluatedActor);
		Assert.StartsWith("jeans_prefab", lead.Instance.name);
	}

	// CHAR-10
	[Fact]
	public void RootMotionWalksPlayFasterToCoverTheWayBetweenTheirMarks()
	{
		T_A6E913D1 gm = BootGameMaster();
		gm.gameObject.AddComponent<T_14474339>();
		Frames(2);
		StoryWorld.State();
		var seq = new T_58A5E6E2 { nodeName = "walk", sequenceEndTime = 2f, timelineEventsPerSceneObject = new Dictionary<_169E4A3E.T_4B84CB26, List<_169E4A3E.T_198FE454>>() };
		var lead = new Actors.ActorInstance { nodeName = "lead", actor = new Actor { nodeName = "jeans", m_prefabAsset = new Projects.ReferencedAsset { m_asset = new GameObject("jeans_prefab") } } };
		AnimationNode stroll = Clip("stroll");
		// The root motion curve rises from 0 to 200 centimetres over one second of clip, so the
		// clip covers 2 m.
		stroll.rootMotionData = new T_EA18063B { transZ = new _169E4A3E.T_AC451CA3 { x = new[] { 0f, 1f }, fx = new[] { 0f, 200f }, fx1 = new[] { 200f, 200f } } };
		// The walk goes 4 m in one second, twice what the clip covers, so the clip plays at double
		// speed.
		var walk = new T_8E76DC4F { owner = lead, mode = seq, animation = stroll, track = new _169E4A3E.T_C89750F { index = 1 }, startTime = 0f, duration = 1f, crossFade = 1f, blend = 1f,
			origin = new T_8F250E48 { localPosition = Vector3.zero }, destination = new T_8F250E48 { localPosition = new Vector3(0f, 0f, 4f) } };
		seq.timelineEventsPerSceneObject[lead] = new List<_169E4A3E.T_198FE454> { walk };
		lead.PostLoadLate();
		walk.PostLoadLate();
		lead.Enable(true);

		lead.TimeChanged(new T_156BDACC.TimelineInfo { PreviousTime = 0.2f, CurrentTime = 0.25f, PlayState = TimelineGamePlayState.Play, OwningSeq = seq });
		lead.PostTimelineUpdates(0.25f);
		// At sequence time 0.25, double speed puts the clip at 0.5.
		Assert.Equal(0.5f, lead.m_animation["stroll"].time, 4);
		Assert.Equal(30f, walk.m_origAnimSpeed);

		var still = new T_8E76DC4F { duration = 1f, origin = walk.origin, destination = walk.destination };
		// An event with no animation gives 1 from this member.
		Assert.Equal(1f, still._14B09EB8C());
	}

	private static _16E58E206.T_DFD666E2 Behavior(string name, bool updateOnStart)
	{
		var prefab = new GameObject(name + "_prefab");
		// The behavior component on the prefab is found again by its name on the actor's instance.
		prefab.AddComponent<T_C96F59DF>();
		return new _16E58E206.T_DFD666E2 { name = name, updateOnStart = updateOnStart, m_prefabAsset = new Projects.ReferencedAsset { m_asset = prefab } };
	}

	// CHAR-9
	[Fact]
	public void MarkersTriggerablesAndSetupSequencesSwitchTheActorsBehavior()
	{
		T_A6E913D1 gm = BootGameMaster();
		Frames(2);
		StoryWorld.State();
		_16E58E206.T_DFD666E2 idleA = Behavior("idleA", true), idleB = Behavior("idleB", false);
		var lead = new Actors.ActorInstance { nodeName = "lead", idleBehaviorComponent = idleB, actor = new Actor { nodeName = "jeans", m_prefabAsset = new Projects.ReferencedAsset { m_asset = new GameObject("jeans_prefab") } } };
		lead.PostLoadLate();
		lead.Enable(true);
		var setup = new Game.BehaviorSetupSequence();
		((_169E4A3E.T_C03E2C0)setup).m_children.Add(new T_BAD3EBB2 { target = lead, behavior = idleA });
		setup.PostLoadLate();
		Frames(1);
		T_C96F59DF a = null, b = null;
		// Behaviors are searched including inactive children and told apart by their names.
		foreach (T_C96F59DF behavior in lead.Instance.GetComponentsInChildren<T_C96F59DF>(true))
		{
			if (behavior.name == "idleA") a = behavior;
			if (behavior.name == "idleB") b = behavior;
		}
		Assert.True(a.enabled);
		Assert.False(b.enabled);

		var playNow = new _16E58E206.T_BB1470A2 { owner = lead, behavior = idleB, noBlendPlayNow = true };
		// noBlendPlayNow switches behavior at once: idleA is turned off and idleB on.
		playNow.Started();
		Assert.False(a.enabled);
		Assert.True(b.enabled);

		var keepForLater = new _16E58E206.T_BB1470A2 { owner = lead, behavior = idleA, setAsDefaultIdle = true };
		// setAsDefaultIdle only records idleA as the default idle and leaves idleB running, until
		// the marker's Trigger switches to it.
		keepForLater.Started();
		Assert.Same(idleA, lead.idleBehaviorComponent);
		Assert.True(b.enabled);
		Assert.True(new T_BAD3EBB2 { target = lead, behavior = idleA }.Trigger());
		Assert.True(a.enabled);
		Assert.False(b.enabled);

		lead.SetupActorBehaviorComponent(null);
		Assert.Contains("ActorInstance.SetupActorBehaviorComponent() behavior to setup is NULL.", PlayerLoop.Log);
	}

	// A baked take written by the game's own baker (CHAR-12): 20 frames at 60 fps, the spine rising
	// 0.01 a frame; the header goes to <file>.bytes, the frames to <file>.str.bytes.
	private string Bake(T_FBE2EFC2 skeleton, Transform spine, string sequenceId, T_FBE2EFC2 before = null)
	{
		// Each call writes to the same base path, so a later bake overwrites the earlier files.
		string file = System.IO.Path.Combine(m_root, "bake");
		System.IO.Directory.CreateDirectory(m_root);
		var baker = new _18B699770.T_34C28110();
		baker.StartBakeScene(file);
		// An object added first becomes the take's first object, ahead of the skeleton.
		if (before != null) baker.AddObject(before);
		baker.AddObject(skeleton);
		// The sequence id has to match the uniqueId of the sequence that will play the take.
		baker.StartBakeSequence(sequenceId);
		for (int i = 0; i < 20; i++)
		{
			spine.localPosition = new Vector3(0f, i * 0.01f, 0f);
			baker.BakeFrame();
		}
		baker.SaveBakedScene();
		// The spine is put back to zero, so a later pose from the take is not mistaken for its
		// leftover position.
		spine.localPosition = Vector3.zero;
		return file;
	}

	// CHAR-13
	[Fact]
	public void BakedAnimationFromTheLevelBundleMovesTheActorsBonesBySequenceTime()
	{
		T_A6E913D1 gm = BootGameMaster();
		gm.gameObject.AddComponent<T_14474339>();
		Frames(2);
		StoryWorld.State();
		var prefab = new GameObject("lead_prefab");
		var hips = new GameObject("Hips").transform;
		hips.SetParent(prefab.transform);
		new GameObject("Spine").transform.SetParent(hips);
		prefab.AddComponent<T_FBE2EFC2>().m_faceRoot = hips;
		var lead = new Actors.ActorInstance { nodeName = "lead", uniqueId = "lead13", actor = new Actor { nodeName = "jeans", m_prefabAsset = new Projects.ReferencedAsset { m_asset = prefab } } };
		var seq = new T_58A5E6E2 { nodeName = "take", uniqueId = "take13", sequenceEndTime = 3f, timelineEventsPerSceneObject = new Dictionary<_169E4A3E.T_4B84CB26, List<_169E4A3E.T_198FE454>>() };
		// Read from a project file, both would be registered by their ids as they are read.
		_169E4A3E.T_FC8F80C9.RegisterObject(lead);
		_169E4A3E.T_FC8F80C9.RegisterObject(seq);
		var scene = new T_8BE82202 { nodeName = "e1_s01" };
		scene.m_children.Add(lead);
		scene.m_children.Add(seq);
		// The scene must be post-loaded and made active before the skeleton is looked up through
		// the lead.
		scene.PostLoad(null);
		scene.PostLoadLate();
		scene.SetActiveProject(null);
		Transform spine = lead.Skeleton.m_faceRoot.Find("Spine");

		string file = Bake(lead.Skeleton, spine, "take13");

		// The header and frame files are read back from disk and joined into one baked data
		// object.
		var baked = _18B699770.T_BDBD722F.LoadFromBytes(System.IO.File.ReadAllBytes(file + ".bytes"), System.IO.File.ReadAllBytes(file + ".str.bytes"));
		scene.m_bakedAnimDataProvider = baked;
		// This call on the scene returns true, and the expected log shows every object in the take
		// was matched.
		Assert.True(baked._189D14797(scene));
		Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("could not fixup object"));
		gm.m_graphManager.currentMode = seq;
		// The timelines are started at 0 with the take's sequence as the current mode, so the next
		// frame plays the take.
		T_14474339.UpdateTimelines(TimelineGamePlayState.Play, 0f, true);
		// Halfway between frames 10 and 11: the two frames are blended.
		Frames(1, 10.5f / 60f);
		// A step of 10.5/60 s lands halfway between frame 10 (spine at 0.10) and frame 11 (0.11),
		// which blend to 0.105.
		Assert.Equal(0.105f, spine.localPosition.y, 4);

		// A take whose first object is not in the scene: its bones are skipped and the lead's posed.
		Transform otherSpine;
		// The stranger is not in the scene, so the baked data cannot match it, and its raised
		// spine never reaches the lead.
		T_FBE2EFC2 stranger = Skeleton(out otherSpine);
		otherSpine.localPosition = new Vector3(0f, 5f, 0f);
		file = Bake(lead.Skeleton, spine, "take13", stranger);
		baked = _18B699770.T_BDBD722F.LoadFromBytes(System.IO.File.ReadAllBytes(file + ".bytes"), System.IO.File.ReadAllBytes(file + ".str.bytes"));
		scene.m_bakedAnimDataProvider = baked;
		Assert.True(baked._189D14797(scene));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("could not fixup object"));
		T_14474339.UpdateTimelines(TimelineGamePlayState.Play, 0f, true);
		Frames(1, 10.5f / 60f);
		Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("NullReferenceException"));
		// The unmatched first object is skipped, and the lead still gets its own frames 10 and 11
		// blended to 0.105.
		Assert.Equal(0.105f, spine.localPosition.y, 4);

		// Three bytes are too few to read, so the call logs an error and returns null.
		Assert.Null(_18B699770.T_BDBD722F.LoadFromBytes(new byte[3], new byte[0]));
		Assert.Contains("Error in BundledBakedAnimData.LoadFromBytes - unable to create BundledBakedAnimData from binary", PlayerLoop.Log);
	}

	// A lone skeleton, as the CHAR-12 test bakes it.
	private static T_FBE2EFC2 Skeleton(out Transform spine)
	{
		// The hips become the skeleton's face root, and the spine under it is the only bone that
		// moves in a bake.
		var hips = new GameObject("Hips").transform;
		hips.SetParent(new GameObject("lead").transform);
		spine = new GameObject("Spine").transform;
		spine.SetParent(hips);
		var skeleton = hips.parent.gameObject.AddComponent<T_FBE2EFC2>();
		skeleton.m_faceRoot = hips;
		return skeleton;
	}

	// CHAR-14
	[Fact]
	public void BakedAnimationStreamsHeaderTablesThenChunksIntoItsSequenceSlots()
	{
		Transform spine;
		// The streaming player reads only the frame file, the .str.bytes half of a bake.
		string file = Bake(Skeleton(out spine), spine, "take14") + ".str.bytes";
		var stream = new _18B699770.T_6BE98BF();
		stream.Init();
		Mocap.SequenceInfo take = stream.ActivateSequence(file);
		// Activating a file that is already active returns the same sequence slot.
		Assert.Same(take, stream.ActivateSequence(file));
		// Until the header is loaded, SetSequenceTime returns -1 to show no time could be set.
		Assert.Equal(-1f, stream.SetSequenceTime(0f));
		stream.Update();
		Assert.Equal(-1f, stream.SetSequenceTime(0f));
		stream.Update();
		// Loading happens one step per Update: the first two calls bring in the header tables, and
		// the third loads the take's one chunk.
		Assert.Equal(20, take.m_sequenceHeader.m_numFrames);
		stream.Update();
		Assert.Equal(1, take.m_sequenceHeader.m_numChunks);
		Mocap.MocapChunkedSequenceHeader tables = take.m_sequenceHeader;
		// Frame offsets follow a fixed stride of the largest frame size after the header, so frame
		// 10 sits at the header size plus 10 strides.
		Assert.Equal(tables.m_headerSize + 10 * tables.m_largestFrame, tables.m_frameEntries[10].m_offset);
		Assert.Contains("Load Chunk", PlayerLoop.Log);
		stream.Update();
		// 0.1 s is frame 6 at 60 fps. The expected 13/60 equals the span from frame 6 to the last
		// of the 20 frames, frame 19.
		Assert.Equal((20 - 1 - 6) / 60f, stream.SetSequenceTime(0.1f), 5);
		// A time past the end returns 0.
		Assert.Equal(0f, stream.SetSequenceTime(5f), 5);

		// Another take activated into the freed slot loads its chunks from the first one again.
		System.IO.File.Copy(file, file + ".again");
		// The copy gets the same slot object back, since the first take's slot is reused.
		Assert.Same(take, stream.ActivateSequence(file + ".again"));
		stream.Update();
		stream.Update();
		stream.Update();
		// Its chunk is loaded again rather than shared, so "Load Chunk" is logged twice in all.
		Assert.Equal(2, PlayerLoop.Log.FindAll(l => l.Contains("Load Chunk")).Count);

		Assert.NotNull(stream.LoadSequence(file + ".a"));
		Assert.NotNull(stream.LoadSequence(file + ".b"));
		// After .a and .b, a third load returns null, as no slot is free yet.
		Assert.Null(stream.LoadSequence(file + ".c"));
		Assert.DoesNotContain("Error with file load", PlayerLoop.Log);
		stream.Update();
		stream.Update();
		// The files don't exist, and the error only shows up once Update tries to read them.
		Assert.Contains("Error with file load", PlayerLoop.Log);
		// A file that can't be read frees its slot.
		Assert.NotNull(stream.LoadSequence(file + ".c"));
	}

	// CHAR-15: the test player reads the whole take and steps through (and between) its frames
	// until past the last one; a file that isn't there is reported.
	[Fact]
	public void BakedAnimationTestPlayerLoadsAWholeTakeAndStepsThroughItsFrames()
	{
		Transform spine;
		T_FBE2EFC2 skeleton = Skeleton(out spine);
		string file = Bake(skeleton, spine, "take15") + ".str.bytes";
		// The test player reads the whole take at once, unlike the streaming player's chunks.
		var player = Place<_18B699770.T_38770746>(new GameObject("player"));
		player.AddObject(skeleton);
		player.ActivateSequence(file + ".missing");
		// A missing file is reported with its full path.
		Assert.Contains("Error opening file " + file + ".missing", PlayerLoop.Log);

		player.ActivateSequence(file);
		// 50 steps of 1/120 s play about 0.42 s, past the last of the 20 frames at 60 fps (about
		// 0.32 s), without a load error.
		Frames(50, 1f / 120f);
		Assert.DoesNotContain("Error with file load", PlayerLoop.Log);
	}

	// Root motion as the anim set's motion-data text asset holds it: forward metresPerSecond (the
	// curves are in centimetres) over a one-second clip.
	private static TextAsset Forward(float metresPerSecond)
	{
		// Values are stored in centimetres, so 0.5 m/s gives a curve from 0 to 50 over the
		// one-second clip.
		var curve = new _169E4A3E.T_AC451CA3 { x = new[] { 0f, 1f }, fx = new[] { 0f, metresPerSecond * 100f }, fx1 = new[] { metresPerSecond * 100f, metresPerSecond * 100f } };
		// The curve is serialized as the motion-data text asset of the anim set, where the
		// character reads it.
		return new TextAsset(_169E4A3E.T_637DB83B.SerializeObject(new T_EA18063B { transZ = curve }, default(T_30B8C6F6.eSerializeFormat)));
	}

	// CHAR-1
	[Fact]
	public void PlayerWalksAlongTheCameraForwardAndJogsWithTheJogKey()
	{
		CameraTests.MainCamera();
		CameraTests.StoryTeller();
		// The keyboard component feeds the W and LeftShift presses below to the character.
		Place<T_7642E9D5>(new GameObject("keyboard"));
		GameObject set = AnimSet("defaultset", "idle", "slow", "walk", "jog", "boundary", "fast");
		// Motion data goes by slot: none for idle, then slow 0.5, walk 1 and jog 3 m/s, and the
		// boundary slot has zero motion. The sixth clip, fast, gets none.
		set.GetComponent<CharAnimController>().m_motionDataAssets = new[] { null, Forward(0.5f), Forward(1f), Forward(3f), Forward(0f) };
		// Placed with its default set, the lead loads that set as it starts.
		var lead = Place<T_C3DD66D9>(new GameObject("lead"), c => c.m_DefaultAnimSet = set.GetComponent<CharAnimController>());
		T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
		var follow = new GameObject("FollowCamera").AddComponent<T_884A92DB>();
		Frames(3);
		Assert.Equal(Vector3.zero, lead.transform.position);
		Assert.Equal(1f, lead.m_animation["kIdle"].weight);

		PlayerLoop.PressKey(KeyCode.W);
		Frames(10);
		Vector3 walked = lead.transform.position;
		// The walk follows the follow camera's forward flattened onto the ground, within 1 degree.
		Assert.True(Vector3.Angle(Vector3.ProjectOnPlane(follow.transform.forward, Vector3.up), walked) < 1f);
		Assert.InRange(walked.magnitude, 0.5f, 1f);
		Assert.Equal(1f, lead.m_animation["kWalk"].weight);
		Assert.Equal(0f, lead.m_animation["kIdle"].weight);

		PlayerLoop.PressKey(KeyCode.LeftShift);
		Frames(10);
		// Jogging covers 2–3 m in the same ten frames where walking covered 0.5–1 m, in line with
		// the 3 m/s jog against the 1 m/s walk.
		Assert.InRange((lead.transform.position - walked).magnitude, 2f, 3f);
		Assert.Equal(1f, lead.m_animation["kJog"].weight);
		Assert.Equal(0f, lead.m_animation["kWalk"].weight);

		T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kJournal, false);
		Vector3 paused = lead.transform.position;
		Frames(5);
		// While paused, the lead doesn't move, and the jog state's speed is set to 0.
		Assert.Equal(paused, lead.transform.position);
		Assert.Equal(0f, lead.m_animation["kJog"].speed);
		T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kNone, false);

		PlayerLoop.ReleaseKey(KeyCode.LeftShift);
		PlayerLoop.ReleaseKey(KeyCode.W);
		Frames(10);
		// Once the keys are released, idle fades back to full weight, and three more frames show
		// the lead has stopped.
		Assert.Equal(1f, lead.m_animation["kIdle"].weight);
		Assert.Equal(0f, lead.m_animation["kJog"].weight);
		Vector3 stopped = lead.transform.position;
		Frames(3);
		Assert.Equal(stopped, lead.transform.position);

		// A boundary clip no longer than the blend time hands over to idle at once.
		lead.m_boundaryAnim = true;
		Frames(1);
		Assert.Equal(1f, lead.m_animation["kIdle"].weight);
		Assert.Equal(0f, lead.m_animation["kBoundary"].weight);
		Frames(12);
		Assert.False(lead.m_boundaryAnim);

		// A set with no fast walk (slot 5) walks again after stopping.
		GameObject plain = AnimSet("plainset", "idle", "slow", "walk", "jog");
		// Without a sixth clip, there is no fast slot in this set.
		plain.GetComponent<CharAnimController>().m_motionDataAssets = new[] { null, Forward(0.5f), Forward(1f), Forward(3f) };
		lead.ChangeAnimSet(new T_59B7B63D { m_prefabAsset = new Projects.ReferencedAsset { m_asset = plain } });
		Frames(3);
		stopped = lead.transform.position;
		PlayerLoop.PressKey(KeyCode.W);
		Frames(10);
		PlayerLoop.ReleaseKey(KeyCode.W);
		// After stopping and pressing W again, the lead walks the same 0.5–1 m as before.
		Assert.InRange((lead.transform.position - stopped).magnitude, 0.5f, 1f);

		// With no follow camera set on the GameMaster, the character logs that it is running
		// without one.
		T_A6E913D1.Instance.m_followCamera = null;
		Frames(1);
		Assert.Contains("CharController running without a follow camera", PlayerLoop.Log);
	}
}
