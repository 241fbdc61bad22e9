using UnityEngine;
using _1A25B0A83;

/// <summary>
/// A trigger zone that starts or stops its parent room's ambience when the main character enters.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class T_A1B0FC6 : MonoBehaviour
{
    public bool m_play = true;
    /// <summary>
    /// RoomParent helps organize all of our emitters for 3d sound.
    /// </summary>
    private CriEmitterRoom m_parent;
    private BoxCollider _coll;

    void Start()
    {
        m_parent = GetComponentInParent<CriEmitterRoom>();

        if (m_parent == null)
        {
            T_EF48DC26.WarningMsg("No parent room found " + name);
        }

        _coll = GetComponent<BoxCollider>();

        if (_coll != null)
        {
            _coll.isTrigger = true;
        }
    }

    /// <summary>
    /// When hit, ask the parent to stop or start playing the sound.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (T_A6E913D1.Instance != null)
        {
            if (T_A6E913D1.Instance.m_mainCharacter != null)
            {
                if (((GameObject)other.gameObject).Equals(T_A6E913D1.Instance.m_mainCharacter.gameObject))
                {
                    //Make sure there is a room parent.
                    if (m_parent != null)
                    {
                        if (m_play)
                            m_parent.PlayRoom(-1L);
                        else
                            m_parent.StopRoom();
                    }
                }
            }
        }
    }
}
