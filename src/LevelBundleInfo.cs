/*
 * Holds the file names of a level's bundle, its localized bundle and its project file, plus the
 * load state and references kept while the level is loaded. Every constructor passes the names it
 * receives through MakeAbsoluteFilename. CanLoad is true when BundleExists finds both bundles or
 * PrototypeExists finds the project file. Each lookup asks m_dlcManager when it exists, and
 * OverridesDLC decides whether the DLC registry or the streaming location is checked first. Clear
 * resets the load state and drops all asset and project references.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
public class LevelBundleInfo
{
	public enum eLoadState
	{
		kNotLoaded,
		kLoading,
		kLoaded
	}
	/// <summary>
	/// Starts as kNotLoaded and is set back to it by Clear.
	/// </summary>
	public eLoadState m_currentLoadState;
	public bool isStandalone;
	public AssetData m_levelAsset;
	public Transform m_levelTransform;
	public AssetData m_levelLocAsset;
	public string[] m_graffitiVariables;
	public List<_15C6DD6D9.T_8BE82202> m_sceneProjects = new List<_15C6DD6D9.T_8BE82202>();
	public List<_169E4A3E.T_1C4E8E29> m_referencedProjects = new List<_169E4A3E.T_1C4E8E29>();
	/// <summary>
	/// Defaults to true, so the project-only constructor treats ProjectFilename as a complete path.
	/// </summary>
	private bool m_fullyPathed = true;
	public List<_169E4A3E.T_C03E2C0> m_maniEdos = new List<_169E4A3E.T_C03E2C0>();
	public List<string> m_localizationSheets = new List<string>();
	public bool fullyPathed
	{
		get
		{
			return m_fullyPathed;
		}
		private set
		{
			m_fullyPathed = value;
		}
	}
	public string ProjectFilename 
	{
		get;
		private set;
	}
	public string BundleFilename 
	{
		get;
		private set;
	}
	public string BundleLocFilename 
	{
		get;
		private set;
	}
	public bool OverridesDLC 
	{
		get;
		private set;
	}
	/// <summary>
	/// With checkDlc and a DLC manager, it mounts the package named by the chosen filename. An
	/// empty mount path returns the bare filename. Otherwise the mount path is joined with a
	/// backslash, so mount path "P" and filename "a" give "P\a".
	/// </summary>
	public string GetBundleFilename(bool localized, bool checkDlc)
	{
		if (T_A6E913D1.Instance.m_dlcManager != null && checkDlc)
		{
			string filename = (!localized) ? BundleFilename : BundleLocFilename;
			string packagePath = T_A6E913D1.Instance.m_dlcManager.MountPackageFromName(filename);
			if (string.IsNullOrEmpty(packagePath))
			{
				return filename;
			}
			packagePath = packagePath + "\\" + filename;
			Debug.Log("GetBundleFilename() filename: found " + packagePath + " in DLC.");
			return packagePath;
		}
		return (!localized) ? BundleFilename : BundleLocFilename;
	}
	/// <summary>
	/// When not fullyPathed, ProjectFilename is first resolved through GetStreamingBundleLoc. A
	/// null or empty result counts as missing.
	/// </summary>
	public bool PrototypeExists()
	{
		string path = ProjectFilename;
		if (!fullyPathed)
		{
			path = T_317B260D.GetStreamingBundleLoc(ProjectFilename);
		}
		if (!string.IsNullOrEmpty(path) && File.Exists(path))
		{
			return true;
		}
		return false;
	}
	public bool CanLoad()
	{
		bool bundleFound;
		bool locBundleFound;
		// The per-bundle flags are discarded; only the combined answer matters here.
		return BundleExists(out bundleFound, out locBundleFound) || PrototypeExists();
	}
	/// <summary>
	/// For a level that does not override DLC, it returns true with both flags set when both names
	/// are registered with the DLC manager. Otherwise it falls back to the streaming location,
	/// where both files must exist.
	/// </summary>
	public bool BundleExists(out bool bundleFound, out bool locBundleFound)
	{
		if (T_A6E913D1.Instance.m_dlcManager != null && !OverridesDLC)
		{
			bundleFound = T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(BundleFilename);
			locBundleFound = T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(BundleLocFilename);
			if (bundleFound && locBundleFound)
			{
				return true;
			}
		}
		string bundlePath = T_317B260D.GetStreamingBundleLoc(BundleFilename);
		string locBundlePath = T_317B260D.GetStreamingBundleLoc(BundleLocFilename);
		bool bundleOnDisk = (!string.IsNullOrEmpty(bundlePath)) ? File.Exists(bundlePath) : false;
		bool locBundleOnDisk = (!string.IsNullOrEmpty(locBundlePath)) ? File.Exists(locBundlePath) : false;
		// Reset here so the flags only report DLC registration checks made below, never files
		// found on disk.
		bundleFound = false;
		locBundleFound = false;
		// With OverridesDLC, a bundle found on disk lets its missing partner come from a
		// registered DLC name instead.
		if (OverridesDLC && T_A6E913D1.Instance.m_dlcManager != null)
		{
			if (bundleOnDisk && !locBundleOnDisk)
			{
				locBundleFound = T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(BundleLocFilename);
				return locBundleFound;
			}
			if (!bundleOnDisk && locBundleOnDisk)
			{
				bundleFound = T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(BundleFilename);
				return bundleFound;
			}
			return true;
		}
		return bundleOnDisk && locBundleOnDisk;
	}
	/// <summary>
	/// Prefers ProjectFilename and falls back to BundleFilename, as for a level built with the
	/// bundle-only constructor.
	/// </summary>
	public string Name
	{
		get
		{
			if (!string.IsNullOrEmpty(ProjectFilename))
			{
				return ProjectFilename;
			}
			return BundleFilename;
		}
	}
	public LevelBundleInfo(string bundleFilename, string bundleLocFilename, string projectFilename, bool isFullyPathed, bool overridesDlc = false)
	{
		BundleFilename = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(bundleFilename);
		BundleLocFilename = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(bundleLocFilename);
		ProjectFilename = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(projectFilename);
		OverridesDLC = overridesDlc;
		fullyPathed = isFullyPathed;
	}
	/// <summary>
	/// Leaves ProjectFilename null and OverridesDLC false.
	/// </summary>
	public LevelBundleInfo(string bundleFilename, string bundleLocFilename, bool isFullyPathed)
	{
		BundleFilename = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(bundleFilename);
		BundleLocFilename = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(bundleLocFilename);
		fullyPathed = isFullyPathed;
	}
	public LevelBundleInfo(string projectFilename)
	{
		ProjectFilename = _169E4A3E.T_637DB83B.MakeAbsoluteFilename(projectFilename);
	}
	public void InitGraffitiVariables(string[] variables)
	{
		m_graffitiVariables = variables;
	}
	/// <summary>
	/// Keeps m_graffitiVariables and m_localizationSheets; only load state, assets and the lists in
	/// ReleaseRefs are cleared.
	/// </summary>
	public void Clear()
	{
		m_currentLoadState = eLoadState.kNotLoaded;
		m_levelAsset = null;
		m_levelTransform = null;
		m_levelLocAsset = null;
		ReleaseRefs();
	}
	public void ReleaseRefs()
	{
		m_maniEdos.Clear();
		m_sceneProjects.Clear();
		m_referencedProjects.Clear();
	}
}
