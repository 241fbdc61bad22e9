/*
 * Turns lists of GameObjects on or off according to game-state variables compared with set values.
 * Awake runs Setup once, which registers EvaluateMeshToggle with CheckpointEventLogger, builds one
 * ExpressionEval gate per parameter set and applies every toggle at once. After that, each
 * value-change event re-runs only the toggles whose variable name matches, ignoring case. A
 * passing gate sets each listed object to m_toggleValue, and a failing one sets the opposite
 * unless failure evaluation is skipped.
 */
using UnityEngine;
using System;

public class WH_GameStateToggle : MonoBehaviour
{
	[Serializable]
	public class ToggleParameters
	{
		[Tooltip("The variable that will trigger the toggle")]
		public string m_gameState;

		[Tooltip("Value the variable needs to meet to trigger: -1 is invalid")]
		public int m_gameStateValue = -1;
        [Tooltip("What GameObjects are we toggling if we evaluate true?")]
        public GameObject[] m_gameObjectList;
		[Tooltip("What is the value if we evaluate true?")]
		public bool m_toggleValue = true;
		[Tooltip("Turn off opposite toggle evaluation if condition fails")]
		public bool m_skipFailureEvaluation = false;

        [HideInInspector]
        public ExpressionEval Gate;
        public ExpressionEval.eOperator opVal;

        public void Toggle()
        {
            if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null)
            {
                 var setValue = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(m_gameState);

               // A negative value read for the variable skips this toggle and leaves the objects
               // as they were.
               if(setValue >= 0)
               {
                    if (Gate.Eval())
                    {
                        for(int i=0; i<m_gameObjectList.Length; i++)
                        {
                            if (m_gameObjectList[i] != null)
                                m_gameObjectList[i].SetActive(m_toggleValue);
                        }
                    }
                    else
                    {
                        if (m_skipFailureEvaluation == false)
                        {
                            for(int i=0; i<m_gameObjectList.Length; i++)
                            {
                                if (m_gameObjectList[i] != null)
                                    m_gameObjectList[i].SetActive(!m_toggleValue);
                            }
                        }
                    }
               }
            }
        }
    }

    public ToggleParameters[] m_togglePerameters;
	
	bool m_setupDone = false;

	private void Awake()
    {
		Setup ();
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
		{
			T_A6E913D1.Instance.m_gameStateManager.OnValueChange += OnChange;
		}
	}

	private void OnDestroy() {
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
		{
			T_A6E913D1.Instance.m_gameStateManager.OnValueChange -= OnChange;
		}
	}

	void Setup()
	{
		if (m_setupDone == true)
			return;
		// Set before any work because EvaluateMeshToggle calls Setup while this is false; setting
		// it first stops that call from coming back in, such as when the checkpoint runs the
		// delegate.
		m_setupDone = true;

		CheckpointEventLogger.LogEvent (gameObject, delegate(int logger) {
		
			EvaluateMeshToggle ();

		}, 0);

		if (CheckpointEventLogger.s_currentEntryValues.Count > 0)
        {
			CheckpointEventLogger.PerformCheckpoint();
		}

		for (int i = 0; i < m_togglePerameters.Length; i++) {

			// Gates are built here from the inspector fields, so Gate is only usable once Setup
			// has run.
			m_togglePerameters [i].Gate = new ExpressionEval (m_togglePerameters [i].m_gameState, m_togglePerameters [i].m_gameStateValue, m_togglePerameters[i].opVal);

		}

		EvaluateMeshToggle ();

	}
	
	// Evaluates the toggle only and leaves the swap alone
	public void EvaluateMeshToggle()
    {
		if(m_togglePerameters != null)
        {
            if (!m_setupDone)
                Setup();

            for (int i = 0; i < m_togglePerameters.Length; i++)
            {
				if (m_togglePerameters [i] != null) {
				
					m_togglePerameters [i].Toggle ();
				
				}
			}
		}
	}

	public void EvaluateMeshSwap()
    {
		
	}

	private void OnChange(Core.StoryData.StoryValue _value)
    {
		for (int i = 0; i < m_togglePerameters.Length; i++)
        {

            if (_value is GameStateVariableModel)
            {
                var sv = _value as GameStateVariableModel;
               

                // Names match ignoring case, and other values are skipped.
                if (string.Equals(m_togglePerameters[i].m_gameState, sv.Name(), StringComparison.InvariantCultureIgnoreCase))
                {
                    m_togglePerameters[i].Toggle();
                }
            }
		}
	}
}
