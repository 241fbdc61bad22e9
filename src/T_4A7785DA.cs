/*
 * Forms the base for per-platform DLC handling: subclasses supply the store queries and the
 * concrete package types. The base maps normalized file names to package-info objects and mounts
 * or unmounts packages by name. Installed bundles are passed to the callback given to Init. When
 * the callback declines them, they stay pending and are offered again on each Update until it
 * accepts. The base also moves episodes from unavailable to not-played in the game state according
 * to the mounted or listed DLC.
 */
using _169E4A3E;
using _1A25B0A83;
using JALVEVIA;
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class T_4A7785DA
{
	private T_4A7785DA.OnNewDLCInstalled m_onNewDLCInstalled;
	/// <summary>
	/// Bundles the Init callback has not yet accepted; Update keeps re-offering them.
	/// </summary>
	private List<T_4A7785DA.T_D81B11F8> m_newlyAddedBundles = new List<T_4A7785DA.T_D81B11F8>();
	/// <summary>
	/// The only mapping UpdateGamestateAgainstCurrentDLC walks; this class reads it but never adds
	/// to it.
	/// </summary>
	protected Dictionary<string, T_4A7785DA.T_D81B11F8> m_mountedNameMappings = new Dictionary<string, T_4A7785DA.T_D81B11F8>();
	/// <summary>
	/// Keyed by TranslateName output; several names can point to the same package info.
	/// </summary>
	protected Dictionary<string, T_4A7785DA.T_D81B11F8> m_registerNameMapping = new Dictionary<string, T_4A7785DA.T_D81B11F8>();
	private List<T_4A7785DA.T_D81B11F8> m_queuedBundlesToAdd = new List<T_4A7785DA.T_D81B11F8>();

	public abstract void Shutdown();

	public abstract void CheckForDLCChanges();

	public abstract void HandleUserChanged();

	public abstract void ShowStorePageForContent(string contentId);

	public abstract T_4A7785DA.ContentState CheckStateOfContent(string contentId, bool ignoreCache = false);

	public abstract void UpdateGameStates();

	public abstract string GetSeasonPassID(bool deluxe);

	public abstract string GetEpisodeContentID(int episodeNum, bool deluxe);

	public abstract string GetDeluxeUpdateID();

	public abstract string GetMixtapeID();

	protected string TranslateName(string fileName)
	{
		// Uppercases before removing ".BYTES", so the suffix match ignores case; "dlc/Ep2.bytes"
		// becomes "DLC\EP2".
		string str = fileName.ToUpperInvariant();
		    str = str.Replace(".BYTES", string.Empty);
		    str = str.Replace("/", "\\");
		return str;
	}

	public string MountPackageFromName(string filename)
	{
		// The ref overload replaces filename with its normalized form, so the lookup below uses
		// the registered key.
		if (!this.ValidateRegisteredName(ref filename))
			return null;
		return this.m_registerNameMapping[filename].MountPackage();
	}

	public void UnmountPackageForName(string filename)
	{
		if (!this.ValidateRegisteredName(ref filename))
			return;
		this.m_registerNameMapping[filename].UnmountPackage();
	}

	/// <summary>
	/// Performs the same checks as the ref overload but leaves the caller's string unchanged, and
	/// subclasses may override it.
	/// </summary>
	public virtual bool ValidateRegisteredName(string filename)
	{
		filename = this.TranslateName(filename);
		if (string.IsNullOrEmpty(filename))
		{
			T_EF48DC26.WarningMsg("ValidateRegisteredName() : could not find package info, name is null or empty.");
			return false;
		}
		if (!this.m_registerNameMapping.ContainsKey(filename))
		{
			T_EF48DC26.WarningMsg("ValidateRegisteredName() : could not find package info for name " + filename);
			return false;
		}
		return true;
	}

	protected bool ValidateRegisteredName(ref string filename)
	{
		filename = this.TranslateName(filename);
		if (string.IsNullOrEmpty(filename))
		{
			T_EF48DC26.WarningMsg("ValidateRegisteredName() : could not find package info, name is null or empty.");
			return false;
		}
		if (!this.m_registerNameMapping.ContainsKey(filename))
		{
			T_EF48DC26.WarningMsg("ValidateRegisteredName() : could not find package info for name " + filename);
			return false;
		}
		return true;
	}

	public void AddRegisteredFilename(string registeredName, T_4A7785DA.T_D81B11F8 info)
	{
		registeredName = this.TranslateName(registeredName);
		// The first registration of a name wins; a duplicate is ignored and not recorded in
		// info.Keys.
		if (this.m_registerNameMapping.ContainsKey(registeredName))
			return;
		// Recording the key on the info lets UnregisterAllPackageNames find every name mapped to
		// it.
		info.AddRegisteredKeyRef(registeredName);
		this.m_registerNameMapping.Add(registeredName, info);
	}

	protected void UnregisterAllPackageNames(T_4A7785DA.T_D81B11F8 info)
	{
		if (info.Keys != null)
		{
			for (int index = 0; index < info.Keys.Count; ++index)
			{
				if (this.m_registerNameMapping.ContainsKey(info.Keys[index]))
				{
					// The package is unmounted before its names go, so no name disappears while
					// the package is still mounted.
					if (info.IsMounted)
						info.UnmountPackage();
					this.m_registerNameMapping.Remove(info.Keys[index]);
				}
			}
			// Info objects with no registered names have a null Keys list, which the check above
			// skips.
			info.Keys.Clear();
		}
	}

	public void UnmountAllPackages(DLCManifest.DLCEntry.DLCEntryType packageType = DLCManifest.DLCEntry.DLCEntryType.NUM_DLC_TYPES)
	{
		foreach (KeyValuePair<string, T_4A7785DA.T_D81B11F8> keyValuePair in this.m_registerNameMapping)
		{
			// NUM_DLC_TYPES, the default, means every type.
			if (packageType == DLCManifest.DLCEntry.DLCEntryType.NUM_DLC_TYPES || keyValuePair.Value.Manifest.m_DLCPackageInfo.DlcType == packageType)
				keyValuePair.Value.UnmountPackage();
		}
	}

	private void QueueNewBundles(List<T_4A7785DA.T_D81B11F8> newBundles)
	{
		// A scratch list, rebuilt on each call.
		this.m_queuedBundlesToAdd.Clear();
		for (int index1 = 0; index1 < newBundles.Count; ++index1)
		{
			bool flag = false;
			for (int index2 = 0; index2 < this.m_newlyAddedBundles.Count; ++index2)
			{
				// Reference comparison against pending bundles only, so a bundle already pending
				// is not queued twice, but a repeat within newBundles itself is.
				if (newBundles[index1] == this.m_newlyAddedBundles[index2])
				{
					flag = true;
					break;
				}
			}
			if (!flag)
				this.m_queuedBundlesToAdd.Add(newBundles[index1]);
		}
		this.m_newlyAddedBundles.AddRange(this.m_queuedBundlesToAdd);
	}

	protected void InstallBundles(List<T_4A7785DA.T_D81B11F8> newBundles)
	{
		if (this.m_onNewDLCInstalled != null)
		{
			// The callback returns true when it has taken the bundles; false keeps them pending
			// for Update.
			if (!this.m_onNewDLCInstalled(newBundles))
			{
				this.QueueNewBundles(newBundles);
			}
			else
			{
				// Accepting the new bundles also discards any that were still pending.
				if (this.m_newlyAddedBundles.Count <= 0)
					return;
				this.m_newlyAddedBundles.Clear();
			}
		}
		else
			T_EF48DC26.ErrorMsg("InstallBundles() - OnNewDLCInstalled callback is null, make sure callback passed to Init is valid.");
	}

	public virtual void Init(T_4A7785DA.OnNewDLCInstalled callback)
	{
		this.m_onNewDLCInstalled = callback;
		// Init must run before InstallBundles; otherwise the bundles are logged and dropped.
		T_745393DF.onUserChanged += new System.Action(this.HandleUserChanged);
	}

	public void Update()
	{
		// Offers the whole pending list every call until the callback accepts it.
		if (this.m_newlyAddedBundles != null && this.m_newlyAddedBundles.Count > 0 && (this.m_onNewDLCInstalled != null && this.m_onNewDLCInstalled(this.m_newlyAddedBundles)))
			this.m_newlyAddedBundles.Clear();
	}

	public void UpdateGamestateAgainstCurrentDLC()
	{
		foreach (T_4A7785DA.T_D81B11F8 t_d81b11f8 in this.m_mountedNameMappings.Values)
		{
			JALVEVIA.T_3502BF5D episode = null;
			// Only Episode packages are matched, by the episode whose nodeName equals the
			// manifest's TargetObjName.
			if (t_d81b11f8.Manifest.m_DLCPackageInfo.DlcType == DLCManifest.DLCEntry.DLCEntryType.Episode)
			{
				for (int index = 0; index < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; ++index)
				{
					if (T_A6E913D1.Instance.m_gameDataManager.episodes[index].nodeName == t_d81b11f8.Manifest.m_DLCPackageInfo.TargetObjName)
					{
						episode = T_A6E913D1.Instance.m_gameDataManager.episodes[index];
						// Only kUnavailable becomes kNotPlayed; episodes already played or in
						// progress keep their state.
						if (episode != null && T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(episode.nodeName) == EpisodePlaythroughModel.eEpisodePlayState.kUnavailable)
							T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetEpisodeStateByName(episode.nodeName, EpisodePlaythroughModel.eEpisodePlayState.kNotPlayed);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the content installed now to the game state again.
	/// </summary>
	protected void ResetRuntimeInstalledStates()
	{
		this.UpdateGamestateAgainstCurrentDLC();
	}

	protected void SetDLCAvailabilityInEpisodeMenu()
	{
		foreach (JALVEVIA.T_3502BF5D current in T_A6E913D1.Instance.m_gameDataManager.episodes)
		{
			string episodeProductId = current.GetEpisodeProductID();
			// Any episode with a non-empty product ID is unlocked, without querying
			// CheckStateOfContent.
			if (!string.IsNullOrEmpty(episodeProductId))
			{
				if (T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(current.nodeName) == EpisodePlaythroughModel.eEpisodePlayState.kUnavailable)
					T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetEpisodeStateByName(current.nodeName, EpisodePlaythroughModel.eEpisodePlayState.kNotPlayed);
			}
		}
	}

	public enum ContentState
	{
		Installed,
		Purchased,
		Unpurchased,
		Unknown,
	}

	/// <summary>
	/// Returns true to take the bundles; false leaves them pending.
	/// </summary>
	public delegate bool OnNewDLCInstalled(List<T_4A7785DA.T_D81B11F8> bundles);

	/// <summary>
	/// Pairs a package's manifest and file name with the registered names that point to it;
	/// subclasses define mounting.
	/// </summary>
	public abstract class T_D81B11F8
	{
		public DLCManifest Manifest { get; private set; }
		public string Filename { get; private set; }

		public List<string> Keys { get; private set; }

		/// <summary>
		/// Reports false unless a subclass overrides it.
		/// </summary>
		public virtual bool IsMounted
		{
			get
			{
				return false;
			}
		}

		public T_D81B11F8(GameObject manifestGO, string filename)
		{
			this.Manifest = manifestGO.GetComponent<DLCManifest>();
			// A missing manifest is logged, but the object is still built with a null Manifest.
			if (this.Manifest == null)
				Debug.LogError("DLCPackageInfo() - no DLCManifest component found in manifest GameObject provided.");
			this.Filename = filename;
		}

		public void AddRegisteredKeyRef(string registeredName)
		{
			// Created on the first registration, so Keys stays null for unregistered packages.
			if (this.Keys == null)
				this.Keys = new List<string>();
			this.Keys.Add(registeredName);
		}

		public abstract string MountPackage();

		public abstract void UnmountPackage();
	}
}
