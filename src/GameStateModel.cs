/*
 * Holds the state of one playthrough: integer story variables, item owners, flags, the current
 * objective, major and minor choice names, float values, an info-cast string cache, two clocks,
 * episode play states, stored scene checkpoints and a mid-level checkpoint slot. Bind clears all
 * of it and SyncStoryObjects rebuilds the variable and item models from an exported story graph,
 * indexed by lower-cased node name. While LockOutPropertyChanges is in effect, setters such as
 * SetValue, SetFlag, Give and SetCurrentCheckpoint append change objects to a queue instead of
 * writing fields, and getters pass the stored value through that queue so reads still see pending
 * writes. UnLockPropertyChanges applies the queue in order. SetFromExisting copies a loaded model
 * in and upgrades older saves through version bits, and the checkpoint methods snapshot the model
 * and later reapply it, using a separate slot while episode 4 is current.
 */
using _1A25B0A83;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameStateModel : _169E4A3E.T_78CE2E9C
{
    // The full model used for playthroughs in the game
    //  can reset this model to the source data
    private Core.StoryData.ExportedStoryGraph m_sourceGameState;

    // Variables that we keep track of - just used for analytics
    public float m_timeSinceLastBoundary = 0;
    /// <summary>
    /// These counters and m_timeSinceLastBoundary are read in this class only by
    /// CheckpointCurrentModel and SceneCheckpointCurrentModel, which pass them to LogBoundary and
    /// then zero them through ResetBoundaryAnalytics; this class never increments them.
    /// </summary>
    public int m_hintsSinceLastBoundary = 0;
    public int m_npcsTalkedToSinceLastBoundary = 0;
    public int m_graffitiSinceLastBoundary = 0;
    public int m_backtalkSinceLastBoundary = 0;

    /// <summary>
    /// While true, the writers below queue a change in m_modelChangeQueue instead of touching
    /// fields, the readers replay that queue over the stored value, and Bind, SyncStoryObjects and
    /// SetFromExisting return at once without doing anything.
    /// </summary>
    private bool m_lockPropertyChanges = false;

    // keys should always be lower cased
    private Dictionary<string, GameStateVariableModel> m_variableMap = new Dictionary<string, GameStateVariableModel>();
    /// <summary>
    /// Same key rule as m_variableMap: every lookup lower-cases the incoming name first, so "Key_A"
    /// and "key_a" reach the same item model.
    /// </summary>
    private Dictionary<string, GameStateItemModel> m_itemMap = new Dictionary<string, GameStateItemModel>();

    /// <summary>
    /// Filled by CreateIgnoreList and searched by IgnoreListContainsName. Bind does not clear it;
    /// CreateIgnoreList only avoids adding the same model object twice.
    /// </summary>
    public List<GameStateVariableModel> m_checkpointIgnoreVariables = new List<GameStateVariableModel>();

    /// <summary>
    /// Built once and reused for every pickup sound that Give plays.
    /// </summary>
    CriAudioManager.CriPlayParams m_infoPlayParams = new CriAudioManager.CriPlayParams("Inventory", "Global", null, CriAudioManager.ePriorityLevel.Low, 1.0f, 0, 1.0f, false, null, 0.0f, string.Empty, string.Empty, null);

    /// <summary>
    /// This list and m_variableMap hold the same model objects: SyncStoryObjects adds each new
    /// model to both, and CacheVariablesAndItems rebuilds the map from the list. The public setters
    /// let the serializer fill the list on load.
    /// </summary>
    public List<GameStateVariableModel> variables { get; set; }
    public List<GameStateItemModel> items { get; set; }
    public List<String> flags { get; set; }
    /// <summary>
    /// Readers should go through GetCurrentObjective, which folds queued objective changes in while
    /// the model is locked.
    /// </summary>
    public String currentObjective { get; set; }

    // the current checkpoints
    public List<CheckpointModel> checkpoints { get; set; }
    /// <summary>
    /// Which of these two slots the checkpoint methods use is chosen by IsInE4; callers that pass
    /// checkForLastCheckpoint as true read currentCheckpoint even during episode 4.
    /// </summary>
    public MidLevelCheckpointModel currentCheckpoint { get; set; }
    public MidLevelCheckpointModel e4Checkpoint { get; set; }

    // the current playthrough
    public List<EpisodePlaythroughModel> episodes { get; set; }

    // 1 per playthrough - bucket for all of the choices - both major and minor
    public List<String> majorChoiceVariables { get; set; }
    /// <summary>
    /// Names in both choice lists are matched case-sensitively, and the Add methods check the Has
    /// methods first, so each name is stored at most once.
    /// </summary>
    public List<String> minorChoiceVariables { get; set; }

    // these are only values that must be saved between checkpoints and that can have overrides -
    //  not variables and items - that is driven off load/save baseline from the Gamestate source data
    public Dictionary<String, Single> floatValuesDict { get; set; }

    /// <summary>
    /// Bind zeroes this and timeInGame; while locked, use GetGameTime and GetTimeInGame to see
    /// queued values.
    /// </summary>
    public float gameTime { get; set; }

    public float timeInGame { get; set; }

    // keeps track of any versioning related flags
    public int versionFlags { get; set; }

    // component caching
    public Dictionary<String, String> infoCastCache { get; set; }

    /// <summary>
    /// Read-only view of the lock; the setters and getters branch on it.
    /// </summary>
    public bool IsLocked
    {
        get { return m_lockPropertyChanges; }
    }

    // Model change queue
    private List<GameStateModelChange> m_modelChangeQueue = new List<GameStateModelChange>();

    /// <summary>
    /// Each member is a bit position in versionFlags: kMultiLocPosters is bit 0 (mask 1) and
    /// kLowerCasePosters is bit 1 (mask 2). SetFromExisting runs a one-time upgrade of poster flags
    /// for each clear bit and then sets it.
    /// </summary>
    public enum eVersions
    {
        kMultiLocPosters,
        kLowerCasePosters
    }

    /// <summary>
    /// Must be paired with UnLockPropertyChanges; until then writes build up in m_modelChangeQueue.
    /// A second call changes nothing because it only sets the bool.
    /// </summary>
    public void LockOutPropertyChanges()
    {
        m_lockPropertyChanges = true;
    }

    /// <summary>
    /// The lock is cleared before the queue is drained, so any write an applied change makes
    /// through this model's setters lands in the fields instead of being queued again.
    /// </summary>
    public void UnLockPropertyChanges()
    {
        m_lockPropertyChanges = false;
        // Changes are taken from the head until the queue is empty, so they apply in the order
        // they were made and a later change to the same name overrides an earlier one.
        while (m_modelChangeQueue.Count > 0)
        {
            // Apply the first change in the queue to the model
            m_modelChangeQueue[0].ApplyToGameState();

            // Remove the change we just applied from the queue
            m_modelChangeQueue.RemoveAt(0);
        }
    }

    public bool IsInE4()
    {
        // The result picks between e4Checkpoint and currentCheckpoint in every checkpoint method
        // below, so a change of the data manager's episode number switches slots without moving
        // any data.
        return T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 4;
    }

    // should only be called when new game is set
    public void ResetToInitial()
    {
        // Replays Bind with the graph stored by the last SyncStoryObjects. If no graph was ever
        // stored, Bind still clears every collection and the model ends up empty; while locked
        // nothing happens.
        Bind(m_sourceGameState);
    }

    // this will read from source and generate more primitive bucket
    public void Bind(Core.StoryData.ExportedStoryGraph gameState)
    {
        // If we're trying to modify a locked game state, disregard
        if(IsLocked)
        {
            // Nothing is cleared while locked, so a reset requested mid-lock is dropped rather
            // than deferred.
            return;
        }

        // Each collection is created if null, as on a fresh or freshly deserialized instance, and
        // otherwise cleared in place so other holders of the same list see it emptied.
        if (variables == null)
        {
            variables = new List<GameStateVariableModel>();
        }
        else
        {
            variables.Clear();
        }

        if (items == null)
        {
            items = new List<GameStateItemModel>();
        }
        else
        {
            items.Clear();
        }

        if(majorChoiceVariables == null)
        {
            majorChoiceVariables = new List<String>();
        }
        else
        {
            majorChoiceVariables.Clear();
        }

        if (minorChoiceVariables == null)
        {
            minorChoiceVariables = new List<String>();
        }
        else
        {
            minorChoiceVariables.Clear();
        }

        if(floatValuesDict == null)
        {
            // The case-insensitive comparer makes "Door" and "door" one key; SetFromExisting
            // copies loaded values with the same comparer.
            floatValuesDict = new Dictionary<string, float>(StringComparer.InvariantCultureIgnoreCase);
        }
        else
        {
            floatValuesDict.Clear();
        }

        gameTime = 0f;

        timeInGame = 0f;

        if (infoCastCache == null)
        {
            // Created with the default comparer, so info-cast keys are case-sensitive, unlike
            // floatValuesDict.
            infoCastCache = new Dictionary<string, string>();
        }
        else
        {
            infoCastCache.Clear();
        }

        if (checkpoints == null)
        {
            checkpoints = new List<CheckpointModel>();
        }
        checkpoints.Clear();

        if (episodes == null)
        {
            episodes = new List<EpisodePlaythroughModel>();
        }
        episodes.Clear();

        // Clearing both slots makes HasCurrentCheckpoint return false until a new checkpoint is
        // made.
        currentCheckpoint = null;
        e4Checkpoint = null;

        if(flags == null)
        {
            // A new instance gets an empty list and sends no notifications.
            flags = new List<string>();
        }
        else
        {
            // Set non-existent triggers
            for (int iter = 0; iter < flags.Count; iter++)
            {
                if (T_A6E913D1.Instance.m_gameStateManager != null)
                {
                    // Each existing flag is reported as turned off before the list is emptied, so
                    // listeners see every flag go away; with no game state manager the flags are
                    // dropped silently.
                    T_A6E913D1.Instance.m_gameStateManager.InternalTriggerFlagChanged(this, flags[iter], false);
                }
            }
            flags.Clear();
        }

        if (m_variableMap != null)
        {
            // The maps are emptied so SyncStoryObjects builds a new model for every source entry
            // rather than resetting the old ones.
            m_variableMap.Clear(); 
        }
        if (m_itemMap != null)
        {
            m_itemMap.Clear();
        }

        // Also stores gameState as m_sourceGameState, which ResetToInitial, HasCharacter and
        // FindCharacter read afterwards.
        SyncStoryObjects(gameState); 

        // Create ignore list of items we should not save
        if (T_A6E913D1.Instance.m_gameDataManager.AreEpisodesLoaded)
        {
            T_A6E913D1.Instance.m_gameDataManager.InitIgnoreList();
        }
        else
        {
            T_A6E913D1.Instance.m_gameDataManager.m_waitingForGraffitiLoad = true;
        }
    }

    /// <summary>
    /// Adds the variable models named in inIgnoreListNames, plus those in c_E4PHOTOS, to
    /// m_checkpointIgnoreVariables. Names are looked up in m_variableMap as given, without
    /// lower-casing, so only lower-case names match; unknown names are skipped and a model already
    /// in the list is not added again. Calling it before Bind or SyncStoryObjects has filled the
    /// map adds nothing.
    /// </summary>
    public void CreateIgnoreList( List<String> inIgnoreListNames )
    {
        for (int iter = 0; iter < inIgnoreListNames.Count; iter++)
        {
            if (m_variableMap.ContainsKey(inIgnoreListNames[iter]))
            {
                if (!m_checkpointIgnoreVariables.Contains(m_variableMap[inIgnoreListNames[iter]]))
                {
                    m_checkpointIgnoreVariables.Add(m_variableMap[inIgnoreListNames[iter]]);
                }
            }
        }

        // The c_E4PHOTOS names are added on every call, whatever inIgnoreListNames holds.
        for (int iter = 0; iter < c_E4PHOTOS.Count; iter++)
        {
            if (m_variableMap.ContainsKey(c_E4PHOTOS[iter]))
            {
                if(!m_checkpointIgnoreVariables.Contains(m_variableMap[c_E4PHOTOS[iter]]))
                {
                    m_checkpointIgnoreVariables.Add(m_variableMap[c_E4PHOTOS[iter]]);
                }
            }
        }
    }

    /// <summary>
    /// Linear scan comparing each ignored model's Name() with InvariantCultureIgnoreCase; an empty
    /// list gives false.
    /// </summary>
    public bool IgnoreListContainsName(String inName)
    {
        for (int iter = 0; iter < m_checkpointIgnoreVariables.Count; iter++)
        {
            if (m_checkpointIgnoreVariables[iter].Name().Equals(inName, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// For each source variable and item, creates, registers and indexes a model if its lower-cased
    /// node name is new, or resets the existing model to the source's initial value or owner, then
    /// notifies the game state manager. Null entries in the source lists are skipped. Bind calls
    /// this on emptied maps, so there every entry is new; called on its own it rewinds known
    /// entries while keeping their object identity.
    /// </summary>
    public void SyncStoryObjects(Core.StoryData.ExportedStoryGraph gameState)
    {
        // If we're trying to modify a locked game state, disregard
        if (IsLocked)
        {
            return;
        }

        // Source any missing variables and items

        m_sourceGameState = gameState;
        // The graph is stored even when null, so later character lookups return nothing; the lists
        // and maps are left as they were.
        if(m_sourceGameState == null)
        {
            return;
        }

        for (int iter = 0; iter < m_sourceGameState.variables.Count; iter++)
        {
            Core.StoryData.StoryVariable curSourceVariable = m_sourceGameState.variables[iter];
            if (curSourceVariable != null)
            {
                GameStateVariableModel variableModel = null;
                // Keys are lower-cased, so a source holding both "Foo" and "foo" yields one model:
                // the second entry resets the first instead of adding a duplicate.
                if (!m_variableMap.ContainsKey(curSourceVariable.nodeName.ToLowerInvariant()))
                {
                    variableModel = new GameStateVariableModel(curSourceVariable);
                    // Each new model gets a unique id and is passed to
                    // _169E4A3E.T_FC8F80C9.RegisterObject before it enters the list and the map.
                    variableModel.GenerateUniqueId();
                    _169E4A3E.T_FC8F80C9.RegisterObject(variableModel);

                    if (variableModel != null)
                    {
                        variables.Add(variableModel);
                        m_variableMap.Add(curSourceVariable.nodeName.ToLowerInvariant(), variableModel);
                    }
                }
                else
                {
                    variableModel = m_variableMap[curSourceVariable.nodeName.ToLowerInvariant()];
                    // An already-known variable is set back to the source's initial value.
                    variableModel.CurrentValueSet(curSourceVariable.initialValue);
                }

                // Listeners are told about both new and reset variables.
                if(variableModel != null && T_A6E913D1.Instance.m_gameStateManager != null)
                {
                    T_A6E913D1.Instance.m_gameStateManager.InternalTriggerValueChanged(this, variableModel);
                }
            }
        }

        for (int iter = 0; iter < m_sourceGameState.items.Count; iter++)
        {
            Core.StoryData.StoryItem curSourceItem = m_sourceGameState.items[iter];
            if (curSourceItem != null)
            {
                GameStateItemModel itemModel = null;
                // Same lower-case keying as for variables.
                if (!m_itemMap.ContainsKey(curSourceItem.nodeName.ToLowerInvariant()))
                {
                    itemModel = new GameStateItemModel(curSourceItem);
                    itemModel.GenerateUniqueId();
                    _169E4A3E.T_FC8F80C9.RegisterObject(itemModel);

                    if (itemModel != null)
                    {
                        items.Add(itemModel);
                        m_itemMap.Add(curSourceItem.nodeName.ToLowerInvariant(), itemModel);
                        if(T_A6E913D1.Instance.m_gameStateManager != null)
                        {
                            T_A6E913D1.Instance.m_gameStateManager.InternalTriggerValueChanged(this, itemModel);
                        }
                    }
                }
                else
                {
                    itemModel = m_itemMap[curSourceItem.nodeName.ToLowerInvariant()];
                    // An already-known item goes back to the source's initalOwnedBy owner.
                    itemModel.CurrentOwnedBySet(curSourceItem.initalOwnedBy);
                }

                if (itemModel != null && T_A6E913D1.Instance.m_gameStateManager != null)
                {
                    T_A6E913D1.Instance.m_gameStateManager.InternalTriggerValueChanged(this, itemModel);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds both maps from the public lists using lower-cased Name() as key. Dictionary.Add
    /// throws ArgumentException if two entries in one list share a lower-cased name.
    /// </summary>
    private void CacheVariablesAndItems()
    {
        m_variableMap.Clear();
        m_itemMap.Clear();

        for (int numVar = 0; numVar < variables.Count; ++numVar)
        {
            m_variableMap.Add(variables[numVar].Name().ToLowerInvariant(), variables[numVar]);
        }

        for (int numVar = 0; numVar < items.Count; ++numVar)
        {
            m_itemMap.Add(items[numVar].Name().ToLowerInvariant(), items[numVar]);
        }
    }

    /// <summary>
    /// Copies a loaded model into this one by name. Variables and items are matched through this
    /// model's maps, so entries present only in source are dropped. Flags are copied into this
    /// model's list and floatValuesDict into a new dictionary, but the choice lists, episodes,
    /// checkpoints, checkpoint slots and info-cast cache are assigned by reference, so both models
    /// then share those objects. After copying it upgrades old poster flags, may rebuild a missing
    /// episode 1 end checkpoint, and raises s_onModelLoadChanged.
    /// </summary>
    public void SetFromExisting(GameStateModel source)
    {
        // If we're trying to modify a locked game state, disregard
        if (IsLocked)
        {
            return;
        }

        bool recacheNeeded = false;
        String uppReplaceBuffer = String.Empty;
        // Variables
        if (source.variables.Count != variables.Count)
        {
            for (int iterSave = 0; iterSave < variables.Count; iterSave++)
            {
                variables[iterSave].currentValue = variables[iterSave].InitialValue();
            }
        }
        for (int iterSource = 0; iterSource < source.variables.Count; iterSource++)
        {
            uppReplaceBuffer = source.variables[iterSource].Name().ToLowerInvariant();
            // Source names are lower-cased to match map keys; an unknown name is skipped.
            if (m_variableMap.ContainsKey(uppReplaceBuffer))
            {
                m_variableMap[uppReplaceBuffer].SetFromExisting(source.variables[iterSource]);
            }
        }

        // Items
        if (source.items.Count != items.Count)
        {
            for (int iterSave = 0; iterSave < items.Count; iterSave++)
            {
                // Same reset for items when counts differ; GetCharacter yields null for an initial
                // owner name that is not a known character, leaving the item unowned.
                items[iterSave].currentOwnedBy = GetCharacter(items[iterSave].InitialOwner());
            }
        }

        for (int iterSource = 0; iterSource < source.items.Count; iterSource++)
        {
            uppReplaceBuffer = source.items[iterSource].Name().ToLowerInvariant();

            if (m_itemMap.ContainsKey(uppReplaceBuffer))
            {
                m_itemMap[uppReplaceBuffer].SetFromExisting(source.items[iterSource]);
            }
        }

        // Both flag lists must exist. String.Clone returns the same string instance, so this is an
        // element-by-element copy into this model's own list.
        flags.Clear();
        for (int iterSource = 0; iterSource < source.flags.Count; ++iterSource)
        {
            flags.Add((String)source.flags[iterSource].Clone());
        }

        currentObjective = source.currentObjective;

        // When source has a list this model takes that very instance; when it has none, this
        // model's own list is emptied, which throws if that list is null too.
        if (source.majorChoiceVariables != null)
        {
            majorChoiceVariables = source.majorChoiceVariables;
        }
        else
        {
            majorChoiceVariables.Clear();
        }
        if (source.minorChoiceVariables != null)
        {
            minorChoiceVariables = source.minorChoiceVariables;
        }
        else
        {
            minorChoiceVariables.Clear();
        }
        if (source.episodes != null)
        {
            episodes = source.episodes;
        }
        else
        {
            episodes.Clear();
        }
        if (source.checkpoints != null)
        {

            checkpoints = source.checkpoints;
        }
        else
        {
            checkpoints.Clear();
        }

        if (source.floatValuesDict != null)
        {
            // The copy constructor with a case-insensitive comparer throws ArgumentException if
            // the loaded dictionary holds two keys that differ only in case.
            floatValuesDict = new Dictionary<String, Single>(source.floatValuesDict, StringComparer.InvariantCultureIgnoreCase);
        }
        else
        {
            floatValuesDict.Clear();
        }

        // The slots now point at the source's checkpoint objects, not copies.
        currentCheckpoint = source.currentCheckpoint;
        e4Checkpoint = source.e4Checkpoint;

        gameTime = source.gameTime;

        timeInGame = source.timeInGame;

        infoCastCache = source.infoCastCache;

        versionFlags = source.versionFlags;

        if (!IsLocked)
        {
            bool needsSave = false;
            // Version fixing
            if ((versionFlags & (1 << (int)eVersions.kMultiLocPosters)) == 0)
            {
                // For each poster with a location, the first flag equal (ignoring case) to its
                // ShouldShowSaveName is renamed to that name plus "_" plus the location with
                // spaces turned into underscores, in each stored checkpoint, the live flags and
                // the current checkpoint state. With save name "Show_PosterX" and location "Main
                // Hall" the flag becomes "Show_PosterX_Main_Hall". Live flags go through SetFlag,
                // so listeners are notified; checkpoint lists are edited directly.
                foreach (KeyValuePair<string, _15C6DD6D9.T_76D7E5BB> kvp in T_2CD30DA2.s_posterData)
                {
                    if (!string.IsNullOrEmpty(kvp.Value.location))
                    {
                        int idx = -1;
                        for (int i = 0; i < checkpoints.Count; i++)
                        {
                            idx = -1;
                            idx = checkpoints[i].flags.FindIndex(delegate (String name) { return name.Equals(kvp.Value.ShouldShowSaveName, System.StringComparison.InvariantCultureIgnoreCase); });
                            if (idx >= 0)
                            {
                                checkpoints[i].flags.RemoveAt(idx);
                                checkpoints[i].flags.Add(kvp.Value.ShouldShowSaveName + "_" + kvp.Value.location.Replace(" ", "_"));
                            }
                        }
                        idx = -1;
                        idx = flags.FindIndex(delegate (String name) { return name.Equals(kvp.Value.ShouldShowSaveName, System.StringComparison.InvariantCultureIgnoreCase); });
                        if (idx >= 0)
                        {
                            flags.RemoveAt(idx);
                            SetFlag(kvp.Value.ShouldShowSaveName + "_" + kvp.Value.location.Replace(" ", "_"), true);
                        }
                        if (currentCheckpoint != null)
                        {
                            idx = -1;
                            idx = currentCheckpoint.stateCheckpoint.flags.FindIndex(delegate (String name) { return name.Equals(kvp.Value.ShouldShowSaveName, System.StringComparison.InvariantCultureIgnoreCase); });
                            if (idx >= 0)
                            {
                                currentCheckpoint.stateCheckpoint.flags.RemoveAt(idx);
                                currentCheckpoint.stateCheckpoint.flags.Add(kvp.Value.ShouldShowSaveName + "_" + kvp.Value.location.Replace(" ", "_"));
                            }
                        }
                    }
                }
                // The bit is set on source as well, so the upgrade does not run again when source
                // is reused or saved.
                source.versionFlags = versionFlags | (1 << (int)eVersions.kMultiLocPosters);
                versionFlags = versionFlags | (1 << (int)eVersions.kMultiLocPosters);
                needsSave = true;
            }
            // Renames poster flags built from the texture name to the same name with the texture
            // part lower-cased, for every poster and every entry of T_724A327F.s_locations. With
            // texture "Cafe" and location "Back Lot", "Show_PosterCafe_Back_Lot" becomes
            // "Show_Postercafe_Back_Lot". The match ignores case, so a flag already in the new
            // form is removed and added again, moving to the end of its list.
            if ((versionFlags & (1 << (int)eVersions.kLowerCasePosters)) == 0)
            {
                int idx = -1;
                foreach (KeyValuePair<string, _15C6DD6D9.T_76D7E5BB> kvp in T_2CD30DA2.s_posterData)
                {
                    for (int j = 0; j < T_724A327F.s_locations.Count; j++)
                    {
                        string oldName = "Show_Poster" + kvp.Value.GetTextureName() + "_" + T_724A327F.s_locations[j].Replace(" ", "_");
                        string newName = "Show_Poster" + kvp.Value.GetTextureName().ToLowerInvariant() + "_" + T_724A327F.s_locations[j].Replace(" ", "_");
                        for (int i = 0; i < checkpoints.Count; i++)
                        {
                            idx = -1;
                            idx = checkpoints[i].flags.FindIndex(delegate (String name) { return name.Equals(oldName, System.StringComparison.InvariantCultureIgnoreCase); });
                            if (idx >= 0)
                            {
                                checkpoints[i].flags.RemoveAt(idx);
                                checkpoints[i].flags.Add(newName);
                            }
                        }
                        idx = -1;
                        idx = flags.FindIndex(delegate (String name) { return name.Equals(oldName, System.StringComparison.InvariantCultureIgnoreCase); });
                        if (idx >= 0)
                        {
                            flags.RemoveAt(idx);
                            SetFlag(newName, true);
                        }
                        if (currentCheckpoint != null)
                        {
                            idx = -1;
                            idx = currentCheckpoint.stateCheckpoint.flags.FindIndex(delegate (String name) { return name.Equals(oldName, System.StringComparison.InvariantCultureIgnoreCase); });
                            if (idx >= 0)
                            {
                                currentCheckpoint.stateCheckpoint.flags.RemoveAt(idx);
                                currentCheckpoint.stateCheckpoint.flags.Add(newName);
                            }
                        }
                    }
                }

                source.versionFlags = versionFlags | (1 << (int)eVersions.kLowerCasePosters);
                versionFlags = versionFlags | (1 << (int)eVersions.kLowerCasePosters);
                needsSave = true;
            }


            if (checkpoints != null && checkpoints.Count > 0)
            {
                // After this loop the value is false only when episode 1 is kFinished and no
                // stored checkpoint is named "Episode1End"; an unfinished episode 1 sets it true
                // on the first checkpoint. Only in that false case is an "Episode1End" checkpoint
                // rebuilt.
                bool endingFixNeeded = false;
                for (int iter = 0; iter < checkpoints.Count; ++iter)
                {
                    if (GetEpisodeStateByNumber(1) == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                    {
                        if (checkpoints[iter].pointIdentifier.Equals("Episode1End"))
                        {
                            endingFixNeeded = true;
                        }
                    }
                    else
                    {
                        endingFixNeeded = true;
                    }
                }
                if (!endingFixNeeded)
                {
                    bool foundFixingCase = false;
                    // First choice: the current mid-level slot's state checkpoint, if it already
                    // carries the "Episode1End" identifier.
                    if (currentCheckpoint != null && currentCheckpoint.stateCheckpoint != null && currentCheckpoint.stateCheckpoint.pointIdentifier.Equals("Episode1End"))
                    {
                        checkpoints.Add(currentCheckpoint.stateCheckpoint);
                        foundFixingCase = true;
                    }

                    if (!foundFixingCase)
                    {
                        // Second choice: copy the state of the "E1_S10_B" checkpoint under the
                        // "Episode1End" identifier.
                        CheckpointModel e1s10b = null;
                        for (int iter = 0; iter < checkpoints.Count; ++iter)
                        {
                            if (checkpoints[iter].pointIdentifier.Equals("E1_S10_B"))
                            {
                                e1s10b = checkpoints[iter];
                                break;
                            }
                        }

                        if (e1s10b != null)
                        {
                            CheckpointModel episodeEnd = new CheckpointModel();
                            episodeEnd.pointIdentifier = "Episode1End";
                            // The variable, item, flag and float collections are the same
                            // instances as in the "E1_S10_B" checkpoint, so a change to one shows
                            // in both; nodeUID is left null.
                            episodeEnd.variables = e1s10b.variables;
                            episodeEnd.items = e1s10b.items;
                            episodeEnd.flags = e1s10b.flags;
                            episodeEnd.floatValuesDict = e1s10b.floatValuesDict;
                            episodeEnd.currentObjective = e1s10b.currentObjective;
                            episodeEnd.nodeUID = null;
                            checkpoints.Add(episodeEnd);
                            foundFixingCase = true;
                            needsSave = true;
                        }
                    }
                    if (!foundFixingCase)
                    {
                        // Reached when neither the current slot nor an "E1_S10_B" checkpoint could
                        // supply the data; the model is left without that checkpoint.
                        _1A25B0A83.T_EF48DC26.ErrorMsg("Failed to fix EP1 end save after it wasn't written out");
                    }
                }
            }
        }

        if (recacheNeeded)
            CacheVariablesAndItems();

        // Raised after all copying and upgrades, and only if a handler is attached.
        if(Core.StoryData.GameStateManager.s_onModelLoadChanged != null)
        {
            Core.StoryData.GameStateManager.s_onModelLoadChanged();
        }
    }

    #region variables

    /// <summary>
    /// Returns the current value of a variable by lower-cased name, or 0 if the name is unknown, so
    /// a missing variable reads the same as one holding 0. While locked, the stored value is passed
    /// through each queued change's GetVariableValue in queue order, so pending SetValue calls are
    /// visible before they are applied.
    /// </summary>
    public Int32 GetVal(string theName)
    {
        string uppReplaceBuffer = theName.ToLowerInvariant();
        if (m_variableMap.ContainsKey(uppReplaceBuffer))
        {
            GameStateVariableModel myVarModel = m_variableMap[uppReplaceBuffer];
            if (myVarModel != null)
            {
                int theVal = myVarModel.currentValue;

                if (IsLocked)
                {
                    for (int i = 0; i < m_modelChangeQueue.Count; i++)
                    {
                        theVal = m_modelChangeQueue[i].GetVariableValue(uppReplaceBuffer, theVal);
                    }
                }

                return theVal;
            }
        }

        return 0;
    }

    /// <summary>
    /// The source's initial value for the variable, ignoring both the current value and any queued
    /// changes; 0 for an unknown name.
    /// </summary>
    public int GetInitialVal(string theName)
    {
        string uppReplaceBuffer = theName.ToLowerInvariant();
        if (m_variableMap.ContainsKey(uppReplaceBuffer))
        {
            GameStateVariableModel myVarModel = m_variableMap[uppReplaceBuffer];
            if (myVarModel != null)
            {
                int theVal = myVarModel.InitialValue();
                return theVal;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the owning character's node name, or an empty string when the item is unknown or
    /// unowned. While locked, queued item changes may replace that name, in queue order.
    /// </summary>
    public string GetOwner(string theName)
    {
        string theVal = "";
        string uppReplaceBuffer = theName.ToLowerInvariant();
        if (m_itemMap.ContainsKey(uppReplaceBuffer))
        {
            GameStateItemModel myItemModel = m_itemMap[uppReplaceBuffer];
            if (myItemModel != null && myItemModel.currentOwnedBy != null)
            {
                theVal = myItemModel.currentOwnedBy.nodeName;
            }

            if (IsLocked)
            {
                for (int i = 0; i < m_modelChangeQueue.Count; i++)
                {
                    theVal = m_modelChangeQueue[i].GetItemOwnerName(uppReplaceBuffer, theVal);
                }
            }
        }

        return theVal;
    }

    /// <summary>
    /// An unowned or unknown item gives false before any comparison. The name check uses
    /// CurrentCultureIgnoreCase, so "MAX" matches an owner "max".
    /// </summary>
    public bool HasItem(String charName, String theItem)
    {
        string cur = GetOwner(theItem);
        if (cur.Length == 0)
        {
            return false;
        }

        return cur.Equals(charName, StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>
    /// Clears an item's owner and returns the previous owner's name, or an empty string for an
    /// unknown or unowned item.
    /// </summary>
    public String Take(String theItem)
    {
        string uppReplaceBuffer = theItem.ToLowerInvariant();
        if (!m_itemMap.ContainsKey(uppReplaceBuffer))
        {
            return String.Empty;
        }

        GameStateItemModel myItemModel = m_itemMap[uppReplaceBuffer];
        if (myItemModel != null)
        {
            // Take the current owner to perform the action
            String prevOwner = GetOwner(uppReplaceBuffer);

            // Modify the model
            if (this.IsLocked)
            {
                // Locked: the change is queued with an empty owner name, and a throwaway model
                // with no owner is built only to carry the new state to the notification; the
                // stored model keeps its owner until unlock.
                GameStateModelItemChange change = new GameStateModelItemChange(myItemModel, uppReplaceBuffer, String.Empty);
                m_modelChangeQueue.Add(change);

                // Write out that this model was changed
                myItemModel = new GameStateItemModel(myItemModel.storyItem, null);
            }
            else
            {
                myItemModel.CurrentOwnedBySet(null);
            }

            if (T_A6E913D1.Instance.m_gameStateManager != null)
            {
                T_A6E913D1.Instance.m_gameStateManager.InternalTriggerValueChanged(this, myItemModel);
            }

            return prevOwner;
        }
        else
        { 
            return String.Empty;
        }
    }

    /// <summary>
    /// Sets an item's owner to the character named charName and returns the previous owner's name,
    /// or an empty string if the item is unknown. A charName that GetCharacter does not find leaves
    /// myCharacterModel null, so unlocked the item ends up unowned as with Take.
    /// </summary>
    public String Give(String theItem, String charName)
    {
        string uppReplaceBuffer = theItem.ToLowerInvariant();
        if (!m_itemMap.ContainsKey(uppReplaceBuffer))
        {
            return String.Empty;
        }

        GameStateItemModel myItemModel = m_itemMap[uppReplaceBuffer];
        Core.StoryData.StoryCharacter myCharacterModel = GetCharacter(charName);
        if (myItemModel != null)
        {
            // Take the current owner to perform the action
            String prevOwner = GetOwner(uppReplaceBuffer);
            // The pickup sound plays only for textured items given to "chloe" or "max" who did not
            // already hold them. It plays even while locked, so the sound comes before the change
            // is applied. A name that is not a character gives a null myCharacterModel and no sound.
            if (CriAudioManager.Singleton && !String.IsNullOrEmpty(myItemModel.storyItem.textureName) && myCharacterModel != null)
            {
                // Both sides are lower-cased, and an unowned item gives an empty prevOwner, so
                // giving an unowned textured item to "max" plays the sound while giving it again
                // to "max" does not.
                if ((myCharacterModel.objectName.ToLowerInvariant() == "chloe" && "chloe" != prevOwner.ToLowerInvariant()) ||
                        myCharacterModel.objectName.ToLowerInvariant() == "max" && "max" != prevOwner.ToLowerInvariant())
                {
                    CriAudioManager.Singleton.Play(m_infoPlayParams, 0, -1, false);
                }
            }

            // Modify the model
            if (this.IsLocked)
            {
                // Locked: the queued change records charName as given and the temporary model
                // carries the resolved character only for the notification below.
                GameStateModelItemChange change = new GameStateModelItemChange(myItemModel, uppReplaceBuffer, charName);
                m_modelChangeQueue.Add(change);

                // Write out that this model was changed
                myItemModel = new GameStateItemModel(myItemModel.storyItem, myCharacterModel);
            }
            else
            {
                myItemModel.CurrentOwnedBySet(myCharacterModel);
            }

            if(T_A6E913D1.Instance.m_gameStateManager != null)
            {
                T_A6E913D1.Instance.m_gameStateManager.InternalTriggerValueChanged(this, myItemModel);
            }

            return prevOwner;
        }
        else
        {
            return String.Empty;
        }
    }

    #endregion

    #region Objective

    /// <summary>
    /// Stored objective, with queued objective changes applied in order while locked.
    /// </summary>
    public string GetCurrentObjective()
    {
        string theVal = currentObjective;

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                theVal = m_modelChangeQueue[i].GetObjective(theVal);
            }
        }

        return theVal;
    }

    /// <summary>
    /// The objective-changed notification is sent in both branches, so while locked listeners hear
    /// of a change that GetCurrentObjective shows but the field does not hold yet.
    /// </summary>
    public void SetCurrentObjective(String theObjective)
    {
        if (this.IsLocked)
        {
            GameStateModelObjectiveChange change = new GameStateModelObjectiveChange(theObjective);
            m_modelChangeQueue.Add(change);
        }
        else
        {
            currentObjective = theObjective;
        }

        if(T_A6E913D1.Instance.m_gameStateManager != null)
        {
            T_A6E913D1.Instance.m_gameStateManager.InternalTriggerObjectiveChanged(this);
        }
    }
    #endregion

    #region Values
    /// <summary>
    /// Returns theValue when the variable exists and 0 when it does not, so a caller cannot tell a
    /// missing name from a successful set to 0. suppressNotification only skips the manager
    /// notification; the write or queueing still happens.
    /// </summary>
    public Int32 SetValue(string theName, Int32 theValue, bool suppressNotification = false)
    {
        string uppReplaceBuffer = theName.ToLowerInvariant();
        if (m_variableMap.ContainsKey(uppReplaceBuffer))
        {
            GameStateVariableModel myVarModel = m_variableMap[uppReplaceBuffer];
            if (myVarModel != null)
            {
                // Modify the model
                if (this.IsLocked)
                {
                    // Locked: the write is queued and a temporary model holding the new value is
                    // built only so listeners see the value that will apply.
                    GameStateModelVariableChange change = new GameStateModelVariableChange(myVarModel, uppReplaceBuffer, theValue);
                    m_modelChangeQueue.Add(change);

                    // Write out that this model was changed
                    myVarModel = new GameStateVariableModel(myVarModel.storyVariable, theValue);
                }
                else
                {
                    myVarModel.CurrentValueSet(theValue);
                }

                if(T_A6E913D1.Instance.m_gameStateManager != null && !suppressNotification)
                {
                    T_A6E913D1.Instance.m_gameStateManager.InternalTriggerValueChanged(this, myVarModel);
                }

                return theValue;
            }
        }
        return 0;
    }

    /// <summary>
    /// Reads through GetVal, so a value queued while locked is the base: stored 4 with a queued 10,
    /// plus 3, sets 13. An unknown name reads 0 and SetValue then returns 0. Int32 addition is
    /// unchecked by default, so Int32.MaxValue plus 1 wraps to Int32.MinValue.
    /// </summary>
    public Int32 AddValue(string theName, Int32 theValue)
    {
        int theCurVal = GetVal(theName);
        return SetValue(theName, theCurVal + theValue);
    }

    /// <summary>
    /// Same as AddValue with subtraction: a current 4 minus 6 sets -2.
    /// </summary>
    public Int32 SubValue(string theName, Int32 theValue)
    {
        int theCurVal = GetVal(theName);
        return SetValue(theName, theCurVal - theValue);
    }

    /// <summary>
    /// List.Contains uses ordinal string equality, so flag names are case-sensitive. While locked,
    /// each queued change may flip the result in order; a null flags list reads as false apart from
    /// the queue.
    /// </summary>
    public bool GetFlag(string theName)
    {
        bool gotFlag = false;
        if (flags != null && flags.Contains(theName))
        {
            gotFlag = true;
        }

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                gotFlag = m_modelChangeQueue[i].HasFlag(theName, gotFlag);
            }
        }

        return gotFlag;

    }

    /// <summary>
    /// Setting true only adds when GetFlag reports the flag absent, pending changes included, so a
    /// flag is never stored twice. Setting false removes or queues a removal whether or not the
    /// flag is present, and List.Remove drops only the first match. The notification is sent with
    /// status even when nothing changed.
    /// </summary>
    public void SetFlag(string theName, bool status)
    {
        if (status)
        {
            if (!GetFlag(theName))
            {
                if (this.IsLocked)
                {
                    GameStateModelFlagChange change = new GameStateModelFlagChange(theName, GameStateModelListChange.eListOperationType.kAddModify);
                    m_modelChangeQueue.Add(change);
                }
                else
                {
                    flags.Add(theName);
                }
            }
        }
        else
        {
            if (flags != null)
            {
                if (this.IsLocked)
                {
                    GameStateModelFlagChange change = new GameStateModelFlagChange(theName, GameStateModelListChange.eListOperationType.kRemove);
                    m_modelChangeQueue.Add(change);
                }
                else
                {
                    flags.Remove(theName);
                }

            }
        }

        if(T_A6E913D1.Instance.m_gameStateManager != null)
        {
            T_A6E913D1.Instance.m_gameStateManager.InternalTriggerFlagChanged(this, theName, status);
        }
    }

    #endregion

    #region major-choices

    /// <summary>
    /// Throws if majorChoiceVariables is null, so Bind or SetFromExisting must have run first.
    /// Names match case-sensitively and queued choice changes are replayed while locked.
    /// </summary>
    public bool HasMajorChoice(string theName)
    {
        bool hasChoice = majorChoiceVariables.Contains(theName);

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                hasChoice = m_modelChangeQueue[i].HasMajorChoice(theName, hasChoice);
            }
        }

        return hasChoice;
    }

    public bool HasMinorChoice(string theName)
    {
        bool hasChoice = minorChoiceVariables.Contains(theName);

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                hasChoice = m_modelChangeQueue[i].HasMinorChoice(theName, hasChoice);
            }
        }

        return hasChoice;
    }

    /// <summary>
    /// Guarded by HasMajorChoice, so a name already present or pending is neither queued nor added
    /// again.
    /// </summary>
    public void AddMajorChoice(string theName)
    {
        if (!HasMajorChoice(theName))
        {
            if (this.IsLocked)
            {
                GameStateModelMajorChoiceChange change = new GameStateModelMajorChoiceChange(theName, GameStateModelListChange.eListOperationType.kAddModify);
                m_modelChangeQueue.Add(change);
            }
            else
            {
                majorChoiceVariables.Add(theName);
            }
        }
    }

    /// <summary>
    /// A removal is only queued or made when the choice is present or pending.
    /// </summary>
    public void RemoveMajorChoice(string theName)
    {
        if (HasMajorChoice(theName))
        {
            if (this.IsLocked)
            {
                GameStateModelMajorChoiceChange change = new GameStateModelMajorChoiceChange(theName, GameStateModelListChange.eListOperationType.kRemove);
                m_modelChangeQueue.Add(change);
            }
            else
            {
                majorChoiceVariables.Remove(theName);
            }
        }
    }

    public void AddMinorChoice(string theName)
    {
        if (!HasMinorChoice(theName))
        {
            if (this.IsLocked)
            {
                GameStateModelMinorChoiceChange change = new GameStateModelMinorChoiceChange(theName, GameStateModelListChange.eListOperationType.kAddModify);
                m_modelChangeQueue.Add(change);
            }
            else
            {
                minorChoiceVariables.Add(theName);
            }
        }
    }

    public void RemoveMinorChoice(string theName)
    {
        if (HasMinorChoice(theName))
        {
            if (this.IsLocked)
            {
                GameStateModelMinorChoiceChange change = new GameStateModelMinorChoiceChange(theName, GameStateModelListChange.eListOperationType.kRemove);
                m_modelChangeQueue.Add(change);
            }
            else
            {
                minorChoiceVariables.Remove(theName);
            }
        }
    }

    /// <summary>
    /// Fills a caller-owned list with the stored major choices and, while locked, replays queued
    /// major-choice changes only, in order. With stored ["a"] and queued add "b" then remove "a",
    /// the result is ["b"]. A null list is left null and nothing is returned.
    /// </summary>
    public void GetMajorChoiceListCopy(ref List<string> outMajorChoices)
    {
        if (outMajorChoices == null)
        {
            return;
        }
        outMajorChoices.Clear();
        outMajorChoices.AddRange(majorChoiceVariables);

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                if (m_modelChangeQueue[i] is GameStateModelMajorChoiceChange)
                {
                    GameStateModelMajorChoiceChange change = m_modelChangeQueue[i] as GameStateModelMajorChoiceChange;
                    switch (change.m_listOperation)
                    {
                        case GameStateModelListChange.eListOperationType.kAddModify:
                            outMajorChoices.Add(change.m_majorChoice);
                            break;
                        case GameStateModelListChange.eListOperationType.kRemove:
                            outMajorChoices.Remove(change.m_majorChoice);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Minor-choice counterpart of GetMajorChoiceListCopy, with the same null handling and replay
    /// order.
    /// </summary>
    public void GetMinorChoiceListCopy(ref List<string> outMinorChoices)
    {
        if (outMinorChoices == null)
        {
            return;
        }
        outMinorChoices.Clear();
        outMinorChoices.AddRange(minorChoiceVariables);

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                if (m_modelChangeQueue[i] is GameStateModelMinorChoiceChange)
                {
                    GameStateModelMinorChoiceChange change = m_modelChangeQueue[i] as GameStateModelMinorChoiceChange;
                    switch (change.m_listOperation)
                    {
                        case GameStateModelListChange.eListOperationType.kAddModify:
                            outMinorChoices.Add(change.m_minorChoice);
                            break;
                        case GameStateModelListChange.eListOperationType.kRemove:
                            outMinorChoices.Remove(change.m_minorChoice);
                            break;
                    }
                }
            }
        }
    }

    #endregion

    #region float-dict-value

    /// <summary>
    /// Key lookup uses the dictionary's own comparer, case-insensitive when Bind or SetFromExisting
    /// built it. While locked, queued float changes can make a key count as present before it is
    /// stored.
    /// </summary>
    public bool HasFloatDictValue(string theName)
    {
        bool hasKey = false;
        if (floatValuesDict != null)
        {
            hasKey = floatValuesDict.ContainsKey(theName);
        }

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                hasKey = m_modelChangeQueue[i].HasFloatValueKey(theName, hasKey);
            }
        }

        return hasKey;
    }

    /// <summary>
    /// Locked: always queued, even for a new key. Unlocked: overwrites an existing key or adds a
    /// new one; if floatValuesDict is null the value is dropped.
    /// </summary>
    public void ModifyAddFloatDictValue(string theName, Single theValue)
    {
        if (this.IsLocked)
        {
            FloatValueDelta change = new FloatValueDelta(theName, theValue, GameStateModelListChange.eListOperationType.kAddModify);
            m_modelChangeQueue.Add(change);
        }
        else if (HasFloatDictValue(theName))
        {
            floatValuesDict[theName] = theValue;
        }
        else if (floatValuesDict != null)
        {
            floatValuesDict.Add(theName, theValue);
        }
    }

    /// <summary>
    /// Needs floatValuesDict to be non-null, since ContainsKey is called on it directly. While
    /// locked, a key that is neither stored nor pending returns defaultValue; otherwise the value
    /// is passed through each queued change. With no stored key, default 1.5 and a queued 2.0,
    /// HasFloatDictValue is true through the queue and the fold yields the queued value.
    /// </summary>
    public Single GetFloatDictValue(string theName, Single defaultValue)
    {
        Single theVal = defaultValue;
        if (floatValuesDict.ContainsKey(theName))
        {
            theVal = floatValuesDict[theName];
        }

        if (IsLocked)
        {
            if (HasFloatDictValue(theName))
            {
                for (int i = 0; i < m_modelChangeQueue.Count; i++)
                {
                    theVal = m_modelChangeQueue[i].GetFloatValue(theName, theVal);
                }
            }
            else
            {
                theVal = defaultValue;
            }
        }

        return theVal;
    }

    /// <summary>
    /// Same pattern as HasFloatDictValue, but the cache built by Bind has case-sensitive keys.
    /// </summary>
    public bool HasInfoCastValue(string theName)
    {
        bool hasKey = false;
        if (infoCastCache != null)
        {
            hasKey = infoCastCache.ContainsKey(theName);
        }

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                hasKey = m_modelChangeQueue[i].HasInfoCacheKey(theName, hasKey);
            }
        }

        return hasKey;
    }

    /// <summary>
    /// Mirrors ModifyAddFloatDictValue for the info-cast string cache, including dropping the value
    /// when the cache is null.
    /// </summary>
    public void ModifyAddInfoCastValue(string theName, String theValue)
    {
        if (this.IsLocked)
        {
            InfoCastCacheDelta change = new InfoCastCacheDelta(theName, theValue, GameStateModelListChange.eListOperationType.kAddModify);
            m_modelChangeQueue.Add(change);
        }
        else if (HasInfoCastValue(theName))
        {
            infoCastCache[theName] = theValue;
        }
        else if (infoCastCache != null)
        {
            infoCastCache.Add(theName, theValue);
        }
    }

    /// <summary>
    /// Mirrors GetFloatDictValue: needs infoCastCache to be non-null and returns defaultValue while
    /// locked if the key is neither stored nor pending.
    /// </summary>
    public String GetInfoCastValue(string theName, String defaultValue)
    {
        String theVal = defaultValue;
        if (infoCastCache.ContainsKey(theName))
        {
            theVal = infoCastCache[theName];
        }

        if (IsLocked)
        {
            if (HasInfoCastValue(theName))
            {
                for (int i = 0; i < m_modelChangeQueue.Count; i++)
                {
                    theVal = m_modelChangeQueue[i].GetInfoCache(theName, theVal);
                }
            }
            else
            {
                theVal = defaultValue;
            }
        }

        return theVal;
    }

    #endregion

    #region game-time

    /// <summary>
    /// Stored game time with queued time changes applied in order while locked.
    /// </summary>
    public float GetGameTime()
    {
        float theVal = gameTime;

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                theVal = m_modelChangeQueue[i].GetGameTime(theVal);
            }
        }

        return theVal;
    }

    /// <summary>
    /// No notification is sent for time changes, locked or not.
    /// </summary>
    public void SetGameTime(Single theValue)
    {
        if (this.IsLocked)
        {
            GameTimeDelta change = new GameTimeDelta(theValue);
            m_modelChangeQueue.Add(change);
        }
        else
        {
            gameTime = theValue;
        }
    }

    #endregion

    #region time-in-game

    /// <summary>
    /// Stored time-in-game with queued changes applied in order while locked.
    /// </summary>
    public float GetTimeInGame()
    {
        float theVal = timeInGame;

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                theVal = m_modelChangeQueue[i].GetTimeInGame(theVal);
            }
        }

        return theVal;
    }

    public void SetTimeInGame(Single theValue)
    {
        if (this.IsLocked)
        {
            TimeInGameDelta change = new TimeInGameDelta(theValue);
            m_modelChangeQueue.Add(change);
        }
        else
        {
            timeInGame = theValue;
        }
    }

    #endregion

    #region checkpoints

    /// <summary>
    /// True when the identifier names a stored checkpoint or the state checkpoint of either slot,
    /// matched with ordinal Equals; queued checkpoint changes can then change the answer while
    /// locked. A slot holding a checkpoint whose stateCheckpoint is null would throw here.
    /// </summary>
    public bool HasCheckpoint(String identifier)
    {
        bool hasModel = false;
        if (checkpoints != null)
        {
            for (int iter = 0; iter < checkpoints.Count; iter++)
            {
                if (checkpoints[iter].pointIdentifier.Equals(identifier))
                {
                    hasModel = true;
                }
            }
        }
        if (GetCurrentCheckpoint() != null && GetCurrentCheckpoint().stateCheckpoint.pointIdentifier.Equals(identifier))
        {
            hasModel = true;
        }
        if (GetE4CurrentCheckpoint() != null && GetE4CurrentCheckpoint().stateCheckpoint.pointIdentifier.Equals(identifier))
        {
            hasModel = true;
        }

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                hasModel = m_modelChangeQueue[i].HasCheckpoint(identifier, hasModel);
            }
        }

        return hasModel;
    }

    /// <summary>
    /// Removes any checkpoint with the same identifier first, so the stored list keeps one entry
    /// per identifier, then adds or queues the new one.
    /// </summary>
    public void AddModifyCheckpoint(CheckpointModel checkpoint)
    {
        if (HasCheckpoint(checkpoint.pointIdentifier))
        {
            RemoveCheckpoint(checkpoint.pointIdentifier);
        }

        if (this.IsLocked)
        {
            GameStateModelCheckpointChange change = new GameStateModelCheckpointChange(checkpoint, GameStateModelListChange.eListOperationType.kAddModify);
            m_modelChangeQueue.Add(change);
        }
        else
        {
            checkpoints.Add(checkpoint);
        }
    }

    /// <summary>
    /// Works on a pending-aware copy so a checkpoint added while locked can also be removed while
    /// locked. Unlocked, the copy matches checkpoints element for element, so index i removes the
    /// same entry from the stored list. Only the first match is handled; if no stored checkpoint
    /// matches, the currentCheckpoint slot is cleared when its identifier matches.
    /// </summary>
    public void RemoveCheckpoint(String identifier)
    {
        if (HasCheckpoint(identifier))
        {
            GetCheckpointListCopy(ref m_cachedCheckpointsBuffer);
            if (m_cachedCheckpointsBuffer != null)
            {
                for (int i = 0; i < m_cachedCheckpointsBuffer.Count; i++)
                {
                    if (m_cachedCheckpointsBuffer[i].pointIdentifier.Equals(identifier))
                    {
                        if (this.IsLocked)
                        {
                            GameStateModelCheckpointChange change = new GameStateModelCheckpointChange(m_cachedCheckpointsBuffer[i], GameStateModelListChange.eListOperationType.kRemove);
                            m_modelChangeQueue.Add(change);
                        }
                        else
                        {
                            checkpoints.RemoveAt(i);
                        }
                        return;
                    }
                }
            }

            MidLevelCheckpointModel checkpoint = GetCurrentCheckpoint();
            if (checkpoint != null && checkpoint.stateCheckpoint.pointIdentifier.Equals(identifier))
            {
                if (this.IsLocked)
                {
                    GameStateModelCurrentCheckpointChange change = new GameStateModelCurrentCheckpointChange(null);
                    m_modelChangeQueue.Add(change);
                }
                else
                {
                    SetCurrentCheckpoint(null);
                }
            }
        }
    }

    /// <summary>
    /// Scratch list reused by RemoveCheckpoint so each call avoids allocating; its contents are
    /// overwritten every time.
    /// </summary>
    private List<CheckpointModel> m_cachedCheckpointsBuffer = new List<CheckpointModel>();

    /// <summary>
    /// Same pattern as GetMajorChoiceListCopy for checkpoints; throws if checkpoints is null
    /// because AddRange is given it directly.
    /// </summary>
    public void GetCheckpointListCopy(ref List<CheckpointModel> outCheckpoints)
    {
        if (outCheckpoints == null)
        {
            return;
        }
        outCheckpoints.Clear();
        outCheckpoints.AddRange(checkpoints);

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                if (m_modelChangeQueue[i] is GameStateModelCheckpointChange)
                {
                    GameStateModelCheckpointChange change = m_modelChangeQueue[i] as GameStateModelCheckpointChange;
                    switch (change.m_listOperation)
                    {
                        case GameStateModelListChange.eListOperationType.kAddModify:
                            outCheckpoints.Add(change.m_checkpointModel);
                            break;
                        case GameStateModelListChange.eListOperationType.kRemove:
                            outCheckpoints.Remove(change.m_checkpointModel);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Null clears the slot; while locked the change, including a clear, is queued.
    /// </summary>
    public void SetCurrentCheckpoint(MidLevelCheckpointModel inStateCheckpoint)
    {
        if (this.IsLocked)
        {
            GameStateModelCurrentCheckpointChange change = new GameStateModelCurrentCheckpointChange(inStateCheckpoint);
            m_modelChangeQueue.Add(change);
        }
        else
        {
            currentCheckpoint = inStateCheckpoint;
        }
    }

    /// <summary>
    /// Pending-aware read of the non-episode-4 slot; all slot reads in this class go through here
    /// or GetE4CurrentCheckpoint.
    /// </summary>
    private MidLevelCheckpointModel GetCurrentCheckpoint()
    {
        MidLevelCheckpointModel checkpoint = currentCheckpoint;

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                checkpoint = m_modelChangeQueue[i].GetMidLevelCheckpoint(checkpoint);
            }
        }

        return checkpoint;
    }

    /// <summary>
    /// Episode 4 counterpart of SetCurrentCheckpoint.
    /// </summary>
    public void SetE4CurrentCheckpoint(MidLevelCheckpointModel inStateCheckpoint)
    {
        if (this.IsLocked)
        {
            GameStateModelE4CurrentCheckpointChange change = new GameStateModelE4CurrentCheckpointChange(inStateCheckpoint);
            m_modelChangeQueue.Add(change);
        }
        else
        {
            e4Checkpoint = inStateCheckpoint;
        }
    }

    /// <summary>
    /// Pending-aware read of the episode 4 slot.
    /// </summary>
    public MidLevelCheckpointModel GetE4CurrentCheckpoint()
    {
        MidLevelCheckpointModel checkpoint = e4Checkpoint;

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                checkpoint = m_modelChangeQueue[i].Get_E4_MidLevelCheckpoint(checkpoint);
            }
        }

        return checkpoint;
    }

    /// <summary>
    /// In episode 4 the E4 slot is checked unless checkForLastCheckpoint is true, which forces the
    /// regular slot.
    /// </summary>
    public bool HasCurrentCheckpoint(bool checkForLastCheckpoint=false)
    {
        if (!checkForLastCheckpoint && IsInE4())
        {
            return GetE4CurrentCheckpoint() != null;
        }
        return GetCurrentCheckpoint() != null;        
    }

    /// <summary>
    /// Returns an empty string when the slot picked by HasCurrentCheckpoint with its default
    /// argument is empty; otherwise the episode name stored in the chosen checkpoint.
    /// </summary>
    public string GetCurrentCheckpointEpisode(bool checkForLastCheckpoint = false)
    {
        if (HasCurrentCheckpoint())
        {
            if (!checkForLastCheckpoint && IsInE4())
            {
                return GetE4CurrentCheckpoint().currentEpisode;
            }
            return GetCurrentCheckpoint().currentEpisode;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Same slot choice as GetCurrentCheckpointEpisode, returning the stored scene name.
    /// </summary>
    public string GetCurrentCheckpointScene(bool checkForLastCheckpoint = false)
    {
        if (HasCurrentCheckpoint())
        {
            if (!checkForLastCheckpoint && IsInE4())
            {
                return GetE4CurrentCheckpoint().currentScene;
            }
            return GetCurrentCheckpoint().currentScene;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Has no override flag: in episode 4 it always reads the E4 slot.
    /// </summary>
    public string GetCurrentCheckpointIdentifier()
    {
        if (HasCurrentCheckpoint())
        {
            if (IsInE4())
            {
                return GetE4CurrentCheckpoint().stateCheckpoint.pointIdentifier;
            }
            return GetCurrentCheckpoint().stateCheckpoint.pointIdentifier;
        }

        return string.Empty;
    }

    #endregion

    #region episodes
    /// <summary>
    /// kUnavailable when no episode has that number or the list is null; otherwise the first match.
    /// Queued episode changes are keyed by name, so the number is turned into a name with
    /// GetNameFromNumber before the queue is replayed.
    /// </summary>
    public EpisodePlaythroughModel.eEpisodePlayState GetEpisodeStateByNumber(int theNum)
    {
        EpisodePlaythroughModel.eEpisodePlayState theVal = EpisodePlaythroughModel.eEpisodePlayState.kUnavailable;
        if (episodes != null)
        {
            for (int i = 0; i < episodes.Count; i++)
            {
                if (episodes[i].GetNumber() == theNum)
                {
                    theVal = episodes[i].episodeState;
                    break;
                }
            }
        }

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                theVal = m_modelChangeQueue[i].GetEpisodeState(EpisodePlaythroughModel.GetNameFromNumber(theNum), theVal);
            }
        }

        return theVal;
    }

    /// <summary>
    /// Matches names with ordinal Equals and replays the queue with the given name.
    /// </summary>
    public EpisodePlaythroughModel.eEpisodePlayState GetEpisodeStateByName(String theName)
    {
        EpisodePlaythroughModel.eEpisodePlayState theVal = EpisodePlaythroughModel.eEpisodePlayState.kUnavailable;
        if (episodes != null)
        {
            for (int i = 0; i < episodes.Count; i++)
            {
                if (episodes[i].name.Equals(theName))
                {
                    theVal = episodes[i].episodeState;
                    break;
                }
            }
        }

        if (IsLocked)
        {
            for (int i = 0; i < m_modelChangeQueue.Count; i++)
            {
                theVal = m_modelChangeQueue[i].GetEpisodeState(theName, theVal);
            }
        }

        return theVal;
    }

    /// <summary>
    /// Only changes an episode already in the list; an unknown number is ignored, even while
    /// locked. A queued change is recorded under the episode's name.
    /// </summary>
    public void SetEpisodeStateByNumber(int theNum, EpisodePlaythroughModel.eEpisodePlayState state)
    {
        if (episodes != null)
        {
            for (int i = 0; i < episodes.Count; i++)
            {
                if (episodes[i].GetNumber() == theNum)
                {
                    if (this.IsLocked)
                    {
                        GameStateModelEpisodeStateChange change = new GameStateModelEpisodeStateChange(episodes[i].name, state);
                        m_modelChangeQueue.Add(change);
                    }
                    else
                    {
                        episodes[i].episodeState = state;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same as SetEpisodeStateByNumber but matched by name with ==, which is ordinal for strings.
    /// </summary>
    public void SetEpisodeStateByName(String theName, EpisodePlaythroughModel.eEpisodePlayState state)
    {
        if (episodes != null)
        {
            for (int i = 0; i < episodes.Count; i++)
            {
                if (episodes[i].name == theName)
                {
                    if (this.IsLocked)
                    {
                        GameStateModelEpisodeStateChange change = new GameStateModelEpisodeStateChange(theName, state);
                        m_modelChangeQueue.Add(change);
                    }
                    else
                    {
                        episodes[i].episodeState = state;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// With a regular-slot checkpoint, returns that checkpoint's episode. Otherwise episodes are
    /// scanned in ascending number: the first kInProgress one is returned at once; failing that,
    /// the highest-numbered kFinished one; failing that, the lowest-numbered one that is not
    /// kUnavailable. With 1 finished, 2 finished and 3 not played the result is episode 2; with all
    /// unavailable or no episodes it is an empty string.
    /// </summary>
    public String GetCurrentEpisodeName()
    {
        if (HasCurrentCheckpoint(true))
        {
            return GetCurrentCheckpointEpisode();
        }
        else
        {
            GetEpisodeListCopy(ref m_cachedEpisodesBuffer);
            // Sorting the scratch copy leaves the order of the episodes list itself unchanged.
            m_cachedEpisodesBuffer.Sort(delegate (EpisodePlaythroughModel e1, EpisodePlaythroughModel e2) { return e1.GetNumber().CompareTo(e2.GetNumber()); });
            EpisodePlaythroughModel bestFitModel = null;
            for (int episodeIter = 0; episodeIter < m_cachedEpisodesBuffer.Count; episodeIter++)
            {
                EpisodePlaythroughModel.eEpisodePlayState curState = GetEpisodeStateByName(m_cachedEpisodesBuffer[episodeIter].name);
                if (curState == EpisodePlaythroughModel.eEpisodePlayState.kInProgress)
                {
                    return m_cachedEpisodesBuffer[episodeIter].name;
                }
                else if (curState == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                {
                    bestFitModel = m_cachedEpisodesBuffer[episodeIter];
                }
                else if (bestFitModel == null && curState != EpisodePlaythroughModel.eEpisodePlayState.kUnavailable)
                {
                    bestFitModel = m_cachedEpisodesBuffer[episodeIter];
                }
            }
            return bestFitModel != null ? bestFitModel.name : string.Empty;
        }
    }
    private List<EpisodePlaythroughModel> m_cachedEpisodesBuffer = new List<EpisodePlaythroughModel>();
    /// <summary>
    /// Unlike the other list copies, this does not replay queued changes; it only copies the stored
    /// list.
    /// </summary>
    public void GetEpisodeListCopy(ref List<EpisodePlaythroughModel> outEpisodes)
    {
        if (outEpisodes == null)
        {
            return;
        }
        outEpisodes.Clear();
        outEpisodes.AddRange(episodes);
    }
    #endregion

    #region characters

    /// <summary>
    /// The character dictionary is looked up with a lower-cased name, so only lower-case keys can
    /// match; false when no graph is bound or the entry is null.
    /// </summary>
    public bool HasCharacter(String theName)
    {
        if (m_sourceGameState == null || m_sourceGameState.characterDictionary == null)
        {
            return false;
        }

        if (m_sourceGameState.characterDictionary.ContainsKey(theName.ToLowerInvariant()))
        {
            return (m_sourceGameState.characterDictionary[theName.ToLowerInvariant()] != null);
        }

        return false;
    }

    /// <summary>
    /// Plain delegation to FindCharacter.
    /// </summary>
    public Core.StoryData.StoryCharacter GetCharacter(String theName)
    {
        return FindCharacter(theName);
    }

    /// <summary>
    /// Returns null when no graph is bound, the dictionary is missing or the lower-cased name is
    /// absent.
    /// </summary>
    public Core.StoryData.StoryCharacter FindCharacter(String theName)
    {
        if (m_sourceGameState == null || m_sourceGameState.characterDictionary == null)
        {
            return null;
        }

        if (m_sourceGameState.characterDictionary.ContainsKey(theName.ToLowerInvariant()))
        {
            return m_sourceGameState.characterDictionary[theName.ToLowerInvariant()];
        }
        return null;
    }
    #endregion

    public Byte[] WriteToBuffer()
    {
        byte[] byteArr;

        // The whole model, including public properties filled from the collections above, is
        // serialized in the kStreamlined format.
        string serializedData = _169E4A3E.T_637DB83B.SerializeObject(this, T_30B8C6F6.eSerializeFormat.kStreamlined);

        // Encoding.ASCII turns every character above 127 into "?", so names must stay within ASCII
        // to survive a save and load.
        byteArr = Encoding.ASCII.GetBytes(serializedData);
        return byteArr;
    }

    public static GameStateModel ReadFromBuffer(Byte[] theData)
    {
        GameStateModel theModel = null;
        // Data accepted by ValidatePBLData is read with the binary deserializer; anything else is
        // treated as ASCII JSON.
        if (_13CE7116D.T_D5BEB1FC.ValidatePBLData(theData))
        {
            theModel = T_E1035FC4.DeserializeFromBytes(theData) as GameStateModel;
            
        }
        else
        {
            // read the data as json
            try
            {
                // The array is sized for every byte; Encoding.ASCII decodes each byte above 127 as
                // "?".
                char[] arrData = new char[theData.Length + 1];
                Encoding.ASCII.GetChars(theData, 0, theData.Length, arrData, 0);

                theModel = _169E4A3E.T_637DB83B.DeserializeJsonObject<GameStateModel>(new String(arrData));
                List<EpisodePlaythroughModel> cachedEpisodes = new List<EpisodePlaythroughModel>();
                // The freshly read model is unlocked, so SetEpisodeStateByNumber writes straight
                // into the loaded episodes while each state goes through TryUpgradeState.
                theModel.GetEpisodeListCopy(ref cachedEpisodes);
                for (int iter = 0; iter < cachedEpisodes.Count; iter++)
                {
                    theModel.SetEpisodeStateByNumber(cachedEpisodes[iter].GetNumber(), EpisodePlaythroughModel.TryUpgradeState(cachedEpisodes[iter].episodeState));
                }
            }
            catch (Exception exp)
            {
                // Both messages are logged and theModel is returned as it stands: null if JSON
                // parsing failed, the loaded model if the failure came later in the upgrade loop.
                _1A25B0A83.T_EF48DC26.ErrorMsg("GameStateModel: Could not Deserialize Data: ");
                _1A25B0A83.T_EF48DC26.ErrorMsg(exp.Message);
            }
        }
        return theModel;
    }

    public static bool s_PrintLoadedDifferences = false;

    /// <summary>
    /// First index whose identifier matches ordinally in the stored list, or -1; queued checkpoint
    /// changes are not considered.
    /// </summary>
    public int GetCheckpointModelIndex(String inCheckpointName)
    {
        for (int iter = 0; iter < checkpoints.Count; ++iter)
        {
            if (checkpoints[iter].pointIdentifier.Equals(inCheckpointName))
            {
                return iter;
            }
        }
        return -1;
    }

    /// <summary>
    /// Makes a mid-level checkpoint named selectedCheckpoint in the slot chosen by IsInE4. An empty
    /// name only clears the manager's m_waitingForCheckpoint. A stored checkpoint of the same name
    /// is removed straight from the list, even while locked. The slot's current object goes to
    /// MakeMidLevelCheckpointModel by ref, which fills it or swaps it, and the result is stored
    /// back through the slot setter before onCheckpointGets runs and the boundary is logged.
    /// </summary>
    public void CheckpointCurrentModel(String selectedCheckpoint, string nameDebug, bool goToNext, Action onCheckpointGets = null)
    {
        if (string.IsNullOrEmpty(selectedCheckpoint))
        {
            T_A6E913D1.Instance.m_gameStateManager.m_waitingForCheckpoint = false;
            return;
        }
        int existingCheckpointIndex = GetCheckpointModelIndex(selectedCheckpoint);
        if (existingCheckpointIndex > -1)
        {
            checkpoints.RemoveAt(existingCheckpointIndex);

        }
        MidLevelCheckpointModel newModel = null;
        if (IsInE4())
        {
            newModel = GetE4CurrentCheckpoint();
            MidLevelCheckpointModel.MakeMidLevelCheckpointModel(ref newModel, this, nameDebug, selectedCheckpoint);
        }
        else
        {
            newModel = GetCurrentCheckpoint();
            MidLevelCheckpointModel.MakeMidLevelCheckpointModel(ref newModel, this, nameDebug, selectedCheckpoint);
        }

        newModel.goToNext = goToNext;
        String curEpisodeName = null;
        if (T_A6E913D1.Instance.m_gameDataManager != null && T_A6E913D1.Instance.m_gameDataManager.currentEpisode != null)
        {
            curEpisodeName = T_A6E913D1.Instance.m_gameDataManager.currentEpisode.nodeName;
        }
        String curSceneName = null;
        if (T_A6E913D1.Instance.m_gameDataManager != null)
        {
            curSceneName = T_A6E913D1.Instance.m_gameDataManager.GetCurrentSceneName();
        }
        // Episode and scene are only written when the data manager reports a non-empty name that
        // differs from what the checkpoint slot currently reports.
        if (!String.IsNullOrEmpty(curEpisodeName) && !curEpisodeName.Equals(GetCurrentCheckpointEpisode()))
        {
            newModel.currentEpisode = curEpisodeName;
        }
        if (!String.IsNullOrEmpty(curSceneName) && !curSceneName.Equals(GetCurrentCheckpointScene()))
        {
            newModel.currentScene = curSceneName;
        }

        if (IsInE4())
        {
            SetE4CurrentCheckpoint(newModel);
        }
        else
        {
            SetCurrentCheckpoint(newModel);
        }

        // Called once the checkpoint is in the model, so a save it starts writes the checkpoint.
        if (onCheckpointGets != null)
        {
            onCheckpointGets();
        }
        int checkpointNum = _15C6DD6D9.T_DEAA561E.GetCheckpointNumber(selectedCheckpoint);
        // The elapsed time is cast to int, so 12.9 seconds is logged as 12; the counters are then
        // zeroed by ResetBoundaryAnalytics.
        AnalyticsOnlineSuite.LogBoundary(checkpointNum, (int)m_timeSinceLastBoundary, m_hintsSinceLastBoundary,
            m_npcsTalkedToSinceLastBoundary, m_graffitiSinceLastBoundary, m_backtalkSinceLastBoundary,
            T_A6E913D1.Instance.m_gameDataManager.currentOutfitObject.nameKey,
            selectedCheckpoint);

        ResetBoundaryAnalytics();
    }

    /// <summary>
    /// Makes a scene checkpoint from this model, marks the current episode in progress and puts a
    /// mid-level checkpoint built from it into the slot chosen by IsInE4. It returns without saving
    /// when the name is empty or no current episode is known. Only with hardSave is the scene
    /// checkpoint also added to the stored list; otherwise it lives only inside the slot.
    /// </summary>
    public void SceneCheckpointCurrentModel(String selectedCheckpoint, String stage, bool hardSave, bool logEpisode=true)
    {
        if (String.IsNullOrEmpty(selectedCheckpoint))
        {
            return;
        }

        int existingCheckpointIndex = GetCheckpointModelIndex(selectedCheckpoint);
        if (existingCheckpointIndex > -1)
        {
            checkpoints.RemoveAt(existingCheckpointIndex);
        }

        CheckpointModel newModel = new CheckpointModel(this, selectedCheckpoint, stage);
        String curEpisodeName;
        if (T_A6E913D1.Instance.m_gameDataManager != null && T_A6E913D1.Instance.m_gameDataManager.currentEpisode != null)
        {
            curEpisodeName = T_A6E913D1.Instance.m_gameDataManager.currentEpisode.nodeName;
        }
        else
        {
            return;
        }
        if (logEpisode)
        {
            // HasEpisodeForName adds a missing non-empty name itself and returns true, so such an
            // episode is first added as kUnavailable and then set to kInProgress by the else
            // branch.
            if (!HasEpisodeForName(curEpisodeName))
            {
                AddEpisode(curEpisodeName, EpisodePlaythroughModel.eEpisodePlayState.kInProgress);
            }
            else
            {
                SetEpisodeStateByName(curEpisodeName, EpisodePlaythroughModel.eEpisodePlayState.kInProgress);
            }
        }

        String curSceneName;
        if (T_A6E913D1.Instance.m_gameDataManager != null)
        {
            curSceneName = T_A6E913D1.Instance.m_gameDataManager.GetCurrentSceneName();
        }
        else
        {
            return;
        }
        MidLevelCheckpointModel newMidLevelModel = null;
        if (IsInE4())
        {
            newMidLevelModel = GetE4CurrentCheckpoint();
            MidLevelCheckpointModel.MakeMidLevelCheckpointModel(ref newMidLevelModel, newModel, curEpisodeName, curSceneName);
        }
        else
        {
            newMidLevelModel = GetCurrentCheckpoint();
            MidLevelCheckpointModel.MakeMidLevelCheckpointModel(ref newMidLevelModel, newModel, curEpisodeName, curSceneName);
        }
        newMidLevelModel.goToNext = false;
        if (hardSave)
        {
            checkpoints.Add(newModel);
        }

        if (IsInE4())
        {
            SetE4CurrentCheckpoint(newMidLevelModel);
        }
        else
        {
            SetCurrentCheckpoint(newMidLevelModel);
        }

        int checkpointNum = _15C6DD6D9.T_DEAA561E.GetCheckpointNumber(selectedCheckpoint);
        AnalyticsOnlineSuite.LogBoundary(checkpointNum, (int)m_timeSinceLastBoundary, m_hintsSinceLastBoundary,
            m_npcsTalkedToSinceLastBoundary, m_graffitiSinceLastBoundary, m_backtalkSinceLastBoundary,
            T_A6E913D1.Instance.m_gameDataManager.currentOutfitObject.nameKey,
            selectedCheckpoint);

        ResetBoundaryAnalytics();
    }

    /// <summary>
    /// m_totalTraversalTime is zeroed even when stage is empty. An unknown stage applies nothing.
    /// </summary>
    public void SetModelFromCheckpoint(String stage)
    {
        GraphManager.m_totalTraversalTime = 0f;
        if (string.IsNullOrEmpty(stage))
        {
            return;
        }

        int newModelIndex = GetCheckpointModelIndex(stage);
        if (newModelIndex > -1)
        {
            checkpoints[newModelIndex].ApplyToGameState(this);
        }
    }

    /// <summary>
    /// Returns at once if the slot for the current episode is empty. Unless forceSetAll is true, a
    /// checkpoint whose scene differs, ignoring case, from the data manager's current scene is
    /// cleared from the slot and nothing is applied.
    /// </summary>
    public void SetModelFromLastCheckpoint(bool forceSetAll=false)
    {
        if ((!IsInE4() && GetCurrentCheckpoint() == null) || (IsInE4() && GetE4CurrentCheckpoint() == null))
        {
            return;
        }
        GraphManager.m_totalTraversalTime = 0f;
        if (!forceSetAll)
        {
            String currentStage = GetCurrentCheckpointScene();
            if (!currentStage.Equals(T_A6E913D1.Instance.m_gameDataManager.GetCurrentSceneName(), StringComparison.InvariantCultureIgnoreCase))
            {
                if (IsInE4())
                {
                    SetE4CurrentCheckpoint(null);
                }
                else
                {
                    SetCurrentCheckpoint(null);
                }
                return;
            }
        }
        MidLevelCheckpointModel newModel = null;
        if (IsInE4())
        {
            newModel = GetE4CurrentCheckpoint();
        }
        else
        {
            newModel = GetCurrentCheckpoint();
        }
        if (newModel != null)
        {
            // Both branches apply the same state checkpoint; without mid-level data the execute
            // mode header is set first.
            if (newModel.hasMidLevelData)
            {
                newModel.stateCheckpoint.ApplyToGameState(this);
            }
            else
            {
                T_A6E913D1.Instance.m_gameModeManager.SetExecuteModeHeader(true);
                newModel.stateCheckpoint.ApplyToGameState(this);
            }
        }
        else
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("Error in GameStateModel.SetModelFromLastCheckpoint: Could not find valid checkpoint for current state");
        }
    }

    /// <summary>
    /// Returns the last node on the checkpoint's visited path, or null when there is no checkpoint,
    /// no current scene, no stored scene name, a scene mismatch or an empty path.
    /// </summary>
    public _169E4A3E._165972D5F.T_F21F6473 GetTraversalFinalNode()
    {
        MidLevelCheckpointModel checkpoint = null;
        if (IsInE4())
        {
            checkpoint = GetE4CurrentCheckpoint();
        }
        else
        {
            checkpoint = GetCurrentCheckpoint();
        }

        if (checkpoint == null || T_A6E913D1.Instance == null ||
            T_A6E913D1.Instance.m_gameDataManager == null ||
            T_A6E913D1.Instance.m_gameDataManager.currentScene == null)
        {
            return null;
        }

        String currentSceneName = GetCurrentCheckpointScene();
        if (string.IsNullOrEmpty(currentSceneName))
        {
            return null;
        }

        if (!currentSceneName.Equals(T_A6E913D1.Instance.m_gameDataManager.GetCurrentSceneName(), StringComparison.InvariantCultureIgnoreCase))
        {
            return null;
        }

        List<_169E4A3E._165972D5F.T_F21F6473> visitedPath = checkpoint.GetVisitedGraphNodes();
        if (visitedPath != null && visitedPath.Count > 0)
        {
            return visitedPath[visitedPath.Count - 1];
        }

        return null;
    }

    /// <summary>
    /// Restores graph position from the active checkpoint slot. A checkpoint from another scene is
    /// cleared and nothing happens. Otherwise the visited path is replayed first, then the graph
    /// jumps to the node stored by UID if it differs from the current node, then goToNext skips one
    /// more node, and finally the UI windows are reset for a mid-level or a scene checkpoint; the
    /// steps must run in this order.
    /// </summary>
    public void SetGraphFromModel()
    {
        MidLevelCheckpointModel checkpoint = null;
        if (IsInE4())
        {
            checkpoint = GetE4CurrentCheckpoint();
        }
        else
        {
            checkpoint = GetCurrentCheckpoint();
        }
        if (checkpoint != null)
        {
            String currentSceneName = GetCurrentCheckpointScene();
            if (!currentSceneName.Equals(T_A6E913D1.Instance.m_gameDataManager.GetCurrentSceneName(), StringComparison.InvariantCultureIgnoreCase))
            {
                if (IsInE4())
                {
                    SetE4CurrentCheckpoint(null);
                }
                else
                {
                    SetCurrentCheckpoint(null);
                }
                return;
            }
            T_A6E913D1.Instance.m_graphManager.TraverseImmediatelyAlongPath(checkpoint.GetVisitedGraphNodes());
            _169E4A3E._165972D5F.T_F21F6473 targetGraphNode = checkpoint.GetGraphNodeFromStoredUID();
            if (targetGraphNode != null && T_A6E913D1.Instance.m_graphManager.CurrentGraphNode != targetGraphNode)
            {
                T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(targetGraphNode);
            }
            if (checkpoint.goToNext)
            {
                T_A6E913D1.Instance.m_graphManager.SkipNextOrCurrentNode();
            }

            if (checkpoint.hasMidLevelData)
            {
                T_A6E913D1.Instance.m_dawnUI.ResetWindowsForMidLevelCheckpoint();
            }
            else
            {
                T_A6E913D1.Instance.m_dawnUI.ResetWindowsForSceneCheckpoint();
            }
        }
    }

    /// <summary>
    /// A name already present, matched ordinally, is not added again. The episode whose nodeName
    /// matches the data manager's episode number 1 always starts as kNotPlayed, whatever state is
    /// passed: AddEpisode of that name with kInProgress still stores kNotPlayed.
    /// </summary>
    public void AddEpisode(String theName, EpisodePlaythroughModel.eEpisodePlayState state = EpisodePlaythroughModel.eEpisodePlayState.kUnavailable)
    {
        for (int i = 0; i < episodes.Count; i++)
        {
            if (episodes[i].name.Equals(theName))
            {
                return;
            }
        }
        JALVEVIA.T_3502BF5D firstEpisode = null;
        for (int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; ++i)
        {
            if (T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber == 1)
            {
                firstEpisode = T_A6E913D1.Instance.m_gameDataManager.episodes[i];
                break;
            }
        }
        EpisodePlaythroughModel newEpisode = new EpisodePlaythroughModel(theName);
        newEpisode.episodeState = state;
        if (firstEpisode != null && theName == firstEpisode.nodeName)
        {
            newEpisode.episodeState = EpisodePlaythroughModel.eEpisodePlayState.kNotPlayed;
        }
        episodes.Add(newEpisode);
    }

    /// <summary>
    /// Returns false only for a null or empty name; a missing name is added as kUnavailable and
    /// true is returned, so after this call the episode always exists.
    /// </summary>
    public bool HasEpisodeForName(String theName)
    {
        if (String.IsNullOrEmpty(theName))
        {
            return false;
        }
        for (int i = 0; i < episodes.Count; i++)
        {
            if (episodes[i].name.Equals(theName))
            {
                return true;
            }
        }
        AddEpisode(theName, EpisodePlaythroughModel.eEpisodePlayState.kUnavailable);
        return true;
    }

    /// <summary>
    /// Called after every LogBoundary so each logged boundary covers only what happened since the
    /// previous one.
    /// </summary>
    public void ResetBoundaryAnalytics()
    {
        m_timeSinceLastBoundary = 0;
        m_hintsSinceLastBoundary = 0;
        m_npcsTalkedToSinceLastBoundary = 0;
        m_graffitiSinceLastBoundary = 0;
        m_backtalkSinceLastBoundary = 0;
    }

    /// <summary>
    /// Lower-case variable names that CreateIgnoreList adds to m_checkpointIgnoreVariables on every
    /// call; they are lower case so they match m_variableMap keys directly.
    /// </summary>
    public static List<String> c_E4PHOTOS = new List<String>(new String[] { "e4_s01_mirrorphoto", "e4_s02b_amuletphoto", "e4_s03a_piratephoto", "e4_s04_tookbaseballcapphoto", "e4_s04_tookphoto" });
    public static bool s_changedPhotoVariable = false;
}
