/*
 * Queues asset load requests and resolves each one inside a coroutine, either from a cache of
 * already-loaded assets, from an explicitly given file, or by searching the persistent bundle
 * folder, streaming assets and Resources in turn. LoadAsset fills a pooled LoadRequest and places
 * it at the front or back of the FIFO, and it starts ProcessQueue only when no run is active, so
 * one coroutine drains every queued request with a frame yield between them. Each result is a
 * pooled, reference-counted AssetData; non-protobuf results from the search path are cached by
 * file name so later requests share them, and Unload tears an entry down once its count reaches
 * zero. The callback's return value decides whether the AssetBundle is unloaded afterwards, and
 * scenes inside bundles are loaded additively by LoadBundleContentsAsync.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.SceneManagement;
using UnityEngine;

public class T_317B260D : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake by the first instance only and read through Singleton.
    /// </summary>
    public static T_317B260D s_instance;

    WWW m_www;
    /// <summary>
    /// True while a ProcessQueue coroutine is draining the queue. LoadAsset checks it so a second
    /// coroutine is never started, and ProcessQueue clears it when the queue is empty.
    /// </summary>
    bool m_loading;

    /// <summary>
    /// Set when the application quits. LoadAsset and Unload then return at once, so no new work
    /// starts and nothing is torn down during shutdown.
    /// </summary>
    [HideInInspector]
    public bool m_quiting;

    /// <summary>
    /// Folder prefix used under persistentDataPath, under streaming assets and under Resources.
    /// </summary>
    static string BUNDLE_PATH = "Bundles/";
    /// <summary>
    /// Removed from file names to form cache keys. For example, "Levels/forest.bytes" gives the key
    /// "forest". For specified paths it also marks a file as a bundle.
    /// </summary>
    public static string BUNDLE_POSTFIX = ".bytes";
    /// <summary>
    /// Second Resources folder, tried when Resources has no TextAsset under the Bundles folder.
    /// </summary>
    static string LOCAL_POSTFIX = "PublishBundles/";
    /// <summary>
    /// A path ending in either protobuf suffix is never served from or added to the cache. In the
    /// specified-path branch it is read as raw bytes.
    /// </summary>
    public static string PROTOBUF_POSTFIX_BYTES = ".pbl.bytes";
    public static string PROTOBUF_POSTFIX = ".pbl";
    /// <summary>
    /// Specified files with this ending are XOR-decoded by T_3EF937CB, converted to UTF-8 text and
    /// stored as a string.
    /// </summary>
    public static string ENCRYPTED_TEXT_POSTFIX = ".et.bytes";

    /// <summary>
    /// A pooled request. Clear drops only the callback and parameter references; the path and flags
    /// are overwritten by the next LoadAsset that reserves it.
    /// </summary>
    public class LoadRequest
    {
        public string m_assetPathStr;
        public AssetLoadedCallback m_callback;
        public object m_cbParam;
        public bool m_pathSpecified = false; // m_assetPathStr is a fully qualified path (no local caches would be used for example)
        /// <summary>
        /// When false, bundles that have no main asset skip LoadBundleContentsAsync, so any scenes
        /// they contain are not loaded.
        /// </summary>
        public bool m_loadBundleContents = true;

        public void Clear()
        {
            m_callback = null;
            m_cbParam = null;
        }
    };

    public enum LoadLocation { CachedBundle, LocalBundle, LocalResource }


    /// <summary>
    /// When false, files found on disk are ignored and loading falls through to Resources. When
    /// true, it also adds an extra frame yield before each search.
    /// </summary>
    public bool m_usePersistentBundles = true;
    /// <summary>
    /// When false, TextAssets in Resources are not treated as bundles, and the request path is
    /// loaded directly with Resources.Load.
    /// </summary>
    public bool m_useLocalBundles = true;
    

    /// <summary>
    /// ProcessQueue uses the returned bool as "unload the AssetBundle": returning false keeps it
    /// loaded. With no callback, the bundle is unloaded.
    /// </summary>
    public delegate bool AssetLoadedCallback(AssetData _loadedAsset, object _param);
    /// <summary>
    /// Pool of AssetData objects. Restart walks its active list; Unload frees entries back to it.
    /// </summary>
    T_9567814B<AssetData> m_loadedAssetManager = new T_9567814B<AssetData>();

    /// <summary>
    /// Pool of requests, sized in Init. Each request is returned to it after its callback has run.
    /// </summary>
    private T_9567814B<LoadRequest> m_loadRequestManager = new T_9567814B<LoadRequest>();
    
    public class LoadSettings
    {
        public bool m_usePersistentBundles = true;
        public bool m_useLocalBundles = true;
    };
    
    /// <summary>
    /// Push puts a request at the front and Enqueue puts it at the back; ProcessQueue always
    /// dequeues from the front.
    /// </summary>
    private FIFO_Stack<LoadRequest> m_loadRequestFifo = new FIFO_Stack<LoadRequest>();

    /// <summary>
    /// Cache keyed by file name without folder or bundle suffix, so two paths that share a file
    /// name share one entry.
    /// </summary>
    Dictionary<string, AssetData> m_assetsLoaded = new Dictionary<string, AssetData>();


    public static T_317B260D Singleton { get { return s_instance; } }

    // Setup Singleton
    void Awake()
    {
        // A second instance logs an error and disables itself without running Init, leaving the
        // first one as the singleton.
        if (s_instance != null)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("Can't have more than one CAssetLoader Singleton.  They exist on both " + s_instance.gameObject.name + " and " + gameObject.name);
            enabled = false;
            return;
        }

        s_instance = this;

        Init();
    }

    void Init()
    {
        m_assetsLoaded.Clear();
        // Pool sizes are fixed here: 256 assets and 48 requests.
        m_loadedAssetManager.Init(256);

        m_loadRequestManager.Init(48);


        // Loads a schema file from streaming assets once, at startup.
        _13CE7116D.T_88C054AC.LoadGlobalSchema(Application.streamingAssetsPath + "/StoryTellerData.pbl");
    }

    void OnApplicationQuit()
    {
        m_quiting = true;
    }

    // Loads a GameObject containing a CLoadedAsset that resides in a specified assetbundle path
    public void LoadAsset(string _assetPathStr, AssetLoadedCallback _callback, object _cbParam, bool _front = false, bool _pathSpecifed = false, bool _loadBundleContents = true)
    {
        if (m_quiting)
            return;

        // A ".txt" request is redirected. For example, "Data/story.txt" tries "Data/story.pbl" and
        // then "Data/story.pbl.bytes". If neither exists, an error is logged and the original .txt
        // path is still queued. File.Exists resolves relative paths against the working directory.
        if (_assetPathStr.EndsWith(".txt"))
        {
            // If they are loading a txt file, they are actually loading a .pbl
            string newStr = Path.ChangeExtension(_assetPathStr, "pbl");
            if (File.Exists(newStr))
            {
                _assetPathStr = newStr;
            }
            else
            {
                newStr += ".bytes";
                if (File.Exists(newStr))
                {
                    _assetPathStr = newStr;
                }
                else
                    _1A25B0A83.T_EF48DC26.ErrorMsg("Could not find pbl version of file " + _assetPathStr);
            }
        }

        LoadRequest load = m_loadRequestManager.ReserveObject();

        // Backslashes become slashes so that the LastIndexOf("/") key extraction in ProcessQueue
        // and Unload finds the file name.
        load.m_assetPathStr = _assetPathStr.Replace("\\", "/");
        load.m_callback = _callback;
        load.m_cbParam = _cbParam;
        load.m_pathSpecified = _pathSpecifed;
        load.m_loadBundleContents = _loadBundleContents;

        // With _front set, this request is processed next, ahead of any requests queued earlier.
        if (_front)
            m_loadRequestFifo.Push(load);
        else
            m_loadRequestFifo.Enqueue(load);     

        // If a run is already active, its while loop picks up this request, so no second coroutine
        // is started.
        if (!m_loading)
        {
            m_loading = true;

            StartCoroutine( ProcessQueue() );
        }
    }

    public void Restart()
    {
        // Unloads every active bundle together with its loaded objects (Unload(true)) and nulls
        // the field. The AssetData entries stay in the pool and in the cache.
        for (var current = m_loadedAssetManager.ActiveObjects.First; current != null; current = current.Next)
        {
            var loadedAsset = current.Value;
            if (loadedAsset.m_assetBundle != null)
            {
                loadedAsset.m_assetBundle.Unload(true);
                loadedAsset.m_assetBundle = null;
            }
        }
    }

    public void Unload(AssetData _loadedAsset)
    {
        if (m_quiting)
            return;

        // Rebuilds the same key that ProcessQueue used, so the matching cache entry can be
        // removed.
        int index = _loadedAsset.m_assetPathStr.LastIndexOf("/");
        string assetName = _loadedAsset.m_assetPathStr.Substring(index + 1);
        assetName = assetName.Replace(BUNDLE_POSTFIX, string.Empty);

        // Releases one reference. Only when RefCount then is zero or below is the asset torn down,
        // returned to the pool and removed from the cache.
        _loadedAsset.Unload();
        if (_loadedAsset.RefCount <= 0)
        {
            _loadedAsset.GetRidOfEverything();

            m_loadedAssetManager.FreeObject(_loadedAsset);
            m_assetsLoaded.Remove(assetName);
        }
    }

    public static string GetBundleDirectory()
    {
        // We strip the first character if it is a slash, to make extra sure that
        // this is a relative path.
        string result = Application.persistentDataPath + "/" + BUNDLE_PATH;
        // The result always contains at least "/Bundles/", so index 0 exists. For example,
        // "/data/app/Bundles/" becomes "data/app/Bundles/".
        if (result[0] == '/')
            result = result.Substring(1);

        return result;
    }


    AssetData InstantiateLoadedAsset(LoadRequest _loadRequest, AssetBundle _assetBundle, string _assetName)
    {
        // Reserves a pooled AssetData and takes one reference for this request. The bundle may be
        // null if the load failed.
        AssetData loadedAsset = m_loadedAssetManager.ReserveObject();
        loadedAsset.Ref();
        loadedAsset.CreateFrom(_loadRequest);
        loadedAsset.m_assetBundle = _assetBundle;
        loadedAsset.m_bundleName = _assetName;
        return loadedAsset;        
    }

    // Process all items in our load queue
    IEnumerator ProcessQueue()
    {
        // The loop re-checks the count after each pass, so requests queued during its yields are
        // handled in the same run.
        while (m_loadRequestFifo.Count > 0)
        {
            // Get the name of the queued item
            LoadRequest queueObj = m_loadRequestFifo.Dequeue();

            AssetData retAsset = null;
            int index = queueObj.m_assetPathStr.LastIndexOf("/");
            // Example: "Bundles/Levels/forest.bytes" gives the key "forest". A path without a
            // slash yields -1 + 1 = 0, so the whole string is used.
            string assetName = queueObj.m_assetPathStr.Substring(index + 1);
            assetName = assetName.Replace(BUNDLE_POSTFIX, string.Empty);
            bool isProtoBuf = queueObj.m_assetPathStr.EndsWith(PROTOBUF_POSTFIX_BYTES) ||
                queueObj.m_assetPathStr.EndsWith(PROTOBUF_POSTFIX);
            bool isBinaryText = queueObj.m_assetPathStr.EndsWith(ENCRYPTED_TEXT_POSTFIX);

            // On a cache hit, the shared AssetData gains a reference and no loading or yielding
            // happens. Protobuf paths skip this check, so each request gets its own AssetData.
            if (m_assetsLoaded.ContainsKey(assetName) && !isProtoBuf)
            {
                retAsset = m_assetsLoaded[assetName];
                retAsset.Ref();
            }
            else if (queueObj.m_pathSpecified)
            {
                string assetPath = queueObj.m_assetPathStr;
                FileInfo fileInfo = new FileInfo(assetPath);
                if (null != fileInfo && fileInfo.Exists)
                {
                    _1A25B0A83.T_EF48DC26.Msg("Loading Specified: " + assetPath);

                    yield return null;
                    // Treated as a bundle only if the path contains the bundle suffix and is
                    // neither protobuf nor encrypted text.
                    if (assetPath.Contains(BUNDLE_POSTFIX) && !isProtoBuf && !isBinaryText)
                    {
                        AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(fileInfo.FullName);
                        while (req != null && !req.isDone)
                        {
                            yield return null;
                        }
                        AssetBundle ab = req.assetBundle;
                        // A failed load is only logged. An AssetData with a null bundle is still
                        // created and passed to the callback.
                        if (ab == null)
                        {
                            _1A25B0A83.T_EF48DC26.ErrorMsg("Bad bundle load: " + req.ToString());
                        }
                        retAsset = InstantiateLoadedAsset(queueObj, ab, assetName);

                        if (queueObj.m_loadBundleContents)
                        {
                            yield return LoadBundleContentsAsync(retAsset, assetName);
                        }
                    }
                    else  
                    {
                        // Load the byte data of the specified file without caching onto disk
                        retAsset = m_loadedAssetManager.ReserveObject();
                        retAsset.CreateFrom(queueObj);
                        retAsset.Ref();

                        // Protobuf files are kept as raw bytes, encrypted text becomes a decoded
                        // string, and anything else is read as text.
                        if (isProtoBuf)
                        {
                            BinaryReader binTxtFileReader = new BinaryReader(fileInfo.OpenRead());
                            byte[] textBytes = binTxtFileReader.ReadBytes((int)fileInfo.Length);
                            binTxtFileReader.Close();

                            retAsset.m_asset = textBytes;
                        }
                        else if (isBinaryText)
                        {
                            BinaryReader binTxtFileReader = new BinaryReader(fileInfo.OpenRead());
                            byte[] textBytes = binTxtFileReader.ReadBytes((int)fileInfo.Length);
                            binTxtFileReader.Close();
                            // Decoding happens in place before the UTF-8 conversion; the two calls
                            // must stay in this order.
                            T_3EF937CB.DecryptByteInPlace(textBytes);
                            retAsset.m_asset = T_3EF937CB.DecryptTextFileFromBytes(textBytes);
                        }
                        else
                        {

                            StreamReader txtFileReader = new StreamReader(fileInfo.OpenRead());
                            string text = txtFileReader.ReadToEnd();
                            txtFileReader.Close();
                            retAsset.m_asset = text;
                        }
                    }
                }
                else
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg("Couldn't find specified file: " + assetPath);
                }
            }
            else
            {
                // Search order: the persistent folder by file name, the persistent folder by full
                // request path, streaming assets by full request path, then Resources.
                string assetPath = assetName;
                if (m_usePersistentBundles)
                {
                    yield return null;
                }
                yield return null;
                FileInfo fileInfo = new FileInfo(GetBundleDirectory() + assetPath);
                if (null == fileInfo || !fileInfo.Exists)
                {
                    fileInfo = new FileInfo(GetBundleDirectory() + queueObj.m_assetPathStr);
                }
                
                bool foundInStreamingAssets = false;
                // Default to the streaming assets path if we couldnt find the asset anywhere else
                if (null == fileInfo || !fileInfo.Exists)
                {
                    // foundInStreamingAssets only chooses the log message; both locations are
                    // loaded the same way.
                    string streamingBundleLocationString = GetStreamingBundleLoc(queueObj.m_assetPathStr);
                    fileInfo = new FileInfo( streamingBundleLocationString );
                    foundInStreamingAssets = fileInfo != null && fileInfo.Exists;
                }

                // Try bundle load from file
                if (null != fileInfo && fileInfo.Exists && m_usePersistentBundles)
                {
                    if (!foundInStreamingAssets)
                    {
                        _1A25B0A83.T_EF48DC26.Msg("Loading Downloaded bundle " + assetPath);
                    }
                    else
                    {
                        _1A25B0A83.T_EF48DC26.Msg("Loading Streaming Assets bundle " + assetPath);
                    }
                    // http://docs.unity3d.com/540/Documentation/ScriptReference/AssetBundle.LoadFromFileAsync.html
                    AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(fileInfo.FullName);
                    while (!req.isDone)
                    {
                        yield return null;
                    }
                    AssetBundle ab = req.assetBundle;


                    retAsset = InstantiateLoadedAsset(queueObj, ab, assetName);
                    // When the bundle has a main asset, it is instantiated and cast to GameObject,
                    // and the contents loader is skipped. Otherwise the bundle's scenes are
                    // loaded, if requested.
                    if (retAsset.m_assetBundle != null && retAsset.m_assetBundle.mainAsset != null)
                    {
                        retAsset.m_instantiated = (GameObject)Instantiate(retAsset.m_assetBundle.mainAsset);
                    }
                    else
                    {
                        if (queueObj.m_loadBundleContents)
                        {
                            yield return LoadBundleContentsAsync(retAsset, assetName);
                        }
                    }

                    if (m_www != null)
                        m_www.Dispose();
                    // Disposed and cleared only after a bundle load from disk.
                    m_www = null;
                }
                // Try Local Resource
                else
                {
                    // Resources lookups in the bundle folders use only the file-name key, not the
                    // full request path.
                    TextAsset txt = Resources.Load(BUNDLE_PATH + assetName) as TextAsset;
                    // Try local asset bundle load (resources)
                    if (null != txt && m_useLocalBundles)
                    {
                        _1A25B0A83.T_EF48DC26.Msg("Loading Local bundle " + assetPath);
                        AssetBundleCreateRequest req = AssetBundle.LoadFromMemoryAsync(txt.bytes);
                        while (!req.isDone)
                        {
                            yield return null;
                        }
                        AssetBundle ab = req.assetBundle;
                        retAsset = InstantiateLoadedAsset(queueObj, ab, assetName);
                        if (retAsset.m_assetBundle.mainAsset != null)
                        {
                            retAsset.m_instantiated = (GameObject)Instantiate(retAsset.m_assetBundle.mainAsset);
                        }
                        else
                        {
                            if (queueObj.m_loadBundleContents)
                            {
                                yield return LoadBundleContentsAsync(retAsset, assetName);
                            }
                        }
                    }
                    // Try local asset bundle load (publish bundles)
                    else
                    {
                        // Same handling as the Bundles folder above, but under the second folder
                        // and without a log message.
                        txt = Resources.Load(LOCAL_POSTFIX + assetName) as TextAsset;

                        // Try local asset bundle load (resources)
                        if (null != txt && m_useLocalBundles)
                        {
                            AssetBundleCreateRequest req = AssetBundle.LoadFromMemoryAsync(txt.bytes);
                            while (!req.isDone)
                            {
                                yield return null;
                            }
                            AssetBundle ab = req.assetBundle;
                            retAsset = InstantiateLoadedAsset(queueObj, ab, assetName);
                            if (retAsset.m_assetBundle.mainAsset != null)
                            {
                                retAsset.m_instantiated = (GameObject)Instantiate(retAsset.m_assetBundle.mainAsset);
                            }
                            else
                            {
                                if (queueObj.m_loadBundleContents)
                                {
                                    yield return LoadBundleContentsAsync(retAsset, assetName);
                                }
                            }
                        }
                        else
                        {
                            _1A25B0A83.T_EF48DC26.Msg("Loading Asset " + assetPath);
                            // Load the specified asset itself
                            retAsset = m_loadedAssetManager.ReserveObject();
                            retAsset.CreateFrom(queueObj);
                            retAsset.Ref();

                            retAsset.m_asset = Resources.Load(queueObj.m_assetPathStr);
                            

                            if (retAsset.m_asset == null)
                            {
                                List<string> missingResourceList = new List<string>();
                                missingResourceList.Add(assetPath);

                                _1A25B0A83.T_EF48DC26.ErrorMsg("###################################" + queueObj.m_assetPathStr + " is missing and was not loaded!!!");
                            }

                            // Stow our loaded item, make sure we instantiate to prevent Prefab overwrites
                            if (retAsset.m_asset is GameObject)
                            {
                                retAsset.m_instantiated = GameObject.Instantiate((GameObject)retAsset.m_asset);
                            }
                        }
                    }
                }

                // Push asset to dictionary
                if (retAsset != null && !isProtoBuf)
                {
                    // The key cannot already exist here: cached names take the first branch, and
                    // requests are processed one at a time.
                    m_assetsLoaded.Add(assetName, retAsset);
                }
            }

            // Invoke callback if the user requested one
            bool unloadAssetBundle = true;
            if (queueObj.m_callback != null)
            {
                unloadAssetBundle = queueObj.m_callback(retAsset, queueObj.m_cbParam);
            }

            // Project load parameters go back to ProjectManager's pool after the callback, with
            // their references cleared, so a callback must not keep them.
            if (queueObj.m_cbParam is ProjectManager.ProjectLoadParams)
            {
                ProjectManager.ProjectLoadParams pcp = queueObj.m_cbParam as ProjectManager.ProjectLoadParams;
                pcp.m_callback = null;
                pcp.m_project = null;

                ProjectManager.Singleton.m_projectParamPool.FreeObject(pcp);
            }

            // Cleared before pooling so the pool holds no callback or parameter references.
            queueObj.Clear();

            m_loadRequestManager.FreeObject(queueObj);

            // Unload the asset bundle
            if (retAsset != null)
                if (retAsset.m_assetBundle != null && unloadAssetBundle)
                    retAsset.m_assetBundle.Unload(false);
            // Waits one frame between requests.
            yield return null;
        }

        m_loading = false;
    }

    public static string GetStreamingBundleLoc(string postAssetFilePath)
    {
        // Null gives an empty string. Otherwise, for example, "Levels/forest.bytes" becomes
        // "<streamingAssetsPath>/Bundles/Levels/forest.bytes".
        if (postAssetFilePath == null) return string.Empty;
        string res = string.Format("{0}/{1}{2}", Application.streamingAssetsPath, BUNDLE_PATH, postAssetFilePath);
        return res;
    }

    /// <summary>
    /// Loads the bundle contents asynchronously.
    /// </summary>
    /// <param name="_retAsset">Ret asset.</param>
    /// <param name="_assetName">Asset name.</param>
    public IEnumerator LoadBundleContentsAsync(AssetData _retAsset, string _assetName)
    {
        // Does nothing for a null asset, a null bundle or a bundle without scenes. Scenes load one
        // after another, each awaited before the next starts.
        if (_retAsset != null && _retAsset.m_assetBundle != null)
        {
            string[] scenesInBundle = _retAsset.m_assetBundle.GetAllScenePaths();

            if (scenesInBundle.Length > 0)
            {
                for (int i = 0; i < scenesInBundle.Length; ++i)
                {
                    string scenePath = scenesInBundle[i];

                    string extensionlessSceneName = System.IO.Path.GetFileNameWithoutExtension(scenePath);

                    // Loaded by file name without its extension, added alongside the open scenes.
                    var sceneLoadRequest = SceneManager.LoadSceneAsync(extensionlessSceneName, LoadSceneMode.Additive);

                    yield return sceneLoadRequest;

                    int totalSceneCount = SceneManager.sceneCount;
                    // Searches every open scene for the first one with the matching name, handles
                    // it, then stops the search.
                    for (int currentScene = 0; currentScene < totalSceneCount; ++currentScene)
                    {
                        Scene loadedScene = SceneManager.GetSceneAt(currentScene);
                        if (loadedScene.name == extensionlessSceneName)
                        {
                            GameObject[] rootGameObjects = loadedScene.GetRootGameObjects();
                            // Only a scene with exactly one root is handled. For any other root
                            // count, the root names are logged and the scene stays active.
                            if (rootGameObjects.Length == 1)
                            {
                                // Scenes can't be loaded straight into active state, so deactivate the
                                // root and its cameras to stop extra viewports rendering.
                                rootGameObjects[0].SetActive(false);
                                Camera[] cameras = rootGameObjects[0].GetComponentsInChildren<Camera>(false);
                                if (cameras != null)
                                {
                                    for (int i2 = 0; i2 < cameras.Length; ++i2)
                                    {
                                        cameras[i2].gameObject.SetActive(false);
                                    }
                                }
                            }
                            else
                            {
                                for (int r = 0; r < rootGameObjects.Length; ++r)
                                {
                                    _1A25B0A83.T_EF48DC26.ErrorMsg("Found: " + rootGameObjects[r].name);
                                }
                                _1A25B0A83.T_EF48DC26.ErrorMsg("Error in CAssetLoader.ProcessQueue - " +
                                    "loaded a scene from an asset bundle, but the scene contained more than "+
                                    "one root GameObject. Scenes used as locations must contain only a"+
                                    " single root GameObject.");
                            }
                            break;
                        }
                    }
                }
            }
        }
    }
}
