using System;
using UnityEngine;

/// <summary>
/// Dual-use serialized component base class.
/// Hotspots can use this as the base class to use the same GUI feature of renaming a HotSpot
/// Some systems like Active Objects will use this to find the tag that controls them
/// </summary>
public class TagComponent : MonoBehaviour
{
    public string m_friendlyName;
    [HideInInspector]
    public string friendlyName;
    [Tooltip("Forces a tag to register itself under a postfix modified name if it has a duplicate. Only use this if you intend to identify this hotspot by prefix.")]
    public bool m_forceUnique;
   
    /// <summary>
    /// Have to fixup for old _friendlyName naming scheme.  Can now serialize as a field instead of private serialized.
    /// </summary>
    public void Awake()
    {
        // Copies the legacy field only when it has content and the current field is empty, so an
        // existing m_friendlyName always wins.
        if (!String.IsNullOrEmpty(friendlyName))
        {
            if (String.IsNullOrEmpty(m_friendlyName))
            {
                m_friendlyName = friendlyName;
            }
        }

        // Registration is skipped entirely when there is no GameManager or tag manager; Start
        // retries under the same condition.
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_tagManager != null)
        {
            if (!T_A6E913D1.Instance.m_tagManager.HasRegisteredTag(this)) // can get duplicate awake calls
            {
                T_A6E913D1.Instance.m_tagManager.RegisterTag(this);
            }
            else if (m_forceUnique)
            {
                // Each attempt appends a fresh GUID to the original name rather than stacking
                // GUIDs, and repeats until the tag manager reports no registration.
                string testName = m_friendlyName;
                //Forces registration under a guid appended copy of the current friendly name
                do
                {
                    m_friendlyName = testName + Guid.NewGuid().ToString();
                } while (T_A6E913D1.Instance.m_tagManager.HasRegisteredTag(this));

                T_A6E913D1.Instance.m_tagManager.RegisterTag(this);
            }
        }
    }

    public void OnDestroy()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_tagManager != null)
        {
            T_A6E913D1.Instance.m_tagManager.UnRegisterTag(this);
        }
    }

    /// <summary>
    /// If a tag is disabled on awake, it won't be created in the dictionary. Putting
    /// a register call here helps visibility for any disabled game objects with tags
    /// </summary>
    public void Start()
    {
        // The HasRegisteredTag check keeps this from registering a tag twice when Awake already
        // did so.
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_tagManager != null
             && !T_A6E913D1.Instance.m_tagManager.HasRegisteredTag(this))
        {
            T_A6E913D1.Instance.m_tagManager.RegisterTag(this);
        }
    }

    /// <summary>
    /// Have to fixup for old _friendlyName naming scheme.  Can now serialize as a field instead of private serialized.
    /// </summary>
    public void FixupNames()
    {
        if (!String.IsNullOrEmpty(friendlyName))
        {
            if (String.IsNullOrEmpty(m_friendlyName))
            {
                m_friendlyName = friendlyName;
            }
        }
    }
}
