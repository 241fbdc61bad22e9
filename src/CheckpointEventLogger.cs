/*
 * Keeps one integer value and one callback per string key for objects in the scene, saves a copy
 * of them at a checkpoint, and replays that copy when the checkpoint is reloaded. LogEvent updates
 * or adds entries in the static current list. PerformCheckpoint replaces the checkpoint list with
 * clones of the current entries. LoadLastCheckpoint calls each saved callback with its saved
 * value, copies the saved state back into matching current entries, and drops current entries that
 * have no saved counterpart. Both lists are static and shared by every caller until OnLevelUnload
 * empties them, and entries are matched by exact string equality of objectID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//============================================================================
//  INFORMATION AND USAGE
//
//  Logs a connection point between an object in the "past" and the "present"
//      FORMAT : LogEvent( <gameobject that will execute the callback function>, <calback function>, <values needed to execute function> )
//      EX     : 
//             LogEvent( this.gameObject,    [returnType: void] TeleportTo (int _instructionData),    instructionData =  the current value of that object at a point in time (ex: position index, boolean toggle, etc...) );
//      NOTE   : The logged gameobject has to be present in the scene and not disabled
//============================================================================

public class CheckpointEventLogger {

    public class EventLogEntry
    {
        public string       objectID    =  String.Empty;
        public int          value       =  0;
        public Action<int>  callback    =  null;


        public EventLogEntry()
        { }

        public void RestoreLog()
        {
            // An entry with no callback restores nothing.
            if (callback != null)
                callback(value);
        }

        /// <summary>
        /// callback must be non-null here, because Clone is called on it directly.
        /// </summary>
        public EventLogEntry Clone()
        {
            EventLogEntry copy = new EventLogEntry
            {
                objectID    =  objectID,
                callback    =  callback.Clone() as Action<int>,
                value       =  value
            };

            return copy;
        }
    }
    

    public static  List<EventLogEntry> s_checkpointLogEntries  =  new List<EventLogEntry>();
    public static  List<EventLogEntry> s_currentEntryValues    =  new List<EventLogEntry>();

    public static void LogEvent(GameObject _gameObject, Action<int> _newCallback, int _currentValue, string _alternativeKey = null)
    {
        // The key is the GameObject name unless a non-empty alternative key is given, so one
        // object can log several independent values under different keys.
        string key =  _gameObject.name;
        if (!string.IsNullOrEmpty(_alternativeKey))
        {
            key =  _alternativeKey;
        }

        // Linear search by key. A match is updated in place, which keeps each key at most once in
        // the current list.
        for (int i = 0; i < s_currentEntryValues.Count; ++i)
        {
            if (s_currentEntryValues[i].objectID.Equals((key)))
            {
                // Setting null before += replaces the old callback instead of chaining onto it, so
                // only the newest callback runs on restore.
                s_currentEntryValues[i].callback   =  null;
                s_currentEntryValues[i].callback  +=  _newCallback;
                s_currentEntryValues[i].value      =  _currentValue;
                return;
            }
        }

        EventLogEntry entryValue   =  new EventLogEntry{ objectID =  key};

        entryValue.callback    +=  _newCallback;
        entryValue.value        =  _currentValue;

        s_currentEntryValues.Add(entryValue);
    }

    /// <summary>
    /// Matches only on the GameObject name, so entries logged under an alternative key stay, and at
    /// most one entry is removed from each list.
    /// </summary>
    public static void TryRemoveEventLogs(GameObject _gameObject)
    {
        string keyName =  _gameObject.name;

        for (int i = 0; i < s_currentEntryValues.Count; ++i)
        {
            if (s_currentEntryValues[i].objectID.Equals((keyName)))
            {
                s_currentEntryValues.RemoveAt(i);
                break;
            }
        }

        for (int i = 0; i < s_checkpointLogEntries.Count; ++i)
        {
            if (s_checkpointLogEntries[i].objectID.Equals((keyName)))
            {
                s_checkpointLogEntries.RemoveAt(i);
                break;
            }
        }
    }

    public static void PerformCheckpoint()
    {
        // Clearing first makes the checkpoint hold exactly the entries current at this call.
        // Clones keep later LogEvent updates to current entries from changing it.
        s_checkpointLogEntries.Clear();

        for (int i = 0; i < s_currentEntryValues.Count; ++i)
        {
            s_checkpointLogEntries.Add(s_currentEntryValues[i].Clone());
        }
    }

    public static void LoadLastCheckpoint()
    {
        // Callbacks fire first, in checkpoint list order, before the current list is reconciled.
        for (int i = 0; i < s_checkpointLogEntries.Count; ++i)
        {
            s_checkpointLogEntries[i].RestoreLog();
        }

        // Iterating backwards lets RemoveAt(i) drop an entry without skipping the next one.
        // Example: current [A,B,C] and checkpoint [A,C] leave current [A,C] holding the checkpoint
        // values.
        for (int i = s_currentEntryValues.Count - 1; i >= 0; --i)
        {
            bool foundMatch    =  false;

            for (int j = s_checkpointLogEntries.Count - 1; j >= 0; --j)
            {
                if (s_checkpointLogEntries[j].objectID.Equals(s_currentEntryValues[i].objectID))
                {
                    s_currentEntryValues[i].value     =  s_checkpointLogEntries[j].value;
                    // The checkpoint entry's callback must be non-null here, because Clone is
                    // called on it directly.
                    s_currentEntryValues[i].callback  =  s_checkpointLogEntries[j].callback.Clone() as Action<int>;
                    foundMatch                        =  true;
                    break;
                }
            }

            if (!foundMatch)
            {
                s_currentEntryValues.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Emptying both lists means no entry logged before this call is replayed by a later
    /// LoadLastCheckpoint.
    /// </summary>
    public static void OnLevelUnload()
    {
        s_checkpointLogEntries.Clear();
        s_currentEntryValues.Clear();
    }
}
