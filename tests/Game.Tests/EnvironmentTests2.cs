using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnvironmentTests2 : EngineTest
{
	private static Camera MainCamera(Vector3 position)
	{
		var go = new GameObject("camera") { tag = "MainCamera" };
		go.transform.position = position;
		return go.AddComponent<Camera>();
	}

	private static Renderer WithMaterial(GameObject go)
	{
		var renderer = go.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Test"));
		return renderer;
	}

	// ENV-5: flares register with the manager that exists when they start, get its slot and read
	// back last frame's occlusion texture before each render.
	[Fact]
	public void FlaresRegisterWithTheManagerAndReadItsTexture()
	{
		MainCamera(Vector3.zero);
		var manager = new GameObject("flares").AddComponent<T_F9FE9A55>();
		var a = new GameObject("a");
		WithMaterial(a).transform.position = new Vector3(1, 2, 3);
		a.AddComponent<T_4A9A89B0>();
		var b = new GameObject("b");
		WithMaterial(b);
		b.AddComponent<T_4A9A89B0>();
		Frames(1);

		PlayerLoop.SendMessage(manager.gameObject, "OnPreRender");
		Assert.Equal(2, manager.NumFlares);
		Assert.Equal(new Vector3(1, 2, 3), manager.m_positions[0]);
		Material second = b.GetComponent<Renderer>().material;
		Assert.Equal(1f, second.GetFloat("_FlareIndex"));
		Assert.Same(T_F9FE9A55.ReadTexture(), second.GetTexture("_FlareOcclusionTex"));
	}

	// ENV-5: a flare that starts before any manager exists gets no slot and leaves its material
	// alone.
	[Fact]
	public void FlareWithoutManagerStaysUnregistered()
	{
		T_F9FE9A55.s_idolFLaresManager = null;
		var go = new GameObject("flare");
		WithMaterial(go);
		var flare = go.AddComponent<T_4A9A89B0>();
		Frames(1);
		flare.PreRender();
		Assert.Equal(0f, go.GetComponent<Renderer>().material.GetFloat("_FlareIndex"));
		Assert.Null(T_F9FE9A55.ReadTexture());
	}

	// ENV-5: the sun shafts of the main camera aim at the flare source while enabled and get their
	// own settings back on disable.
	[Fact]
	public void SunShaftsFollowTheFlareSourceWhileEnabled()
	{
		var camera = MainCamera(Vector3.zero);
		var shafts = camera.gameObject.AddComponent<UnityStandardAssets.ImageEffects.SunShafts>();
		var ownSun = new GameObject("sun").transform;
		shafts.sunTransform = ownSun;
		shafts.enabled = false;
		var source = new GameObject("source").transform;
		var aim = Place<T_70B836DB>(new GameObject("aim"), a => { a.m_flareSource = source; a.m_shaftsColor = Color.red; });
		Frames(1);
		Assert.Same(source, shafts.sunTransform);
		Assert.True(shafts.enabled);
		Assert.Equal(Color.red, shafts.sunColor);

		aim.enabled = false;
		Assert.Same(ownSun, shafts.sunTransform);
		Assert.False(shafts.enabled);
	}

	// ENV-7: colour by camera distance, and the light shaft's fade along its segment.
	[Fact]
	public void DistanceFadesFollowTheCamera()
	{
		MainCamera(new Vector3(0, 0, 4.75f));
		var fadeGo = new GameObject("fade");
		var renderer = WithMaterial(fadeGo);
		renderer.sharedMaterial.SetColor("_Color", Color.white);
		Place<NCDistFade>(fadeGo, f => { f.m_nearColor = Color.black; });

		var shaftGo = new GameObject("shaft");
		shaftGo.transform.position = new Vector3(3, 0, 4.75f);
		var p0 = new GameObject("p0");
		p0.transform.position = new Vector3(3, -5, 4.75f);
		var p1 = new GameObject("p1");
		p1.transform.position = new Vector3(3, 5, 4.75f);
		var child = new GameObject("child");
		child.transform.SetParent(shaftGo.transform);
		var childRenderer = child.AddComponent<MeshRenderer>();
		var shaftMaterial = new Material(Shader.Find("Test"));
		Place<NCLightShaft>(shaftGo, s => { s.m_pos0 = p0; s.m_pos1 = p1; s.m_fadeMaterial = shaftMaterial; s.m_maxAlpha = 0.8f; });
		Frames(1);

		Color c = renderer.material.GetColor("_Color");
		Assert.Equal(0.5f, c.r, 3);
		Assert.Equal(0.4f, shaftMaterial.GetFloat("_Fade"), 3);
		Assert.Equal(10, childRenderer.sortingOrder);
	}

	[Fact]
	public void LightShaftWithoutEndsLogsAndDoesNothing()
	{
		MainCamera(Vector3.zero);
		var material = new Material(Shader.Find("Test"));
		material.SetFloat("_Fade", 0.7f);
		Place<NCLightShaft>(new GameObject("shaft"), s => s.m_fadeMaterial = material);
		Frames(2);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Light Shaft not setup correctly.  Missing pos0 or pos1!"));
		Assert.Equal(0.7f, material.GetFloat("_Fade"));
	}

	// ENV-10: the creature glides on frames 5..7: the sprite fps swings back and forth inside that
	// range and it sinks, never below -1.
	[Fact]
	public void FlyingCreatureGlidesOnItsSpriteFrames()
	{
		var go = new GameObject("bird");
		WithMaterial(go);
		var sprite = Place<T_F66BB3B4>(go, s => { s.m_totalFrames = 10; s.m_framesPerSecond = 10; s.m_columns = 5; s.m_rows = 2; });
		var bird = Place<T_A2C1E2CE>(go, b =>
		{
			b.m_spriteAnim = sprite;
			b.m_glideFramesPerSecond = 20;
			b.m_minGlideTime = 100; b.m_maxGlideTime = 100;
			b.m_dropAcceleration = 1f;
		});
		Frames(1, 0f);
		sprite.SetCurrentFrame(5);
		var frames = new System.Collections.Generic.List<int>();
		float lowest = 0f;
		for (int i = 0; i < 60; i++)
		{
			Frames(1, 0.05f);
			frames.Add(sprite.GetCurrentFrame());
			lowest = Mathf.Min(lowest, go.transform.localPosition.y);
		}
		Assert.True(frames.Skip(2).All(f => f >= 5 && f <= 8), string.Join(",", frames));
		Assert.Contains(-20f, new[] { sprite.m_framesPerSecond, -sprite.m_framesPerSecond });
		Assert.True(lowest < -0.5f && lowest >= -1f, lowest.ToString());
	}

	// The sprite sheet steps frames at its rate, backwards at a negative rate, and holds a locked
	// frame; the cell shows through the texture offset.
	[Fact]
	public void SpriteSheetStepsWrapsAndLocks()
	{
		var go = new GameObject("sheet");
		WithMaterial(go);
		var sprite = Place<T_F66BB3B4>(go, s => { s.m_totalFrames = 4; s.m_framesPerSecond = 2; s.m_columns = 2; s.m_rows = 2; });
		Frames(1, 0f);
		Frames(3, 0.5f);
		Assert.Equal(3, sprite.GetCurrentFrame());
		Frames(1, 0.5f);
		Assert.Equal(0, sprite.GetCurrentFrame());
		sprite.FramesPerSecond = -2;
		Frames(1, 0.5f);
		Assert.Equal(3, sprite.GetCurrentFrame());
		sprite.LockFrame = 1;
		Frames(3, 0.5f);
		Assert.Equal(1, sprite.GetCurrentFrame());
	}

	// ENV-13: moving fast hides the ribbon within an eighth of a second and it comes back after a
	// second at rest; Blaze(1) starts a drag: the tip glows up and the ribbon fades out and stops.
	[Fact]
	public void SmokeRibbonFadesWithSpeedAndDrag()
	{
		MainCamera(new Vector3(0, 0, -10));
		var cig = new GameObject("cig");
		var ribbon = WithMaterial(new GameObject("ribbon"));
		var tip = WithMaterial(new GameObject("tip"));
		var smoke = Place<T_4FE2E130>(cig, s =>
		{
			s.m_ribbonRenderer = ribbon; s.m_cigRenderer = tip;
			s.m_blazeTimes = new float[0]; s.m_framesWide = 1; s.m_framesHigh = 1;
		});
		Frames(1, 0.1f);
		Material ribbonMat = ribbon.material;
		Assert.Equal(1f, ribbonMat.GetVector("_Fade").x, 3);

		for (int i = 1; i <= 2; i++)
		{
			ribbon.transform.position = new Vector3(i, 0, 0);
			Frames(1, 0.1f);
		}
		Assert.Equal(0f, ribbonMat.GetVector("_Fade").x);

		Frames(11, 0.1f);
		Assert.Equal(1f, ribbonMat.GetVector("_Fade").x, 3);

		smoke.Blaze(1);
		Frames(6, 0.1f);
		Assert.Equal(1.8f, tip.material.GetVector("_EmissionColor").x, 3);
		Assert.False(ribbon.enabled);
	}

	// ENV-13: with no ribbon renderer and no sprite-sheet frames the smoke still updates and fades.
	[Fact]
	public void SmokeWithoutARibbonRendererOrSpriteFramesStillUpdatesAndFades()
	{
		MainCamera(new Vector3(0, 0, -10));
		var tip = WithMaterial(new GameObject("tip"));
		var smoke = Place<T_4FE2E130>(new GameObject("cig"), s => { s.m_cigRenderer = tip; s.m_blazeTimes = new float[0]; });
		Frames(2, 0.1f);
		smoke.Blaze(1);
		Frames(6, 0.1f);
		Assert.Equal(1.8f, tip.material.GetVector("_EmissionColor").x, 3);
		smoke.Blaze(2);
		Frames(6, 0.1f);
		Assert.Equal(0.5f, tip.material.GetVector("_EmissionColor").x, 3);
		Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("NullReferenceException"));
	}

	// ENV-17: a trigger entry plays the legacy animation, the exit stops it when set to.
	[Fact]
	public void AnimationTriggerPlaysOnEnterAndStopsOnExit()
	{
		var animGo = new GameObject("anim");
		var animation = animGo.AddComponent<Animation>();
		var clip = new AnimationClip { name = "swing" };
		animation.clip = clip;
		animation.AddClip(clip, "swing");
		var trigger = new GameObject("trigger");
		trigger.AddComponent<BoxCollider>();
		Place<WH_AnimationTrigger>(trigger, t => { t.m_animation = animation; t.m_stopOnExit = true; });
		Frames(1);
		Assert.False(animation.IsPlaying("swing"));

		PlayerLoop.SendMessage(trigger, "OnTriggerEnter", new object[] { null });
		Assert.True(animation.IsPlaying("swing"));
		PlayerLoop.SendMessage(trigger, "OnTriggerExit", new object[] { null });
		Assert.False(animation.IsPlaying("swing"));
	}

	// ENV-19: the activator shows or hides all its objects on a change of Activated and flips one
	// object once for ToggleIndividual, also when keyed through the property table.
	[Fact]
	public void ActivatorsFollowTheirKeyedFlags()
	{
		var objects = new[] { new GameObject("o0"), new GameObject("o1") };
		var activator = Place<T_D7474AB8>(new GameObject("act"), a => { a.m_activated = true; a.m_allowToggleIndividuals = true; a.m_objectsToActivate = objects; });
		Frames(1);
		Assert.True(objects.All(o => o.activeSelf));

		T_65A0379D.SetAttributeInt(activator, 3611773624, 3773216852, 1);
		Frames(2);
		Assert.True(objects[0].activeSelf);
		Assert.False(objects[1].activeSelf);

		T_65A0379D.SetAttributeBool(activator, 3611773624, 2855582558, false);
		Frames(1);
		Assert.True(objects.All(o => !o.activeSelf));
		Assert.Equal(-1, activator.ToggleIndividual);
	}

	// ENV-21: a real-time light whose culling mask leaves out a required layer is reported once per
	// tick of the check box.
	[Fact]
	public void LightLayerCheckWarnsOncePerTick()
	{
		var light = new GameObject("lamp").AddComponent<Light>();
		light.cullingMask = 1 << LayerMask.NameToLayer("Default");
		var ok = new GameObject("ok").AddComponent<Light>();
		var check = Place<T_2EF6CA18>(new GameObject("check"));
		Frames(1);
		check.m_checkLights = true;
		Frames(2);
		Assert.Single(PlayerLoop.Log, l => l.Contains("Warning, light lamp excludes some invalid light layers"));
		Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("light ok "));
		Assert.False(check.m_checkLights);
	}

	// LVL-11: each level piece appends its lightmaps after the ones already added and renumbers its
	// renderers into the combined array.
	[Fact]
	public void LevelPiecesCombineTheirLightmaps()
	{
		LightmapManager.Singleton.Reset();
		var first = new GameObject("piece1");
		Place<LevelLightmaps>(first, l => l.m_textures = new Texture2D[2]);
		Frames(1);
		var second = new GameObject("piece2");
		var child = new GameObject("tile");
		child.transform.SetParent(second.transform);
		var tile = child.AddComponent<MeshRenderer>();
		tile.lightmapIndex = 1;
		Place<LevelLightmaps>(second, l => l.m_textures = new Texture2D[3]);
		Frames(1);

		Assert.Equal(5, LightmapSettings.lightmaps.Length);
		Assert.Equal(3, tile.lightmapIndex);
	}

	// ENV-1: every flicker interval both lights take one new intensity in range and the one colour.
	[Fact]
	public void LightsFlickerTogether()
	{
		var lights = new[] { new GameObject("l0").AddComponent<Light>(), new GameObject("l1").AddComponent<Light>() };
		Place<LightFlicker>(new GameObject("flicker"), f =>
		{
			f.m_lights = lights; f.m_colors = new[] { Color.red };
			f.m_intensityMinMax = new Vector2(0.5f, 1f); f.m_flickerDelayMinMax = new Vector2(0.1f, 0.2f);
		});
		Frames(1, 0f);
		Frames(3, 0.1f);
		Assert.InRange(lights[0].intensity, 0.5f, 1f);
		Assert.NotEqual(1f, lights[0].intensity);
		Assert.Equal(lights[0].intensity, lights[1].intensity);
		Assert.Equal(Color.red, lights[1].color);
	}

	// Beat data as the light show reads it: floats, the track count, then each track's value count
	// and its start, duration pairs; loaded from a bundle as a TextAsset of raw bytes.
	private TextAsset BeatAsset(params float[][] tracks)
	{
		var data = new MemoryStream();
		var writer = new BinaryWriter(data);
		writer.Write((float)tracks.Length);
		foreach (float[] track in tracks)
		{
			writer.Write((float)track.Length);
			foreach (float v in track) writer.Write(v);
		}
		string path = Path.Combine(m_root, "beats.bytes");
		Directory.CreateDirectory(m_root);
		using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
		using (var entry = zip.CreateEntry("song0.bytes").Open())
			entry.Write(data.ToArray(), 0, (int)data.Length);
		return AssetBundle.LoadFromFile(path).LoadAsset("song0") as TextAsset;
	}

	// ENV-3 and ENV-2: the light show switches a fixture group on for its beat and off after it;
	// the fixtures fade their light and glow colour in over the fade time and back out.
	[Fact]
	public void LightShowFadesFixturesOnTheBeat()
	{
		var lamp = new GameObject("lamp").AddComponent<Light>();
		lamp.intensity = 2f;
		var fixtureGo = new GameObject("fixture");
		var fixture = Place<T_64ABAC5C>(fixtureGo, f => { f.m_mainLight = lamp; f.m_fadeTime = 0.2f; });
		var set = Place<T_96B990D4>(new GameObject("set"), g => g.m_lights = new[] { fixture });
		var all = Place<T_96B990D4>(new GameObject("all"), g => g.m_lights = new[] { fixture });
		var show = Place<T_3C522AE5>(new GameObject("show"), s => { s.m_beatAssets = new[] { BeatAsset(new[] { 0.5f, 0.5f }) }; s.m_sets = new[] { set }; s.m_allLights = all; });
		Frames(1, 0f);
		Assert.False(fixtureGo.activeSelf);
		Assert.Equal(0f, lamp.intensity);

		show.StartSong(0);
		Frames(8, 0.1f);
		Assert.True(fixtureGo.activeSelf);
		Assert.Equal(2f, lamp.intensity, 3);

		Frames(6, 0.1f);
		Assert.False(fixtureGo.activeSelf);
		Assert.Equal(0f, lamp.intensity, 3);
	}

	[Fact]
	public void LightShowWithoutBeatsReportsIt()
	{
		Place<T_3C522AE5>(new GameObject("show"));
		Frames(1);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("LightShowManager.Start() - no beat assets."));
	}

	// ENV-16: a scene project hands its location's environments to the manager when it post-loads;
	// activating one shows only it, its animator takes the normalized time set on the current one
	// at its next late update, and pausing stops it.
	[Fact]
	public void LoopingEnvironmentsSwitchAndTakeTheirTime()
	{
		// Scene objects register with the GameMaster's mode manager; the UI bundle manager lives
		// for the process, so a new boot starts without its bundles.
		if (T_1A8A2194.Instance != null)
		{
			T_1A8A2194.Instance.UnloadAll();
		}
		Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Frames(2);
		var root = new GameObject("location");
		LoopingEnvironmentController Environment(string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(root.transform);
			go.AddComponent<Animator>();
			var controller = go.AddComponent<LoopingEnvironmentController>();
			go.AddComponent<EnvironmentCamera>().m_environmentName = name;
			go.GetComponent<EnvironmentCamera>().m_primaryControl = controller;
			return controller;
		}
		var rain = Environment("rain");
		var sun = Environment("sun");
		rain.gameObject.SetActive(false);
		var location = new _15C6DD6D9.T_23E75CD1 { nodeName = "loc", Instance = root };
		var scene = new _15C6DD6D9.T_8BE82202 { nodeName = "scene" };
		scene.m_children.Add(location);
		location.parent = scene;
		scene.PostLoadLate();
		location.Enable(true, null);
		Frames(1);

		new _15C6DD6D9.T_CA572B05 { envName = "rain" }.Started();
		Assert.True(rain.gameObject.activeSelf);
		Assert.False(sun.gameObject.activeSelf);

		Assert.True(WH_LoopEnvironmentManager.SetNTimeOnCurrent(0.5f));
		Frames(1);
		Assert.Equal(0.5f, rain.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
		WH_LoopEnvironmentManager.PauseActiveEnvironment();
		Assert.Equal(0f, rain.GetComponent<Animator>().speed);

		Assert.False(WH_LoopEnvironmentManager.ActivateEnvironment("snow"));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Attempted to activate Looping Environment Activator that does not exist: snow"));
		WH_LoopEnvironmentManager.TurnOffAllEnvironments();
		Assert.False(WH_LoopEnvironmentManager.SetNTimeOnCurrent(0.2f));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Attempted to set normalized time on Looping Environment that Doesn't Exist"));
	}

	// ENV-4: the story's "toggle lights" event flips the light, and each state is logged so a
	// checkpoint can put it back.
	[Fact]
	public void ToggleLightsEventFlipsAndLogsTheLight()
	{
		if (T_1A8A2194.Instance != null)
		{
			T_1A8A2194.Instance.UnloadAll();
		}
		var gm = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		var lampGo = new GameObject("lamp");
		var lamp = lampGo.AddComponent<Light>();
		Place<T_29D26423>(lampGo);
		Frames(2);
		CheckpointEventLogger.PerformCheckpoint();

		gm.m_eventManager.FireCallbacks("toggle", " LIGHTS ");
		Assert.False(lamp.enabled);
		gm.m_eventManager.FireCallbacks("toggle", "doors");
		Assert.False(lamp.enabled);

		CheckpointEventLogger.LoadLastCheckpoint();
		Assert.True(lamp.enabled);
	}

	// ENV-6: a mirror makes its reflection camera and render texture on Awake and binds the texture
	// to its material; around each render of that camera the camera sits at the main camera's
	// position reflected in the mirror plane (y = 0, offset by the clip offset).
	[Fact]
	public void MirrorRendersFromTheReflectedCamera()
	{
		MainCamera(new Vector3(0f, 5f, 0f));
		var quad = new GameObject("mirror");
		var renderer = WithMaterial(quad);
		renderer.sharedMaterial.SetTexture("_ReflectionTex", null);
		var mirror = Place<T_55EA835B>(quad, m => m.m_objectsToDisable = new GameObject[0]);

		Assert.Contains(PlayerLoop.Log, l => l.Contains("Mirror CreateMirrorObjects"));
		var setup = quad.GetComponentInChildren<T_84937E2E>();
		var camera = setup.GetComponent<Camera>();
		Assert.NotNull(camera.targetTexture);
		Assert.Same(camera.targetTexture, renderer.sharedMaterial.GetTexture("_ReflectionTex"));

		PlayerLoop.SendMessage(setup.gameObject, "OnPreCull");
		PlayerLoop.SendMessage(setup.gameObject, "OnPreRender");
		Assert.Equal(-4.86f, camera.transform.position.y, 3);
		Assert.True(GL.invertCulling);
		PlayerLoop.SendMessage(setup.gameObject, "OnPostRender");
		Assert.False(GL.invertCulling);
	}

	// ENV-9: a full swarm wanders inside its cylinder; once the main character faces it from close
	// by, the particles head for the flee point.
	[Fact]
	public void SwarmWandersAndFleesWhenFaced()
	{
		if (T_1A8A2194.Instance != null)
		{
			T_1A8A2194.Instance.UnloadAll();
		}
		Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Frames(2);
		UnityEngine.Random.InitState(7);
		var go = new GameObject("swarm");
		var system = go.AddComponent<ParticleSystem>();
		system.maxParticles = 4;
		system.SetParticles(new ParticleSystem.Particle[4], 4);
		var fleePoint = new GameObject("flee").transform;
		fleePoint.position = new Vector3(0f, 0f, 10f);
		go.AddComponent<T_B773E862>().m_fleePoint = fleePoint;

		Frames(50);
		var particles = new ParticleSystem.Particle[4];
		system.GetParticles(particles);
		Assert.Contains(particles, p => p.position != Vector3.zero);
		Assert.All(particles, p => Assert.True(new Vector2(p.position.x, p.position.z).magnitude <= 1.01f && Mathf.Abs(p.position.y) <= 0.51f));

		var character = new GameObject("Player").AddComponent<T_C3DD66D9>();
		character.transform.position = new Vector3(0f, 0f, -1f);
		T_A6E913D1.Instance.SetMainCharacter(character);
		Frames(150);
		system.GetParticles(particles);
		Assert.All(particles, p => Assert.True(p.position.z > 8.9f));
	}

	// ENV-18: leaving free roam turns carving off for one frame, then on with a tiny move threshold
	// for a frame, then 100.
	[Fact]
	public void CarverRecarvesOnModeChange()
	{
		if (T_1A8A2194.Instance != null)
		{
			T_1A8A2194.Instance.UnloadAll();
		}
		var gm = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Frames(2);
		var go = new GameObject("obstacle");
		var obstacle = go.AddComponent<UnityEngine.AI.NavMeshObstacle>();
		obstacle.carving = true;
		go.AddComponent<WH_DGB_Carver>();
		Frames(1);
		gm.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
		Frames(1);
		Assert.True(obstacle.carving);

		gm.m_gameModeManager.SetMode(eGameMode.kCutscene);
		Assert.False(obstacle.carving);
		Frames(1);
		Assert.True(obstacle.carving);
		Assert.Equal(0.01f, obstacle.carvingMoveThreshold);
		Frames(1);
		Assert.Equal(100f, obstacle.carvingMoveThreshold);
	}

	// ENV-20: the "evaluate" event with argument material swaps slot 2 when every listed variable
	// is set and puts the slot's default back once one reads 0.
	[Fact]
	public void MaterialSwapFollowsStoryVariables()
	{
		if (T_1A8A2194.Instance != null)
		{
			T_1A8A2194.Instance.UnloadAll();
		}
		var gm = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Frames(2);
		var go = new GameObject("body");
		var renderer = go.AddComponent<MeshRenderer>();
		renderer.materials = new[] { new Material(Shader.Find("Test")) { name = "base0" }, new Material(Shader.Find("Test")) { name = "base1" }, new Material(Shader.Find("Test")) { name = "base2" } };
		var swap = new Material(Shader.Find("Test")) { name = "swap" };
		Place<T_F5604BA3>(go, s =>
		{
			s.m_meshToChange = renderer;
			s.m_extraMaterials = new[] { new T_F5604BA3.T_235E4610 { m_variables = new[] { "a", "b" }, m_material = swap, m_materialIdx = 2 } };
		});
		Frames(1);
		GameStateModel model = StoryWorld.State(("a", 1), ("b", 1));

		gm.m_eventManager.FireCallbacks("evaluate", " Material ");
		Assert.StartsWith("swap", renderer.materials[2].name);
		model.SetValue("b", 0);
		gm.m_eventManager.FireCallbacks("evaluate", "lights");
		Assert.StartsWith("swap", renderer.materials[2].name);
		gm.m_eventManager.FireCallbacks("evaluate", "material");
		Assert.StartsWith("base2", renderer.materials[2].name);
	}
}
