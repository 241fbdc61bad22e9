/*
 * Keeps preferences as string and float key-value pairs on one static current instance, with a set
 * of defaults recorded on each key's first write. Every write or remove marks the prefs dirty.
 * Save then asks the save manager to save slot -1. If that request is refused, Save hooks the
 * manager's save-complete and data-loaded events and retries a frame later. WriteToBuffer
 * serializes the instance to ASCII JSON. ReadFromBuffer decodes either a binary or a JSON buffer,
 * merges it over the current values, and waits for the data-loaded event before marking the prefs
 * initialized and raising onPrefsInitialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using _169E4A3E;
using JALVEVIA;
using _1A25B0A83;


public class T_4374D5FF : _169E4A3E.T_78CE2E9C
{
	public Dictionary<string, float> m_floatValues { get; set; }
	public Dictionary<string, string> m_stringValues { get; set; }

	public T_4374D5FF()
	{
		m_floatValues = new Dictionary<string, float>();
		m_stringValues = new Dictionary<string, string>();
	}

	/// <summary>
	/// Starts non-null, so values written before any load persist until ReadFromBuffer overlays the
	/// loaded ones.
	/// </summary>
	public static T_4374D5FF m_currentPrefs = new T_4374D5FF();

	private static Dictionary<string, float> m_defaultFloatValues = new Dictionary<string, float>();

	private static Dictionary<string, string> m_defaultStringValues = new Dictionary<string, string>();

	/// <summary>
	/// Defaults are recorded only while this is false; it starts true.
	/// </summary>
	protected static bool m_defaultValuesLocked = true;

	/// <summary>
	/// Starts true, so the first Save always attempts a write; only a successful SaveToSlot clears
	/// it.
	/// </summary>
	private static bool m_requireSave = true;

	public static Action onPrefsInitialized = null;

	public static bool s_prefsInitialized = false;

	protected static Coroutine m_saveCoroutine = null;

	/// <summary>
	/// Set when SaveToSlot refuses; AttemptSaveIfFailed consumes it for a manual retry.
	/// </summary>
	private static bool m_flagForSaveOnFailed = false;

	public static void WriteString(string key, string value)
	{
		m_requireSave = true;
		if (m_currentPrefs != null)
		{
			if (m_currentPrefs.m_stringValues.ContainsKey(key))
			{
				m_currentPrefs.m_stringValues[key] = value;
			}
			else
			{
				m_currentPrefs.m_stringValues.Add(key, value);
			}
			// Only the first value written for a key while unlocked becomes its default: writing
			// "a"="x" then "a"="y" leaves the default "x" and the current value "y".
			if (!m_defaultValuesLocked && !m_defaultStringValues.ContainsKey(key))
			{
				m_defaultStringValues.Add(key, value);
				if (s_prefsInitialized)
				{
					T_EF48DC26.WarningMsg("New default string value has been set after prefs have initialized. The default value for this entry should be written early to ensure it exists in defaults when needed: " + key + " = " + value);
				}
			}
		}
		else
		{
			T_EF48DC26.ErrorMsg("IdolPrefs.WriteString: Cannot write string, prefs have not been initialized");
		}
	}

	public static bool RemoveString(string key)
	{
		// Marks dirty even when nothing ends up removed.
		m_requireSave = true;
		if (m_currentPrefs != null)
		{
			// Keys with a recorded default are protected; RestoreDefaults is the way to reset
			// them.
			if (m_defaultStringValues.ContainsKey(key))
			{
				T_EF48DC26.WarningMsg("IdolPrefs.RemoveString: Cannot remove string key pair '" + key + "' because they are default values");
				return false;
			}
			if (m_currentPrefs.m_stringValues.ContainsKey(key))
			{
				m_currentPrefs.m_stringValues.Remove(key);
				return true;
			}
		}
		return false;
	}

	public static void WriteNumber(string key, float value)
	{
		m_requireSave = true;
		if (m_currentPrefs != null)
		{
			if (m_currentPrefs.m_floatValues.ContainsKey(key))
			{
				m_currentPrefs.m_floatValues[key] = value;
			}
			else
			{
				m_currentPrefs.m_floatValues.Add(key, value);
			}
			// Float defaults follow the same first-write rule as strings.
			if (!m_defaultValuesLocked && !m_defaultFloatValues.ContainsKey(key))
			{
				m_defaultFloatValues.Add(key, value);
				if (s_prefsInitialized)
				{
					T_EF48DC26.WarningMsg("New default float value has been set after prefs have initialized. The default value for this entry should be written early to ensure it exists in defaults when needed: " + key + " = " + value);
				}
			}
		}
		else
		{
			T_EF48DC26.ErrorMsg("IdolPrefs.WriteNumber: Cannot write number, prefs have not been initialized");
		}
	}

	public static bool RemoveNumber(string key)
	{
		m_requireSave = true;
		if (m_currentPrefs != null)
		{
			if (m_defaultFloatValues.ContainsKey(key))
			{
				T_EF48DC26.WarningMsg("IdolPrefs.RemoveNumber: Cannot remove float key pair '" + key + "' because they are default values");
				return false;
			}
			if (m_currentPrefs.m_floatValues.ContainsKey(key))
			{
				m_currentPrefs.m_floatValues.Remove(key);
				return true;
			}
		}
		return false;
	}

	public static string ReadString(string key, string defaultValue = "")
	{
		if (m_currentPrefs != null)
		{
			if (m_currentPrefs.m_stringValues.ContainsKey(key))
			{
				return m_currentPrefs.m_stringValues[key];
			}
		}
		else
		{
			T_EF48DC26.ErrorMsg("IdolPrefs.ReadString: Cannot read string, prefs have not been initialized");
		}
		// Also reached when the key is missing, not only when prefs are uninitialized.
		return defaultValue;
	}

	public static bool HasStringKey(string key)
	{
		if (m_currentPrefs != null)
		{
			return m_currentPrefs.m_stringValues.ContainsKey(key);
		}
		return false;
	}

	public static float ReadNumber(string key, float defaultValue = 0f)
	{
		if (m_currentPrefs != null)
		{
			if (m_currentPrefs.m_floatValues.ContainsKey(key))
			{
				return m_currentPrefs.m_floatValues[key];
			}
		}
		else
		{
			T_EF48DC26.ErrorMsg("IdolPrefs.ReadNumber: Cannot read number, prefs have not been initialized");
		}
		return defaultValue;
	}

	public static bool HasNumberKey(string key)
	{
		if (m_currentPrefs != null)
		{
			return m_currentPrefs.m_floatValues.ContainsKey(key);
		}
		return false;
	}

	public static byte[] WriteToBuffer()
	{
		if (m_currentPrefs == null)
		{
			T_EF48DC26.ErrorMsg("IdolPrefs.WriteToBuffer: Cannot write to buffer, prefs have not been initialized");
			return null;
		}
		// An id is generated on demand so every serialized buffer carries one.
		if (m_currentPrefs.uniqueId == null)
		{
			m_currentPrefs.GenerateUniqueId();
		}
		byte[] result = null;
		string jsonData = _169E4A3E.T_637DB83B.SerializeObject(m_currentPrefs, T_30B8C6F6.eSerializeFormat.kStreamlined);
		result = System.Text.Encoding.ASCII.GetBytes(jsonData);
		return result;
	}

	public static void Save()
	{
		if (!m_requireSave)
		{
			return;
		}
		if (T_A6E913D1.Instance == null || T_A6E913D1.Instance.m_saveManager == null)
		{
			T_EF48DC26.ErrorMsg("IdolPrefs can't save because gamemaster or savemanager is null");
			return;
		}
		// Detaching first keeps the retry handler attached at most once, however many times Save
		// is called.
		T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete -= OnPrefsSaveOperationComplete;
		T_A6E913D1.Instance.m_saveManager.onGameDataLoaded -= OnPrefsSaveOperationComplete;
		
		// A false result means the save did not start, so the prefs stay dirty and a retry is
		// armed on whichever manager event fires next.
		if (!T_A6E913D1.Instance.m_saveManager.SaveToSlot(-1))
		{
			m_flagForSaveOnFailed = true;
			T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete += OnPrefsSaveOperationComplete;
			T_A6E913D1.Instance.m_saveManager.onGameDataLoaded += OnPrefsSaveOperationComplete;
		}
		else
		{
			m_requireSave = false;
		}
	}

	protected static void OnPrefsSaveOperationComplete()
	{
		m_flagForSaveOnFailed = false;
		T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete -= OnPrefsSaveOperationComplete;
		T_A6E913D1.Instance.m_saveManager.onGameDataLoaded -= OnPrefsSaveOperationComplete;
		// Only one pending retry coroutine exists; a newer event replaces the older wait.
		if (m_saveCoroutine != null)
		{
			T_A6E913D1.Instance.StopCoroutine(m_saveCoroutine);
		}
		m_saveCoroutine = T_A6E913D1.Instance.StartCoroutine(WaitToSaveBeforeAlertingOfPrefsSavingComplete());
	}

	protected static IEnumerator WaitToSaveBeforeAlertingOfPrefsSavingComplete()
	{
		// Waits one frame and then to end of frame so the manager's current operation can settle
		// before Save runs again; if Save is refused again, the cycle repeats.
		yield return null;
		yield return T_DAEEFD72.EndOfFrame;
		
		m_saveCoroutine = null;
		Save();
	}

	public static void AttemptSaveIfFailed()
	{
		if (m_flagForSaveOnFailed)
		{
			// Cleared before Save, which sets it again if the save is refused once more.
			m_flagForSaveOnFailed = false;
			Save();
		}
	}

	private static T_4374D5FF Reconcile(T_4374D5FF savedModel, T_4374D5FF loadedModel)
	{
		// Declared outside the try so the finally block can dispose them on every path.
		Dictionary<string, float>.Enumerator enumerator = default(Dictionary<string, float>.Enumerator);
		Dictionary<string, string>.Enumerator enumerator2 = default(Dictionary<string, string>.Enumerator);
		try
		{
			// Loaded values overwrite saved ones, and keys present only in savedModel survive:
			// saved {volume:1, lang:"en"} merged with loaded {volume:0.5} gives {volume:0.5,
			// lang:"en"}.
			m_requireSave = true;
			enumerator = loadedModel.m_floatValues.GetEnumerator();
			enumerator2 = loadedModel.m_stringValues.GetEnumerator();
			
			while (enumerator.MoveNext())
			{
				if (savedModel.m_floatValues.ContainsKey(enumerator.Current.Key))
				{
					savedModel.m_floatValues[enumerator.Current.Key] = enumerator.Current.Value;
				}
				else
				{
					savedModel.m_floatValues.Add(enumerator.Current.Key, enumerator.Current.Value);
				}
			}
			while (enumerator2.MoveNext())
			{
				if (savedModel.m_stringValues.ContainsKey(enumerator2.Current.Key))
				{
					savedModel.m_stringValues[enumerator2.Current.Key] = enumerator2.Current.Value;
				}
				else
				{
					savedModel.m_stringValues.Add(enumerator2.Current.Key, enumerator2.Current.Value);
				}
			}
			return savedModel;
		}
		catch (Exception ex)
		{
			// A null loadedModel throws on its first dictionary access and lands here, so the
			// current prefs are returned unchanged.
			T_EF48DC26.ErrorMsg("IdolPrefs.Reconcile: Cannot reconcile the two models: " + ex.Message);
			T_EF48DC26.ErrorMsg(ex.StackTrace);
		}
		finally
		{
			enumerator.Dispose();
			enumerator2.Dispose();
		}
		return savedModel;
	}

	public static void ReadFromBuffer(byte[] buffer)
	{
		if (buffer == null)
		{
			T_EF48DC26.ErrorMsg("GameDataSave.ReadFromBuffer: Could not read, passed buffer is null.");
		}
		T_4374D5FF loadedPrefs = null;
		// Buffers that pass the format check are decoded as binary; all others are read as ASCII
		// JSON text.
		if (_13CE7116D.T_D5BEB1FC.ValidatePBLData(buffer))
		{
			loadedPrefs = (T_E1035FC4.DeserializeFromBytes(buffer) as T_4374D5FF);
		}
		else
		{
			try
			{
				char[] array = new char[buffer.Length + 1];
				System.Text.Encoding.ASCII.GetChars(buffer, 0, buffer.Length, array, 0);
				loadedPrefs = _169E4A3E.T_637DB83B.DeserializeJsonObject<T_4374D5FF>(new string(array));
				if (loadedPrefs == null)
				{
					T_EF48DC26.ErrorMsg("GameDataSave: Bad JSON Header data: \n" + new string(array));
				}
			}
			catch (Exception ex)
			{
				T_EF48DC26.ErrorMsg("GameDataSave: Could not Deserialize Header: ");
				T_EF48DC26.ErrorMsg(ex.Message);
			}
		}
		// A failed decode leaves loadedPrefs null, which Reconcile turns into a no-op on the
		// current values.
		m_currentPrefs = Reconcile(m_currentPrefs, loadedPrefs);
		T_EF48DC26.Msg("=================================================Loaded Prefs");
		// Initialization is finished only when the save manager next raises onGameDataLoaded.
		T_A6E913D1.Instance.m_saveManager.onGameDataLoaded += PrefsInitializedOnLoad;
	}

	public static void PrefsInitializedOnLoad()
	{
		T_EF48DC26.Msg("=================================================PrefsInitializedOnLoad");
		// Unsubscribes itself so it fires once per ReadFromBuffer.
		T_A6E913D1.Instance.m_saveManager.onGameDataLoaded -= PrefsInitializedOnLoad;
		s_prefsInitialized = true;
		if (onPrefsInitialized != null)
		{
			onPrefsInitialized();
		}
	}

	public static void PrefsInitializedOnSave()
	{
		// One-shot like PrefsInitializedOnLoad, but it also notifies the save manager's ready
		// listener before the prefs are marked initialized.
		T_A6E913D1.Instance.m_saveManager.onSaveOperationsComplete -= PrefsInitializedOnSave;
		if (T_A6E913D1.Instance.m_saveManager.notifyWhenSystemReady != null)
		{
			T_A6E913D1.Instance.m_saveManager.notifyWhenSystemReady();
		}
		s_prefsInitialized = true;
		if (onPrefsInitialized != null)
		{
			onPrefsInitialized();
		}
	}

	public static void RestoreDefaults()
	{
		if (!s_prefsInitialized)
		{
			T_EF48DC26.ErrorMsg("Cannot call RestoreDefaults() on IdolPrefs if the IdolPrefs system has not yet initialized.");
			return;
		}
		m_requireSave = true;
		// Keys are copied first because the loop changes and removes dictionary entries.
		List<string> list = Enumerable.ToList<string>(m_currentPrefs.m_stringValues.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			// Keys without a default are dropped, and defaults with no current key are not
			// re-added: current {a:"x", b:"y"} with defaults {a:"d"} becomes {a:"d"}.
			if (m_defaultStringValues.ContainsKey(list[i]))
			{
				m_currentPrefs.m_stringValues[list[i]] = m_defaultStringValues[list[i]];
			}
			else
			{
				m_currentPrefs.m_stringValues.Remove(list[i]);
			}
		}
		List<string> list2 = Enumerable.ToList<string>(m_currentPrefs.m_floatValues.Keys);
		for (int j = 0; j < list2.Count; j++)
		{
			if (m_defaultFloatValues.ContainsKey(list2[j]))
			{
				m_currentPrefs.m_floatValues[list2[j]] = m_defaultFloatValues[list2[j]];
			}
			else
			{
				m_currentPrefs.m_floatValues.Remove(list2[j]);
			}
		}
		// Raised again so listeners re-read the restored values.
		if (onPrefsInitialized != null)
		{
			onPrefsInitialized();
		}
	}
}
