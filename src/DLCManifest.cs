/*
 * A Unity component that holds a Steam app ID and a list of DLC entries, each pairing a content
 * type with a target object name. GetSteamAppID converts the stored number to the Steamworks
 * AppId_t type.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DLCManifest : MonoBehaviour
{
    public uint m_appID;

    public DLCManifest.DLCEntry m_DLCPackageInfo;

    /// <summary>
    /// The argument 1 sets only the initial capacity, so the list starts empty until entries are
    /// added.
    /// </summary>
    public List<DLCManifest.DLCEntry> m_DLCEntries = new List<DLCManifest.DLCEntry>(1);

    public DLCManifest()
    {
    }

    public AppId_t GetSteamAppID()
    {
        return (AppId_t)this.m_appID;
    }

    [Serializable]
    public class DLCEntry
    {
        public DLCManifest.DLCEntry.DLCEntryType DlcType;

        public string TargetObjName;

        public DLCEntry()
        {
        }

        public enum DLCEntryType
        {
            Episode,
            Level,
            LevelLoc,
            Outfit,
            MixTape,
            Debug,
            Video,
            GenericBundle,
            CueSheet,
            NUM_DLC_TYPES
        }
    }
}
