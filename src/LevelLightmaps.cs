/*
 * Stores a level piece's lightmap textures and mode, and on Start hands itself to LightmapManager
 * for merging.
 */
using UnityEngine;

public class LevelLightmaps : MonoBehaviour {

    public Texture2D[] m_textures;
    public Texture2D[] m_texturesNear;
    public LightmapsMode m_lightmapMode = LightmapsMode.CombinedDirectional;

    void Start()
    {
        LightmapManager.AddLightmaps(this);
    }

}
