/*
 * Editor-run component holding prefab tags and a shader folder path; its asset-modification hook
 * does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class T_37C26D59 : MonoBehaviour, ST_IAssetModificationProcessable
{
    public List<string> m_prefabTags;

    public const string c_validShaderPath = "Assets/Published/Resources/Shaders";

    public void ProcessAssetModification()
    {

    }
}
