/*
 * Trigger volume that crossfades the parent CriAudioEmitter to this component's cue and cue sheet
 * when the main character enters. The emitter is found in Start. On entry the emitter stops with a
 * fade-out, takes the new cue name, refreshes its cue bounds, takes the sheet, and plays with a
 * fade-in.
 */
using UnityEngine;
using _1A25B0A83;

[RequireComponent(typeof(BoxCollider))]
public class T_6680E267 : MonoBehaviour
{
    private CriAudioEmitter m_emitter;
    public string m_cueName = string.Empty;
    public CriAudioEmitter.eCueSheet m_CueSheetName = CriAudioEmitter.eCueSheet.Global;
    private Vector3 m_Offset = new Vector3(0, 0, 0);
    private Vector3 m_Position;
    public bool m_anchor;
    public float m_fadeOutTime = 1.0f;
    public float m_fadeInTime = 1.0f;
    private Color m_color;

    // Use this for initialization
    void Start()
    {
        // Searches this object first, then its ancestors, so a CriAudioEmitter on the same object
        // takes precedence.
        m_emitter = GetComponentInParent<CriAudioEmitter>();
        GetComponent<Collider>().isTrigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (T_A6E913D1.Instance != null)
        {
            if (T_A6E913D1.Instance.m_mainCharacter != null)
            {
                //Additional check due to an null exception in the log. Possibly could be a destoryed GameObject?
                if (!string.IsNullOrEmpty(m_cueName) && ((GameObject)other.gameObject).Equals(T_A6E913D1.Instance.m_mainCharacter.gameObject))
                {
                    // The crossfade runs only when the cue name or sheet differs, so re-entering a
                    // trigger that already matches the emitter leaves the current sound untouched.
                    if ((!string.Equals(m_cueName, m_emitter.m_cueName)) || ((m_CueSheetName != m_emitter.m_sheet)))
                    {
                        m_emitter.StopCriSound(false, m_fadeOutTime);
                        // The cue name is assigned before SetCueMinMax runs and the sheet after
                        // it. The play call comes last, once both new values are in place.
                        m_emitter.m_cueName = m_cueName;
                        m_emitter.SetCueMinMax();
                        m_emitter.m_sheet = m_CueSheetName;
                        m_emitter.PlayCriSound(false, m_fadeInTime);
                    }
                }
                else
                {
                    T_EF48DC26.WarningMsg("Please add a Cue Name for " + name + ": Will Not Crossfade");
                }
            }
        }
    }
}
