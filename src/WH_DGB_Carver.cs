/*
 * Re-triggers NavMesh carving on an obstacle each time the game mode leaves free roam. Start finds
 * the obstacle and subscribes to mode changes, and OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections;

public class WH_DGB_Carver : MonoBehaviour {

	public UnityEngine.AI.NavMeshObstacle m_obstacleToCarve;
	
	void Start()
    {
        if (m_obstacleToCarve == null)
        {
            m_obstacleToCarve = GetComponent<UnityEngine.AI.NavMeshObstacle>();
            if (m_obstacleToCarve == null)
            {
                this.enabled = false;
                return;
            }
        }

        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameModeManager != null)
        {
			T_A6E913D1.Instance.m_gameModeManager.RegisterOnModeChanged(OnModeChange);
        }
    }

	public void OnModeChange (eGameMode _newMode, eGameMode _oldMode) {

        if (m_obstacleToCarve == null)
            this.enabled = false;

        if (!this.gameObject.activeInHierarchy || !this.enabled || !m_obstacleToCarve.enabled)
            return;

		// The coroutine runs on T_A6E913D1.Instance, not on this component.
		if(_oldMode == eGameMode.kFreeRoam)
			T_A6E913D1.Instance.StartCoroutine (carveFail());
    }

    /// <summary>
    /// Carving goes off for one frame and back on, then a 0.01 move threshold for one frame, ending
    /// at 100 so only moves over 100 units re-carve.
    /// </summary>
    IEnumerator carveFail()
    {
        m_obstacleToCarve.carving = false;
        yield return null;
        m_obstacleToCarve.carving = true;
        m_obstacleToCarve.carvingMoveThreshold = .01f;
        yield return null;
        m_obstacleToCarve.carvingMoveThreshold = 100f;
    }
	
	public void OnDestroy() {
		
		// unregister from the game mode manager
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameModeManager != null)
        {
			T_A6E913D1.Instance.m_gameModeManager.UnregisterOnModeChanged(OnModeChange);
		}

	}
}
