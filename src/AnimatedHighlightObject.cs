using UnityEngine;

public class AnimatedHighlightObject : T_A8FCC1F5
{
    private MeshRenderer m_renderer;
    public Vector2 m_animSpeed;
    private float m_frameTimer = 0.0f;
    public Material m_highlightMaterial;

    protected override void Start()
    {
        base.Start();

        m_renderer = base.gameObject.GetComponent<MeshRenderer>();
        if (m_renderer == null)
            m_renderer = base.gameObject.GetComponentInChildren<MeshRenderer>();

        if (m_renderer != null)
        {
            // The highlight mesh starts visible only if the object is already selected.
            m_renderer.enabled = m_isSelected;
        }
    }

    private void RandomizeFrame()
    {
        m_frameTimer = Random.Range(this.m_animSpeed.x, this.m_animSpeed.y);
        // The end of the range is exclusive for integers, so the frame is 0 to 6.
        this.m_highlightMaterial.SetFloat("_Frame", (float)Random.Range(0, 7));
    }

    protected override void Update()
    {
        // This reacts to a change in selection, with m_oldSelectedValue holding the last applied state.
        if(m_isSelected != m_oldSelectedValue)
        {
            if(m_renderer != null)
            {
                m_renderer.enabled = m_isSelected;

                RandomizeFrame();

                if(m_isSelected)
                {
                    T_4679B25C.s_highlightManager.SelectObject(this);
                    // Only selection is recorded here. Deselection is left for LateUpdate, so this
                    // branch runs again each frame until then.
                    m_oldSelectedValue = m_isSelected;
                }
            }
        }

        if(m_isSelected)
        {
            m_frameTimer -= Time.deltaTime;
            // Each time the timer drains, a new random interval within m_animSpeed starts and a
            // new frame is picked.
            if(m_frameTimer < 0.0f)
                RandomizeFrame();
        }
    }

    protected void LateUpdate()
    {
        if(!m_isSelected && m_oldSelectedValue)
        {
            T_4679B25C.s_highlightManager.DeselectObject(this);
            // No null check on the renderer is made here. This point is reached only after
            // m_oldSelectedValue was set, which Update does only when a renderer exists.
            m_renderer.enabled = m_isSelected;
            m_oldSelectedValue = m_isSelected;
        }
    }
}
