// Stand-in for UnityEngine (Unity engine): TextAsset, ScriptableObject, Resources and AssetBundle.
// Resources load what the folder Data/Resources holds; an asset bundle is a folder or a zip archive
// of files. Each returns null where the folder holds nothing; nothing is imported, so a file loads as
// a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		/// <summary>
		/// No Awake or OnEnable is sent to the new instance, unlike Unity.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}

	public static class Resources
	{
		private static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only TextAsset is ever returned here; Unity loads imported assets of any type, such
			// as textures and prefabs.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(Folder)) return null;
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			return file == null ? null : new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfType(type); }
		/// <summary>
		/// Does nothing here; Unity frees the asset.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
	}

	public class AssetBundle : Object
	{
		private static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();
		private readonly Dictionary<string, byte[]> m_files;

		private AssetBundle(string bundleName, Dictionary<string, byte[]> files) { name = bundleName; m_files = files; }

		public static AssetBundle LoadFromFile(string path)
		{
			Dictionary<string, byte[]> files = null;
			if (Directory.Exists(path))
				files = Directory.GetFiles(path, "*", SearchOption.AllDirectories)
					.ToDictionary(f => Path.GetRelativePath(path, f).Replace('\\', '/'), File.ReadAllBytes);
			else if (File.Exists(path))
				files = ReadZip(File.ReadAllBytes(path));
			if (files == null)
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return Add(new AssetBundle(Path.GetFileName(path), files));
		}

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			Dictionary<string, byte[]> files = binary == null ? null : ReadZip(binary);
			if (files == null) { Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'."); return null; }
			return Add(new AssetBundle("Memory", files));
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest(LoadFromFile(path)); }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(LoadFromMemory(binary)); }

		private static AssetBundle Add(AssetBundle bundle)
		{
			if (s_loaded.Any(b => Alive(b) && b.name == bundle.name))
			{
				Debug.LogError("The AssetBundle '" + bundle.name + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			s_loaded.Add(bundle);
			return bundle;
		}

		private static Dictionary<string, byte[]> ReadZip(byte[] data)
		{
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					return zip.Entries.Where(e => e.Length > 0 || !e.FullName.EndsWith("/")).ToDictionary(e => e.FullName, e =>
					{
						using (var s = e.Open()) { var m = new MemoryStream(); s.CopyTo(m); return m.ToArray(); }
					});
			}
			catch (InvalidDataException) { return null; }
		}

		private TextAsset Asset(string key) { return new TextAsset(Path.GetFileNameWithoutExtension(key), m_files[key]); }

		public Object LoadAsset(string assetName) { return LoadAsset(assetName, typeof(Object)); }
		public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName, typeof(T)) as T; }

		public Object LoadAsset(string assetName, Type type)
		{
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			string key = m_files.Keys.FirstOrDefault(k => string.Equals(k, assetName, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Path.GetFileNameWithoutExtension(k), assetName, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Path.GetFileName(k), assetName, StringComparison.OrdinalIgnoreCase));
			return key == null ? null : Asset(key);
		}

		public Object[] LoadAllAssets() { return m_files.Keys.Where(k => !k.EndsWith(".unity")).Select(Asset).ToArray(); }
		public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets().OfType<T>().ToArray(); }
		public string[] GetAllScenePaths() { return m_files.Keys.Where(k => k.EndsWith(".unity")).ToArray(); }
		public string[] GetAllAssetNames() { return m_files.Keys.ToArray(); }
		public bool isStreamedSceneAssetBundle { get { return GetAllScenePaths().Length > 0; } }
		// Nothing is imported here, so no bundle has a main asset (a prefab in a built bundle).
		public Object mainAsset { get { return null; } }

		/// <summary>
		/// unloadAllLoadedObjects is ignored: assets already loaded stay usable, whereas Unity with
		/// true destroys them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			s_loaded.Remove(this);
			m_destroyed = true;
		}

		public static void UnloadAllAssetBundles(bool unloadAllObjects)
		{
			foreach (AssetBundle bundle in s_loaded.ToArray()) bundle.Unload(unloadAllObjects);
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; Finish(); }
		public AssetBundle assetBundle { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { Types = new[] { requiredComponent }; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { Types = new[] { requiredComponent, requiredComponent2 }; }
		internal Type[] Types { get; }
	}
}
