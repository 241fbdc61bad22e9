/*
 * Pushes eight weights, each limited to -1..1 in the inspector, into a material as two Vector4
 * shader properties, weights 0–3 as "_WrinkleWeights03" and 4–7 as "_WrinkleWeights47". Each
 * Update compares the weights with cached copies of the last values sent and calls SetVector only
 * for a group that changed.
 */
using UnityEngine;

public class T_AFD88E6E : MonoBehaviour {

    public Material m_wrinkleMaterial = null;

    [Range(-1.0f, 1.0f)]
    public float m_wrinkleWeight0 = 0.0f;

    [Range(-1.0f, 1.0f)]
    public float m_wrinkleWeight1 = 0.0f;

    [Range(-1.0f, 1.0f)]
    public float m_wrinkleWeight2 = 0.0f;

    [Range(-1.0f, 1.0f)]
    public float m_wrinkleWeight3 = 0.0f;

    [Range(-1.0f, 1.0f)]
    public float m_wrinkleWeight4 = 0.0f;

    [Range(-1.0f, 1.0f)]
    public float m_wrinkleWeight5 = 0.0f;

    [Range(-1.0f, 1.0f)]
    public float m_wrinkleWeight6 = 0.0f;

    [Range(-1.0f, 1.0f)]
    public float m_wrinkleWeight7 = 0.0f;

    /// <summary>
    /// Last values sent for weights 0–3; since it starts at zero, the property is not set at all
    /// until one of these weights becomes non-zero.
    /// </summary>
    private Vector4 s_oldVector = Vector4.zero;
    private Vector4 s_oldVector2 = Vector4.zero;


    public void Update()
    {
        // Unity's implicit bool treats an unassigned or destroyed material as false, and the
        // caches then stay untouched until one is assigned.
        if (m_wrinkleMaterial)

        {
            if (s_oldVector.x != m_wrinkleWeight0 ||
            s_oldVector.y != m_wrinkleWeight1 ||
            s_oldVector.z != m_wrinkleWeight2 ||
            s_oldVector.w != m_wrinkleWeight3)
            {
                s_oldVector.x = m_wrinkleWeight0;
                s_oldVector.y = m_wrinkleWeight1;
                s_oldVector.z = m_wrinkleWeight2;
                s_oldVector.w = m_wrinkleWeight3;

                m_wrinkleMaterial.SetVector("_WrinkleWeights03", s_oldVector);
            }



            // The second group is checked on its own, so changing weight 5 alone re-sends only
            // "_WrinkleWeights47".
            if (s_oldVector2.x != m_wrinkleWeight4 ||
                s_oldVector2.y != m_wrinkleWeight5 ||
                s_oldVector2.z != m_wrinkleWeight6 ||
                s_oldVector2.w != m_wrinkleWeight7)
            {
                s_oldVector2.x = m_wrinkleWeight4;
                s_oldVector2.y = m_wrinkleWeight5;
                s_oldVector2.z = m_wrinkleWeight6;
                s_oldVector2.w = m_wrinkleWeight7;

                m_wrinkleMaterial.SetVector("_WrinkleWeights47", s_oldVector2);
            }
        }
    }
}
