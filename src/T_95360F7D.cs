/*
 * Trigger volume that sets a CRI Atom game variable to a fixed value when the main character
 * enters. Start turns every attached collider into a trigger and records whether an ID was
 * configured. On entry the code looks up the variable's info and sets the value only if the engine
 * reports a name for that ID.
 */
using UnityEngine;
using _1A25B0A83;

[RequireComponent(typeof(BoxCollider))]
public class T_95360F7D : MonoBehaviour
{
    /// <summary>
    /// A value of -1 means unset. Start logs a warning for it, and OnTriggerEnter will not set
    /// anything.
    /// </summary>
    public int m_gameVariableID = -1;
    public float m_gameVarValue = 0;
    private Color m_color;
    public float m_alpha = 0.6f;
    private bool m_hasGameVar;

    // Use this for initialization
    void Start()
    {
        Collider[] listOfAllTheColliders = GetComponents<Collider>();

        for (int i = 0; i < listOfAllTheColliders.Length; ++i)
        {
            listOfAllTheColliders[i].isTrigger = true;
        }

        if (m_gameVariableID == -1)
        {
            T_EF48DC26.WarningMsg("Game Var is not set for: " + name);
            m_hasGameVar = false;
        }
        else
        {
            m_hasGameVar = true;
        }
        m_color = Color.magenta;
    }

    void OnTriggerEnter(Collider other)
    {
        // Any negative ID stops here. Start sets m_hasGameVar true for every ID except -1.
        if (m_gameVariableID >= 0)
        {
            if (T_A6E913D1.Instance != null)
            {
                if (T_A6E913D1.Instance.m_mainCharacter != null)
                {
                    if (((GameObject)other.gameObject).Equals(T_A6E913D1.Instance.m_mainCharacter.gameObject) && m_hasGameVar)
                    {
                        //Make sure the game variable exists in audio engine
                        CriAtomEx.GameVariableInfo gvInfo;
                        // The cast to ushort keeps only the low 16 bits, so an ID of 65536 would
                        // look up variable 0.
                        CriAtomEx.GetGameVariableInfo((ushort)m_gameVariableID, out gvInfo);

                        // An empty name from the lookup is treated as the variable not existing.
                        if (!string.IsNullOrEmpty(gvInfo.name))
                        {
                            // Casting to ushort before uint uses the same truncated ID that was
                            // looked up.
                            CriAtomEx.SetGameVariable((uint)(ushort)m_gameVariableID, m_gameVarValue);
                        }
                        else
                        {
                            T_EF48DC26.WarningMsg("GameVar does not exist");
                        }
                    }
                }
            }
        }
        else
        {
            T_EF48DC26.WarningMsg("Game Var is not set. WILL NOT TRIGGER " + name);
        }
    }
}
