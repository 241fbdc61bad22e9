using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using _169E4A3E;
using Steamworks;
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
	// An asset bundle as the engine stand-in reads it: a zip archive of plain files.
	private static void WriteBundle(string path, params (string name, string text)[] files)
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
	private static string WriteProject(string folder, string name, string json)
	{
		string path = Path.Combine(folder, name + ".et.bytes");
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
		T_3EF937CB.DecryptByteInPlace(bytes);
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(path, bytes);
		return path;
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
		Frames(4);
		Assert.Equal(1, loaded);
		Assert.Equal(T_1A8A2194.T_38C1FF37.eUIBundleStatus.kLoaded, manager.BundleStatus("annui"));

		manager.LoadBundle("annui", "", () => loaded++);
		Assert.Equal(2, loaded);
		manager.LoadBundle("bobui", "annui", null);
		Frames(4);
		Assert.Equal(T_1A8A2194.T_38C1FF37.eUIBundleStatus.kNone, manager.BundleStatus("annui"));
		Assert.Equal(T_1A8A2194.T_38C1FF37.eUIBundleStatus.kLoaded, manager.BundleStatus("bobui"));
	}
}
