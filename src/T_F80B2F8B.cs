/*
 * Replaces the walk animations of any collider carrying T_C3DD66D9 while it is inside this
 * trigger, and resets them when it leaves. m_affectedColliders remembers which colliders were
 * changed, so each is changed once and only those are reset on exit.
 */
using UnityEngine;
using System.Collections.Generic;
public class T_F80B2F8B : MonoBehaviour
{
    // Var(s)
    public CharAnimController.eCharMoveAnim m_partialStickWalk = CharAnimController.eCharMoveAnim.kWalkSlow;
    public CharAnimController.eCharMoveAnim m_fullStickWalk = CharAnimController.eCharMoveAnim.kWalk;
    public CharAnimController.eCharMoveAnim m_shiftWalk = CharAnimController.eCharMoveAnim.kWalkFast;
    private HashSet<Collider> m_affectedColliders = new HashSet<Collider>();
    // OnTriggerEnter
    public void OnTriggerEnter(Collider other)
    {
        T_C3DD66D9 component = other.GetComponent<T_C3DD66D9>();
        if (component != null && component.DefaultAnimsInitialized())
        {
            component.SetWalkAnims(m_partialStickWalk, m_fullStickWalk, m_shiftWalk);
            m_affectedColliders.Add(other);
        }
    }
    // OnTriggerStay
    public void OnTriggerStay(Collider other)
    {
        // Catches colliders that entered before their default animations were initialized; once
        // added, they are skipped.
        if (!m_affectedColliders.Contains(other))
        {
            T_C3DD66D9 component = other.GetComponent<T_C3DD66D9>();
            if (component != null && component.DefaultAnimsInitialized())
            {
                component.SetWalkAnims(m_partialStickWalk, m_fullStickWalk, m_shiftWalk);
                m_affectedColliders.Add(other);
            }
        }
    }
    // OnTriggerExit
    public void OnTriggerExit(Collider other)
    {
        T_C3DD66D9 component = other.GetComponent<T_C3DD66D9>();
        // Colliders that were never changed, such as ones still uninitialized when they left, are
        // not reset.
        if (component != null && m_affectedColliders.Contains(other))
        {
            component.ResetWalkAnims();
            m_affectedColliders.Remove(other);
        }
    }
}
