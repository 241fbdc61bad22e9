/*
 * Serializable pair of a name string and a value between 0 and 1.
 */
using UnityEngine;
using Object = System.Object;

[System.Serializable]
public class T_515EE405
{
    public string m_aisacName = string.Empty;
    /// <summary>
    /// Range only limits the Inspector slider, so code can still assign values outside 0 to 1.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float m_aisacValue = 0.0f;
}
