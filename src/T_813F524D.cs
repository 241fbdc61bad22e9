/*
 * Trigger volume that asks the parent CriAudioEmitter to change its selector and label when the
 * main character enters. Start makes the box collider a trigger. If no emitter exists in this
 * object or its parents, Start destroys the game object.
 */
using UnityEngine;
using _1A25B0A83;

[RequireComponent(typeof(BoxCollider))]
public class T_813F524D : MonoBehaviour
{
    private CriAudioEmitter m_emitter;
    public string m_GameSwitchSelector = string.Empty;
    public string m_GameSwitchLabel = string.Empty;
    private Vector3 m_Offset = new Vector3(0, 0, 0);
    private Vector3 m_Position;
    public bool m_anchor;
    private Color m_color;

    // Use this for initialization
    void Start()
    {
        GetComponent<BoxCollider>().isTrigger = true;
        m_emitter = GetComponentInParent<CriAudioEmitter>();

        if (m_emitter == null)
        {
            // Destroy is deferred to the end of the frame, so the rest of Start still runs.
            Destroy(gameObject);
        }

        m_color = Color.cyan;
        m_Position = transform.position;
        // m_Offset receives the rotation angles rather than a positional offset.
        m_Offset = transform.eulerAngles;
    }

    void OnTriggerEnter(Collider other)
    {
        if (T_A6E913D1.Instance != null)
        {
            if (T_A6E913D1.Instance.m_mainCharacter != null)
            {
                // Either value alone is enough to call the emitter. The warning is logged only
                // when both are empty.
                if (!string.IsNullOrEmpty(m_GameSwitchSelector) || !string.IsNullOrEmpty(m_GameSwitchLabel))
                {
                    if (((GameObject)other.gameObject).Equals(T_A6E913D1.Instance.m_mainCharacter.gameObject))
                    {
                        m_emitter.ChangeSelectorLabel(m_GameSwitchSelector, m_GameSwitchLabel);
                    }
                }
                else
                {
                    T_EF48DC26.WarningMsg("Please add a Switch or label to " + name + ": Will not trigger");
                }
            }
        }
    }
}
