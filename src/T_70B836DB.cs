/// <summary>
/// Borrows the main camera's sun-shafts image effect while this component is enabled. The first
/// Update with a flare source saves the effect's enabled flag, sun transform, colour and threshold
/// and replaces them with this component's values, and OnDisable writes the saved values back.
/// </summary>
public class T_70B836DB : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform m_flareSource;
    public UnityEngine.Color m_thresholdColor;
    public UnityEngine.Color m_shaftsColor;

    private UnityStandardAssets.ImageEffects.SunShafts m_sunSafts;
    private UnityEngine.Transform m_savedSunTransform;
    private UnityEngine.Color m_savedSunColor;
    private UnityEngine.Color m_savedSunThreshold;
    private bool m_wasEffectsEnabled;

    void Start()
    {
    }

    void Update()
    {

        // Settings are captured after each enable; OnDisable clears the cached reference so
        // this block runs again.
        if (m_sunSafts == null && m_flareSource!=null)
        {
            // MainCameraUtility.main must be set once a flare source is assigned, since it is
            // dereferenced without a check.
            m_sunSafts = MainCameraUtility.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.SunShafts>();
            
            if (m_sunSafts != null)
            {
                m_wasEffectsEnabled = m_sunSafts.enabled;
                m_savedSunColor = m_sunSafts.sunColor;
                m_savedSunThreshold = m_sunSafts.sunThreshold;
                m_savedSunTransform = m_sunSafts.sunTransform;

                m_sunSafts.enabled = true;
                m_sunSafts.sunTransform = m_flareSource;
                m_sunSafts.sunColor = m_shaftsColor;
                m_sunSafts.sunThreshold = m_thresholdColor;
            }
        }
    }


    /// <summary>
    /// Restores exactly what Update saved, including whether the effect was enabled before.
    /// </summary>
    private void OnDisable()
    {
        if (m_sunSafts != null)
        {
            m_sunSafts.enabled = m_wasEffectsEnabled;
            m_sunSafts.sunTransform = m_savedSunTransform;
            m_sunSafts.sunColor = m_savedSunColor;
            m_sunSafts.sunThreshold = m_savedSunThreshold;
            m_sunSafts = null;
        }
    }
}
