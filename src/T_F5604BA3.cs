/*
 * Swaps material slots on a renderer according to game-state variables. Each entry names a slot
 * index, a replacement material and a list of variables. Init stores the slot's current material
 * as that entry's default and hooks Evaluate to the event manager's "evaluate" event and to a
 * checkpoint log callback. Evaluate puts the replacement in the slot when every listed variable
 * reads non-zero, and otherwise restores the default.
 */
using UnityEngine;

public class T_F5604BA3 : MonoBehaviour
{
    [System.Serializable]
    public class T_235E4610
    {
        public string[] m_variables;
        public Material m_material;

        [HideInInspector]
        public Material m_defaultMaterial;

        /// <summary>
        /// -1 means no slot, and Init only records a default for an index from 0 to the material
        /// count minus one, so an out-of-range index leaves the entry skipped by Evaluate.
        /// </summary>
        public int m_materialIdx = -1;
    }

    public Renderer m_meshToChange;

    private const string k_materialEvent = "material";

    public T_F5604BA3.T_235E4610[] m_extraMaterials;

    private bool m_initialised = false;

    public void Start()
    {
        Init();
    }

    private void Init()
    {
        // Init runs from Start and again from every Evaluate, so this flag keeps the defaults from
        // being captured twice and the callbacks from being registered twice.
        if (m_initialised)
        {
            return;
        }
        // If either the entries or the renderer is missing, the flag stays false and a later
        // Evaluate call retries the whole setup.
        if (m_extraMaterials != null && m_meshToChange != null)
        {
            // Renderer.materials hands back an array whose changes take effect only when assigned
            // back, which is why Evaluate reassigns it after each edit.
            Material[] copy = m_meshToChange.materials;

            for (int i = 0; i < m_extraMaterials.Length; i = i + 1)
            {
                if (m_extraMaterials[i] != null && copy.Length > m_extraMaterials[i].m_materialIdx && m_extraMaterials[i].m_materialIdx > -1)
                {
                    m_extraMaterials[i].m_defaultMaterial = copy[m_extraMaterials[i].m_materialIdx];
                }
            }

            // register with event manager
            if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
            {
                T_A6E913D1.Instance.m_eventManager.RegisterCallback("evaluate", OnEvent);
            }
            // The callback is logged under the object name plus "CharacterSwap" and ignores its
            // int argument, always running a full Evaluate.
            CheckpointEventLogger.LogEvent(base.gameObject, (int value) =>
            {
                Evaluate();
            }, 0, this.gameObject.name + "CharacterSwap");

            // While a level load is in progress, a checkpoint is performed right after this
            // object's callbacks are registered.
            if (T_A6E913D1.Instance.m_levelManager.LoadInProgress)
            {
                CheckpointEventLogger.PerformCheckpoint();
            }

            // finished setting up this material
            m_initialised = true;
        }
    }

    // unregister from the event manager and event log
    private void OnDestroy()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
        {
            T_A6E913D1.Instance.m_eventManager.RemoveCallback("evaluate", OnEvent);
        }
        if (base.gameObject != null)
        {
            CheckpointEventLogger.TryRemoveEventLogs(base.gameObject);
        }
    }

    /// <summary>
    /// Evaluate a material in the material array, and decide if you need a different material
    /// </summary>
    public void Evaluate()
    {
        if (m_extraMaterials != null && m_meshToChange != null)
        {
            Init();

            for (int i = 0; i < m_extraMaterials.Length; i = i + 1)
            {
                // Entries without a captured default, without a slot, or with no variables are
                // left untouched.
                if (m_extraMaterials[i] != null &&
                   m_extraMaterials[i].m_defaultMaterial != null &&
                   m_extraMaterials[i].m_materialIdx != -1 &&
                    m_extraMaterials[i].m_variables != null &&
                   m_extraMaterials[i].m_variables.Length > 0)
                {
                    bool allSet = true;

                    //go through each variable needed to make this body appear, if it's got ALL of these, it's a pass 
                    for (int j = 0; j < m_extraMaterials[i].m_variables.Length; j++)
                    {
                        // Only a value of exactly 0 counts as unset; with variables a=1 and b=0
                        // the loop stops at b and the default is restored.
                        int val = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(m_extraMaterials[i].m_variables[j]);

                        if (val == 0)
                        {
                            allSet = false;
                            break;
                        }
                    }
                    if (allSet)
                    {
                        // Read, replace one slot, then write the whole array back.
                        Material[] copy = m_meshToChange.materials;
                        copy[m_extraMaterials[i].m_materialIdx] = m_extraMaterials[i].m_material;
                        m_meshToChange.materials = copy;
                    }
                    else
                    {
                        Material[] copy = m_meshToChange.materials;
                        copy[m_extraMaterials[i].m_materialIdx] = m_extraMaterials[i].m_defaultMaterial;
                        m_meshToChange.materials = copy;
                    }
                }
            }
        }
    }

    private void OnEvent(string eventArg)
    {
        // Trimming lets " Material " match, and the comparison ignores case.
        eventArg = eventArg.Trim();

        if (eventArg.Equals(k_materialEvent, System.StringComparison.OrdinalIgnoreCase))
        {
            Evaluate();
        }
    }
}
