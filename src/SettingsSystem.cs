using UnityEngine;


/// <summary>
/// Loads settings groups from stored prefs and reloads them whenever prefs are initialized again.
/// </summary>
internal class SettingsSystem : WH_SettingsSystem
{
	public static void InitFirstTimeRun()
    {
		WH_Settings._Init.SetInitialSettings ();
	}

	public static void InitDefaults()
    {
        // The flag stays false while the groups reload and only turns true after every group and
        // P_SETTINGS are set.
        WH_SettingsSystem.m_PrefsSet = false;


        //We should reset the save file every reset
        WH_SettingsSystem.WriteNumber("CurrentSaveSlot", 0);
        
        //The reset from prefs should NOT be dependent upon platform - it's a local look up
        //Reset all variables from prefs
        WH_Settings._Init.ResetAllSettingsFromPrefs();
		WH_Settings._Video.ResetAllSettingsFromPrefs();
		WH_Settings._Audio.ResetAllSettingsFromPrefs();
		WH_Settings._Game.ResetAllSettingsFromPrefs();
		WH_Settings._Controls.ResetAllSettingsFromPrefs();
		WH_Settings._Accessibility.ResetAllSettingsFromPrefs();
        WH_Settings._Experimental.ResetAllSettingsFromPrefs();

		P_SETTINGS.InitializeSettings ();



        WH_SettingsSystem.m_PrefsSet = true;

		// Each call adds another handler, so calling InitDefaults twice makes every prefs change
		// reload all groups twice.
		onPrefsInitialized += CalledOnPrefsChange;

	}
	
	/// <summary>
	/// Reloads all seven groups; order here differs from InitDefaults, so no group may rely on
	/// another being loaded first.
	/// </summary>
	public static void CalledOnPrefsChange()
    {
		WH_Settings._Init.ResetAllSettingsFromPrefs();
		WH_Settings._Experimental.ResetAllSettingsFromPrefs();
		WH_Settings._Game.ResetAllSettingsFromPrefs();
		WH_Settings._Video.ResetAllSettingsFromPrefs();
		WH_Settings._Accessibility.ResetAllSettingsFromPrefs();
		WH_Settings._Controls.ResetAllSettingsFromPrefs();
		WH_Settings._Audio.ResetAllSettingsFromPrefs();
	}
}

// Weighted draw without replacement: each result comes up as often as its
// count before the whole set is refilled with the original weights.
public class WH_WeightedShuffle
{
    private int[] m_weightedResultsSet;
    private int m_maxValue;
    private int m_currentMax;

    public WH_WeightedShuffle()
    {

    }

    /// <summary>
    /// Lays each index out as many times as its count; counts {2,1} give {0,0,1}. A zero total
    /// leaves an empty set, and Range(0,0) then returns 0, so the index is out of bounds.
    /// </summary>
    public void Init(int[] _resultCounts)
    {
        m_maxValue = 0;
        for (int i = 0; i < _resultCounts.Length; i++)
        {
            m_maxValue += _resultCounts[i];
        }

        m_weightedResultsSet = new int[m_maxValue];

        int counter = 0;
        for (int i = 0; i < _resultCounts.Length; i++)
        {
            for (int j = 0; j < _resultCounts[i]; j++)
            {
                m_weightedResultsSet[counter++] = i;
            }
        }

        m_currentMax = m_weightedResultsSet.Length;
    }

    int pickRandomResult()
    {
        // Only the first m_currentMax slots are undrawn; each pick swaps its slot past that
        // boundary.
        int randomIndex = Random.Range(0, m_currentMax);

        int resultValue = m_weightedResultsSet[randomIndex];
        m_weightedResultsSet[randomIndex] = m_weightedResultsSet[m_currentMax - 1];
        m_weightedResultsSet[m_currentMax - 1] = resultValue;

        m_currentMax--;

        //Standing in for the array bounds exception check
        if (m_currentMax == 0)
            m_currentMax = m_weightedResultsSet.Length;

        return resultValue;
    }
}
