/*
 * Pushes inspector-set shader values onto a list of materials whenever ApplyValues is called;
 * nothing runs on its own. Each override flag gates one group of shader properties, so a material
 * keeps its current value for any group whose flag is off.
 */
using UnityEngine;

public class MagicParticle_Setter : MonoBehaviour
{

    public Material[] m_materialsToApplyTo;
    public float m_rimScale = 1.0f;
    public float m_rimPower = 7.0f;
    public Vector4 m_scrollSpeed = new Vector4(1.0f, 3.0f, 1f, 1f);
    public bool m_overrideRim;
    public bool m_overrideSoftParticles;
    public float m_softParticlesFactor;
    public bool m_overrideScrollSpeed;
    public bool m_overrideTiling = true;
    public Vector3 m_tiling = new Vector3(.5f, .5f, .5f);
    public bool m_overrideFasdeDistances;
    public Vector2 m_fadeStartEnd;

    public void ApplyValues()
    {
        for (int x = 0; x < m_materialsToApplyTo.Length; x++)
        {
            SetMaterialValues(m_materialsToApplyTo[x]);
        }
    }

    void SetMaterialValues(Material _target)
    {
        if (m_overrideRim)
        {
            _target.SetFloat("_RimScale", m_rimScale);
            _target.SetFloat("_RimPow", m_rimPower);
        }

        if (m_overrideScrollSpeed)
        {
            _target.SetVector("_ScrollSpeed", m_scrollSpeed);
        }

        if (m_overrideSoftParticles)
        {
            _target.SetFloat("_InvFade", m_softParticlesFactor);
        }

        if (m_overrideFasdeDistances)
        {
            // Converting the Vector2 to a Vector4 sets z and w to zero, so only x and y carry the
            // fade start and end.
            Vector4 valCon = m_fadeStartEnd;
            _target.SetVector("_FadeDistance", valCon);
        }

        if (m_overrideTiling)
        {
            _target.SetVector("_TexTile", m_tiling);
        }

    }


}
