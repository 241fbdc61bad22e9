using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using _15C6DD6D9;
using _169E4A3E;
using Steamworks;
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
	// An asset bundle as the engine stand-in reads it: a zip archive of plain files.
	internal static void WriteBundle(string path, params (string name, string text)[] files)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
		{
			foreach (var (name, text) in files)
			{
				using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
				{
					writer.Write(text);
				}
			}
		}
	}

	// A project file as the exporter writes it: JSON, XOR-encoded with the game's own file code.
	internal static string WriteProject(string folder, string name, string json)
	{
		return WriteEncoded(Path.Combine(folder, name + ".et.bytes"), json);
	}

	private static T_317B260D NewAssetLoader()
	{
		T_317B260D.s_instance = null;
		return Place<T_317B260D>(new GameObject("loader"));
	}

	// LVL-4: a bundle under StreamingAssets/Bundles loads through the queue, is cached by name and
	// counted per request, and goes away when the last reference is dropped.
	[Fact]
	public void AssetLoaderCachesAndCountsBundles()
	{
		WriteBundle(T_317B260D.GetStreamingBundleLoc("Ui/Menu.bytes"), ("MenuWindow.txt", "menu"));
		var loader = NewAssetLoader();
		AssetData first = null, second = null;
		loader.LoadAsset("Ui/Menu.bytes", (a, p) => { first = a; return false; }, null);
		loader.LoadAsset("Ui/Menu.bytes", (a, p) => { second = a; return false; }, null);
		Frames(10);

		Assert.NotNull(first);
		Assert.Same(first, second);
		Assert.Equal(2, first.RefCount);
		Assert.Equal("menu", (first.m_assetBundle.LoadAsset("MenuWindow") as TextAsset).text);
		Assert.Single(PlayerLoop.Log, l => l.Contains("Loading Streaming Assets bundle Menu"));

		loader.Unload(first);
		Assert.NotNull(first.m_assetBundle);
		loader.Unload(first);
		Assert.Null(first.m_assetBundle);
		Assert.Equal(string.Empty, first.m_assetPathStr);

		// A bundle file that is no archive is handed over without a bundle and the queue goes on;
		// so does a protobuf bundle asked for twice, which is read again rather than cached.
		File.WriteAllText(T_317B260D.GetStreamingBundleLoc("Ui/Broken.bytes"), "not an archive");
		WriteBundle(T_317B260D.GetStreamingBundleLoc("Data/story.pbl.bytes"), ("story.txt", "story"));
		AssetData broken = null, after = null;
		int stories = 0;
		loader.LoadAsset("Ui/Broken.bytes", (a, p) => { broken = a; return true; }, null);
		loader.LoadAsset("Data/story.pbl.bytes", (a, p) => { stories++; return true; }, null);
		loader.LoadAsset("Data/story.pbl.bytes", (a, p) => { stories++; return true; }, null);
		loader.LoadAsset("Ui/Menu.bytes", (a, p) => { after = a; return false; }, null);
		Frames(20);
		Assert.NotNull(broken);
		Assert.Null(broken.m_assetBundle);
		Assert.Equal(2, stories);
		Assert.Equal("menu", (after.m_assetBundle.LoadAsset("MenuWindow") as TextAsset).text);
	}

	// A named file is read as it is (.et.bytes decoded), a missing one is reported with a null
	// asset, and a second loader stands down.
	[Fact]
	public void AssetLoaderReadsSpecifiedFilesAndStaysSingle()
	{
		string project = WriteProject(Application.streamingAssetsPath, "story", "{\"a\":1}");
		var loader = NewAssetLoader();
		AssetData found = null, missing = new AssetData();
		loader.LoadAsset(project, (a, p) => { found = a; return true; }, null, false, true);
		loader.LoadAsset(Path.Combine(Application.streamingAssetsPath, "none.et.bytes"), (a, p) => { missing = a; return true; }, null, false, true);
		Frames(10);

		Assert.Equal("{\"a\":1}", found.m_asset);
		Assert.Null(missing);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Couldn't find specified file: "));

		var other = Place<T_317B260D>(new GameObject("other"));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Can't have more than one CAssetLoader Singleton."));
		Assert.False(other.enabled);
		Assert.Same(loader, T_317B260D.Singleton);
	}

	// LVL-5: a bundle in the streaming bundle folder is loaded and handed to the callback; the
	// loader exists once and needs a parent.
	[Fact]
	public void SimpleBundleLoaderLoadsAndStaysSingle()
	{
		WriteBundle(Path.Combine(Application.streamingAssetsPath, "Bundles", "defaultcharanimset.bytes"), ("idle.anim", "idle"));
		var host = new GameObject("GameMaster");
		SimpleBundleLoader.Create(null);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Can't parent the SimpleBundleLoader!"));
		SimpleBundleLoader.Create(host);
		AssetBundle loaded = null;
		object given = null;
		SimpleBundleLoader.LoadDLCBundle("defaultcharanimset.bytes", (b, p) => { loaded = b; given = p; return true; }, "param");
		Frames(3);

		Assert.Equal("idle", (loaded.LoadAsset("idle") as TextAsset).text);
		Assert.Equal("param", given);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Loading Bundle: "));
		SimpleBundleLoader.Create(new GameObject("other"));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Can't have more than one SimpleBundleLoader Singleton."));
	}

	// LVL-7: a project that references another is reported loaded only once its reference is
	// loaded too; both are kept by path and the reference's pointer is filled.
	[Fact]
	public void ProjectWaitsForTheProjectsItReferences()
	{
		NewAssetLoader();
		string folder = Path.Combine(Application.streamingAssetsPath, "Projects");
		string id = Guid.NewGuid().ToString("N");
		string b = WriteProject(folder, "B", "{\"$type\":\"_169E4A3E.T_1C4E8E29\",\"nodeName\":\"B\",\"uniqueId\":\"B" + id + "\"}");
		string a = WriteProject(folder, "A", "{\"$type\":\"_169E4A3E.T_1C4E8E29\",\"nodeName\":\"A\",\"uniqueId\":\"A" + id + "\",\"localizationSheet\":\"ep1\"," +
			"\"m_referencedProjects\":[{\"bundleFile\":\"\",\"exportFile\":\"" + b.Replace("\\", "/") + "\"}]}");

		int calls = 0;
		T_1C4E8E29 reported = null;
		string referenceAtCallback = null;
		var pointer = new T_372799F9<T_1C4E8E29>();
		ProjectManager.LoadProject(a.Replace("\\", "/"), (p, param) => { calls++; reported = p; referenceAtCallback = p.m_referencedProjectObjects[0].m_ptr?.nodeName; }, ref pointer, null, null, true);
		Frames(10);

		Assert.Equal(1, calls);
		Assert.Equal("B", referenceAtCallback);
		Assert.Equal("A", reported.nodeName);
		Assert.Same(reported, pointer.m_ptr);
		Assert.Equal("ep1", reported.localizationSheet);
		Assert.Equal("B", reported.m_referencedProjectObjects[0].m_ptr.nodeName);
		Assert.Same(reported, ProjectManager.Singleton.m_loadedProjects[a.Replace("\\", "/")]);

		// Two projects in flight together that reference the same project each report once.
		string c = WriteProject(folder, "C", "{\"$type\":\"_169E4A3E.T_1C4E8E29\",\"nodeName\":\"C\",\"uniqueId\":\"C" + id + "\"}").Replace("\\", "/");
		int calls1 = 0, calls2 = 0;
		foreach (string name in new[] { "A1", "A2" })
		{
			string parent = WriteProject(folder, name, "{\"$type\":\"_169E4A3E.T_1C4E8E29\",\"nodeName\":\"" + name + "\",\"uniqueId\":\"" + name + id + "\"," +
				"\"m_referencedProjects\":[{\"bundleFile\":\"\",\"exportFile\":\"" + c + "\"}]}");
			var parentPointer = new T_372799F9<T_1C4E8E29>();
			ProjectManager.LoadProject(parent.Replace("\\", "/"), (p, param) => { if (p.nodeName == "A1") calls1++; else if (p.nodeName == "A2") calls2++; }, ref parentPointer, null, null, true);
		}
		Frames(10);
		Assert.Equal(1, calls1);
		Assert.Equal(1, calls2);
	}

	// A project already loaded is handed out again at once, with one more reference on its asset.
	[Fact]
	public void LoadedProjectIsSharedWithAnotherReference()
	{
		NewAssetLoader();
		string path = WriteProject(Path.Combine(Application.streamingAssetsPath, "Projects"), "Solo", "{\"$type\":\"_169E4A3E.T_1C4E8E29\",\"nodeName\":\"Solo\",\"uniqueId\":\"S" + Guid.NewGuid().ToString("N") + "\"}").Replace("\\", "/");
		var first = new T_372799F9<T_1C4E8E29>();
		ProjectManager.LoadProject(path, (p, param) => { }, ref first, null, null, true);
		Frames(10);
		var second = new T_372799F9<T_1C4E8E29>();
		T_1C4E8E29 reported = null;
		ProjectManager.LoadProject(path, (p, param) => reported = p, ref second, null, null, true);

		Assert.Same(first.m_ptr, reported);
		Assert.Same(first.m_ptr, second.m_ptr);
		Assert.Equal(2, first.m_ptr.m_loadedAsset.RefCount);

		// Each unload drops one reference and the last one unloads the project, as UnloadAll
		// does (unloading purges the timelines' events).
		new GameObject("Timelines").AddComponent<T_14474339>();
		ProjectManager.UnloadProject(reported);
		Assert.Equal(1, reported.m_loadedAsset.RefCount);
		ProjectManager.UnloadProject(reported);
		Assert.False(ProjectManager.Singleton.m_loadedProjects.ContainsKey(path));
		ProjectManager.LoadProject(path, (p, param) => { }, ref first, null, null, true);
		Frames(10);
		ProjectManager.Singleton.UnloadAll();
		Assert.False(ProjectManager.Singleton.m_loadedProjects.ContainsKey(path));
	}

	// Referencing an unloaded root project is refused; the project stack cannot pop when empty and
	// otherwise makes the new top current.
	[Fact]
	public void ProjectManagerRejectsUnknownRootsAndEmptyPops()
	{
		Assert.Throws<ArgumentException>(() => ProjectManager.Singleton.AddReferenceToLoadedProject(null, "nowhere/none.et.bytes", "b.bytes", "b.et.bytes"));
		var a = new T_1C4E8E29 { nodeName = "a" };
		var b = new T_1C4E8E29 { nodeName = "b" };
		ProjectManager.Singleton.Push(a);
		ProjectManager.Singleton.Push(b);
		ProjectManager.Singleton.Pop();
		Assert.Same(a, ProjectManager.Singleton.CurrentProject);
		ProjectManager.Singleton.Pop();
		Assert.Null(ProjectManager.Singleton.CurrentProject);
		Assert.Throws<InvalidOperationException>(() => ProjectManager.Singleton.Pop());
	}

	// Objects stored apart from their project take the place of the stand-in that has their id,
	// wherever it sits in the project's tree.
	[Fact]
	public void SeparatesReplaceTheirStandInsByUniqueId()
	{
		var project = new T_1C4E8E29 { nodeName = "scene" };
		var group = new T_C03E2C0 { nodeName = "group", uniqueId = "g" };
		var standIn = new T_C03E2C0 { nodeName = "prop", uniqueId = "p1" };
		group.m_children.Add(standIn);
		project.m_children.Add(group);
		var separate = new T_C03E2C0 { nodeName = "prop", uniqueId = "p1" };

		Assert.True(project.ReplaceSeparate(separate, null));
		Assert.Same(separate, group.m_children[0]);
		Assert.Same(group, separate.parent);
		Assert.Same(project, separate.m_owningProject);
		Assert.False(project.ReplaceSeparate(new T_C03E2C0 { uniqueId = "other" }, null));
	}

	// LVL-3: a level can load when both its bundles are on disk, or else from its project file; a
	// bundle that a mounted DLC package provides is named by that package's folder.
	[Fact]
	public void LevelBundleInfoFindsItsFilesAndDlcPackages()
	{
		if (T_1A8A2194.Instance != null)
		{
			T_1A8A2194.Instance.UnloadAll();
		}
		var gm = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Frames(2);
		WriteBundle(T_317B260D.GetStreamingBundleLoc("ep1.bytes"), ("a.txt", "a"));
		var both = new LevelBundleInfo("ep1.bytes", "ep1_loc.bytes", true);
		bool bundleFound, locFound;
		Assert.False(both.BundleExists(out bundleFound, out locFound));
		Assert.False(both.CanLoad());
		WriteBundle(T_317B260D.GetStreamingBundleLoc("ep1_loc.bytes"), ("b.txt", "b"));
		Assert.True(both.BundleExists(out bundleFound, out locFound));
		Assert.True(both.CanLoad());

		string project = WriteProject(Application.streamingAssetsPath, "proto", "{}");
		var prototype = new LevelBundleInfo("none.bytes", "none_loc.bytes", project, true);
		Assert.True(prototype.CanLoad());
		Assert.Equal(project, prototype.Name);

		string dlcFolder = Path.Combine(m_root, "dlc2");
		SteamApps.SetInstalledForTest(new AppId_t(777), true, dlcFolder);
		try
		{
			var manifest = new GameObject("Manifest");
			manifest.AddComponent<DLCManifest>();
			gm.m_dlcManager.AddRegisteredFilename("ep2.bytes", new SteamUGCManager.SteamDLCMountData(manifest, "manifest", new AppId_t(777), dlcFolder));
			var dlc = new LevelBundleInfo("ep2.bytes", "ep2_loc.bytes", true);
			Assert.Equal(dlcFolder + "\\ep2.bytes", dlc.GetBundleFilename(false, true));
			Assert.Equal("ep2_loc.bytes", dlc.GetBundleFilename(true, true));
			WriteBundle(Path.Combine(dlcFolder, "ep2.bytes"), ("c.txt", "c"));
			Assert.True(SimpleBundleLoader.FileExists("ep2.bytes", false, true));
		}
		finally
		{
			SteamApps.SetInstalledForTest(new AppId_t(777), false);
		}
	}

	// LVL-6: a UI bundle is loaded once and reported to its caller when loaded; loading another in
	// its place unloads it first.
	[Fact]
	public void UiBundlesLoadAndSwap()
	{
		BootGameMaster();
		Frames(2);
		WriteBundle(T_317B260D.GetStreamingBundleLoc("UI/annui.bytes"), ("readme.txt", "ann"));
		WriteBundle(T_317B260D.GetStreamingBundleLoc("UI/bobui.bytes"), ("readme.txt", "bob"));
		var manager = T_1A8A2194.Instance;
		int loaded = 0;
		manager.LoadBundle("annui", "", () => loaded++);
		Assert.Equal(T_1A8A2194.T_38C1FF37.eUIBundleStatus.kNone, manager.BundleStatus("annui"));
		// A second request while it loads is told once it has loaded.
		manager.LoadBundle("annui", "", () => loaded++);
		Assert.Equal(0, loaded);
		Frames(4);
		Assert.Equal(2, loaded);
		Assert.Equal(T_1A8A2194.T_38C1FF37.eUIBundleStatus.kLoaded, manager.BundleStatus("annui"));

		manager.LoadBundle("annui", "", () => loaded++);
		Assert.Equal(3, loaded);
		manager.LoadBundle("bobui", "annui", null);
		Frames(4);
		Assert.Equal(T_1A8A2194.T_38C1FF37.eUIBundleStatus.kNone, manager.BundleStatus("annui"));
		Assert.Equal(T_1A8A2194.T_38C1FF37.eUIBundleStatus.kLoaded, manager.BundleStatus("bobui"));

		// A bundle that failed to load is loaded when it is asked for again.
		manager.LoadBundle("calui", "", null);
		Frames(4);
		WriteBundle(T_317B260D.GetStreamingBundleLoc("UI/calui.bytes"), ("readme.txt", "cal"));
		manager.LoadBundle("calui", "", null);
		Frames(4);
		Assert.Equal(T_1A8A2194.T_38C1FF37.eUIBundleStatus.kLoaded, manager.BundleStatus("calui"));
	}

	// LVL-12: the level's scene settings reach the quality settings and its main light each frame
	// (per-cascade widths in percent become cumulative fractions), its features reach the render
	// settings, and duplicate tag names in the scene are renamed apart with a warning.
	[Fact]
	public void LevelSceneAppliesItsRenderSettingsAndRenamesDuplicateTags()
	{
		var light = new GameObject("sun").AddComponent<Light>();
		var scene = Place<IMScene>(new GameObject("IMScene"), s =>
		{
			s.m_mainDirectionalLight = light;
			s.m_shadowDistance = 50f;
			s.m_shadowCascades = 4;
			s.m_cascade4Split = new Vector3(10f, 20f, 30f);
		});
		Frames(1);
		Assert.Equal(50f, QualitySettings.shadowDistance);
		Assert.Equal(4, QualitySettings.shadowCascades);
		Assert.Equal(0.6f, QualitySettings.shadowCascade4Split.z, 4);
		Assert.Equal(0.3f, QualitySettings.shadowCascade4Split.y, 4);
		Assert.Equal(GraphicsQualitySettings.s_imGraphicsSettings.m_mainDirectionalshadowQuality, light.shadowResolution);

		var features = new GameObject("features").AddComponent<ST_Features>();
		features.m_fog = true;
		features.m_fogColor = Color.red;
		features.ApplySettings();
		Assert.True(RenderSettings.fog);
		Assert.Equal(Color.red, RenderSettings.fogColor);

		new GameObject("door").AddComponent<TagComponent>().m_friendlyName = "door";
		new GameObject("door2").AddComponent<TagComponent>().m_friendlyName = "door";
		scene.UpdateTagDictionary();
		Assert.Equal(new[] { "door", "door-01" }, scene.m_tagsNames.OrderBy(n => n).ToArray());
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Warning in IMScene.UpdateTagDictionary(), found 1 tags with identical names."));
		QualitySettings.shadowDistance = 150f;
		QualitySettings.shadowCascade4Split = new Vector3(0.06666667f, 0.2f, 0.46666667f);
		RenderSettings.fog = false;
		RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

	private const string kHoodie = "{\"$type\":\"JALVEVIA.T_50C082ED\",\"nodeName\":\"Hoodie\",\"bundleName\":\"hoodie\"}";

	// The boot scene's GameMaster, with the timeline manager and the prototyper client, over the
	// given game data (by default one episode and the outfit a level switch puts on).
	private static T_A6E913D1 BootForLevels(params string[] gameData)
	{
		BootTests.WriteGameDataWithOutfitBundle(gameData.Length > 0 ? gameData : new[] { "{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E1\"}", kHoodie });
		T_A6E913D1 master = BootGameMaster(go =>
		{
			go.AddComponent<T_14474339>();
			go.AddComponent<PrototyperClient>();
		});
		T_14474339.PurgeTimeChangedEventsFromAll();
		Frames(1);
		return master;
	}

	// A scene project as the exporter writes it: it refers to another project, and its graph
	// enters at one node whose mode object sits under the project.
	internal static string SceneProjectJson(string name, string referencedProject)
	{
		string id = Guid.NewGuid().ToString("N");
		return "{\"$type\":\"_15C6DD6D9.T_8BE82202\",\"nodeName\":\"" + name + "\",\"uniqueId\":\"P" + id + "\"," +
			(referencedProject == null ? "" : "\"m_referencedProjects\":[{\"bundleFile\":\"\",\"exportFile\":\"" + referencedProject + "\"}],") + "\"m_children\":[" +
			"{\"$type\":\"_169E4A3E._165972D5F.T_645A627\",\"nodeName\":\"graph\",\"uniqueId\":\"G" + id + "\",\"graphEntry\":\"N" + id + "\"," +
			"\"graphNodes\":[{\"nodeName\":\"start\",\"uniqueId\":\"N" + id + "\",\"modeObject\":\"M" + id + "\"}]}," +
			"{\"$type\":\"_169E4A3E.T_F53DDC15\",\"nodeName\":\"start_mode\",\"uniqueId\":\"M" + id + "\"}]}";
	}

	// A prototype level whose scene project file is written under StreamingAssets/Projects.
	internal static LevelBundleInfo PrototypeLevel(string name, string referencedProject = null)
	{
		string project = WriteProject(Path.Combine(Application.streamingAssetsPath, "Projects"), name, SceneProjectJson(name, referencedProject));
		return new LevelBundleInfo(name + ".bytes", name + "_loc.bytes", project, true);
	}

	// LVL-1: a prototype level loads behind the loading screen, its scene project becomes the
	// active one, the graph enters at its entry node, the timelines pose one frame and pause, and
	// the caller is told when the switch is done.
	[Fact]
	public void SwitchToLevelLoadsEntersAndReportsThePrototypeLevel()
	{
		T_A6E913D1 master = BootForLevels();
		var loading = UiWorld.Window<TelltaleLoadingWindow>("LoadingWindow");
		// A scene project that references no other project.
		var level = PrototypeLevel("e1_s01");
		int finished = 0;
		master.m_levelManager.SwitchToLevel(level, true, () => finished++, false);
		Assert.True(master.m_levelManager.LoadInProgress);
		Frames(1);
		Assert.True(loading.m_isOpen);
		Frames(40);

		Assert.Equal(1, finished);
		Assert.False(master.m_levelManager.LoadInProgress);
		Assert.Same(level, master.m_levelManager.CurrentLoadedLevel);
		T_8BE82202 scene = master.m_levelManager.GetFirstLoadedScene();
		Assert.Equal("e1_s01", scene.nodeName);
		Assert.True(scene.IsActiveProject);
		Assert.Same(scene.SceneGraph.graphEntry, master.m_graphManager.CurrentGraphNode);
		// Posed (played a frame, paused), then started for real.
		int entered = PlayerLoop.Log.IndexOf("Entering scene graph entry point start in project e1_s01");
		int posed = PlayerLoop.Log.IndexOf("Started playing Main_Timeline");
		int paused = PlayerLoop.Log.IndexOf("Paused Main_Timeline");
		Assert.True(entered >= 0 && posed > entered && paused > posed);
		Assert.True(PlayerLoop.Log.LastIndexOf("Started playing Main_Timeline") > paused);
		Assert.False(loading.m_isOpen);
	}

	// A level with no data of its own ends the switch with an error, without telling the caller.
	[Fact]
	public void SwitchToLevelWithoutSceneProjectsStopsWithAnError()
	{
		T_A6E913D1 master = BootForLevels();
		var loading = UiWorld.Window<TelltaleLoadingWindow>("LoadingWindow");
		var level = new LevelBundleInfo("e1_s09.bytes", "e1_s09_loc.bytes", Path.Combine(Application.streamingAssetsPath, "none.et.bytes"), true);
		int finished = 0;
		master.m_levelManager.SwitchToLevel(level, true, () => finished++, false);
		Frames(20);

		Assert.Contains(PlayerLoop.Log, l => l.Contains("Game data not found for " + level.Name));
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Error in LevelManager.CR_SwitchToLevel - loaded project doesn't have a scene project."));
		Assert.Equal(0, finished);
		Assert.Same(level, master.m_levelManager.CurrentLoadedLevel);
		Assert.False(master.m_levelManager.LoadInProgress);
		Assert.False(loading.m_isOpen);

		// The failed switch leaves the manager free: a later switch to a good level goes through.
		UiWorld.Window<T_9A8C5124>("TransitionWindow", w => w.m_fade = new GameObject("fade").AddComponent<UISprite>());
		var good = PrototypeLevel("e1_s01");
		master.m_levelManager.SwitchToLevel(good, true, () => finished++, false);
		Frames(40);
		Assert.Equal(1, finished);
		Assert.Same(good, master.m_levelManager.CurrentLoadedLevel);
		Assert.False(loading.m_isOpen);
	}

	// LVL-9: making a scene project active disables the other projects of the level and enables
	// this one with only the given mode among its modes; asking again changes nothing.
	[Fact]
	public void SetActiveProjectEnablesOneProjectAndOneMode()
	{
		T_A6E913D1 master = BootForLevels();
		UiWorld.Window<TelltaleLoadingWindow>("LoadingWindow");
		var level = new LevelBundleInfo("e1_s02.bytes", "e1_s02_loc.bytes", Path.Combine(Application.streamingAssetsPath, "none.et.bytes"), true);
		master.m_levelManager.SwitchToLevel(level, false, null, true);
		Frames(10);
		var modeA = new T_F53DDC15 { nodeName = "a" };
		var modeX = new T_F53DDC15 { nodeName = "x" };
		var modeY = new T_F53DDC15 { nodeName = "y" };
		var prop = new T_4B84CB26 { nodeName = "prop" };
		var p1 = new T_8BE82202 { nodeName = "P1" };
		p1.m_children.Add(modeA);
		var p2 = new T_8BE82202 { nodeName = "P2" };
		p2.m_children.AddRange(new T_C03E2C0[] { modeX, modeY, prop });
		foreach (T_8BE82202 project in new[] { p1, p2 })
		{
			project.PostLoad(null);
			project.PostLoadLate();
			level.m_sceneProjects.Add(project);
		}
		p1.SetActiveProject(modeA);
		Assert.True(modeA.Enabled);

		p2.SetActiveProject(modeX);
		Assert.Same(p2, T_8BE82202.ActiveProject);
		Assert.False(p1.IsActiveProject);
		Assert.False(modeA.Enabled);
		Assert.True(modeX.Enabled && prop.Enabled);
		Assert.False(modeY.Enabled);
		p2.SetActiveProject(modeY);
		Assert.True(modeX.Enabled);
		Assert.False(modeY.Enabled);
	}

	// LVL-8: the game data file gives the episode catalogue, the first episode current, and each
	// scene's level with its bundle names and language sheets; key art dropped before its bundle
	// arrives is ignored when it does.
	[Fact]
	public void GameDataListsEpisodesAndTheirLevels()
	{
		T_A6E913D1 master = BootForLevels(
			"{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E1\",\"keyArt\":\"UI/Art/e1key\",\"m_children\":[" +
				"{\"$type\":\"JALVEVIA.T_D81BBCF4\",\"nodeName\":\"E1_S01\",\"m_children\":[{\"$type\":\"JALVEVIA.T_D14C8E7\",\"nodeName\":\"e1_s01_sheet\"}]}]}",
			"{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E2\"}",
			kHoodie);
		GameDataManager data = master.m_gameDataManager;
		data.currentEpisode.UnloadKeyArt();
		Frames(3);

		Assert.True(data.AreEpisodesLoaded);
		Assert.Equal(new[] { "E1", "E2" }, data.episodes.Select(e => e.nodeName).ToArray());
		Assert.Same(data.episodes[0], data.currentEpisode);
		Assert.Equal(2, data.episodes[1].episodeNumber);
		LevelBundleInfo level = data.GetLevel("e1_s01");
		Assert.Equal("E1_S01.bytes", level.BundleFilename);
		Assert.Equal("E1_S01_loc.bytes", level.BundleLocFilename);
		Assert.Equal(new[] { "e1_s01_sheet" }, level.m_localizationSheets);
		data.SetCurrentScene("E1_s01");
		Assert.Same(level, data.currentScene.loadLevel);
		Assert.Contains("Episode key art marked for unload before it finished loading. Ignoring it.", PlayerLoop.Log);
	}

	// LVL-10: a location takes the one root of its loaded scene as its instance and that scene's
	// camera as its own; enabling it makes the scene active with its camera on, disabling hands
	// back the first scene and turns the camera off. A post stack without a profile is reported.
	[Fact]
	public void LocationUsesItsSceneAndCamera()
	{
		BootForLevels();
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("loc_overlook", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		Frames(1);
		var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("loc_overlook");
		var root = new GameObject("overlook");
		var camera = UiWorld.Child<Camera>(root.transform, "camera");
		camera.gameObject.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
		UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(root, scene);
		var location = new T_23E75CD1 { location = new T_D26D92C7 { m_sceneAsset = new Projects.ReferencedAsset { m_bundleGuidName = "Scenes/loc_overlook.unity" } } };

		location.PostLoadLate();
		Assert.Same(root, location.Instance);
		Assert.Same(camera, location.LocationMainCamera);
		Assert.Equal(0.01f, camera.nearClipPlane);
		Assert.Contains("Error in LocationInstance.ApplyStoryTellerCameraSettings - could not find PostProcessingBehaviour on main camera.", PlayerLoop.Log);

		location.Enable(true);
		Assert.True(UnityEngine.SceneManagement.SceneManager.GetActiveScene() == scene);
		Assert.True(camera.gameObject.activeSelf);
		location.Enable(false);
		Assert.True(UnityEngine.SceneManagement.SceneManager.GetActiveScene() == UnityEngine.SceneManagement.SceneManager.GetSceneAt(0));
		Assert.False(camera.gameObject.activeSelf);
	}

	// LVL-2: the menu level's bundle brings its scene in; with no level loaded the menu shows at
	// once through its own camera, and hiding it hands the view back to the game camera. A menu
	// scene that isn't loaded can't be unloaded.
	[Fact]
	public void MenuLevelLoadsItsSceneAndSwapsCameras()
	{
		T_A6E913D1 master = BootForLevels();
		var gameCamera = new GameObject("GameCamera") { tag = "MainCamera" }.AddComponent<Camera>();
		WriteBundle(Path.Combine(Application.streamingAssetsPath, "Bundles", "menu_e1.bytes"), ("Assets/Scenes/menu_e1.unity", "scene"));
		GameObject menuRoot = null;
		Camera menuCamera = null;
		// What the scene file holds: one root with the level settings and the menu camera.
		Action<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> fill = (scene, mode) =>
		{
			menuRoot = new GameObject("menu");
			menuRoot.AddComponent<IMScene>();
			menuCamera = UiWorld.Child<Camera>(menuRoot.transform, "menuCamera");
			UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(menuRoot, scene);
		};
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += fill;
		try
		{
			master.m_levelManager.LoadMenuLevel(new JALVEVIA.T_224FE4D7 { nodeName = "menu_e1" });
			Frames(5);
		}
		finally
		{
			UnityEngine.SceneManagement.SceneManager.sceneLoaded -= fill;
		}

		Assert.Equal("menu_e1", master.m_levelManager.MenuScene);
		Assert.True(menuRoot.activeSelf);
		Assert.Equal("menu_e1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Same(menuCamera, Camera.main);
		Assert.False(gameCamera.enabled);

		master.m_levelManager.ShowMenuLevel(false);
		Assert.False(menuRoot.activeSelf);
		Assert.True(gameCamera.enabled);
		Assert.Same(gameCamera, Camera.main);

		new MenuLevel { bundleObject = new T_A657315E(), sceneName = "menu_e9" }.UnloadScene();
		Assert.Contains("Error in MenuLevel.UnloadScene - unable to find scene to unload: menu_e9", PlayerLoop.Log);
	}

	// LVL-2: a level preloaded while another plays loads without being entered; switching to it
	// enters it, and a switch to another level than the preloaded one reports the preload.
	[Fact]
	public void PreloadedLevelLoadsInTheBackgroundAndIsEnteredBySwitchingToIt()
	{
		T_A6E913D1 master = BootForLevels();
		UiWorld.Window<TelltaleLoadingWindow>("LoadingWindow");
		// The level that plays is unloaded behind the transition fade.
		UiWorld.Window<T_9A8C5124>("TransitionWindow", w => w.m_fade = new GameObject("fade").AddComponent<UISprite>());
		LevelBundleInfo first = PrototypeLevel("e1_s01"), next = PrototypeLevel("e1_s02");
		master.m_levelManager.SwitchToLevel(first, true, null, false);
		Frames(40);
		master.m_levelManager.StartPreloadLevel(next);
		Frames(10);
		Assert.Same(next, master.m_levelManager.PreloadLevel);
		Assert.Equal(LevelBundleInfo.eLoadState.kLoaded, next.m_currentLoadState);
		Assert.Same(first, master.m_levelManager.CurrentLoadedLevel);
		Assert.DoesNotContain("Entering scene graph entry point start in project e1_s02", PlayerLoop.Log);

		master.m_levelManager.SwitchToLevel(next, true, null, false);
		Frames(40);
		Assert.Same(next, master.m_levelManager.CurrentLoadedLevel);
		Assert.Null(master.m_levelManager.PreloadLevel);
		Assert.True(master.m_levelManager.GetFirstLoadedScene().IsActiveProject);
		Assert.Contains("Entering scene graph entry point start in project e1_s02", PlayerLoop.Log);
		Assert.Single(PlayerLoop.Log, l => l.StartsWith("Loading Specified") && l.EndsWith("e1_s02.et.bytes"));
		Assert.DoesNotContain(PlayerLoop.Log, l => l.Contains("was preloaded"));

		LevelBundleInfo preloaded = PrototypeLevel("e1_s03"), other = PrototypeLevel("e1_s04");
		master.m_levelManager.StartPreloadLevel(preloaded);
		Frames(10);
		master.m_levelManager.SwitchToLevel(other, true, null, false);
		Frames(40);
		Assert.Contains("Error in LevelManager.CR_SwitchToLevel - Loading into a level (" + other.Name + ") when a different level (" + preloaded.Name + ") was preloaded ", PlayerLoop.Log);
		Assert.Null(master.m_levelManager.PreloadLevel);
		Assert.Equal("e1_s04", master.m_levelManager.GetFirstLoadedScene().nodeName);
	}

	// A cancel asked for during a level switch stops it before the level is entered, and is used
	// up by that switch: the next one, to the same level, runs through on the project read again.
	[Fact]
	public void CancelledLevelSwitchStopsBeforeEnteringTheLevel()
	{
		T_A6E913D1 master = BootForLevels();
		UiWorld.Window<TelltaleLoadingWindow>("LoadingWindow");
		string folder = Path.Combine(Application.streamingAssetsPath, "Projects");
		string global = WriteProject(folder, "global", "{\"$type\":\"_169E4A3E.T_1C4E8E29\",\"nodeName\":\"global\",\"uniqueId\":\"g" + Guid.NewGuid().ToString("N") + "\"}");
		var level = PrototypeLevel("e1_s01", global);
		int finished = 0;
		master.m_levelManager.CancelCurrentLoadIfPossible();
		master.m_levelManager.SwitchToLevel(level, false, () => finished++, true);
		Frames(1);
		master.m_levelManager.CancelCurrentLoadIfPossible();
		Frames(40);

		Assert.False(master.m_levelManager.LoadInProgress);
		Assert.Equal(0, finished);
		Assert.False(master.m_levelManager.GetFirstLoadedScene().IsActiveProject);
		Assert.DoesNotContain(PlayerLoop.Log, l => l.StartsWith("Entering scene graph entry point"));

		// Switching on unloads the level first, behind the transition fade.
		UiWorld.Window<T_9A8C5124>("TransitionWindow", w => w.m_fade = new GameObject("fade").AddComponent<UISprite>());
		var again = new LevelBundleInfo("e1_s01.bytes", "e1_s01_loc.bytes", level.ProjectFilename, true);
		master.m_levelManager.SwitchToLevel(again, false, () => finished++, true);
		Frames(40);
		Assert.Equal(1, finished);
		T_8BE82202 scene = master.m_levelManager.GetFirstLoadedScene();
		Assert.Same(scene, T_8BE82202.ActiveProject);
		Assert.Same(scene.SceneGraph.graphNodes[0], master.m_graphManager.CurrentGraphNode);
	}
}
