/*
 * Finds Steam DLC installed under the game's install folder, mounts each one the user may use, and
 * reports the purchase and install state of content by Steam app ID. Init subscribes to Steam's
 * DLC-installed event, which triggers the same rescan that HandleUserChanged runs. The rescan
 * loads each DLC folder's manifest asset bundle and adds newly found packages to the inherited
 * m_mountedNameMappings. It passes them to InstallBundles and unregisters mappings whose folders
 * no longer qualify. CheckStateOfContent combines Steam's live license answer, a per-ID cache of
 * the last definite answer, and the mounted set. SteamDLCMountData carries the DLC folder that
 * later file lookups and mounting resolve against.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using System;
using System.IO;
using _1A25B0A83;
using Newtonsoft.Json;

/// <summary>
/// Implementation of ContenManager for Steam (UGC)
/// </summary>
public class SteamUGCManager : T_4A7785DA
{
    /// <summary>
    /// Holds the registration made in Init; it must stay referenced for OnDLCInstalled to keep
    /// being called.
    /// </summary>
    private Callback<DlcInstalled_t> _dlcInstalledCallResult;

    /// <summary>
    /// Appended directly to the install directory Steam returns, hence the leading backslash; each
    /// subfolder of the result is treated as one DLC package.
    /// </summary>
    private const string _STEAM_CONTENT_PATH = @"\DLC";

    /// <summary>
    /// Last definite license answer per content ID, true when Steam last said HasLicense; consulted
    /// when Steam answers NoAuth.
    /// </summary>
    private Dictionary<string, bool> _contentOwnershipState = new Dictionary<string, bool>();

    public override void Init(OnNewDLCInstalled in_dlcDelegate)
    {
        // Subscribes before the base initialisation runs, so install events during it are not
        // missed.
        _dlcInstalledCallResult = Callback<DlcInstalled_t>.Create(OnDLCInstalled);
        base.Init(in_dlcDelegate);
    }

    public override void Shutdown()
    {

    }

    private void OnDLCInstalled(DlcInstalled_t cb)
    {
        T_EF48DC26.Msg("OnDLCInstalled() - for app ID: " + cb.m_nAppID);
        // The event's app ID is only logged; every install event rescans all DLC folders.
        CheckForDLCChanges();
    }

    public override bool ValidateRegisteredName(string inContentName)
    {
        // The name is passed by ref, so the key looked up below is whatever that overload leaves
        // in it.
        if (ValidateRegisteredName(ref inContentName) == false)
        {
            return false;
        }

        // Mappings that are not Steam mount data become null here, and the bare name is then
        // checked as a path.
        SteamDLCMountData mData = m_registerNameMapping[inContentName] as SteamDLCMountData;

        string filePath = inContentName;

        if (mData != null)
        {
            // E.g. base folder C:\Game\DLC\Pack1 and name "intro" give
            // C:\Game\DLC\Pack1\intro.bytes; a name already ending in ".BYTES" in any case is left
            // as is.
            filePath = mData.m_baseFolder + @"\" + inContentName;
            if (!filePath.EndsWith(".BYTES", System.StringComparison.InvariantCultureIgnoreCase))
            {
                filePath += ".bytes";
            }
        }

        return File.Exists(filePath);
    }

	public override void CheckForDLCChanges()
	{
        // Without a valid user nothing is scanned, added or removed.
        if (!T_745393DF.HasValidUser())
        {
            return;
        }

        T_EF48DC26.Msg("CheckForDLCChanges()");
        List<T_4A7785DA.T_D81B11F8> aNewDLC = new List<T_4A7785DA.T_D81B11F8>();

        string appFolderPath = string.Empty;
		SteamApps.GetAppInstallDir(SteamUtils.GetAppID(), out appFolderPath, 256);
		if (!string.IsNullOrEmpty(appFolderPath))
		{
            List<string> installedManifestIDs = new List<string>();

			// Returning here skips the removal pass, so packages mounted earlier stay mounted.
			if (!Directory.Exists(appFolderPath + _STEAM_CONTENT_PATH))
			{
				return;
			}
			string[] DLCFolders = Directory.GetDirectories(appFolderPath + _STEAM_CONTENT_PATH);
			for (int i = 0; i < DLCFolders.Length; ++i)
			{
				string[] fileList = Directory.GetFiles(DLCFolders[i]);
				for (int j = 0; j < fileList.Length; ++j)
				{
					// Matches "manifest" case-sensitively anywhere in the full path; a file whose
					// bundle fails to load lets the scan try the next matching file.
					if (fileList[j].Contains("manifest"))
					{
						AssetBundle tBundle = AssetBundle.LoadFromFile(fileList[j]);
						if (tBundle == null)
						{
							continue;
						}
						GameObject aManifestObj = tBundle.LoadAsset<GameObject>("Manifest");
						if (aManifestObj != null)
						{
							DLCManifest aDLCManifest = aManifestObj.GetComponent<DLCManifest>();
							if (aDLCManifest != null)
							{
								AppId_t id = aDLCManifest.GetSteamAppID();
                                string strId = aDLCManifest.m_appID.ToString();
                                EUserHasLicenseForAppResult ret = SteamUser.UserHasLicenseForApp(SteamUser.GetSteamID(), id);

                                // Logged-off or offline sessions count as licensed, so installed
                                // DLC still mounts without a live license check.
                                if (!SteamUser.BLoggedOn() || 
                                    T_A6E913D1.Instance.m_networkManager.CurrentNetworkState == T_4CC5666A.NetworkState.Offline ||
                                    ret == EUserHasLicenseForAppResult.k_EUserHasLicenseResultHasLicense)
                                {
                                    if (SteamApps.BIsDlcInstalled(id))
                                    {
                                        // Already-mounted IDs are not rebuilt but are still
                                        // recorded below, so the removal pass keeps them.
                                        if (m_mountedNameMappings.ContainsKey(strId) == false)
                                        {
                                            SteamDLCMountData sData = new SteamDLCMountData(aManifestObj, fileList[j], id, DLCFolders[i]);
                                            aNewDLC.Add(sData);
                                            m_mountedNameMappings.Add(strId, sData);
                                        }
                                        installedManifestIDs.Add(strId);
									}
                                    else
                                    {
                                        T_EF48DC26.ErrorMsg(" --- Steam DLC " + id + " is not installed.");
                                    }
                                }
                                else if (id.m_AppId == 0)
                                {
                                    T_EF48DC26.ErrorMsg(" --- Steam DLC app ID is 0, manifest needs to be fixed!");
                                }
                            }
                            else
                            {
                                T_EF48DC26.ErrorMsg(" --- DLCManifest is null for manifest object " + aManifestObj.name);
                            }
                        }
                        else
                        {
                            T_EF48DC26.ErrorMsg(" ---- Manifest GO null.");
                        }
						// Unload(false) frees the bundle but keeps loaded objects alive, which the
						// mount data holding aManifestObj depends on.
						tBundle.Unload(false);
						// Only the first loadable manifest in each DLC folder is used.
						break;
					}
				}
			}

            // Keys are gathered first because removing from the dictionary while enumerating it
            // would throw.
            List<string> dlcToRemove = new List<string>();
            foreach(KeyValuePair<string, T_4A7785DA.T_D81B11F8> entry in m_mountedNameMappings)
            {
                bool found = false;
                foreach(string id in installedManifestIDs)
                {
                    string stringifiedID = id.ToUpperInvariant();
                    if (stringifiedID == entry.Key)
                    {
                        found = true;
                        break;
                    }
                }

                if (found == false)
                {
                    dlcToRemove.Add(entry.Key);
                }
            }

            for (int i = 0; i < dlcToRemove.Count; ++i)
            {
                // Names registered for the package are dropped before its mapping, while the
                // mapping can still be looked up.
                UnregisterAllPackageNames(m_mountedNameMappings[dlcToRemove[i]]);
                m_mountedNameMappings.Remove(dlcToRemove[i]);
            }

            if (aNewDLC.Count > 0)
            {
                // Only packages newly mounted in this scan are installed.
                InstallBundles(aNewDLC);
            }
        }
		else
		{
			T_EF48DC26.ErrorMsg("GetAppInstallDir could not find folder for appID: " + SteamUtils.GetAppID());
		}
	}

	public override void ShowStorePageForContent(string in_contentId)
	{
		if( T_BED54664.Initialized )
		{
			// IDs starting with "http" open as web pages in the overlay; anything else must parse
			// as an unsigned app ID or Convert throws.
			if( !in_contentId.StartsWith("http") )
			{
				AppId_t appId = (AppId_t) Convert.ToUInt32(in_contentId);
				SteamFriends.ActivateGameOverlayToStore(appId, EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
			}
			else
			{
				SteamFriends.ActivateGameOverlayToWebPage(in_contentId);
			}
		}
		else
		{
			// Shown in place of the overlay when T_BED54664 reports it is not initialized.
			T_7240AD8F.Singleton.EnableLocalizedPopup("Unavailable", "This functionality is not ready yet.", "OK", "",
			null, null, eGameInput.kMenuSelect, eGameInput.kMenuBack);
		}
	}

	public override void UpdateGameStates()
	{
		ResetRuntimeInstalledStates();
	}

    public override ContentState CheckStateOfContent(string in_contentId, bool in_ignoreGiftWarps = false)
    {
        ContentState cState = ContentState.Unknown;

        if (T_745393DF.HasValidUser())
        {
            string strname = T_745393DF.s_currentUser.m_abstractedUserName;
            if (string.IsNullOrEmpty(in_contentId))
            {
                Debug.LogWarning("CheckStateOfContent() for user " + strname + ", ID is null or empty!");
                return ContentState.Unknown;
            }

            // Throws for IDs that are not numeric or do not fit in 32 bits.
            AppId_t id = (AppId_t)Convert.ToUInt32(in_contentId);

            EUserHasLicenseForAppResult ret = SteamUser.UserHasLicenseForApp(SteamUser.GetSteamID(), id);

            bool isContentDowngraded = false;

            // The first query for an ID seeds the cache with false.
            if (_contentOwnershipState.TryGetValue(in_contentId, out isContentDowngraded) == false)
            {
                _contentOwnershipState.Add(in_contentId, isContentDowngraded);
            }


            // NoAuth leaves the cache untouched; any other answer overwrites it. E.g. HasLicense
            // earlier, then NoAuth now, still counts as owned.
            if (ret != EUserHasLicenseForAppResult.k_EUserHasLicenseResultNoAuth)
            {
                isContentDowngraded = ret == EUserHasLicenseForAppResult.k_EUserHasLicenseResultHasLicense;
                _contentOwnershipState[in_contentId] = isContentDowngraded;
            }
           
            //ignore any gift warps if flag is active
            if (in_ignoreGiftWarps)
            {
                if (ret == EUserHasLicenseForAppResult.k_EUserHasLicenseResultHasLicense)
                {
                    return ContentState.Installed;
                }
                else
                {
                    return ContentState.Unpurchased;
                }
            }

            // The same offline and logged-off allowance as the folder scan.
            if (!SteamUser.BLoggedOn() ||
            T_A6E913D1.Instance.m_networkManager.CurrentNetworkState == T_4CC5666A.NetworkState.Offline ||
            ret == EUserHasLicenseForAppResult.k_EUserHasLicenseResultHasLicense)
            {
                // Installed needs both Steam's install flag and a mapping made by the scan, keyed
                // by this same ID string; otherwise the content is only Purchased.
                if (SteamApps.BIsDlcInstalled(id) && m_mountedNameMappings.ContainsKey(in_contentId))
                {
                    cState = ContentState.Installed;
                }
                else
                {
                    cState = ContentState.Purchased;
                }
            }
            else if (ret == EUserHasLicenseForAppResult.k_EUserHasLicenseResultDoesNotHaveLicense)
            {
                cState = ContentState.Unpurchased;
            }
            else if (ret == EUserHasLicenseForAppResult.k_EUserHasLicenseResultNoAuth)
            {
                // The cached answer stands in for the unavailable license check.
                if(isContentDowngraded)
                {
                    if (SteamApps.BIsDlcInstalled(id) && m_mountedNameMappings.ContainsKey(in_contentId))
                    {
                        cState = ContentState.Installed;
                    }
                    else
                    {
                        cState = ContentState.Purchased;
                    }
                }
                else
                {
                    cState = ContentState.Unpurchased;
                }
            }
        }
        else
        {
            Debug.LogWarning(" - CheckStateOfContent: no valid user found");
        }

        // Stays Unknown when there is no valid user or Steam's answer matches none of the cases
        // handled above.
        return cState;
    }

    public override void HandleUserChanged()
    {
        if (T_745393DF.HasValidUser())
        {
            CheckForDLCChanges();
        }
    }

    public override string GetSeasonPassID(bool in_hasDeluxe)
    {
        // Deluxe owners get the URL form of the ID.
        if (in_hasDeluxe)
        {
            return T_BED54664.s_checkDeluxeIDURL;
        }

        return T_BED54664.s_checkDeluxeID;
    }

    public override string GetEpisodeContentID(int in_ep, bool in_hasDeluxe)
    {
        // Episodes 1 to 3 and any other number map to the season pass; episode 4 maps to the
        // deluxe update ID, which is empty here.
        switch (in_ep)
        {
            case 1: return GetSeasonPassID(in_hasDeluxe);
            case 2: return GetSeasonPassID(in_hasDeluxe);
            case 3: return GetSeasonPassID(in_hasDeluxe);
            case 4: return GetDeluxeUpdateID();

            default: return GetSeasonPassID(in_hasDeluxe);
        }
    }

    public override string GetDeluxeUpdateID()
    {
        return string.Empty;
    }

	public override string GetMixtapeID()
	{
		return string.Empty;
	}

    /// <summary>
    /// Records a Steam package's DLC folder and app ID alongside the base manifest data.
    /// </summary>
    public class SteamDLCMountData : T_4A7785DA.T_D81B11F8
    {
        /// <summary>
        /// The DLC subfolder the manifest came from; ValidateRegisteredName resolves content file
        /// paths against it.
        /// </summary>
        public string m_baseFolder = string.Empty;

        public SteamDLCMountData(GameObject in_manifestObject, string in_manifestPath, AppId_t in_appId, string in_baseFolder)
            : base(in_manifestObject, in_manifestPath)
        {
            AppID = in_appId;
            m_baseFolder = in_baseFolder;
        }

        public AppId_t AppID { get; set; }

        public override string MountPackage()
        {
            // The folder is offered only while Steam reports the DLC installed; callers get an
            // empty string otherwise.
            if (SteamApps.BIsDlcInstalled(AppID))
            {
                return m_baseFolder;
            }
            return string.Empty;
        }

        /// <summary>
        /// Mounting opens nothing, so there is nothing to release here.
        /// </summary>
        public override void UnmountPackage()
        {
        }
    }
}
