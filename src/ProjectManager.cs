/*
 * Loads projects (T_1C4E8E29) from assets by path, caches them in m_loadedProjects and tracks how
 * many times each one is shared through its loaded asset's reference count. A load goes from
 * LoadProject to LoadProjectInternal, which either reuses a cached project or hands a pooled
 * ProjectLoadParams to T_317B260D.Singleton.LoadAsset with OnProjectAssetLoaded as the completion.
 * That completion deserializes the project, caches it and loads each project it references through
 * the same path. OnReferencedProjectLoaded counts these completions and fires the project's own
 * callback once they are all in. s_awaitingAssets pairs bundle assets that load separately with
 * project loads by file name. Unloading reverses the steps and recurses into referenced projects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using _1A25B0A83;
using Projects;
using _169E4A3E;
using UnityEngine;

public class ProjectManager : IManagedSingleton
{
    /// <summary>
    /// Created on demand by the Singleton getter and cleared by ReleaseSingleton, after which the
    /// next access builds a new instance.
    /// </summary>
    private static ProjectManager s_instance;

    /// <summary>
    /// Keyed by the asset path string a project was loaded from, so one path maps to at most one
    /// cached project.
    /// </summary>
    public Hashtable m_loadedProjects;

    /// <summary>
    /// Push and Pop keep m_currentProject equal to the top of this stack, or null when it is empty.
    /// </summary>
    private Stack<T_1C4E8E29> m_projectStack;

    private T_1C4E8E29 m_currentProject;

    /// <summary>
    /// Collects ReferencedAssets passed to LoadAsset; OnProjectAssetLoaded replaces it with a fresh
    /// list per project and hands that list to the project.
    /// </summary>
    private List<ReferencedAsset> m_assetList;

    public T_9567814B<ProjectManager.ProjectLoadParams> m_projectParamPool;

    /// <summary>
    /// Static and shared by all loads: an entry is added before its bundle loads, filled in by
    /// OnReferencedAssetLoaded and removed when OnProjectAssetLoaded pairs it with a project asset.
    /// </summary>
    private static List<ProjectManager.LoadedAssetAwaitingPointer> s_awaitingAssets;

    private ProjectManager()
    {
    }

    /// <summary>
    /// Registering with SingletonManager is what lets ReleaseSingleton be called on this instance.
    /// </summary>
    public static void Create()
    {
        s_instance = new ProjectManager();
        s_instance.Init();
        SingletonManager.RegisterSingleton(s_instance);
    }

    public static ProjectManager Singleton
    {
        get
        {
            bool missing = s_instance == null;
            if (missing)
            {
                Create();
            }
            return s_instance;
        }
    }

    void IManagedSingleton.ReleaseSingleton()
    {
        s_instance = null;
    }

    private void Init()
    {
        m_projectStack = new Stack<T_1C4E8E29>();
        m_loadedProjects = new Hashtable();
        m_projectParamPool = new T_9567814B<ProjectLoadParams>();
        m_projectParamPool.Init(50);
    }

    public T_1C4E8E29 CurrentProject
    {
        get
        {
            return m_currentProject;
        }
    }

    public void Push(T_1C4E8E29 project)
    {
        m_projectStack.Push(project);
        m_currentProject = project;
    }

    /// <summary>
    /// The stack must not be empty, since Stack.Pop throws InvalidOperationException otherwise.
    /// </summary>
    public void Pop()
    {
        m_projectStack.Pop();
        bool hasProjects = m_projectStack.Count > 0;
        if (hasProjects)
        {
            m_currentProject = m_projectStack.Peek();
        }
        else
        {
            m_currentProject = null;
        }
    }

    /// <summary>
    /// Creates the list if needed and empties it; after this, LoadAsset starts recording assets.
    /// </summary>
    public void InitAssetList()
    {
        bool noList = m_assetList == null;
        if (noList)
        {
            m_assetList = new List<ReferencedAsset>();
        }
        m_assetList.Clear();
    }

    public void ClearAssetList()
    {
        bool hasList = m_assetList != null;
        if (hasList)
        {
            m_assetList.Clear();
        }
    }

    /// <summary>
    /// The asset is loaded whether or not a list exists; it is only recorded for later unloading
    /// when m_assetList is not null.
    /// </summary>
    public void LoadAsset(ReferencedAsset referencedAsset, AssetData asset)
    {
        referencedAsset.LoadAsset(asset);
        bool hasList = m_assetList != null;
        if (hasList)
        {
            m_assetList.Add(referencedAsset);
        }
    }

    /// <summary>
    /// Top-level loads pass no parent, so the callback receives the loaded project itself.
    /// </summary>
    public static void LoadProject(string path, T_1C4E8E29.ProjectLoadedCallback callback, ref T_372799F9<T_1C4E8E29> projectPointer, Transform transform, object param = null, bool fullyPathed = false)
    {
        Singleton.LoadProjectInternal(path, callback, null, ref projectPointer, transform, param, false, fullyPathed);
    }

    private void LoadProjectInternal(string path, T_1C4E8E29.ProjectLoadedCallback callback, object parent, ref T_372799F9<T_1C4E8E29> projectPointer, Transform transform, object param, bool isAssetBundle, bool fullyPathed)
    {
        // A cached project completes at once, inside this call, instead of waiting for an asset
        // load.
        bool isLoaded = m_loadedProjects.ContainsKey(path);
        if (isLoaded)
        {
            T_1C4E8E29 project = m_loadedProjects[path] as T_1C4E8E29;
            projectPointer.m_ptr = project;
            bool hasAsset = project.m_loadedAsset != null;
            if (hasAsset)
            {
                // This Ref is the counterpart of the m_loadedAsset.Unload() in
                // UnloadProjectInternal, where RefCount decides whether the project is torn down
                // or only loses a reference.
                project.m_loadedAsset.Ref();
            }
            bool hasParent = parent != null;
            // When loading a reference, the callback gets the referring project, so
            // OnReferencedProjectLoaded counts the completion against the parent rather than the
            // child.
            if (hasParent)
            {
                callback(parent as T_1C4E8E29, param);
            }
            else
            {
                callback(project, param);
            }
        }
        else
        {
            // The reserved params object is the only context carried to OnProjectAssetLoaded,
            // which reads the callback, parent, pointer, transform and param back from it.
            ProjectLoadParams loadParams = m_projectParamPool.ReserveObject();
            loadParams.m_callback = callback;
            loadParams.m_parent = parent;
            loadParams.m_project = projectPointer;
            loadParams.m_transform = transform;
            loadParams.m_param = param;
            T_317B260D.Singleton.LoadAsset(path, OnProjectAssetLoaded, loadParams, isAssetBundle, fullyPathed, true);
        }
    }

    /// <summary>
    /// Completion for separately loaded bundle assets: it stores the asset on its awaiting entry so
    /// a later OnProjectAssetLoaded for the matching project can take its asset bundle.
    /// </summary>
    private bool OnReferencedAssetLoaded(AssetData asset, object param)
    {
        bool assetMissing = asset == null;
        if (assetMissing)
        {
            throw new ArgumentNullException("asset is null");
        }
        LoadedAssetAwaitingPointer awaiting = param as LoadedAssetAwaitingPointer;
        bool awaitingMissing = awaiting == null;
        if (awaitingMissing)
        {
            throw new ArgumentNullException("unable to case param to LoadedAssetAwaitingPointer");
        }
        awaiting.asset = asset;
        return false;
    }

    /// <summary>
    /// Runs when a project's asset arrives. It first borrows a bundle from a matching awaiting
    /// entry, then either reuses a project cached meanwhile or deserializes, caches and post-loads
    /// a new one before loading its references.
    /// </summary>
    private bool OnProjectAssetLoaded(AssetData asset, object param)
    {
        bool assetMissing = asset == null;
        if (assetMissing)
        {
            throw new ArgumentNullException("asset is null");
        }
        bool listMissing = s_awaitingAssets == null;
        if (listMissing)
        {
            s_awaitingAssets = new List<LoadedAssetAwaitingPointer>();
        }
        foreach (LoadedAssetAwaitingPointer awaiting in s_awaitingAssets)
        {
            // A path ending in "Level.pbl.bytes" gives "Level.pbl", and the .pbl check trims it to
            // "Level".
            string loadedName = Path.GetFileNameWithoutExtension(asset.m_assetPathStr);
            bool isPbl = loadedName.EndsWith(".pbl");
            if (isPbl)
            {
                loadedName = Path.GetFileNameWithoutExtension(loadedName);
            }
            string awaitingName = Path.GetFileNameWithoutExtension(awaiting.assetName);
            bool namesDiffer = loadedName != awaitingName;
            // When the plain names differ, the awaiting name loses every extension and may gain
            // "_ex": for "Level_ex" against "Level.unity3d", the awaiting name goes to "Level" and
            // then "Level_ex", which matches.
            if (namesDiffer)
            {
                while (awaitingName.Contains("."))
                {
                    awaitingName = Path.GetFileNameWithoutExtension(awaitingName);
                }
                bool needsExSuffix = loadedName.EndsWith("_ex") && !awaitingName.EndsWith("_ex");
                if (needsExSuffix)
                {
                    awaitingName += "_ex";
                }
            }
            // An entry matches only after OnReferencedAssetLoaded has set its asset, so a bundle
            // that has not arrived yet leaves the entry waiting.
            bool isMatch = loadedName == awaitingName && awaiting.asset != null;
            if (isMatch)
            {
                bool noAsset = awaiting.asset == null;
                if (noAsset)
                {
                    throw new InvalidOperationException("iterator.asset is null");
                }
                bool noBundle = awaiting.asset.m_assetBundle == null;
                if (noBundle)
                {
                    throw new InvalidOperationException("iterator.asset.m_assetBundle is null");
                }
                asset.m_assetBundle = awaiting.asset.m_assetBundle;
                // The break is required, because removing from a List while a foreach walks it
                // makes the next MoveNext throw.
                s_awaitingAssets.Remove(awaiting);
                break;
            }
        }

        // Another load of the same path may have finished first; the cached project is then handed
        // to this request's pointer and callback instead of being deserialized twice.
        bool alreadyLoaded = m_loadedProjects.ContainsKey(asset.m_assetPathStr);
        if (alreadyLoaded)
        {
            T_1C4E8E29 loadedProject = m_loadedProjects[asset.m_assetPathStr] as T_1C4E8E29;
            ProjectLoadParams loadParams = param as ProjectLoadParams;
            loadParams.m_project.m_ptr = loadedProject;
            T_1C4E8E29.ProjectLoadedCallback callback = loadParams.m_callback;
            bool hasCallback = callback != null;
            if (hasCallback)
            {
                callback(((loadParams.m_parent != null) ? loadParams.m_parent : loadedProject) as T_1C4E8E29, loadParams.m_param);
            }
            return true;
        }
        ProjectLoadParams projectParams = param as ProjectLoadParams;
        T_11E143C6.m_currentLoadedAsset = asset;
        m_assetList = new List<ReferencedAsset>();

        if (asset.m_asset != null)
        {
            T_1C4E8E29 project = asset.Deserialize<T_1C4E8E29>();
            project.m_loadedAsset = asset;
            project.m_callback = projectParams.m_callback;
            project.m_referencedAssets = Singleton.GetAssetList();
            // A referenced project stores its parent here, so when it completes, its callback
            // (OnReferencedProjectLoaded) receives the parent and completion chains up to the
            // top-level project.
            project.m_param = ((projectParams.m_parent != null) ? projectParams.m_parent : project);
            // The project is cached before its references load, so a reference that leads back to
            // this path completes from the cache instead of loading again.
            m_loadedProjects.Add(asset.m_assetPathStr, project);
            _169E4A3E.T_FC8F80C9.FixupPointers();

            project.PostLoad(projectParams.m_transform);

            project.LoadSeparates(project.m_loadedAsset.m_fullyPathed, projectParams.m_transform);

            projectParams.m_project.m_ptr = project;

            //now that the project has been stuffed in the out parameter, we load any projects it may refer to
            T_1C4E8E29.ProjectLoadedCallback referenceLoadedCallback = null;//project loaded callback instance passed into all loads for references
            // With references, completion is deferred: the project's callback only runs from
            // OnReferencedProjectLoaded once every reference has reported back.
            bool hasReferences = project.m_referencedProjects != null && project.m_referencedProjects.Count > 0;
            if (hasReferences)
            {
                //references to be passed in for output out parameters.  Every project that refrences a project that is loaded 
                //for the first time will wait until it has finished loading before we call the completion handler
                project.m_referencedProjectObjects = new List<T_372799F9<T_1C4E8E29>>();

                T_372799F9<T_1C4E8E29> referencePointer;
                for (int index = 0; index < project.m_referencedProjects.Count; index++)
                {
                    // A new pointer per reference is appended to m_referencedProjectObjects in the
                    // same order as m_referencedProjects.
                    referencePointer = new T_372799F9<T_1C4E8E29>();
                    project.m_referencedProjectObjects.Add(referencePointer);
                    referenceLoadedCallback = OnReferencedProjectLoaded;

                    //If an external project exists, load it instead
                    string assetName = project.m_referencedProjects[index].bundleFile;
                    string projectName = project.m_referencedProjects[index].exportFile;
                    projectName = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(projectName);
                    assetName = project.m_referencedProjects[index].bundleFile;
                    assetName = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(assetName);

                    // An export file on disk takes precedence: its bundle loads separately through
                    // OnReferencedAssetLoaded and the export file is loaded as the project;
                    // otherwise the bundle itself is loaded as the project.
                    if (File.Exists(projectName))
                    {
                        if (s_awaitingAssets == null)
                        {
                            s_awaitingAssets = new List<LoadedAssetAwaitingPointer>();
                        }
                        LoadedAssetAwaitingPointer newContext = new LoadedAssetAwaitingPointer();
                        newContext.assetName = assetName;
                        newContext.projectName = projectName;
                        s_awaitingAssets.Add(newContext);

                        //The LoadedAssetAwaitingPointer is part of the param, and not the actual param.  The actual param will be added to the list of 
                        //loaded projects in the OnProjectAssetLoaded callback.
                        if (!string.IsNullOrEmpty(assetName))
                        {
                            T_317B260D.Singleton.LoadAsset(assetName, OnReferencedAssetLoaded, newContext, true, project.m_loadedAsset.m_fullyPathed, true);
                        }

                        LoadProjectInternal(projectName, referenceLoadedCallback, project, ref referencePointer, projectParams.m_transform, projectParams.m_param, false, project.m_loadedAsset.m_fullyPathed);
                    }
                    else
                    {
                        LoadProjectInternal(assetName, referenceLoadedCallback, project, ref referencePointer, projectParams.m_transform, projectParams.m_param, true, project.m_loadedAsset.m_fullyPathed);
                    }
                }
            }
            else
            {
                // Without references, the callback runs immediately; for a referenced project,
                // m_param is the parent, so this also counts one completion against that parent.
                bool hasCallback = project.m_callback != null;
                if (hasCallback)
                {
                    project.m_callback(project.m_param as T_1C4E8E29, projectParams.m_param);
                }
            }
        }
        else
        {
            // A missing asset still completes the request, passing the parent (null for a
            // top-level load) so that loading can continue.
            _1A25B0A83.T_EF48DC26.ErrorMsg("No Asset Loaded for " + asset.m_assetPathStr + " continuing with loading sequence");
            object parent = projectParams.m_parent;
            bool hasCallback = projectParams != null && projectParams.m_callback != null;
            if (hasCallback)
            {
                projectParams.m_callback(parent as T_1C4E8E29, projectParams.m_param);
            }
        }
        return true;
    }

    /// <summary>
    /// For a project with references to B and C, m_loadedReferenceProjects goes 0, 1, 2, and on
    /// reaching 2 the project's callback fires with its m_param.
    /// </summary>
    private static void OnReferencedProjectLoaded(T_1C4E8E29 project, object param)
    {
        project.m_loadedReferenceProjects++;
        bool allLoaded = project.m_referencedProjects == null || project.m_loadedReferenceProjects >= project.m_referencedProjects.Count;
        if (allLoaded)
        {
            bool hasCallback = project.m_callback != null;
            if (hasCallback)
            {
                project.m_callback(project.m_param as T_1C4E8E29, param);
            }
        }
    }

    /// <summary>
    /// Adds one reference to a project that is already loaded and starts loading it, with
    /// OnReferencedProjectLoaded counting the completion against that root project.
    /// </summary>
    public void AddReferenceToLoadedProject(T_1C4E8E29.ProjectLoadedCallback callback, string loadedProjectFilename, string referenceProjectBundleFilename, string referenceProjectExportFilename)
    {
        T_59C4035B.Log("CAssetManager.AddReferenceToLoadedProject -  loadedProjectFilename: " + loadedProjectFilename + " referenceProjectBundleFilename: " + referenceProjectBundleFilename + " referenceProjectExportFilename: " + referenceProjectExportFilename, 0, '\t');
        T_1C4E8E29 rootProject = null;
        // The root is found by exact string comparison against the cache keys; if no key matches,
        // the available keys are logged and an ArgumentException is thrown.
        foreach (DictionaryEntry entry in m_loadedProjects)
        {
            if (loadedProjectFilename == entry.Key.ToString())
            {
                T_59C4035B.Log("found root project", 1, '\t');
                rootProject = entry.Value as T_1C4E8E29;
                break;
            }
        }
        if (rootProject == null)
        {
            T_59C4035B.Log("couldn't find root project: " + loadedProjectFilename, 1, '\t');
            T_59C4035B.Log("available projects count", 1, '\t');
            foreach (DictionaryEntry entry in m_loadedProjects)
            {
                T_59C4035B.Log(entry.Key.ToString(), 3, '\t');
            }
            throw new ArgumentException("couldn't find root project: " + loadedProjectFilename);
        }
        ProjectReference reference = new ProjectReference();
        reference.bundleFile = referenceProjectBundleFilename;
        reference.exportFile = referenceProjectExportFilename;

        reference.m_owningProject = rootProject.m_owningProject;

        bool noReferences = rootProject.m_referencedProjects == null;
        if (noReferences)
        {
            rootProject.m_referencedProjects = new List<ProjectReference>();
        }
        // Appending raises the count that OnReferencedProjectLoaded waits for: a root with 2
        // loaded references moves to 3, so the root's callback fires again when the new one
        // completes.
        rootProject.m_referencedProjects.Add(reference);
        bool noReferenceObjects = rootProject.m_referencedProjectObjects == null;
        if (noReferenceObjects)
        {
            rootProject.m_referencedProjectObjects = new List<T_372799F9<T_1C4E8E29>>();
        }
        T_59C4035B.Log("Adding project reference to root project", 0, '\t');
        T_372799F9<T_1C4E8E29> referencePointer = new T_372799F9<T_1C4E8E29>();
        rootProject.m_referencedProjectObjects.Add(referencePointer);

        //If an external project exists, load it instead
        string assetName = referenceProjectBundleFilename;
        string projectName = referenceProjectExportFilename;
        assetName = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(assetName);
        projectName = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(projectName);

        // Same choice as in OnProjectAssetLoaded, except that no transform or caller param is
        // passed to the referenced load.
        if (File.Exists(projectName))
        {
            T_59C4035B.Log("project has an external json file: " + projectName, 1, '\t');
            if (s_awaitingAssets == null)
            {
                s_awaitingAssets = new List<LoadedAssetAwaitingPointer>();
            }
            LoadedAssetAwaitingPointer newContext = new LoadedAssetAwaitingPointer();
            newContext.assetName = assetName;
            newContext.projectName = projectName;
            s_awaitingAssets.Add(newContext);
            T_317B260D.Singleton.LoadAsset(assetName, OnReferencedAssetLoaded, newContext, true, rootProject.m_loadedAsset.m_fullyPathed, true);

            LoadProjectInternal(projectName, OnReferencedProjectLoaded, rootProject, ref referencePointer, null, null, false, rootProject.m_loadedAsset.m_fullyPathed);
        }
        else
        {
            T_59C4035B.Log("project does not have an external json file", 1, '\t');
            LoadProjectInternal(assetName, OnReferencedProjectLoaded, rootProject, ref referencePointer, null, null, true, rootProject.m_loadedAsset.m_fullyPathed);
        }
    }

    public static void UnloadProject(T_1C4E8E29 project)
    {
        // FindProjectKey returns string.Empty when nothing matches, and the unload is then
        // skipped.
        string key = Singleton.FindProjectKey(project);
        bool notFound = string.IsNullOrEmpty(key);
        if (!notFound)
        {
            Singleton.UnloadProjectInternal(key);
        }
    }

    public static void UnloadProject(string uniqueId)
    {
        string key = Singleton.FindProjectKey(uniqueId);
        bool notFound = string.IsNullOrEmpty(key);
        if (!notFound)
        {
            Singleton.UnloadProjectInternal(key);
        }
    }

    /// <summary>
    /// Only an empty or null name is rejected here; a name with no cache entry still reaches
    /// UnloadProjectInternal.
    /// </summary>
    public static void UnloadProjectByFileName(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return;
        }
        Singleton.UnloadProjectInternal(fileName);
    }

    private string FindProjectKey(T_1C4E8E29 project)
    {
        foreach (DictionaryEntry entry in m_loadedProjects)
        {
            if (entry.Value == project)
            {
                return entry.Key as string;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Compares uniqueId on each cached value and returns the first matching key.
    /// </summary>
    private string FindProjectKey(string uniqueId)
    {
        foreach (DictionaryEntry entry in m_loadedProjects)
        {
            T_1C4E8E29 project = entry.Value as T_1C4E8E29;
            if (project.uniqueId == uniqueId)
            {
                return entry.Key as string;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Either tears a project down or drops one reference to it, depending on its asset's RefCount,
    /// and recursively unloads the projects it references.
    /// </summary>
    private void UnloadProjectInternal(string path)
    {
        //NOTE: can pass in the container filename here if it is incorrect btw.
        //      need to search the list of loaded projects for one with that 
        //      container if it exists
        if (path.Contains(".bytes") && !path.Contains(T_317B260D.PROTOBUF_POSTFIX))
        {
            //lose the postfix and trim the rest
            string strippedName = path.Substring(0, path.LastIndexOf(".bytes"));

            //not all paths are the same in WWW.  So need to strip away the extraneous information at the beginning of the path
            strippedName = strippedName.Replace("\\", "/");
            // Paths ending in .bytes are matched against the cache by their tail, for example
            // "C:\data\Levels\Town.bytes" becomes "C:/data/Levels/Town" and then "/Town".
            int slashIndex = strippedName.LastIndexOf("/");
            if (slashIndex != -1)
            {
                strippedName = strippedName.Substring(slashIndex, strippedName.Length - slashIndex);

                //find the real path now
                foreach (DictionaryEntry entry in m_loadedProjects)
                {
                    string key = (string)entry.Key;
                    // The first key, in Hashtable enumeration order, that contains the tail as a
                    // substring replaces the path; if no slash or no key matches, the path is left
                    // as given.
                    bool isMatch = key.Contains(strippedName);
                    if (isMatch)
                    {
                        path = key;
                        break;
                    }
                }
            }
        }
        T_1C4E8E29 project = null;
        bool loadedProjectsContainsUnloadingProject = m_loadedProjects.ContainsKey(path);
        if (loadedProjectsContainsUnloadingProject)
        {
            project = (m_loadedProjects[path] as T_1C4E8E29);
            // The project is torn down only when this is its last reference, or it has no asset.
            // Otherwise only this reference is dropped.
            bool isNotNullAndHasOneReferenceCount = project.m_loadedAsset == null || project.m_loadedAsset.RefCount <= 1;
            // A project with no asset, or whose asset count is 1 or less, is torn down fully; any
            // other project only drops one reference below.
            if (isNotNullAndHasOneReferenceCount)
            {
                // Removing the entry before unloading references means a reference that leads back
                // to this path finds nothing to unload.
                m_loadedProjects.Remove(path);
                project.UnloadEarly();
                bool referencesNotNull = project.m_referencedProjects != null;
                if (referencesNotNull)
                {
                    for (int index = 0; index < project.m_referencedProjects.Count; index++)
                    {
                        string packageName;
                        // Standalone levels name references by nodeName, others by bundleFile, and
                        // exportFile is the fallback when the chosen name is empty.
                        bool isStandalone = T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.isStandalone;
                        if (isStandalone)
                        {
                            packageName = project.m_referencedProjects[index].nodeName;
                        }
                        else
                        {
                            packageName = project.m_referencedProjects[index].bundleFile;
                        }

                        //try external here.  nodeName exists for old style manifests.  
                        //New references have the project path already.
                        if (string.IsNullOrEmpty(packageName))
                        {
                            packageName = project.m_referencedProjects[index].exportFile;
                        }
                        packageName = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(packageName);
                        packageName = packageName.Replace("\\", "/");
                        // Each referenced project goes through the same reference-count check, so
                        // one that is still shared elsewhere only loses a reference.
                        UnloadProjectByFileName(packageName);
                    }
                }
                bool hasReferencedAssets = project.m_referencedAssets != null;
                if (hasReferencedAssets)
                {
                    // These are the assets recorded through LoadAsset while this project loaded.
                    for (int assetIndex = 0; assetIndex < project.m_referencedAssets.Count; assetIndex++)
                    {
                        project.m_referencedAssets[assetIndex].UnloadAsset();
                    }
                    project.m_referencedAssets.Clear();
                }
                project.Unload();
                bool hasLoadedAsset = project.m_loadedAsset != null;
                if (hasLoadedAsset)
                {
                    T_317B260D.Singleton.Unload(project.m_loadedAsset);
                    project.m_loadedAsset = null;
                }
                T_11E143C6.DestroyObjects(project);
            }
            else
            {
                // Balances one earlier Ref() made when the cached project was handed out again.
                project.m_loadedAsset.Unload();
            }
        }
        // This purge runs on every call, including when the path was not found in the cache.
        T_14474339.PurgeTimeChangedEventsFromAll();
    }

    /// <summary>
    /// Keys are copied first because each unload removes entries from the Hashtable, which cannot
    /// change while it is being enumerated; projects whose RefCount is above 1 only lose one
    /// reference and stay cached.
    /// </summary>
    public void UnloadAll()
    {
        List<string> keys = new List<string>();
        foreach (DictionaryEntry entry in m_loadedProjects)
        {
            string key = entry.Key as string;
            keys.Add(key);
        }
        for (int index = 0; index < keys.Count; index++)
        {
            // The keys are paths, so they are unloaded by file name.
            UnloadProjectByFileName(keys[index]);
        }
    }

    public List<ReferencedAsset> GetAssetList()
    {
        return m_assetList;
    }

    public void PrintLoadedProjects()
    {
        // Logs the count of cached projects and the nodeName of each one.
        if (this.m_loadedProjects != null)
        {
            _1A25B0A83.T_EF48DC26.Msg("Still Loaded projects: " + this.m_loadedProjects.Count);
            if (this.m_loadedProjects.Count > 0)
            {
                IDictionaryEnumerator en = this.m_loadedProjects.GetEnumerator();
                while (en.MoveNext())
                {
                    T_1C4E8E29 project = en.Value as T_1C4E8E29;
                    bool isProject = project != null;
                    if (isProject)
                    {
                        _1A25B0A83.T_EF48DC26.Msg("--- " + project.nodeName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carries one pending load's context from LoadProjectInternal to OnProjectAssetLoaded;
    /// instances come from m_projectParamPool.
    /// </summary>
    public class ProjectLoadParams
    {
        public ProjectLoadParams()
        {
        }

        public T_1C4E8E29.ProjectLoadedCallback m_callback;

        public object m_parent;

        public T_372799F9<T_1C4E8E29> m_project;

        public Transform m_transform;

        public object m_param;
    }

    /// <summary>
    /// Links a bundle path and an export-file path; asset stays null until OnReferencedAssetLoaded
    /// sets it, and only then can the entry be matched.
    /// </summary>
    private class LoadedAssetAwaitingPointer
    {
        public LoadedAssetAwaitingPointer()
        {
        }

        public string assetName { get; set; }

        public AssetData asset { get; set; }

        public string projectName { get; set; }
    }

    private delegate void ProjectAssetLoadedCallback();
    
    public delegate void ProjectLoadedCallback(T_1C4E8E29 project, object param);
}
