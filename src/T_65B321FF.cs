/*
 * Component that holds one CriSoundInstance for its game object. On destruction it logs the object
 * and parent names, then releases the stored instance's 3D source and clears the reference.
 */
using UnityEngine;
using System;
using _1A25B0A83;

public class T_65B321FF : MonoBehaviour {
    //HACK storing a reference to a voice here, these gameobjects are only for 3d sounds. 
    public CriSoundInstance Voice
    {
        get
        {
            return m_Voice;
        }
        set
        {
            // Only the first non-null assignment is kept. Later ones are ignored until OnDestroy
            // clears the field.
            if (m_Voice != null)
                return;

            m_Voice = value;
        }
    }
    CriSoundInstance m_Voice;

    void OnDestroy()
    {
        T_EF48DC26.WarningMsg("The Audio Source GameObject was destroyed! Object name: " + gameObject.name);
        string parent = "Parent was: ";
        parent += transform.parent != null ? transform.parent.name : "No Parent";
        T_EF48DC26.WarningMsg(parent);
        
        if (m_Voice != null)
        {
            m_Voice.Dispose3DSource();
        }
        else
        {
            T_EF48DC26.WarningMsg("The voice for "+ name + " was null!");
        }
        m_Voice = null;
    }
}
