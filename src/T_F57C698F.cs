/// <summary>
/// Scales one light's intensity from the value it had at Awake, through a static instance that the
/// last awakened copy sets and OnDestroy clears. It listens for game-mode changes and restores the
/// default intensity whenever the game leaves free-roam mode.
/// </summary>
public class T_F57C698F : UnityEngine.MonoBehaviour
{
    private float m_defaultIntensity;
    public UnityEngine.Light lightToAdj;
    private static T_F57C698F m_instance;

    public static T_F57C698F Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;

        if (lightToAdj != null)
        {
            m_defaultIntensity = lightToAdj.intensity;            
        }

        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameModeManager != null)
        {
            T_A6E913D1.Instance.m_gameModeManager.RegisterOnModeChanged(OnModeChanged);
        }
    }

    void OnModeChanged(eGameMode curMode, eGameMode prevMode)
    {
        if (prevMode == eGameMode.kFreeRoam)
        {
            if (lightToAdj != null)
            {
                lightToAdj.intensity = m_defaultIntensity;
            }
        }
    }

    public void AdjustIntensity(float scale)
    {
        if (lightToAdj != null)
        {
            // A scale of 0.5 on a default of 2 gives 1; a scale the helper judges equal to zero,
            // within 0.001, also disables the light.
            lightToAdj.intensity = m_defaultIntensity * scale;

			if (_1A25B0A83.T_EBF8CB7E.FloatEqual (scale, 0f, 0.001f)) {
				Instance.lightToAdj.enabled = false;
			} else {
				if (!Instance.lightToAdj.enabled) {
					Instance.lightToAdj.enabled = true;
				}
			}
        }
    }

    private void OnDestroy()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameModeManager != null)
        {
            T_A6E913D1.Instance.m_gameModeManager.UnregisterOnModeChanged(OnModeChanged);
        }

        m_instance = null;
    }
}
