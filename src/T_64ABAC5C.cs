/// <summary>
/// Fades one light fixture on and off. TurnOn and TurnOff only set a fade direction. Update counts
/// the fade down on the light-show clock and lerps the main light, the bounce light and the glow
/// colour between black and the values captured at Start, and UpdateVisuals pushes them out. A
/// finished fade-out deactivates the GameObject, and TurnOn reactivates it from black.
/// </summary>
public class T_64ABAC5C : UnityEngine.MonoBehaviour
{
    private enum State
    {
        kOn,
        kOff,
        kFadeingIn,
        kFadingOut
    }

    public UnityEngine.Light m_mainLight;
    public UnityEngine.Light m_bounceFake;
    public UnityEngine.Renderer m_glowSphere;
    public UnityEngine.Renderer m_emissive;
    public float m_fadeTime = 0.15f;
    private float m_mainLightDefIntensity;
    private float m_currentMainLightIntensity;
    private float m_bounceFakeLightDefIntensity;
    private float m_bounceFakeCurrentIntensity;
    private UnityEngine.Color m_defSphereColor;
    private UnityEngine.Color m_currentSphereColor;
    private float m_elapsedTime;
    private UnityEngine.Renderer m_renderer;
    private T_365B4771 m_parentSetWidget;
    private State m_state;

    
    private void Start()
    {
        m_state = State.kOn;

        // A zero fade time would divide by zero when Update computes the lerp fraction, so a small
        // positive default replaces it.
        if (m_fadeTime <= 0)
        {
            m_fadeTime = 0.045f;
        }

        // Walks from this object up through its parents and stops at the first one that carries
        // the set widget.
        for (UnityEngine.Transform t = transform; t != null && m_parentSetWidget == null; t = t.parent)
        {
            m_parentSetWidget = t.GetComponent<T_365B4771>();
        }
        

        if (m_mainLight != null)
        {
            m_mainLightDefIntensity = m_mainLight.intensity;
        }
        if (m_bounceFake != null)
        {
            m_bounceFakeLightDefIntensity = m_bounceFake.intensity;
        }
        if (m_glowSphere != null)
        {
            m_renderer = m_glowSphere.GetComponent<UnityEngine.Renderer>();
            if (m_renderer != null)
            {
                // The default glow colour comes from the shared material, read before
                // UpdateVisuals writes per-renderer copies.
                m_defSphereColor = m_renderer.sharedMaterial.GetColor("_Color");
            }
        }
    }

    public void TurnOffImmediately()
    {
        m_currentMainLightIntensity = 0;
        m_bounceFakeCurrentIntensity = 0;
        m_currentSphereColor = UnityEngine.Color.black;

        UpdateVisuals();

        m_state = State.kOff;
        gameObject.SetActive(false);
    }

    public void TurnOn()
    {
        if (m_state == State.kOn)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            m_currentMainLightIntensity = 0;
            m_bounceFakeCurrentIntensity = 0;
            m_currentSphereColor = UnityEngine.Color.black;

            gameObject.SetActive(true);

            UpdateVisuals();
        }

        // Mirrors the remaining fade time so a reversed fade continues from the current
        // brightness. With a 0.15 s fade and 0.05 s left of a fade-out (brightness 0.33), 0.10 s
        // is left of the fade-in, whose brightness 1 - 0.10/0.15 is also 0.33. From the off state,
        // 0 becomes the full fade time.
        m_elapsedTime = m_fadeTime - m_elapsedTime;

        m_state = State.kFadeingIn;
    }

    public void TurnOff()
    {
        if (m_state == State.kOff)
        {
            return;
        }

        m_elapsedTime = m_fadeTime - m_elapsedTime;
        m_state = State.kFadingOut;
    }

    private void Update()
    {
        float lerpVal = 0;

        if (m_state == State.kFadeingIn || m_state == State.kFadingOut)
        {
            // Uses the light-show step, so fades freeze while the game is paused.
            m_elapsedTime -= T_3C522AE5.s_deltaLightTime;
            if (m_elapsedTime <= 0f)
            {
                m_elapsedTime = 0;

                if (m_state == State.kFadeingIn)
                {
                    m_state = State.kOn;
                }
                else
                {
                    m_state = State.kOff;
                    gameObject.SetActive(false);
                }

            }

            // m_elapsedTime is the time remaining, so for a fade-out the fraction is the
            // brightness directly, and for a fade-in it is flipped; a finished fade-in gives 1 and
            // a finished fade-out gives 0.
            lerpVal = m_elapsedTime / m_fadeTime;

            if (m_state == State.kFadeingIn || m_state == State.kOn)
            {
                lerpVal = 1 - lerpVal;
            }

            m_currentMainLightIntensity = UnityEngine.Mathf.Lerp(0, m_mainLightDefIntensity, lerpVal);
            m_bounceFakeCurrentIntensity = UnityEngine.Mathf.Lerp(0, m_bounceFakeLightDefIntensity, lerpVal);
            m_currentSphereColor = UnityEngine.Color.Lerp(UnityEngine.Color.black, m_defSphereColor, lerpVal);

            UpdateVisuals();
        }
    }

    private void UpdateVisuals()
    {
        if (m_mainLight != null)
        {
            m_mainLight.intensity = m_currentMainLightIntensity;
        }

        if (m_bounceFake != null)
        {
            m_bounceFake.intensity = m_bounceFakeCurrentIntensity;
        }

        if (m_renderer != null)
        {
            // Renderer.material gives this renderer its own material instance, so the colour
            // change does not reach other objects that share the material.
            m_renderer.material.SetColor("_Color", m_currentSphereColor);
        }

        if (m_emissive != null)
        {
            m_emissive.material.SetColor("_Color", m_currentSphereColor);
        }
    }
}
