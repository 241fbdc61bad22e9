using UnityEngine;

/// <summary>
/// This script allwos the user to highlight certain objects.
/// </summary>
public class T_EE22C7E6 : T_A8FCC1F5 {

    public T_4679B25C.HighlightMode m_highlightMode = T_4679B25C.HighlightMode.kOutlineHatch;
    [Tooltip("Used when doing hatching")]
    public Vector2 m_hatchScale = new Vector2(1, 1);

    /// <summary>
    /// The mesh index within the selected object mesh list.
    /// </summary>
    public int meshIndex = -1;

    
    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        // Selection is reported to the highlight manager once, on the frame it begins; the
        // previous flag is updated only after that so the call never repeats while selected.
        if (m_isSelected && !m_oldSelectedValue)
        {
            if (T_4679B25C.s_highlightManager != null)
                T_4679B25C.s_highlightManager.SelectObject(this);
            
            m_oldSelectedValue = m_isSelected;
        }
    }

    protected void LateUpdate()
    {
        // Deselection is handled in LateUpdate, after Update has run, and again fires only once
        // per transition back to unselected.
        if (!m_isSelected && m_oldSelectedValue)
        {
            if (T_4679B25C.s_highlightManager != null)
                T_4679B25C.s_highlightManager.DeselectObject(this);
            m_oldSelectedValue = m_isSelected;
        }
    }

    /// <summary>
    /// Called when the model that this interactive item is apart of, needs to be rendered.
    /// </summary>
    public void OnWillRenderObject()
    {
    }
}
