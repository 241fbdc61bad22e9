/*
 * Loads Unity asset bundles one after another on a single coroutine, from a request pool
 * initialised with kMaxRequests. Create adds the singleton and must run before the static methods,
 * which all go through s_instance. LoadBundle reserves a pooled request and starts ProcessRequests
 * when it is not running. ProcessRequests takes the first active request on each pass, resolves
 * its path, loads it asynchronously, invokes the callback and frees it, until none remain.
 * LoadDLCBundle and FileExists can fall back to a package mounted through the DLC manager.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;

using Log = _1A25B0A83.T_EF48DC26;
using PathUtils = CoreUtils.Platform.PathUtils;

/// <summary>
/// Simple asset bundle loader with multiload ability and a callback
/// </summary>
public class SimpleBundleLoader : MonoBehaviour
{
	public delegate bool BundleLoadedCallback(AssetBundle bundle, object cbParam);
	#region internal classes
	private class LoadRequest
	{
		public string m_bundleLoc;
		public BundleLoadedCallback m_callback;
		public object m_cbParam;
		public bool m_isFullPath;

		public LoadRequest()
		{ }

		public void Clear()
		{
			m_bundleLoc = null;
			m_callback = null;
			m_cbParam = null;
			m_isFullPath = false;
		}
	}

	/// <summary>
	/// Bit flags, tested by IsState with a bitwise AND.
	/// </summary>
	[FlagsAttribute]
	private enum OperationState
	{
		kWaiting = 1 << 0,
		kRunning = 1 << 1,
		kQuiting = 1 << 2
	}
	#endregion

	private const int kMaxRequests = 8;
	private const string kBundleFolder = "Bundles/";
	private static SimpleBundleLoader s_instance = null;

	T_84BBCC44<LoadRequest> m_requestPool;
	OperationState m_state = OperationState.kWaiting;

	/// <summary>
	/// Adds the loader to parent and initialises its pool. A second call or a null parent only logs
	/// an error.
	/// </summary>
	public static void Create(GameObject parent)
	{
		if (s_instance != null)
		{
			Log.ErrorMsg("Can't have more than one SimpleBundleLoader Singleton.  The orignal lives on " + s_instance.gameObject.name);
			return;
		}

		if (parent == null)
		{
			Log.ErrorMsg("Can't parent the SimpleBundleLoader!");
			return;
		}

		s_instance = parent.AddComponent<SimpleBundleLoader>();
		s_instance.Init();
	}

	private void Init()
	{
		m_requestPool = new T_84BBCC44<LoadRequest>();
		m_requestPool.Init(kMaxRequests);
		m_state = OperationState.kWaiting;
	}

	/// <summary>
	/// Ignored while quitting. If no pooled request is free, the load is logged and dropped.
	/// Otherwise a running coroutine picks the new request up on a later pass.
	/// </summary>
	public static void LoadBundle(String bundleLoc, BundleLoadedCallback callback, object cbParam, bool isFullPath = false)
	{
		if (s_instance.IsState(OperationState.kQuiting))
			return;


		LinkedListNode<LoadRequest> newReq = s_instance.m_requestPool.ReserveObject();
		if (newReq == null)
		{
			Log.ErrorMsg("Out of request objects in SimpleBundleLoader.LoadBundle");
			return;
		}

		newReq.Value.m_bundleLoc = bundleLoc;
		newReq.Value.m_callback = callback;
		newReq.Value.m_cbParam = cbParam;
		newReq.Value.m_isFullPath = isFullPath;

		if (!s_instance.IsState(OperationState.kRunning))
		{
			s_instance.m_state = OperationState.kRunning;
			s_instance.StartCoroutine(s_instance.ProcessRequests());
		}
	}

	/// <summary>
	/// Cancels at most one queued request whose location matches, ignoring case. The request at the
	/// head of ActiveObjects is never cancelled.
	/// </summary>
	public static void StopBundleLoad(String bundleLoc)
	{
		if (!s_instance.IsState(OperationState.kRunning)
			&& s_instance.m_requestPool.ActiveObjects.Count > 0)
			return;

        //Skipping first node as it should be active
        LinkedListNode<LoadRequest> findNode = s_instance.m_requestPool.ActiveObjects.First;
		if (findNode != null)
			findNode = findNode.Next;

		while(findNode != null)
        {
			if(findNode.Value.m_bundleLoc.Equals(bundleLoc, StringComparison.InvariantCultureIgnoreCase))
            {
				s_instance.m_requestPool.FreeObject(findNode);
				return;
            }
			findNode = findNode.Next;
		}
    }

	/// <summary>
	/// When the bundle is not found locally and a DLC manager exists, mounts the package of that
	/// name and loads "mountPath//name" as a full path. Otherwise it loads as a normal bundle.
	/// </summary>
	public static void LoadDLCBundle(String bundleLoc, BundleLoadedCallback callback, object cbParam)
	{
		bool loadingDLCBundle = false;
		if (!FileExists(bundleLoc)
			&& T_A6E913D1.Instance.m_dlcManager != null)
		{
			String bundleFilepath = T_A6E913D1.Instance.m_dlcManager.MountPackageFromName(bundleLoc);
			if (!String.IsNullOrEmpty(bundleFilepath))
			{
				bundleLoc = bundleFilepath + "//" + bundleLoc;
				loadingDLCBundle = true;
			}
		}
		LoadBundle(bundleLoc, callback, cbParam, loadingDLCBundle);
	}

	/// <summary>
	/// Checks the resolved local path first. With checkDLC set, the package is mounted as part of
	/// the test and the file is looked for inside it.
	/// </summary>
	public static bool FileExists(string fileName, bool isFullPath = false, bool checkDLC = false)
	{
		string fileLoc = ResolveBundlePath(fileName, isFullPath);
		if (File.Exists(fileLoc))
			return true;

		if (checkDLC
			&& T_A6E913D1.Instance.m_dlcManager != null)
		{
			String bundleFilepath = T_A6E913D1.Instance.m_dlcManager.MountPackageFromName(fileName);
			if (!String.IsNullOrEmpty(bundleFilepath))
			{
				fileLoc = bundleFilepath + "//" + fileName;
				return File.Exists(fileLoc);
			}
		}

		return false;
	}


	private bool IsState(OperationState state)
	{
		return (m_state & state) > 0;
	}

	/// <summary>
	/// Tries the filename tagged with "__" by PathUtils.TagFilenamePath first, placed under
	/// StreamingAssets/Bundles unless isFullPath is set. If that file is missing, returns the
	/// untagged name under the same rule, whether or not it exists.
	/// </summary>
	private static string ResolveBundlePath(string fileName, bool isFullPath)
	{
		string res = fileName;
		res = PathUtils.TagFilenamePath(res, "__");
		res = isFullPath ? res : GetStreamingBundlePath(res);
		if(!File.Exists(res))
        {
			//Stop looking at streaming assets if we've already failed file without the tag
			res = isFullPath ? fileName : GetStreamingBundlePath(fileName);
		}
		return res;
	}

	/// <summary>
	/// Builds streamingAssetsPath/Bundles/fileName; empty input yields an empty string, which
	/// ProcessRequests rejects.
	/// </summary>
	private static string GetStreamingBundlePath(string fileName)
    {
		if (String.IsNullOrEmpty(fileName))
		{
			return String.Empty;
		}

		string returnPath = Path.Combine(Application.streamingAssetsPath, kBundleFolder);
		returnPath = Path.Combine(returnPath, fileName);

		return returnPath;
	}

	/// <summary>
	/// The wait loop yields one frame at a time until the async load completes. The state returns
	/// to waiting only when no active requests remain, so a later LoadBundle starts a new
	/// coroutine.
	/// </summary>
	private IEnumerator<YieldInstruction> ProcessRequests()
	{
		while (m_requestPool.ActiveObjects.Count > 0)
		{
			LinkedListNode<LoadRequest> request = m_requestPool.ActiveObjects.First;
			String fileLoc = ResolveBundlePath(request.Value.m_bundleLoc, request.Value.m_isFullPath);
			// An empty path frees the request and moves on without yielding.
			if (String.IsNullOrEmpty(fileLoc))
			{
				Log.ErrorMsg("Invalid bundle load request: " + fileLoc);
				m_requestPool.FreeObject(request);
				continue;
			}

			//Load locaed bundle file
			Log.Msg("Loading Bundle: " + fileLoc);
			AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(fileLoc);
			while (!req.isDone)
			{
				yield return null;
			}
			AssetBundle ab = req.assetBundle;

			//Call back to the owner and let them know the bundle is loaded
			if (request.Value.m_callback != null)
			{
				request.Value.m_callback(ab, request.Value.m_cbParam);
			}

			// Frees the request after the callback, then yields one frame before the next request.
			m_requestPool.FreeObject(request);
			yield return null;
		}

		//Reset our state to waiting
		m_state = OperationState.kWaiting;
	}
}
