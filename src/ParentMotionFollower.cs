/*
 * Moves this object by a fraction of how far m_parentTransform has moved, measuring both from
 * their local positions at Awake.
 */
using UnityEngine;

public class ParentMotionFollower : MonoBehaviour {

    public Transform m_parentTransform;
    public float m_scale = 0.05f; //fraction of the parent's motion applied to this transform

    private Vector3 m_parentStartPosition, m_startPosition;

    public void Awake()
    {
        m_parentStartPosition = m_parentTransform.localPosition;
        m_startPosition = transform.localPosition;
    }

    public void Update()
    {
        Vector3 diff = m_parentTransform.localPosition - m_parentStartPosition;
        
        // With scale 0.05, a parent moved 100 units right shifts this object 5.
        transform.localPosition = diff * m_scale + m_startPosition;
    }
} 
