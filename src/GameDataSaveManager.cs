/*
 * Saves and loads the game's slot data, a preferences file, per-slot farewell data and named
 * backup locations as files under a per-Steam-user folder, and reads them back into the game
 * state. Public Save, Load and Trash calls first check that nothing is in flight. They then build
 * byte buffers, wrap each one with a marker and an MD5 digest, open file streams and queue
 * entries; a coroutine writes or reads the front queue entry. Completion handlers dequeue that
 * entry and set flags. Update, called each frame, turns those flags into callbacks, restarts the
 * next queued entry, shows corruption prompts and runs deferred farewell retries. Update also runs
 * Initialize once the UI is loaded and a user is valid, and every save or load is refused until
 * then.
 */
using Steamworks;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using _1A25B0A83;

public class GameDataSaveManager
{
    /// <summary>
    /// Holds what HandleAsyncSerialize needs to finish a save whose state model is being serialized
    /// in the background: the unhashed header bytes, both target paths and the slot. m_valid is
    /// cleared once the callback has used the data, and a callback that finds it false only logs a
    /// warning.
    /// </summary>
    private struct AsyncSerializeData
    {
        public bool m_valid;
        public byte[] m_headerData;
        public string m_saveLocation;
        public string m_headerLocation;
        public int m_slot;

        public AsyncSerializeData(byte[] headerData, string saveLocation, string headerLocation, int slot)
        {
            m_headerData = headerData;
            m_saveLocation = saveLocation;
            m_headerLocation = headerLocation;
            m_slot = slot;
            m_valid = true;
        }

        /// <summary>
        /// Builds the invalid placeholder; slot -3 is the value the rest of the class uses for "no
        /// slot".
        /// </summary>
        public AsyncSerializeData(bool valid)
        {
            m_valid = valid;
            m_headerData = null;
            m_saveLocation = null;
            m_headerLocation = null;
            m_slot = -3;
        }
    }

    /// <summary>
    /// The values line up with the slot numbers the class uses: kPrefs is the preferences slot -1,
    /// kSlot1 to kSlot3 are slots 0 to 2, and kNone is -3; kDenied sits outside that range.
    /// </summary>
    public enum eBackupRecoveryResponse
    {
        kNone = -3,
        kPrefs = -1,
        kSlot1 = 0,
        kSlot2,
        kSlot3,
        kDenied = -4,
    }

    private BackgroundWorker _backgroundSaveWorker = new BackgroundWorker();
    private BackgroundWorker _backgroundLoadWorker = new BackgroundWorker();
    
    /// <summary>
    /// Base folder for all save files; Initialize appends the Steam ID and a slash, so every path
    /// helper below builds on the per-user folder.
    /// </summary>
    private string _genericSlotPath = Application.persistentDataPath + "/Saves/";
    private static System.Action es;
    
    /// <summary>
    /// Farewell files live in a folder named from this and a two-digit slot, so slot 1 resolves to
    /// Bonus01/Data.Save.
    /// </summary>
    public const string c_farewellSaveName = "Bonus";
    /// <summary>
    /// Appended to every path the helpers return; the helpers themselves return paths without it.
    /// </summary>
    public static string c_genericSaveExtention = ".Save";
    /// <summary>
    /// Sizes the header cache. Slot numbers 0 to 2 are real slots, -1 means the preferences file,
    /// -2 a named location and -3 no slot.
    /// </summary>
    public static int c_numSlots = 3;

    /// <summary>
    /// Header per slot, filled by header loads and refreshed after each successful header write;
    /// null means the slot has no header file or was trashed.
    /// </summary>
    public GameDataSave[] m_currentHeaderSlots = new GameDataSave[c_numSlots];
    
    /// <summary>
    /// Pending writes in order. The front entry is the one being written and stays queued until
    /// _finalizeSaveOperation or _handleSaveCompletionError dequeues it, so Peek in the coroutine
    /// and Dequeue in the handler see the same entry.
    /// </summary>
    public SaveDataQueue<T_EC1D4726> m_nextSaveOperation = new SaveDataQueue<T_EC1D4726>();
    /// <summary>
    /// Pending reads in order; the front entry is read by _DoLoadWork and removed by
    /// _finalizeLoadOperation or _handleLoadCompletionError.
    /// </summary>
    public SaveDataQueue<T_1D70CA13> m_nextLoadOperation = new SaveDataQueue<T_1D70CA13>();

    /// <summary>
    /// Fired by _notifyOnSystemReady on the first onGameDataLoaded after initialization, then
    /// cleared.
    /// </summary>
    public System.Action notifyWhenSystemReady;
    /// <summary>
    /// These callbacks are raised from Update after the completion handlers set their flags, not
    /// from within the coroutine that finished the work.
    /// </summary>
    public System.Action onHeadersLoaded;
    public System.Action onGameDataLoaded;
    public System.Action onSaveOperationsComplete;

    /// <summary>
    /// True from the moment a read coroutine is started until its entry is dequeued; while it is
    /// set, both safety checks refuse new loads and saves.
    /// </summary>
    public bool m_waitingForLoadCallback;
    /// <summary>
    /// Set when an async serialization or a write coroutine starts. Cleared when the front write
    /// entry is finished or the async callback gives up.
    /// </summary>
    public bool m_waitingForSaveCallback;

    /// <summary>
    /// Slot of the last load that failed or could not be parsed. A value of -1 together with a set
    /// corruption flag is treated by Update as corrupted preferences.
    /// </summary>
    private int _recentCorruptSlot = -1;

    public static eBackupRecoveryResponse s_failedLoadLastAcceptedSlot = eBackupRecoveryResponse.kNone;

    private bool _bInitialized = false;
    /// <summary>
    /// Set while the header reads queued by LoadAllHeaders run. While it is true, Update skips
    /// corruption prompts and farewell retries; when the load queue drains it is cleared and
    /// onHeadersLoaded is raised.
    /// </summary>
    private bool m_triedBackupLoadRecovery = false;
    private Coroutine _currentCoroutine;
    private bool _firstTimeLoadingHeaders = false;
    private bool _recentCheckResultedInCorrupt = false;
    private bool _recentCheckResultedInFarewellCorrupt = false;
    private bool _triedSave = false;
    private bool _triedLoad = false;
    /// <summary>
    /// Flags that Update consumes on its next call; each one is cleared there before its callback
    /// runs.
    /// </summary>
    private bool _performLoadOnLoadComplete = false;
    private bool _performHeadersLoadOnLoadComplete = false;
    private bool _performSaveOnSaveComplete = false;
    /// <summary>
    /// These two flags, together with _retryFarewellSlot, record one deferred farewell load or
    /// save; a new deferral overwrites the slot.
    /// </summary>
    private bool _performFarewellReloadAfterSave = false;
    private bool _performFarewellResaveAfterLoad = false;

    private int _retryFarewellSlot = -1;

    /// <summary>
    /// Starts invalid, so a stray serialization callback only logs.
    /// </summary>
    private AsyncSerializeData _cachedAsyncData = new AsyncSerializeData(false);

    // Used to validate save integrity
    private byte[] _dataHashHeader = { (byte)'Q', (byte)'7', (byte)'n', (byte)'\xaa' };
    /// <summary>
    /// Length of an MD5 digest in bytes. The hashed layout is the marker, then this many digest
    /// bytes, then the payload.
    /// </summary>
    private const int _dataHashSize = 16;
    /// <summary>
    /// The last buffers built for a save. After a completed save they hold the hashed bytes as
    /// written, which is what SaveToLocation reuses when useCache is set.
    /// </summary>
    private byte[] _saveableDataCache;
    private byte[] _loadedDataCache;
    private byte[] _farewellDataCache;
    private byte[] _headerCache;
    /// <summary>
    /// Created on first use by either hashing method and reused after that.
    /// </summary>
    private MD5 _cachedMD5Hash;
    public string GenericSlotPath
    {
        get
        {
            return _genericSlotPath;
        }
    }
    public bool IsInitialized
    {
        get
        {
            return _bInitialized;
        }
    }

    /// <summary>
    /// A pending checkpoint in the game state manager also counts as a save in progress.
    /// </summary>
    public bool IsProcessingSaveOperation()
    {
        return m_waitingForSaveCallback || T_A6E913D1.Instance.m_gameStateManager.m_waitingForCheckpoint;
    }

    public bool IsProcessingOperation()
    {
        return m_waitingForSaveCallback || m_waitingForLoadCallback || T_A6E913D1.Instance.m_gameStateManager.m_waitingForCheckpoint;
    }

    public bool RecentCheckResultedInCorrupt
    {
        get
        {
            return _recentCheckResultedInCorrupt;
        }
    }

    public static bool s_SaveFunctionsBlocked = false;

    /// <summary>
    /// Does nothing while user functions or saves are blocked, or when there is no game master. The
    /// Steam ID is appended to _genericSlotPath on each call, so the method must succeed only once;
    /// Update only calls it while _bInitialized, which _startInitialize sets, is false.
    /// </summary>
    public void Initialize()
    {
        if(T_745393DF.UserFunctionsBlocked() || s_SaveFunctionsBlocked)
        {
            return;
        }
        if (T_A6E913D1.Instance == null)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: No game master is ready for this initialize!");
            return;
        }

        // The ID is formatted in the invariant culture, so the folder name is the plain decimal
        // number, as in Saves/<id>/.
        _genericSlotPath += SteamUser.GetSteamID().m_SteamID.ToString(CultureInfo.InvariantCulture) + "/";

        // Creates the per-user folder up front; the path helpers create their own subfolders as
        // they go.
        Directory.CreateDirectory(_genericSlotPath);

        _startInitialize();
    }
    
    public bool m_needsSaveOnTitleScreen = false;
    /// <summary>
    /// Per-frame pump, in this order: lazy initialization, then callbacks for work that finished
    /// since the last call, then restarting queued reads and writes. Last, and only when nothing is
    /// in flight, no header batch is loading and no backup recovery is running, it shows either one
    /// corruption prompt or one deferred farewell retry.
    /// </summary>
    public void Update()
    {
        if (T_745393DF.UserFunctionsBlocked() || s_SaveFunctionsBlocked)
        {
            return;
        }

        // Without a valid user, a sign-in is requested only when there was no previous user
        // either.
        if (!_bInitialized && T_A6E913D1.Instance.m_UILoaded)
        {
            if(T_745393DF.HasValidUser())
            {
                Initialize();
            }
            else if(T_745393DF.s_prevUser == null)
            {
                T_745393DF.RequestSignIn(false, false);
            }
        }

        // Each flag is cleared before its callback runs. A callback that starts new work and sets
        // the flag again is therefore handled on the next call instead of being wiped.
        if (_performSaveOnSaveComplete)
        {
            _performSaveOnSaveComplete = false;
            if (onSaveOperationsComplete != null)
            {
                onSaveOperationsComplete();
            }
        }

        if(_performLoadOnLoadComplete)
        {
            _performLoadOnLoadComplete = false;
            if(onGameDataLoaded != null)
            {
                onGameDataLoaded();
            }
        }

        if(_performHeadersLoadOnLoadComplete)
        {
            _performHeadersLoadOnLoadComplete = false;
            // Records that headers have been delivered at least once.
            _firstTimeLoadingHeaders = true;
            if(onHeadersLoaded != null)
            {
                onHeadersLoaded();
            }
        }

        // The completion handlers set _triedLoad or _triedSave when more entries remain, so the
        // next entry starts from here after the finished coroutine has returned.
        if(_triedLoad)
        {
            _triedLoad = false;
            _performLoadOperation();
        }

        if(_triedSave)
        {
            _triedSave = false;
            _startSaveWorker();
        }

        // Nothing below runs while a load or save is in flight, during a LoadAllHeaders batch, or
        // while the backup manager is recovering or holds a corrupted slot.
        if (!m_triedBackupLoadRecovery && !m_waitingForLoadCallback && !m_waitingForSaveCallback && GameDataBackupManager.s_corruptedSlot == -1 && !GameDataBackupManager.s_recoveryInProgress)
        {
            if (_recentCheckResultedInCorrupt)
            {
                // Slots 0 to 2 go to the farewell or the game-data backup prompt, depending on
                // which kind of read failed. The flags are then reset so the prompt is raised
                // once.
                if (_recentCorruptSlot >= 0 && _recentCorruptSlot < c_numSlots)
                {
                    if (_recentCheckResultedInFarewellCorrupt)
                    {
                        FarewellBackupManager.Singleton.PromptUserOfDataCorrpution(_recentCorruptSlot);
                    }
                    else
                    {
                        GameDataBackupManager.Singleton.PromptUserOfDataCorrpution(_recentCorruptSlot);
                    }
                    
                    _recentCheckResultedInCorrupt = false;
                    _recentCheckResultedInFarewellCorrupt = false;
                    _recentCorruptSlot = -1;
                }
                else if (_recentCorruptSlot == -1)
                {
                    T_EDB11480.PauseSplash(true);
                    T_7240AD8F.Singleton.EnablePopup("No Title", T_A7F32A9D.Get("GLOBAL_CODE_PREFSCORRUPTED"), T_A7F32A9D.Get("GLOBAL_CODE_OKAY"),
                    PromptUserOfPrefsCorruptionResponse, eGameInput.kMenuSelect);                    

                    _recentCheckResultedInCorrupt = false;
                    _recentCheckResultedInFarewellCorrupt = false;
                }
            }
            else if (_performFarewellReloadAfterSave)
            {
                Debug.Log("Performing Retried Farewell Load");
                // The flags are cleared before the call, so LoadFarewell does not defer again.
                int retrySlot = _retryFarewellSlot;
                _performFarewellReloadAfterSave = false;
                _performFarewellResaveAfterLoad = false;
                _retryFarewellSlot = -1;
                LoadFarewell(retrySlot);
            }
            else if (_performFarewellResaveAfterLoad)
            {
                Debug.Log("Performing Retried Farewell Save");
                SaveFarewell(_retryFarewellSlot);
                _performFarewellReloadAfterSave = false;
                _performFarewellResaveAfterLoad = false;
                _retryFarewellSlot = -1;
            }
        }
    }
    
    /// <summary>
    /// Clears the save block, the title-screen flag and the header cache. Initialization state, the
    /// per-user path and both queues are left as they are.
    /// </summary>
    public void PerformFullReset()
    {
        s_SaveFunctionsBlocked = false;
        m_needsSaveOnTitleScreen = false;
        for (int i = 0; i < m_currentHeaderSlots.Length; ++i)
        {
            m_currentHeaderSlots[i] = null;
        }
    }

    /// <summary>
    /// _bInitialized is set before the preferences load because LoadFromSlot refuses to run until
    /// it is. It also makes _getPrefsSlotPath use the already extended path instead of adding the
    /// Steam ID again. A true result means a read was started or a corruption prompt is pending; in
    /// both cases the ready notification waits for onGameDataLoaded.
    /// </summary>
    private void _startInitialize()
    {
        _bInitialized = true;
        if(LoadFromSlot(-1))
        {
            onGameDataLoaded += _notifyOnSystemReady;
        }
    }

    /// <summary>
    /// Unsubscribes itself first so it runs for a single data load, then fires
    /// notifyWhenSystemReady and drops it.
    /// </summary>
    protected void _notifyOnSystemReady()
    {
        onGameDataLoaded -= _notifyOnSystemReady;
        if(notifyWhenSystemReady != null)
        {
            notifyWhenSystemReady();
        }
        notifyWhenSystemReady = null;
    }

    /// <summary>
    /// Unpauses the splash, saves preferences through T_4374D5FF and subscribes
    /// PrefsInitializedOnSave to the save-complete callback. It is called both as the popup
    /// response and directly when no preferences file exists.
    /// </summary>
    protected void PromptUserOfPrefsCorruptionResponse()
    {
        T_EDB11480.PauseSplash(false);
        T_4374D5FF.Save();
        onSaveOperationsComplete += T_4374D5FF.PrefsInitializedOnSave;
    }

    /// <summary>
    /// Blocks every further save function through s_SaveFunctionsBlocked, then hands preferences
    /// over to PrefsInitializedOnLoad.
    /// </summary>
    protected void PromptUserOfPrefsExistsMissing()
    {
        T_EDB11480.PauseSplash(false);
        s_SaveFunctionsBlocked = true;
        T_4374D5FF.PrefsInitializedOnLoad();
    }

    /// <summary>
    /// Slot -1 writes the preferences buffer alone. Slots 0 to 2 write the game state to
    /// SLOT_nn/Data.Save and a header to SLOT_nn/Header.Save. A true result means the work was
    /// queued or handed to the async serializer, not that bytes are on disk; completion arrives
    /// through onSaveOperationsComplete. False means a safety check or a file open failed.
    /// </summary>
    public bool SaveToSlot(int slot)
    {
        if(_performSaveSafetyChecks())
        {
            return false;
        }

        string targetLocation = _getPrimarySlotPath(slot);
        string targetHeaderLocation = _getBackupSlotPath(slot);
        if (slot == -1)
        {
            // Preferences have no header, so the header buffer and its path are nulled.
            // _getHashedArray passes null through, and only the data entry is queued.
            _saveableDataCache = T_4374D5FF.WriteToBuffer();
            _headerCache = null;
            
            targetLocation = _getPrefsSlotPath();
            targetHeaderLocation = null;
        }
        else
        {
            GameDataSave header = new GameDataSave();
            header.stateModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
            _headerCache = header.WriteToBuffer();

            // When the serializer accepts the model, the write happens later in
            // HandleAsyncSerialize. Model property changes stay locked until that callback unlocks
            // them, and the unhashed header travels in _cachedAsyncData.
            if (AsyncSerializer.Serialize(header.stateModel, HandleAsyncSerialize, false))
            {
                m_waitingForSaveCallback = true;
                T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().LockOutPropertyChanges();
                _cachedAsyncData = new AsyncSerializeData(_headerCache, targetLocation, targetHeaderLocation, slot);
                return true;
            }
            else
            {
                _1A25B0A83.T_EF48DC26.WarningMsg("SaveToSlot could not serialize asynchronously and is performing a blocking serialization");
                _saveableDataCache = header.stateModel.WriteToBuffer();
            }
        }

        // Both buffers become marker, MD5 and scrambled payload; see _getHashedArray.
        _saveableDataCache = _getHashedArray(_saveableDataCache);
        _headerCache = _getHashedArray(_headerCache);

        T_EC1D4726 data = new T_EC1D4726();
        T_EC1D4726 header1 = new T_EC1D4726();

        data.saveableData = _saveableDataCache;
        data.farewellData = false;
        header1.saveableData = _headerCache;
        header1.farewellData = false;
        // The header entry is given the slot here, which is how _finalizeSaveOperation knows to
        // refresh m_currentHeaderSlots once that entry is written.
        header1.slot = slot;

        return _performSaveAtLocation(data, header1, targetLocation, targetHeaderLocation, slot);
    }

    /// <summary>
    /// Writes a single hashed file, with no header, to BonusNN/Data.Save. When a check fails or
    /// other work is in flight, it records a deferred save for this slot, cancels any deferred
    /// reload and returns false; Update retries once the system is idle.
    /// </summary>
    public bool SaveFarewell(int slot)
    {
        if (_performSaveSafetyChecks())
        {
            Debug.LogError("Cannot Save Farewell On Demand!\n" + StackTraceUtility.ExtractStackTrace());
            _performFarewellResaveAfterLoad = true;

            _performFarewellReloadAfterSave = false;
            _retryFarewellSlot = slot;
            return false;
        }
             
        FarewellData farewell = new FarewellData();
        farewell.m_stateModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
        _farewellDataCache = farewell.WriteToBuffer();
        
        // Slot 3 would give Bonus03, since the name uses two digits.
        string targetLocation = GetSlotPathGeneric(c_farewellSaveName + slot.ToString("D2",CultureInfo.InvariantCulture));
        _farewellDataCache = _getHashedArray(_farewellDataCache);

        T_EC1D4726 data = new T_EC1D4726();
        data.saveableData = _farewellDataCache;
        data.farewellData = true;
        return _performFarewellSaveAtLocation(data, targetLocation, slot);
    }

    /// <summary>
    /// lastMile names a folder under the per-user path. Files go to &lt;lastMile&gt;/Data.Save and,
    /// except for farewell data, &lt;lastMile&gt;/Header.Save. Slot -2 is used so that no slot
    /// header is refreshed. useCache reuses the last built buffers when they exist; after a
    /// completed save these are already hashed and are written without hashing again.
    /// </summary>
    public bool SaveToLocation(string lastMile, bool useCache = false, bool farewell = false)
    {
        if(_performSaveSafetyChecks())
        {
            return false;
        }

        if (string.IsNullOrEmpty(lastMile))
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager.SaveToLocation was passed a null or empty lastMile, this is an invalid use case");
            _1A25B0A83.T_EF48DC26.ErrorMsg(StackTraceUtility.ExtractStackTrace());
            return false;
        }


        string targetLocation = GetSlotPathGeneric(lastMile);
        string targetHeaderLocation = _getBackupSlotPathGeneric(lastMile);

        // Farewell data is rebuilt from the current model unless useCache is set and a cached
        // buffer exists.
        if (farewell)
        {
            if(!useCache || _farewellDataCache == null)
            {
                FarewellData farewellData = new FarewellData();
                farewellData.m_stateModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
                _farewellDataCache = _getHashedArray(farewellData.WriteToBuffer());
            }            
        }
        else
        {
            if (!useCache || _saveableDataCache == null || _headerCache == null)
            {
                GameDataSave header = new GameDataSave();
                header.stateModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
                _saveableDataCache = header.stateModel.WriteToBuffer();
                _headerCache = header.WriteToBuffer();

                // The async callback hashes m_headerData, so only the blocking path hashes here.
                if (AsyncSerializer.Serialize(header.stateModel, HandleAsyncSerialize, false))
                {
                    m_waitingForSaveCallback = true;
                    T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().LockOutPropertyChanges();
                    _cachedAsyncData = new AsyncSerializeData(_headerCache, targetLocation, targetHeaderLocation, -2);
                    return true;
                }
                else
                {
                    _1A25B0A83.T_EF48DC26.WarningMsg("SaveToLocation could not serialize asynchronously and is performing a blocking serialization");
                    _saveableDataCache = _getHashedArray(header.stateModel.WriteToBuffer());
                    _headerCache = _getHashedArray(_headerCache);
                }
            }
        }
        
        // Farewell writes skip the header file entirely.
        if (farewell)
        {
            T_EC1D4726 fareLoc = new T_EC1D4726();

            fareLoc.farewellData = true;
            fareLoc.saveableData = _farewellDataCache;
            fareLoc.slot = -2;

            return _performFarewellSaveAtLocation(fareLoc, targetLocation, -2);
        }

        T_EC1D4726 saveEnt = new T_EC1D4726();
        T_EC1D4726 headerEnt = new T_EC1D4726();

        saveEnt.saveableData = _saveableDataCache;
        headerEnt.saveableData = _headerCache;
        headerEnt.slot = -2;

        return _performSaveAtLocation(saveEnt, headerEnt, targetLocation, targetHeaderLocation, -2);
    }

    /// <summary>
    /// Runs when the async serializer finishes, and the model is unlocked first on every outcome.
    /// On success with valid cached data it hashes the serialized model and the header, queues both
    /// writes and returns, leaving the waiting flag to the write coroutine. On any failure it falls
    /// through, clears the waiting flag and flags completion, so onSaveOperationsComplete still
    /// fires on the next Update.
    /// </summary>
    protected void HandleAsyncSerialize(AsyncSerializer.FinishedSerialization fs)
    {
        T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().UnLockPropertyChanges();
        if(fs.m_serilizationStatus == AsyncSerializer.eSerializationStatus.kSerialized)
        {
            if (_cachedAsyncData.m_valid)
            {
                try
                {
                    _saveableDataCache = _getHashedArray(fs.m_serializedData);
                    _headerCache = _getHashedArray(_cachedAsyncData.m_headerData);
                    T_EC1D4726 saveEnt = new T_EC1D4726();
                    T_EC1D4726 headerEnt = new T_EC1D4726();

                    saveEnt.saveableData = _saveableDataCache;
                    headerEnt.saveableData = _headerCache;
                    headerEnt.slot = _cachedAsyncData.m_slot;

                    bool saved = _performSaveAtLocation(saveEnt, headerEnt, _cachedAsyncData.m_saveLocation, _cachedAsyncData.m_headerLocation, _cachedAsyncData.m_slot);
                    if (!saved)
                    {
                        Debug.LogError("GameDataSaveManager.HandleAsyncSerialize failed to save out data!");
                    }
                    // Invalidated before returning, so a second callback for the same save only
                    // logs.
                    _cachedAsyncData.m_valid = false;
                    if (saved)
                    {
                        return;
                    }
                }
                catch (System.Exception exc)
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg("HandleAsyncSerialize failed to create new entries due to an exception: " + exc.Message);
                    _1A25B0A83.T_EF48DC26.ErrorMsg(exc.StackTrace);
                }
            }
            else
            {
                _1A25B0A83.T_EF48DC26.WarningMsg("HandleAsyncSerialize was called but the current async data is invalid");
            }
        }
        else
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("HandleAsyncSerialize was called but the result was not a serialization: " + fs.m_serilizationStatus.ToString());
        }
        
        m_waitingForSaveCallback = false;
        _performSaveOnSaveComplete = true;
    }

    /// <summary>
    /// FileMode.Create creates or truncates each file at the moment the entry is queued, before any
    /// byte is written. The data entry is queued ahead of the header, so the header file is written
    /// last. A null headerLocation, as for preferences, queues the data alone. Exceptions from
    /// opening are logged and reported as false.
    /// </summary>
    private bool _performSaveAtLocation(T_EC1D4726 data, T_EC1D4726 headerData, string saveLocation, string headerLocation, int slot)
    {
        if(string.IsNullOrEmpty(saveLocation))
        {
            Debug.LogError("Error in GameDataSaveManager: tried to save to empty or null save location");
            return false;
        }

        try
        {
            if (saveLocation != null)
            {
                data.fileStream = File.Open(saveLocation + c_genericSaveExtention, FileMode.Create);
            }
            if (headerLocation != null)
            {
                headerData.fileStream = File.Open(headerLocation + c_genericSaveExtention, FileMode.Create);
            }
            if (saveLocation != null)
            {
                m_nextSaveOperation.Enqueue(data);
            }
            if (headerLocation != null)
            {
                m_nextSaveOperation.Enqueue(headerData);
            }

            return _startSaveWorker();
        }
        catch (System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager: Could not save to location {0}: {1}", saveLocation, e.Message));
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
            return false;
        }
    }

    /// <summary>
    /// Single-entry version of _performSaveAtLocation: one data file and no header.
    /// </summary>
    private bool _performFarewellSaveAtLocation(T_EC1D4726 data, string saveLocation, int slot)
    {
        if (string.IsNullOrEmpty(saveLocation))
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("Error in GameDataSaveManager: tried to save to empty or null save location");
            return false;
        }

        try
        {
            if (saveLocation != null)
            {
                data.fileStream = File.Open(saveLocation + c_genericSaveExtention, FileMode.Create);
            }
            if (saveLocation != null)
            {
                m_nextSaveOperation.Enqueue(data);
            }

            return _startSaveWorker();
        }
        catch (System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager: Could not save to location {0}: {1}", saveLocation, e.Message));
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
            return false;
        }
    }

    /// <summary>
    /// Only starts the write coroutine for the front entry, and true means it started. _DoSaveWork
    /// ends by calling one of the completion handlers.
    /// </summary>
    private bool _startSaveWorker()
    {
        T_EC1D4726 current = m_nextSaveOperation.Peek();
        if(current == null)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: current entry was null in PerformBaseSave");
            _1A25B0A83.T_EF48DC26.ErrorMsg(StackTraceUtility.ExtractStackTrace());
            return false;
        }

        try
        {
            m_waitingForSaveCallback = true;
            T_A6E913D1.Instance.StartCoroutine(_DoSaveWork());
            return true;
        }
        catch (System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Could not serialize file for save!" + e.Message);
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
            return false;
        }
    }

    /// <summary>
    /// After waitTime seconds, clears a save flag that is still set and logs it, so later safety
    /// checks stop refusing work.
    /// </summary>
    private IEnumerator _delayedSavedMessageEnumerator(float waitTime)
    {
        yield return T_DAEEFD72.Seconds(waitTime);
        if (m_waitingForSaveCallback)
        {
            m_waitingForSaveCallback = false;
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: ############# Failed to Perform Save before time expired!!! ##############");
        }
    }

    /// <summary>
    /// This function immediately pulls every header file that we know about
    /// </summary>
    public bool LoadAllHeaders()
    {
        // When saves are blocked, the headers-loaded callback is still flagged, so listeners are
        // still notified.
        if (s_SaveFunctionsBlocked)
        {
            _performHeadersLoadOnLoadComplete = true;
            return false;
        }
        
        try
        {
            for (int i = 0; i < c_numSlots; ++i)
            {
                string targetLocation = _getBackupSlotPath(i);

                // SlotExists(int) looks for the Header file, which is exactly the file about to be
                // opened.
                if (!SlotExists(i))
                {
                    _1A25B0A83.T_EF48DC26.WarningMsg(string.Format("GameDataSaveManager.LoadAllHeaders: Cannot load header from slot {0} because the file does not exist: {1}\nSave will be interpreted as empty.", i, targetLocation));
                    m_currentHeaderSlots[i] = null;
                    _recentCheckResultedInCorrupt = false;
                    _recentCorruptSlot = -1;
                    continue;
                }

                T_1D70CA13 ldEntry = new T_1D70CA13();
                ldEntry.saveSlot = i;
                ldEntry.loadingHeader = true;
                ldEntry.loadedData = _loadedDataCache;
                ldEntry.fileStream = File.Open(targetLocation + c_genericSaveExtention, FileMode.Open);
                m_nextLoadOperation.Enqueue(ldEntry);
            }
        }
        catch (System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager.LoadAllHeaders: Could not setup load-all-headers operation, {0}", e.Message));
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
            return false;
        }
        m_triedBackupLoadRecovery = true;

        if (m_nextLoadOperation.Count > 0)
        {
            return _performLoadOperation();
        }
        else
        {
            m_triedBackupLoadRecovery = false;
            _performHeadersLoadOnLoadComplete = true;
            return true;
        }
    }

    /// <summary>
    /// Queues one header read for the slot. A missing header file clears any pending corruption
    /// flag and returns false.
    /// </summary>
    public bool LoadHeaderFromSlot(int slot)
    {
        if (_performLoadSafetyChecks())
        {
            return false;
        }
        string targetLocation = _getBackupSlotPath(slot);

        if (!SlotExists(slot))
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager.LoadHeaderFromSlot: Cannot load header from slot {0} because the file does not exist: {1}", slot, targetLocation));
            _recentCheckResultedInCorrupt = false;
            _recentCorruptSlot = -1;
            return false;
        }
        else
        {
            T_1D70CA13 entry = new T_1D70CA13();
            entry.saveSlot = slot;
            entry.loadingHeader = true;
            entry.loadedData = _loadedDataCache;
            entry.fileStream = File.Open(targetLocation + c_genericSaveExtention, FileMode.Open);
            m_nextLoadOperation.Enqueue(entry);
            return _performLoadOperation();
        }
    }

    /// <summary>
    /// Reads SLOT_nn/Data.Save, or Preferences/PrefData.Save for slot -1, and applies it once the
    /// read coroutine finishes. The existence test uses the slot's Header file. A slot with a
    /// header but no data therefore fails in File.Open and is flagged as corrupted.
    /// </summary>
    public bool LoadFromSlot(int slot)
    {
        if (_performLoadSafetyChecks())
        {
            return false;
        }
        string targetLocation = _getPrimarySlotPath(slot);
        if (slot == -1)
        {
            targetLocation = _getPrefsSlotPath();
        }

        if (!SlotExists(slot))
        {
            // With no preferences file: if a corruption prompt is already pending, it returns true
            // and leaves the prompt to Update. Otherwise it creates fresh preferences now and
            // returns false.
            if (slot == -1)
            {
                if (_recentCheckResultedInCorrupt)
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager.LoadFromSlot(-1): Prefs file was corrupted on exists check, cancelling load and prompting next frame");
                    return true;
                }

                PromptUserOfPrefsCorruptionResponse();
                return false;
            }
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager.LoadFromSlot: Cannot load from slot {0} because the file does not exist: {1}", slot, targetLocation));
            return false;
        }

        try
        {
            T_1D70CA13 entry = new T_1D70CA13();
            entry.saveSlot = slot;
            entry.loadingHeader = false;
            entry.loadedData = _loadedDataCache;
            entry.fileStream = System.IO.File.Open(targetLocation + c_genericSaveExtention, FileMode.Open);
            m_nextLoadOperation.Enqueue(entry);
            return _performLoadOperation();
        }
        catch (System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager: Could not load from slot {0}: {1}", slot, e.Message));
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
            // A failed open on a real slot is recorded so that Update prompts the user through the
            // backup manager.
            if (slot >= 0)
            {
                _recentCheckResultedInCorrupt = true;
                _recentCorruptSlot = slot;
            }
            return false;
        }
    }

    /// <summary>
    /// Deferred instead of run when a check fails, a corruption prompt is pending or a reload is
    /// already deferred. The latest slot wins and the call returns true. A missing farewell file
    /// calls ClearOutE4Data on the game state manager and returns false.
    /// </summary>
    public bool LoadFarewell(int slot)
    {
        if (_performLoadSafetyChecks() || _recentCheckResultedInCorrupt || _performFarewellReloadAfterSave)
        {
            _performFarewellReloadAfterSave = true;
            _performFarewellResaveAfterLoad = false;
            _retryFarewellSlot = slot;
            return true;
        }

        string targetLocation = GetSlotPathGeneric(c_farewellSaveName + slot.ToString("D2", CultureInfo.InvariantCulture));

        // Here existence is checked on the Data file itself, not on a header.
        if (!SlotExists(targetLocation, slot, true))
        {
            Debug.Log("Failed to Load Farewell Data, did not exst");
            T_A6E913D1.Instance.m_gameStateManager.ClearOutE4Data();
            return false;
        }

        try
        {
            T_1D70CA13 entry = new T_1D70CA13();
            entry.saveSlot = slot;
            entry.loadingHeader = false;
            entry.loadingFarewell = true;
            entry.loadedData = _loadedDataCache;
            entry.fileStream = System.IO.File.Open(targetLocation + c_genericSaveExtention, FileMode.Open);
            m_nextLoadOperation.Enqueue(entry);
            return _performLoadOperation();
        }
        catch (System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager: Could not load from slot {0}: {1}", slot, e.Message));
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
            if (slot >= 0)
            {
                _recentCheckResultedInCorrupt = true;
                _recentCheckResultedInFarewellCorrupt = true;
                _recentCorruptSlot = slot;
            }
            return false;
        }
    }

    /// <summary>
    /// Reads &lt;lastMile&gt;/Data.Save with slot -2, so _finalizeLoadOperation parks the result in
    /// the backup manager statics instead of applying it to the game.
    /// </summary>
    public bool LoadFromLocation(string lastMile, bool farewell = false)
    {
        if (_performLoadSafetyChecks())
        {
            return false;
        }
        string targetLocation = GetSlotPathGeneric(lastMile);
        if (!SlotExists(targetLocation, -3, false))
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager.LoadFromLocation: Cannot load from location {0} because the file does not exist: {1}", lastMile, targetLocation));
            return false;
        }
        try
        {
            T_1D70CA13 entry = new T_1D70CA13();
            entry.saveSlot = -2;
            entry.loadingHeader = false;
            entry.loadingFarewell = farewell;
            entry.loadedData = _loadedDataCache;
            entry.fileStream = System.IO.File.Open(targetLocation + c_genericSaveExtention, FileMode.Open);
            m_nextLoadOperation.Enqueue(entry);
            return _performLoadOperation();
        }
        catch (System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager: Could not load from location {0}: {1}", lastMile, e.Message));
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
            return false;
        }
    }
    
    /// <summary>
    /// Starts the read coroutine for the front entry; true means it started.
    /// </summary>
    private bool _performLoadOperation()
    {
        T_1D70CA13 currEntry = m_nextLoadOperation.Peek();

        try
        {
            m_waitingForLoadCallback = true;
            T_A6E913D1.Instance.StartCoroutine(_DoLoadWork());
            return true;
        }
        catch (System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager: Could not load file! \n    {0} \n    {1}", currEntry.saveSlot, e.Message));
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
            return false;
        }
    }

    /// <summary>
    /// No safety checks run here. The slot is clamped, only BonusNN/Data.Save is targeted, and slot
    /// -3 leaves the header cache alone.
    /// </summary>
    public bool TrashFarewell(int slot)
    {
        slot = Mathf.Clamp(slot, 0, c_numSlots - 1);
        
        string backupFile = string.Empty;
        string primaryfile = string.Empty;

        string farewellFile = GetSlotPathGeneric(c_farewellSaveName + slot.ToString("D2", CultureInfo.InvariantCulture));

        return _trashOnLocation(backupFile, primaryfile, string.Empty, -3, farewellFile);
    }

    /// <summary>
    /// Clamps the slot, deletes its Data and Header files and, unless keepFarewell is set, its
    /// farewell file, then clears its cached header. The early return needs both checks to object.
    /// Because &amp;&amp; short-circuits, the load check and its log only run when the save check
    /// has already failed.
    /// </summary>
    public bool TrashSlot(int slot, bool keepFarewell = false)
    {
        if(_performSaveSafetyChecks() && _performLoadSafetyChecks())
        {
            return false;
        }

        slot = Mathf.Clamp(slot, 0, c_numSlots - 1);

        string backupFile = _getBackupSlotPath(slot);
        string primaryfile = _getPrimarySlotPath(slot);
        string farewellFile = string.Empty;
        if (!keepFarewell)
        {
            farewellFile = GetSlotPathGeneric(c_farewellSaveName + slot.ToString("D2", CultureInfo.InvariantCulture));
        }
        

        return _trashOnLocation(backupFile, primaryfile, string.Empty, slot, farewellFile);
    }

    /// <summary>
    /// Deletes a named location's files and then its folder; slot -2 leaves the header cache
    /// untouched.
    /// </summary>
    public bool TrashSlot(string lastMile)
    {
        if (_performSaveSafetyChecks() && _performLoadSafetyChecks())
        {
            return false;
        }
        
        string backupFile = _getBackupSlotPathGeneric(lastMile);
        string primaryfile = GetSlotPathGeneric(lastMile);
        
        return _trashOnLocation(backupFile, primaryfile, lastMile, -2, string.Empty);
    }

    /// <summary>
    /// Deletes whichever of the given files exist, then the lastMile folder. Directory.Delete
    /// without the recursive flag only removes an empty folder, so it runs after the files in that
    /// folder are gone. Errors are logged, and the method returns false on every path.
    /// </summary>
    private bool _trashOnLocation(string backupFile, string primaryfile, string lastMile = "", int slot = -3, string farewellFile = "")
    {
        try
        {
            if (SlotExists(primaryfile, -3, false))
            {
                File.Delete(primaryfile + c_genericSaveExtention);
            }

            if(SlotExists(backupFile, -3, false))
            {
                File.Delete(backupFile + c_genericSaveExtention);
            }

            if (!string.IsNullOrEmpty(farewellFile) && SlotExists(farewellFile, -3, false))
            {
                File.Delete(farewellFile + c_genericSaveExtention);
            }

            if (!string.IsNullOrEmpty(lastMile) && Directory.Exists(_genericSlotPath + lastMile))
            {
                Directory.Delete(_genericSlotPath + lastMile);
            }

            if (slot >= 0 && slot < c_numSlots)
            {
                m_currentHeaderSlots[slot] = null;
            }
        }
        catch(System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager.TrashSlot: Could not delete slot, {0}", e.Message));
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
        }

        return false;
    }

    /// <summary>
    /// Checks the slot's Header file, or the preferences file for -1. Slot numbers are clamped, so
    /// slot 7 checks slot 2.
    /// </summary>
    public bool SlotExists(int slot)
    {
        string targetLocation = _getBackupSlotPath(slot);


        if (slot == -1)
        {
            targetLocation = _getPrefsSlotPath();
        }

        return SlotExists(targetLocation, slot, false);
    }

    /// <summary>
    /// Returns false with a logged error before initialization, while saves are blocked, or when
    /// File.Exists throws. targetLocation must be given without the extension.
    /// </summary>
    public bool SlotExists(string targetLocation, int slot = -3, bool farewell = false)
    {
        if (!_bInitialized)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager.SlotExists: Cannot check slot, system not initialized.");
            return false;
        }

        if (s_SaveFunctionsBlocked)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager.SlotExists: Cannot check slot, system disabled, check the log for \"SaveBlocked\"");
            return false;
        }

        string loc = targetLocation;

        try
        {
            if (File.Exists(loc + c_genericSaveExtention))
            {
                return true;
            }
        }
        catch(System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("GameDataSaveManager.SlotExists(string): Could not determine if slot exists, {0}", e.Message));
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
        }

        return false;
    }

    /// <summary>
    /// Clamped to 0..2, so slot -1 gives the SLOT_00 path, and callers that mean preferences
    /// replace it. Example: slot 2 gives &lt;base&gt;SLOT_02/Data.
    /// </summary>
    private string _getPrimarySlotPath(int slot)
    {
        slot = Mathf.Clamp(slot, 0, c_numSlots - 1);
        return GetSlotPathGeneric(string.Format("SLOT_{0}", slot.ToString("D2", CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// Creates the folder as a side effect, so even existence checks and deletes make sure the
    /// folder exists.
    /// </summary>
    public string GetSlotPathGeneric(string slotPath)
    {
        Directory.CreateDirectory(_genericSlotPath + slotPath);
        return string.Format("{0}{1}/Data", _genericSlotPath, slotPath);
    }

    private string _getBackupSlotPath(int slot)
    {
        slot = Mathf.Clamp(slot, 0, c_numSlots - 1);
        return _getBackupSlotPathGeneric(string.Format("SLOT_{0}", slot.ToString("D2", CultureInfo.InvariantCulture)));
    }

    private string _getBackupSlotPathGeneric(string slotPath)
    {
        Directory.CreateDirectory(_genericSlotPath + slotPath);
        return string.Format("{0}{1}/Header", _genericSlotPath, slotPath);
    }

    /// <summary>
    /// Before Initialize has extended _genericSlotPath, the Steam ID is added here instead. The
    /// same per-user preferences path comes out either way, which lets
    /// StandaloneCheckPrefsFileExists work before initialization.
    /// </summary>
    private string _getPrefsSlotPath()
    {
        string target = _genericSlotPath;

        if (!IsInitialized)
        {
            target += SteamUser.GetSteamID().m_SteamID.ToString(CultureInfo.InvariantCulture) + "/";
        }

        // we only need one slot of prefs
        Directory.CreateDirectory(string.Format("{0}Preferences", target));


        return string.Format("{0}Preferences/PrefData", target);
    }

    /// <summary>
    /// Produces marker, 16-byte MD5 and payload. The digest is taken before ScrambleByteArray is
    /// applied to saveData, and saveData is copied in after that call, so the caller's own array
    /// goes through ScrambleByteArray. Example: a 100-byte payload gives 120 bytes, with the marker
    /// at 0-3, the digest at 4-19 and the payload at 20-119. Null passes through as null.
    /// </summary>
    private byte[] _getHashedArray(byte[] saveData)
    {
        if (saveData == null)
        {
            return saveData;
        }
        if (_cachedMD5Hash == null)
        {
            _cachedMD5Hash = MD5.Create();
        }
        byte[] hash = _cachedMD5Hash.ComputeHash(saveData);
        FileUtils.ScrambleByteArray(saveData);
        byte[] hashed = new byte[_dataHashHeader.Length + _dataHashSize + saveData.Length];
        int idx = 0;
        int offset = 0;

        try
        {
            // offset holds where the current section starts in the output: 0, then 4 after the
            // marker, then 20 after the digest.
            for (; idx < _dataHashHeader.Length + offset; ++idx)
            {
                hashed[idx] = _dataHashHeader[idx - offset];
            }

            for (offset = idx; idx < _dataHashSize + offset; ++idx)
            {
                hashed[idx] = hash[idx - offset];
            }

            for (offset = idx; idx < saveData.Length + offset; ++idx)
            {
                hashed[idx] = saveData[idx - offset];
            }
        }
        catch (System.Exception e)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager.GetHashedArray: Could not create hash array for data due to an exception: " + e.Message);
            _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
            return null;
        }        

        return hashed;
    }

    /// <summary>
    /// Reverses _getHashedArray and verifies the result. It returns null for null input, for input
    /// under 16 bytes, or for a digest mismatch, and callers treat null as a corrupted file. Data
    /// with the marker is read as marker, digest and scrambled payload; data without it is read as
    /// digest followed by an unscrambled payload.
    /// </summary>
    private byte[] _checkAndUnHashArray(byte[] saveData)
    {
        if (saveData == null)
        {
            return saveData;
        }

        if(saveData.Length < _dataHashSize)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager.CheckAndUnHashArray: Data passed was smaller than its expected hash");
            return null;
        }

        if(_cachedMD5Hash == null)
        {
            _cachedMD5Hash = MD5.Create();
        }

        // The marker is optional on read. Its presence decides both the digest offset and whether
        // the payload is run through ScrambleByteArray.
        bool hasHeader = true;
        for (int i = 0; i < _dataHashHeader.Length; ++i)
        {
            if(saveData[i] != _dataHashHeader[i])
            {
                hasHeader = false;
                break;
            }
        }
        int headerOffset = 0;
        if(hasHeader)
        {
            headerOffset = _dataHashHeader.Length;
        }
        

        byte[] storedHash = new byte[_dataHashSize];
        for(int i = 0; i < _dataHashSize; ++i)
        {
            storedHash[i] = saveData[i + headerOffset];
        }

        byte[] processedData = _removeHash(saveData, hasHeader);
        // The stored digest was taken over the payload before scrambling. For a written file to
        // pass, the ScrambleByteArray call in _removeHash must therefore give back those same
        // bytes.
        byte[] computed = _cachedMD5Hash.ComputeHash(processedData);

        for (int i = 0; i < _dataHashSize; ++i)
        {
            if(storedHash[i] != computed[i])
            {
                _1A25B0A83.T_EF48DC26.WarningMsg(string.Format("Loaded Data had a different hash than expected, Loaded: {0}  -  Expected {1}", computed.ToString(), storedHash.ToString()));
                return null;
            }
        }        

        return processedData;
    }

    /// <summary>
    /// Strips the 20-byte prefix (with marker) or the 16-byte prefix, and runs ScrambleByteArray on
    /// the copy only for marked data. Example: 120 marked bytes leave a 100-byte payload.
    /// _finalizeSaveOperation calls it with hasHeader set to true on bytes that _getHashedArray
    /// produced.
    /// </summary>
    private byte[] _removeHash(byte[] saveData, bool hasHeader = false)
    {
        int bitsToRemove = 0;
        if (hasHeader)
        {
            bitsToRemove = _dataHashSize + _dataHashHeader.Length;
        }
        else
        {
            bitsToRemove =  _dataHashSize;
        }

        byte[] cleanData = new byte[saveData.Length - bitsToRemove];

        for (int i = bitsToRemove; i < saveData.Length; ++i)
        {
            cleanData[i - bitsToRemove] = saveData[i];
        }

        if (hasHeader)
        {
            FileUtils.ScrambleByteArray(cleanData);
        }

        return cleanData;
    }

    /// <summary>
    /// True means the load must not proceed; each reason is logged.
    /// </summary>
    private bool _performLoadSafetyChecks()
    {
        if (!_bInitialized)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: This class has not been initialized!");
            return true;
        }

        if (s_SaveFunctionsBlocked)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Save functionality has been blocked, check the log for \"SaveBlocked\"");
            return true;
        }

        if (m_waitingForLoadCallback)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Attempted to load while another load is in progress");
            return true;
        }

        if (m_waitingForSaveCallback)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Attempted to load while a save is in progress");
            return true;
        }

        if(!T_745393DF.HasValidUser())
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: No current valid user for load operation, operation cannot proceed.");
            return true;
        }
        return false;
    }

    /// <summary>
    /// True means the save must not proceed. Beyond the load checks, it requires a game master, a
    /// game state manager and a current model, because slot and farewell saves read from that
    /// model.
    /// </summary>
    private bool _performSaveSafetyChecks()
    {
        if (!_bInitialized)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: This class has not been initialized!");
            return true;
        }
        if (s_SaveFunctionsBlocked)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Save functionality has been blocked, check the log for \"SaveBlocked\"");
            return true;
        }
        if (m_waitingForSaveCallback)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Attempted to save while another save is in progress");
            return true;
        }
        if (m_waitingForLoadCallback)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Attempted to save while a load is in progress");
            return true;
        }
        if (T_A6E913D1.Instance == null)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: No Game Master Present! Make sure your game master is loaded");
            return true;
        }
        if (T_A6E913D1.Instance.m_gameStateManager == null)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: No Game State Manager Present! Make sure Game Master initialized correctly");
            return true;
        }
        if (T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel() == null)
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: No GameStateModel is loaded right now, did the file get lost?");
            return true;
        }
        if(!T_745393DF.HasValidUser())
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: No current valid user for save operation, save operation cannot proceed.");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs when the front write succeeded. A header entry for slots 0 to 2 refreshes
    /// m_currentHeaderSlots from the bytes just written, after stripping the hash. Remaining
    /// entries restart through Update, and an empty queue raises onSaveOperationsComplete on the
    /// next Update.
    /// </summary>
    private void _finalizeSaveOperation()
    {
        T_EC1D4726 current = m_nextSaveOperation.Dequeue();
        m_waitingForSaveCallback = false;

        // we need to cache the data we just wrote to our headers so we can do checks against it later
        if(current.slot > -1 && current.slot < c_numSlots)
        {
            m_currentHeaderSlots[current.slot] = GameDataSave.ReadFromBuffer(_removeHash(current.saveableData, true));
            // If the written header cannot be decoded and it belongs to the slot in play, a fresh
            // GameDataSave is cached so that slot still has a header entry.
            if(m_currentHeaderSlots[current.slot] == null && current.slot == T_A6E913D1.Instance.m_gameStateManager.currentSlot)
            {
                GameDataSave header = new GameDataSave();
                header.WriteToBuffer();
                m_currentHeaderSlots[current.slot] = header;
            }
        }


        if (m_nextSaveOperation.Count > 0)
        {
            _triedSave = true;
        }
        else
        {
            _performSaveOnSaveComplete = true;
        }
    }

    /// <summary>
    /// forceRetry leaves the entry at the front, with the waiting flag still set, so Update writes
    /// it again. Otherwise the failed entry is dropped and the queue moves on, still flagging
    /// completion when it empties.
    /// </summary>
    private void _handleSaveCompletionError(bool forceRetry = false)
    {
        if(forceRetry)
        {
            _1A25B0A83.T_EF48DC26.WarningMsg("SaveFailed, Forced Retry Now");
            _triedSave = true;
            return;
        }
        else
        {
            _1A25B0A83.T_EF48DC26.WarningMsg("SaveFailed, Moving on to next save operation");
        }

        m_nextSaveOperation.Dequeue();
        m_waitingForSaveCallback = false;

        if (m_nextSaveOperation.Count > 0)
        {
            _triedSave = true;
        }
        else
        {
            _1A25B0A83.T_EF48DC26.Msg("Save Operations Complete, Final Item Failed");
            _performSaveOnSaveComplete = true;
        }
    }

    /// <summary>
    /// Runs when the front read succeeded. The bytes are verified and unhashed, then routed by
    /// slot. Slots 0 to 2 go to the slot header, the farewell state or the current game model; -1
    /// goes to preferences; -2 goes to the backup manager statics. Null bytes or a parse error on a
    /// real slot set the corruption flags that Update turns into a prompt.
    /// </summary>
    private void _finalizeLoadOperation()
    {
        T_1D70CA13 current = m_nextLoadOperation.Dequeue();

        current.loadedData = _checkAndUnHashArray(current.loadedData);

        if (current.loadedData != null)
        {
            if (current.saveSlot >= 0 && current.saveSlot < c_numSlots)
            {
                try
                {
                    if (current.loadingHeader)
                    {
                        m_currentHeaderSlots[current.saveSlot] = GameDataSave.ReadFromBuffer(current.loadedData);
                    }
                    else if (current.loadingFarewell)
                    {
                        FarewellData.ApplyToGameState(FarewellData.ReadFromBuffer(current.loadedData));
                    }
                    else
                    {
                        GameStateModel model = GameStateModel.ReadFromBuffer(current.loadedData);
                        // The loaded model is copied into the existing current model instead of
                        // replacing it.
                        T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetFromExisting(model);
                    }
                }
                catch(System.Exception e)
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Failed to deserialize GameData! " + e.Message);
                    _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
                    _recentCheckResultedInCorrupt = true;
                    _recentCheckResultedInFarewellCorrupt = current.loadingFarewell;
                    _recentCorruptSlot = current.saveSlot;
                }

            }
            else if (current.saveSlot == -1)
            {
                T_4374D5FF.ReadFromBuffer(current.loadedData);
            }
            else if (current.saveSlot == -2)
            {
                if (current.loadingHeader)
                {
                    GameDataBackupManager.s_loadedHeader = GameDataSave.ReadFromBuffer(current.loadedData);
                }
                else if(current.loadingFarewell)
                {
                    FarewellBackupManager.s_loadedFarewellData = FarewellData.ReadFromBuffer(current.loadedData);
                }
                else
                {
                    GameDataBackupManager.s_loadedGSM = GameStateModel.ReadFromBuffer(current.loadedData);
                }
            }
            else
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Load completed, but no save slot was defined to send it to.");
            }
        }
        else
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("GameDataSaveManager: Load Completed, but byte array is null when attempting to read");
            if (current.saveSlot >= 0 && current.saveSlot < c_numSlots)
            {
                _recentCheckResultedInCorrupt = true;
                _recentCheckResultedInFarewellCorrupt = current.loadingFarewell;
                _recentCorruptSlot = current.saveSlot;
            }
        }
        
        m_waitingForLoadCallback = false;
        Debug.Log("Load Finished, callback set");
        if (m_nextLoadOperation.Count > 0)
        {
            _triedLoad = true;
        }
        else
        {
            // When the queue drains, a farewell read ends with AttemptSaveIfFailed instead of
            // onGameDataLoaded. A header batch from LoadAllHeaders also raises onHeadersLoaded.
            if (current.loadingFarewell)
            {
                T_4374D5FF.AttemptSaveIfFailed();

            }
            else
            {
                _performLoadOnLoadComplete = true;
            }


            if (m_triedBackupLoadRecovery)
            {
                m_triedBackupLoadRecovery = false;
                _performHeadersLoadOnLoadComplete = true;
            }
        }
    }

    /// <summary>
    /// Drops the failed front entry. A failed data or farewell read on slot 0 or above is flagged
    /// as corrupted, but failed header reads are not. Completion callbacks are flagged the same way
    /// as on success.
    /// </summary>
    private void _handleLoadCompletionError()
    {
        _1A25B0A83.T_EF48DC26.WarningMsg("Load Failed, Moving on to next load operation");
        T_1D70CA13 current = m_nextLoadOperation.Dequeue();
        m_waitingForLoadCallback = false;
        Debug.Log("Load Failed, callback set");
        if (!current.loadingHeader && current.saveSlot >= 0)
        {
            _recentCheckResultedInCorrupt = true;
            _recentCorruptSlot = current.saveSlot;
            if(current.loadingFarewell)
            {
                _recentCheckResultedInFarewellCorrupt = true;
            }
        }

        m_waitingForLoadCallback = false;
        if (m_nextLoadOperation.Count > 0)
        {
            _triedLoad = true;
        }
        else
        {
            _1A25B0A83.T_EF48DC26.Msg("Load Operations Complete, Final Item Failed");

            if(current.loadingFarewell)
            {
                T_4374D5FF.AttemptSaveIfFailed();
            }
            else
            {
                _performLoadOnLoadComplete = true;
            }

            if (m_triedBackupLoadRecovery)
            {
                m_triedBackupLoadRecovery = false;
                _performHeadersLoadOnLoadComplete = true;
            }
        }
    }

    /// <summary>
    /// Writes an empty string for null, so readers always find a string; a null writer writes
    /// nothing. BinaryWriter.Write(string) prefixes the length, so an empty string becomes a single
    /// zero byte.
    /// </summary>
    public static void WriteString(string source, BinaryWriter writer)
    {
        if(writer != null)
        {
            if(!string.IsNullOrEmpty(source))
            {
                writer.Write(source);
            }
            else
                writer.Write(string.Empty);
        }
    }

    /// <summary>
    /// Checks the preferences file directly, without the initialization and block checks that
    /// SlotExists applies.
    /// </summary>
    public bool StandaloneCheckPrefsFileExists()
    {
        string targetLocation = _getPrefsSlotPath();
        if (System.IO.File.Exists(targetLocation + c_genericSaveExtention))
        {
            return true;
        }
        return false;
    }

    #region Async=BackgroundWorker Methods
    /// <summary>
    /// Synchronous write of the front entry that closes the stream whatever happens. The outcome is
    /// left in success for _WriteBackgroundSaveWorkComplete.
    /// </summary>
    private void _DoBackgroundSaveWork(object sender, DoWorkEventArgs e)
    {
        T_EC1D4726 current = m_nextSaveOperation.Peek();
        if (current != null && current.fileStream != null && current.saveableData != null)
        {
            try
            {
                current.fileStream.Write(current.saveableData, 0, current.saveableData.Length);
                current.success = true;
            }
            catch (System.Exception exc)
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("SaveWorker: Failed to save during Async Operation: {0}", exc.Message));
                _1A25B0A83.T_EF48DC26.ErrorMsg(exc.StackTrace);
                current.success = false;
            }
            finally
            {
                current.fileStream.Close();
            }
        }
        else
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("SaveWorker: Invalid SaveDataEntry was missing Filestream or SaveableData");
            current.success = false;
        }
    }

    /// <summary>
    /// Sends the front entry to the finalizer or the error handler according to its success flag.
    /// </summary>
    private void _WriteBackgroundSaveWorkComplete(object sender, RunWorkerCompletedEventArgs e)
    {
        T_EC1D4726 current = m_nextSaveOperation.Peek();
        if (current.success)
        {
            _finalizeSaveOperation();
        }
        else
        {
            _handleSaveCompletionError();
        }
    }
    #endregion

    #region Coroutine Async Methods
    /// <summary>
    /// Writes the front entry with BeginWrite and yields once; EndWrite then waits for the write to
    /// finish before the stream is closed. On failure, an out-of-space message gets a popup unless
    /// a modal is already showing. The coroutine ends by calling _finalizeSaveOperation or
    /// _handleSaveCompletionError, and either one dequeues the entry.
    /// </summary>
    private IEnumerator _DoSaveWork()
    {
        T_EC1D4726 current = m_nextSaveOperation.Peek();
        if (current != null && current.fileStream != null && current.saveableData != null)
        {
            System.IAsyncResult result = null;
            try
            {
                result = current.fileStream.BeginWrite(current.saveableData, 0, current.saveableData.Length, null, null);
                current.success = true;
            }
            catch (System.Exception exc)
            {
                if (!T_7240AD8F.Singleton.IsModalActive())
                {
                    // Compares the lower-cased exception message against two out-of-space texts.
                    if (exc.Message.ToLower().Contains("not enough space") || exc.Message.ToLower().Contains("returned 112"))
                    {
                        T_7240AD8F.Singleton.EnableLocalizedPopup(string.Empty, "GLOBAL_CODE_STANDALONEOUTOFSPACEFORSAVE", "GLOBAL_CODE_OKAY",
                        delegate()
                        {
                            // we dont need to do anything with this response
                        }, eGameInput.kMenuSelect);
                    }
                }
                _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("SaveWorker: Failed to save during Async Operation: {0}", exc.Message));
                _1A25B0A83.T_EF48DC26.ErrorMsg(exc.StackTrace);
                current.success = false;
            }

            // Yield statements cannot go in try/catch (compiler error)
            if(result != null)
            {
                yield return result;
            }
            else
            {
                yield return null;
            }

            try
            {
                current.fileStream.EndWrite(result);
                current.fileStream.Close();
            }
            catch (System.Exception exc)
            {
                // After a failed BeginWrite, result is null and EndWrite throws. Checking success
                // keeps that second error from being logged and shown again.
                if (current.success)
                {
                    if (!T_7240AD8F.Singleton.IsModalActive())
                    {
                        if (exc.Message.ToLower().Contains("not enough space") || exc.Message.ToLower().Contains("returned 112"))
                        {
                            T_7240AD8F.Singleton.EnableLocalizedPopup(string.Empty, "GLOBAL_CODE_STANDALONEOUTOFSPACEFORSAVE", "GLOBAL_CODE_OKAY",
                            delegate ()
                            {
                                // we dont need to do anything with this response
                            }, eGameInput.kMenuSelect);
                        }
                    }
                    _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("SaveWorker: Failed to save during Async Operation: {0}", exc.Message));
                    _1A25B0A83.T_EF48DC26.ErrorMsg(exc.StackTrace);
                    current.success = false;
                }
            }
            
            if (current.success)
            {
                _finalizeSaveOperation();
            }
            else
            {
                _handleSaveCompletionError();
            }
        }
        else
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("SaveWorker: Invalid SaveDataEntry was missing Filestream or SaveableData");
            if(current != null && current.fileStream != null)
            {
                current.fileStream.Close();
            }
            current.success = false;
            _handleSaveCompletionError();
        }
    }


    /// <summary>
    /// Reads the whole front file into a new buffer sized to the stream length, yields once, waits
    /// in EndRead, closes the stream and hands over to the load completion handlers.
    /// </summary>
    private IEnumerator _DoLoadWork()
    {
        T_1D70CA13 current = m_nextLoadOperation.Peek();
        if (current != null && current.fileStream != null)
        {
            System.IAsyncResult result = null;
            try
            {
                current.loadedData = new byte[current.fileStream.Length];
                result = current.fileStream.BeginRead(current.loadedData, 0, (int)current.fileStream.Length, null, null);
                current.success = true;
            }
            catch (System.Exception exc)
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("SaveWorker: Failed to load during Async Operation: {0}", exc.Message));
                _1A25B0A83.T_EF48DC26.ErrorMsg(exc.StackTrace);
                current.success = false;
            }

            // Yield statements cannot go in try/catch (compiler error)
            if (result != null)
            {
                yield return result;
            }
            else
            {
                yield return null;
            }

            // The read may still be running after the yield; EndRead waits for it, as EndWrite
            // does for a save, so the buffer is complete before it is checked.
            if (result != null)
            {
                current.fileStream.EndRead(result);
            }
            current.fileStream.Close();
            if (current.success)
            {
                _finalizeLoadOperation();
            }
            else
            {
                _handleLoadCompletionError();
            }
        }
        else
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("SaveWorker: Invalid SaveDataEntry was missing Filestream or SaveableData");
            current.success = false;
            _handleLoadCompletionError();
        }
    }

    /// <summary>
    /// Synchronous version of _DoLoadWork that leaves the outcome in success.
    /// </summary>
    private void _DoBackgroundLoadWork(object sender, DoWorkEventArgs e)
    {
        T_1D70CA13 current = m_nextLoadOperation.Peek();
        if (current != null && current.fileStream != null)
        {
            try
            {
                current.loadedData = new byte[current.fileStream.Length];
                current.fileStream.Read(current.loadedData, 0, (int)current.fileStream.Length);
                current.success = true;
            }
            catch (System.Exception exc)
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("LoadWorker: Failed to load during Async Operation: {0}", exc.Message));
                _1A25B0A83.T_EF48DC26.ErrorMsg(exc.StackTrace);
                current.success = false;
            }
            finally
            {
                current.fileStream.Close();
            }
        }
        else
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("LoadWorker: Invalid LoadDataEntry was missing valid Filestream");
            current.success = false;
        }
    }

    /// <summary>
    /// Sends the front load entry to the finalizer or the error handler according to its success
    /// flag.
    /// </summary>
    private void _FinalizeBackgroundLoadWork(object sender, RunWorkerCompletedEventArgs e)
    {
        T_1D70CA13 current = m_nextLoadOperation.Peek();

        if(current.success)
        {
            _finalizeLoadOperation();
        }
        else
        {
            _handleLoadCompletionError();
        }
    }

    #endregion

}
