using System.Linq;
using UnityEngine;
using Xunit;

public class EnvironmentTests : EngineTest
{
	// ENV-8
	[Fact]
	public void SkyboxBlendFollowsTextureFade()
	{
		// The component writes _Blend on the material in RenderSettings.skybox, so that material
		// must exist before the first frame.
		RenderSettings.skybox = new Material(Shader.Find("Skybox/Blend"));
		Place<T_55CCC6C9>(new GameObject("sky")).textureFade = 0.3f;
		Frames(1);
		Assert.Equal(0.3f, RenderSettings.skybox.GetFloat("_Blend"));
	}

	// ENV-11
	[Fact]
	public void WindmillSpinsUpToTheGustSpeed()
	{
		var wheel = new GameObject("wheel").transform;
		var baseT = new GameObject("base").transform;
		Place<T_A1EF02AB>(new GameObject("mill"), m =>
		{
			m.m_wheel = wheel; m.m_base = baseT;
			// The minimum and maximum are equal in each range, so every value picked from it is
			// fixed.
			m.m_windSpeed = new Vector2(50, 50); m.m_windGustSpeed = new Vector2(80, 80);
			m.m_directionRange = new Vector2(30, 30); m.m_gustDuration = new Vector2(100, 100);
			m.m_changeSpeed = 100; m.m_rotateSpeed = 10;
		});
		// The four speeds in the comment below add up to 290, so 29 degrees means each default
		// frame lasts a tenth of a second.
		Frames(4);
		// 60, 70 and 80 degrees a second as the wind rises to the gust, then 80.
		Assert.Equal(29f, wheel.localEulerAngles.x, 1);
		// The base turns to the fixed direction of 30 degrees.
		Assert.Equal(30f, baseT.localEulerAngles.y, 2);
	}

	// ENV-12
	[Fact]
	public void MotionHelpersMoveTheirObjects()
	{
		var ping = Place<PingPongMovement>(new GameObject("ping"), p => { p.m_pos0 = Vector3.zero; p.m_pos1 = new Vector3(2, 0, 0); p.m_speed = 0f; });
		var tree = Place<TreeModel>(new GameObject("tree"));
		var parent = new GameObject("parent").transform;
		var follower = Place<ParentMotionFollower>(new GameObject("follower"), f => f.m_parentTransform = parent);
		// A first frame with no elapsed time lets each helper start before the parent moves.
		Frames(1, 0f);
		parent.localPosition = new Vector3(100, 0, 0);
		Frames(10);
		// With zero speed, the ping-pong object sits halfway between its points: x = 1 of 2.
		Assert.Equal(new Vector3(1, 0, 0), ping.transform.position);
		Assert.True(Quaternion.Angle(Quaternion.Euler(10, 0, 10), tree.transform.localRotation) < 0.1f);
		Assert.Equal(new Vector3(5, 0, 0), follower.transform.localPosition);
	}

	// ENV-12
	[Fact]
	public void CheckpointMoverLoopsAlongItsPoints()
	{
		var a = new GameObject("a").transform;
		var b = new GameObject("b").transform;
		b.position = new Vector3(10, 0, 0);
		var mover = Place<CheckpointMover>(new GameObject("mover"), m => { m.m_checkPoints = new[] { a, b }; m.m_speed = 10f; });
		// Speed 10 with 0.25 s frames moves the mover 2.5 a frame, so two frames give 5.
		Frames(2, 0.25f);
		Assert.Equal(5f, mover.transform.position.x, 3);
		// Five frames make 12.5 along a path 10 long. Past b, the mover starts again from a and
		// carries the remaining 2.5.
		Frames(3, 0.25f);
		Assert.Equal(2.5f, mover.transform.position.x, 3);
	}

	// ENV-14
	[Fact]
	public void ParticleTriggersAreAddedToTheClipAndDriveTheSystem()
	{
		var go = new GameObject("smoke");
		var clip = new AnimationClip { name = "burn" };
		go.AddComponent<Animation>().AddClip(clip, "burn");
		var particles = new GameObject("p").AddComponent<ParticleSystem>();
		var trigger = Place<T_67D52CEE>(go, t => { t.m_clip = clip; t.m_effectTimes = new[] { 0.2f, 0.5f }; t.m_particleSystem = particles; });
		Frames(1);
		// One event is added per effect time when the component starts. The first carries 1 (play)
		// and the second 0 (stop), matching the Trigger calls below.
		Assert.Equal(new[] { 1, 0 }, clip.events.Select(e => e.intParameter).ToArray());
		trigger.Trigger(1);
		Assert.True(particles.isPlaying);
		trigger.Trigger(0);
		Assert.False(particles.isPlaying);
	}

	// ENV-15
	[Fact]
	public void MagicParticleSetterPushesOverridesToSharedMaterials()
	{
		var material = new Material(Shader.Find("Particles/Magic"));
		var setter = Place<MagicParticle_Setter>(new GameObject("setter"), s => { s.m_materialsToApplyTo = new[] { material }; s.m_overrideRim = true; s.m_rimScale = 2f; s.m_overrideFasdeDistances = true; s.m_fadeStartEnd = new Vector2(1, 4); });
		setter.ApplyValues();
		Assert.Equal(2f, material.GetFloat("_RimScale"));
		// The fade start and end go into x and y of _FadeDistance; z and w are 0.
		Assert.Equal(new Vector4(1, 4, 0, 0), material.GetVector("_FadeDistance"));
		// The test sets no tiling, so this value comes from the setter's own defaults.
		Assert.Equal(new Vector4(.5f, .5f, .5f, 0), material.GetVector("_TexTile"));
		setter.m_materialsToApplyTo = new Material[] { null };
		// A null entry in the list is not skipped: ApplyValues throws.
		Assert.Throws<System.NullReferenceException>(() => setter.ApplyValues());
	}
}
