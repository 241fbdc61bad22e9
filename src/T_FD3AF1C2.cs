using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A highlight link that can pass its state to every tag whose name starts with a channel prefix.
/// </summary>
[RequireComponent(typeof(TagComponent))]
public class T_FD3AF1C2 : MonoBehaviour
{
    /// <summary>
    /// The UI effect applied. This is applied to the object that the ST_Tag is points to, so specifying the component is all that is needed.
    /// This object may be on the same game object as this class if it is registered with the ST_Tag component that shares a game object with this one,
    /// otherwise this is the child of the ST_Tag component on the linked game object or one of its children.
    /// </summary>
    public T_A8FCC1F5 m_highlight;

    /// <summary>
    /// decides whether this instance acts as a receiver or sender.
    /// If yes on send, then this instance will work
    /// </summary>
    [HideInInspector]
    public bool m_send = false;

    /// <summary>
    /// The prefix to search against all other ST_Tags
    /// If the tag starts with the prefix, it will recieve the highlight call
    /// </summary>
    [Tooltip("When in Send Mode, this string must match the beginning characters of the ST_Tag on all ST_ParallelHighlight game objects that will receive from this component")]
    public string m_channelPrefix = string.Empty;

    /// <summary>
    /// turns on or off the highlight shader(s) on the tagged object; 
    /// otherwise, if there is an m_highlight then it will trigger that
    /// and pass on the call through the tagmanager
    /// </summary>
    public void Trigger(bool b)
    {
        if (m_highlight != null)
        {
            // The local highlight is always applied first, whether or not this instance sends.
            m_highlight.UISelect(b);
        }

        if (m_send)
        {
            if (T_A6E913D1.Instance != null)
            {
                List<TagComponent> t_tag = T_A6E913D1.Instance.m_tagManager.GetTagsFromPrefix(m_channelPrefix);

                // Every receiver calls Trigger in turn, so a receiver that also sends passes the
                // call on; prefixes that lead back into each other will recurse.
                for (int i = 0; i < t_tag.Count; ++i)
                {
                    T_FD3AF1C2 highlight = t_tag[i].GetComponent<T_FD3AF1C2>();
                    if (highlight != null && highlight != this)
                    {
                        highlight.Trigger(b);
                    }
                }
            }
        }
    }
}
