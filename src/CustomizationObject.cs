/*
 * A selectable outfit item in the customization scene. Awake pads the per-choice outfit list to
 * four entries and hides the item when ShouldShow fails. The customization window later calls
 * ShouldShow to decide which items join its list and ShouldHighlight to decide which items the
 * camera may highlight.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CustomizationCollider))]
public class CustomizationObject : T_A8FCC1F5
{
    [HideInInspector]
    public int m_Index;
    public int m_outfitVariable;
    public bool debugUnlockItem;

    public bool isDLCItem = false;
    public int DLCDialogChoiceObjectIndex = 0;
    [Tooltip("This array represents the outfit variable values for each dialog choice in order of choices: 0-Left 1-Right 2-Up(don't use) 3-Down        Should a value not be present, the value for Outfit Variable will be used")]
    public List<int> DLCChoiceVariables;

    public GameObject m_AnchorObj;

    public void Awake()
    {
        if(DLCChoiceVariables == null)
        {
            DLCChoiceVariables = new List<int>();
        }
        // Pads the list to four entries, one per dialog choice position, using m_outfitVariable,
        // so indexing 0..3 elsewhere stays in range. For example, [5] becomes [5, v, v, v] where v
        // is m_outfitVariable; lists of four or more are left as they are.
        if(DLCChoiceVariables.Count < 4)
        {
            for (int i = DLCChoiceVariables.Count; i < 4; ++i)
            {
                DLCChoiceVariables.Add(m_outfitVariable);
            }
        }

        // Items that fail ShouldShow start inactive. The window reactivates only the items that
        // pass its own checks.
        gameObject.SetActive(ShouldShow());
    }

    public bool ShouldShow()
    {
        // DLC items report visible here. The window filters them further by whether their dialog
        // choice has a usable option.
        if (isDLCItem)
        {
            return true;
        }
        
        // When neither the singleton nor its data manager is available, items default to visible.
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
        {
            return T_A6E913D1.Instance.m_gameDataManager.HasOutfit(m_outfitVariable);
        } else
        {
            return true;
        }
    }

    /// <summary>
    /// An item highlights if any of its four choice variables is an owned outfit. DLC items stop at
    /// that check, and other items fall back to their own outfit variable. With no data manager,
    /// nothing highlights.
    /// </summary>
    public bool ShouldHighlight()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameDataManager != null)
        {
            for (int i = 0; i < 4; ++i)
            {
                if(T_A6E913D1.Instance.m_gameDataManager.HasOutfit(DLCChoiceVariables[i]))
                {
                    return true;
                }
            }

            if (isDLCItem)
            {
                return false;
            }

            return T_A6E913D1.Instance.m_gameDataManager.HasOutfit(m_outfitVariable);
        }
        else
        {
            return false;
        }
    }
}
