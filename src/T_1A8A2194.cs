using System.Collections.Generic;
using UnityEngine;
using System;



/// <summary>
/// Utility class that handles loading / unloading of bundles, caching textures / bundle objects for 
/// easy retrieval and general bundle checking. No guaruntees on what is loaded / unloaded.
/// </summary>
public class T_1A8A2194
{
    #region Static Variables    
    /// <summary>
    /// A single static instance. Any later constructor returns early and leaves its own pool and
    /// list uninitialised.
    /// </summary>
    public static T_1A8A2194 s_bundleManager;
    private T_9567814B<T_38C1FF37> m_uiBundleDataPool;

    /// <summary>
    /// This is the size of the pool from which bundle records are reserved. It sets how many can be
    /// reserved before FreeAll runs, and no other code here checks it.
    /// </summary>
    public const int c_numBundles = 3; // how many UI Bundles can be in the game at once.  Cacheing much like the Character Voice bank. Always Load the first one.
    public const string c_uiBundlePath = "UI/"; // the resource path containing bundles.
    #endregion

    #region Member Variables    
    private List<T_38C1FF37> m_uiBundles = new List<T_38C1FF37>(); // the UI bundles currently in the game.
    #endregion

    /// <summary>
    /// Constructor that creates the static manager reference.
    /// </summary>
    public T_1A8A2194()
    {
        if (s_bundleManager != null) // if a bundle manager currently exists, don't make another.
        {
            return;
        }
        s_bundleManager = this; // set the static instance.
        m_uiBundleDataPool = new T_9567814B<T_38C1FF37>();
        m_uiBundleDataPool.Init(c_numBundles);
    }

    #region Manager Access
    /// <summary>
    /// Get the manager.
    /// </summary>
    public static T_1A8A2194 Instance { get { return s_bundleManager; } }

    #endregion

    /// <summary>
    /// Get the status of the bundle (loading, loaded, unloaded).
    /// </summary>
    /// <param name="_bundle">the name of the bundle to check.</param>
    public T_38C1FF37.eUIBundleStatus BundleStatus(string _bundle)
    {
        if(string.IsNullOrEmpty(_bundle))
        {
            return T_38C1FF37.eUIBundleStatus.kNone;
        }
        for(int i = 0; i < m_uiBundles.Count; i++)
        {
            // This is a substring match, so a short name such as "menu" matches any bundle whose
            // full path contains it, and the first such bundle wins. Records whose bundle object
            // has already been cleared are skipped.
            bool bContains = m_uiBundles[i].m_bundleObj == null ? false : m_uiBundles[i].m_bundleObj.bundleName.Contains(_bundle);
            if(bContains)
            {
                return m_uiBundles[i].Status;
            }
        }
        return T_38C1FF37.eUIBundleStatus.kNone;
    }


    /// <summary>
    /// Loads a UI Bundle and unloads (optionally) another.
    /// </summary>
    /// <param name="_bundle">The bundle to load.</param>
    /// <param name="_exitBundle">The bundle to unload in the same operation.</param>
    public void LoadBundle(string _bundle, string _exitBundle = "", Action _loadedCB = null)
    {
        if(!string.IsNullOrEmpty(_exitBundle))
        {
            // Unloading happens first, so a bundle that is swapped out leaves before its
            // replacement's windows are created.
            UnloadBundle(_exitBundle);
        }
        
        if(!string.IsNullOrEmpty(_bundle)) // make sure the bundle is valid, otherwise we can't load it.
        {
            // This turns a short name into the full bundle name. For example, "Journal" becomes
            // "UI/Journal" followed by the bundle postfix.
            _bundle = c_uiBundlePath + _bundle + T_317B260D.BUNDLE_POSTFIX; // derive the bundle from the path and file type info
            bool bReload = false;
            for(int i = 0; i < m_uiBundles.Count; i++) // check if we already have a reference to the bundle we want, that would mean we already have / are loading it.
            {
                if(m_uiBundles[i].m_bundleObj != null && m_uiBundles[i].m_bundleObj.bundleName.ToLowerInvariant().Equals(_bundle.ToLowerInvariant()))
                {
                    // A bundle that is already loading or loaded is not requested again. The
                    // callback runs at once if it has loaded, else with the earlier load's callback.
                    bReload = true;
                    if (m_uiBundles[i].Status != T_38C1FF37.eUIBundleStatus.kLoaded)
                    {
                        m_uiBundles[i].m_loadedCB += _loadedCB;
                        _loadedCB = null;
                    }
                    break;
                }
            }
            if(!bReload ) // Time to load a new bundle
            {
                T_38C1FF37 uiBundle = m_uiBundleDataPool.ReserveObject();
                uiBundle.m_bundleObj = new T_A657315E();
                uiBundle.m_bundleObj.bundleName = _bundle;
                uiBundle.m_loadedCB = _loadedCB;
                // The record is listed before the load starts. The completion callback ignores any
                // record that is no longer listed, so an unload during loading cancels its setup.
                m_uiBundles.Add(uiBundle); // store the bundle reference in the lock structure.
                SimpleBundleLoader.LoadDLCBundle(uiBundle.m_bundleObj.bundleName, new SimpleBundleLoader.BundleLoadedCallback(BundleLoadedCallback), uiBundle);
            }
            else
            {
                if(_loadedCB != null)
                {
                    _loadedCB();
                }
            }
        }
    }
    /// <summary>
    /// Callback for when a bundle is loaded. Creates all objects contained into the scene.
    /// </summary>
    /// <param name="_bundle">bundle that was loaded.</param>
    /// <param name="_userData">the UI bundle data the load was requested for.</param>
    public bool BundleLoadedCallback(AssetBundle _bundle, object _userData)
    {
        T_38C1FF37 uiBundle = _userData as T_38C1FF37;
        if (uiBundle == null || uiBundle.m_bundleObj == null || !m_uiBundles.Contains(uiBundle))
        {
            // Returning true for a stale record leaves it unlisted with its status unchanged, and
            // its completion callback never fires.
            return true;
        }
        if(_bundle == null)
        {
            // A failed load is unlisted, so a later request loads the bundle again.
            m_uiBundles.Remove(uiBundle);
            return true;
        }
        uiBundle.m_bundleObj.assetBundle = _bundle;
        // An existing journal window is looked up by name first. If there is none, pages are held
        // on the record until one is created from this same bundle.
        T_7F8868E journalWindow = T_E7B3064D.Singleton.GetWindow<T_7F8868E>("JournalWindow");
        object[] assets = _bundle.LoadAllAssets<GameObject>();
        for(int i = 0; i < assets.Length; i++) // load / create the bundle elements at their default positions
        {
            GameObject asGameObject = assets[i] as GameObject;
            if(asGameObject != null)
            {
                GameObject instance = (GameObject)UnityEngine.Object.Instantiate(asGameObject);
                T_D25B278 win = instance.GetComponent<T_D25B278>();
                if (win != null)
                {
                    uiBundle.m_windows.Add(win);
                    if(journalWindow == null && win is T_7F8868E)
                    {
                        journalWindow = win as T_7F8868E;
                        // The loop runs backward so that RemoveAt does not shift the indices still
                        // to be visited.
                        for (int j = uiBundle.m_pages.Count - 1; j >= 0; j--) // Add / Remove the references to the pages added to the list earlier.
                        {
                            journalWindow.AddPage(uiBundle.m_pages[j]);
                            uiBundle.m_pages.RemoveAt(j);
                        }
                    }
                }
                else
                {
                    T_32AFC3D1 page = instance.GetComponent<T_32AFC3D1>();
                    if (page != null)
                    {
                        // Pages start hidden. The journal tab activates them only while they are
                        // selected.
                        instance.SetActive(false);
                        if(journalWindow != null)
                        {
                            journalWindow.AddPage(page);
                        }
                        else
                        {
                            uiBundle.m_pages.Add(page);
                        }
                    }
                    else
                    {
                        UIAtlas atlas = instance.GetComponent<UIAtlas>();
                        if (atlas != null)
                        {
                            // An atlas is matched by a substring of its name to a fixed slot in
                            // m_atlases: buttons goes to 0, menu to 1 and backtalk to 2. The
                            // buttons atlas also goes to the mouse cursor. Atlases that match
                            // nothing are instantiated but not tracked.
                            if (atlas.name.ToLowerInvariant().Contains("buttons"))
                            {
                                //set the right atlas.
                                UISprite cursor = T_E7B3064D.Singleton.m_mouseCursor.GetComponentInChildren<UISprite>();
                                cursor.atlas = atlas;
                                T_A6E913D1.Instance.m_dawnUI.m_atlases[0] = atlas;
                            }
                            else if (atlas.name.ToLowerInvariant().Contains("menu"))
                            {
                                T_A6E913D1.Instance.m_dawnUI.m_atlases[1] = atlas;
                                // Don't need to set this up, since the game is loaded by the time we load the atlas
                            }
                            else if (atlas.name.ToLowerInvariant().Contains("backtalk"))
                            {
                                T_A6E913D1.Instance.m_dawnUI.m_atlases[2] = atlas;
                            }
                        }
                        else
                        {
                            UIFont font = instance.GetComponent<UIFont>();
                            if (font != null)
                            {
                                // A font is matched by a substring of its name to a fixed slot in
                                // m_fonts. The names are tested in this order, and the first match
                                // wins. Fonts that match nothing are not tracked.
                                if (font.name.ToLowerInvariant().Contains("bmce"))
                                {
                                    //set the right font.
                                    if (T_C9B30F6A<T_A2D0A005>.Instance != null)
                                    {
                                        T_C9B30F6A<T_A2D0A005>.Instance.m_label.bitmapFont = font;
                                    }
                                    T_A6E913D1.Instance.m_dawnUI.m_fonts[3] = font;
                                }
                                else if (font.name.ToLowerInvariant().Contains("dudu"))
                                {
                                    T_A6E913D1.Instance.m_dawnUI.m_fonts[0] = font;
                                }
                                else if (font.name.ToLowerInvariant().Contains("italic"))
                                {
                                    T_A6E913D1.Instance.m_dawnUI.m_fonts[2] = font;
                                }
                                else if (font.name.ToLowerInvariant().Contains("helveti"))
                                {
                                    T_A6E913D1.Instance.m_dawnUI.m_fonts[1] = font;
                                }
                                else if (font.name.ToLowerInvariant().Contains("fixedsys"))
                                {
                                    T_A6E913D1.Instance.m_dawnUI.m_fonts[4] = font;
                                }
                                else if (font.name.ToLowerInvariant().Contains("turotial"))
                                {
                                    T_A6E913D1.Instance.m_dawnUI.m_fonts[5] = font;
                                }
                            }
                        }
                    }
                }
            }
        }
        
        if(journalWindow != null)
        {
            // Tab 0 is told once, after all assets have been processed, so it sees every page from
            // this bundle.
            ((DiaryTab)journalWindow.m_tabs[0]).PagesAdded();
        }
        if (uiBundle.m_loadedCB != null)
        {
            uiBundle.m_loadedCB();
            // The callback is cleared after it runs, so a reused pooled record cannot call it
            // again.
            uiBundle.m_loadedCB = null;
        }
        uiBundle.Status = T_38C1FF37.eUIBundleStatus.kLoaded;
        return true;
    }

    /// <summary>
    /// Unload a single bundle in the Manager.
    /// </summary>
    /// <param name="_bundle">the bundle to unload.</param>
    public void UnloadBundle(string _bundle)
    {
        _bundle = c_uiBundlePath + _bundle + T_317B260D.BUNDLE_POSTFIX; // derive the bundle from the path and file type info
        for (int i = 0; i < m_uiBundles.Count; i++) // check if we already have a reference to the bundle we want, that would mean we already have / are loading it.
        {
            // This assumes every listed record still has m_bundleObj, which Unload sets to null
            // only after the record has been removed from the list. The match ignores case, and
            // only the first match is unloaded.
            if (m_uiBundles[i].m_bundleObj.bundleName.ToLowerInvariant().Equals(_bundle.ToLowerInvariant())) // if it contains one already, unload it
            {
                m_uiBundles[i].Unload();
                m_uiBundles.RemoveAt(i);
                break;
            }
        }
    }
    /// <summary>
    /// Unload All bundles in the manager. Use this if the UI is completely changing.
    /// </summary>
    public void UnloadAll()
    {
        for (int i = m_uiBundles.Count - 1; i >= 0; i--)
        {
            m_uiBundles[i].Unload();
            m_uiBundles.RemoveAt(i);
        }
        // Records return to the pool only here. UnloadBundle drops a record without freeing it.
        m_uiBundleDataPool.FreeAll();
    }

    /// <summary>
    /// A pooled record for one requested bundle. It holds the windows created from that bundle and
    /// any pages waiting for a journal window.
    /// </summary>
    public class T_38C1FF37
    {
        public eUIBundleStatus Status;
        public Action m_loadedCB = null;
        public T_A657315E m_bundleObj = new T_A657315E();
        public List<T_D25B278> m_windows = new List<T_D25B278>();
        public List<T_32AFC3D1> m_pages = new List<T_32AFC3D1>();
        public void Unload()
        {
            for(int j = m_windows.Count - 1; j >= 0; j--)
            {
                // The window is unregistered from the window manager before it is destroyed, so no
                // reference to a destroyed object remains registered.
                T_E7B3064D.Singleton.UnloadWindow(m_windows[j]);
                UnityEngine.Object.Destroy(m_windows[j].gameObject);
                m_windows.RemoveAt(j);
            }
            if (m_bundleObj != null && m_bundleObj.assetBundle != null) // Unload the bundle from memory along with its loaded assets.
            {
                // Passing true also destroys the assets loaded from the bundle. The atlases and
                // fonts assigned to the shared UI slots are separate instantiated copies, and they
                // are not destroyed here.
                m_bundleObj.assetBundle.Unload(true);
                m_bundleObj.assetBundle = null;
            }
            m_bundleObj = null;
            Status = eUIBundleStatus.kUnloaded;
        }

        public enum eUIBundleStatus
        {
            kNone,
            kLoaded,
            kUnloaded
        }
    }
}
