/*
 * Keeps one growing array of LightmapData built from every LevelLightmaps that registers, so
 * several level pieces can bring their own lightmaps into one scene. Each piece's textures are
 * appended after those already held, its renderers are renumbered to the new slots, and the whole
 * array is pushed to LightmapSettings. Reset empties the array so the next piece starts again at
 * slot 0.
 */
using UnityEngine;

public class LightmapManager
{

    static LightmapManager s_instance = null;

    LightmapData[] m_lightmapData;

    public static LightmapManager Singleton
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new LightmapManager();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Leaves LightmapSettings untouched; the old lightmaps stay applied until the next add
    /// replaces the array.
    /// </summary>
    public void Reset()
    {
        m_lightmapData = null;
    }

    /// <summary>
    /// m_textures sets the number of new slots and must not be null. m_texturesNear, when present,
    /// must be at least as long, or indexing throws.
    /// </summary>
    private void AddLightmapsPvt(LevelLightmaps lightmaps)
    {
        Texture2D[] textures = lightmaps.m_textures;

        int lightmapIndex = 0;
        MeshRenderer[] renderers;

        if (m_lightmapData == null)
        {
            m_lightmapData = new LightmapData[textures.Length];
        }
        else
        {
            // New slots start at the current length, and earlier entries are copied across so
            // renderers already renumbered still point at valid slots.
            lightmapIndex = m_lightmapData.Length;

            LightmapData[] oldData = m_lightmapData;
            int newLength = lightmapIndex + textures.Length;

            LightmapData[] newData = new LightmapData[newLength];

            for (var i = 0; i < lightmapIndex; i++)
            {
                newData[i] = oldData[i];
            }

            m_lightmapData = newData;
        }

        // Includes inactive children, so disabled renderers are renumbered too.
        renderers = lightmaps.transform.GetComponentsInChildren<MeshRenderer>(true);

        var textureIndex = 0;
        var renumbered = new System.Collections.Generic.HashSet<MeshRenderer>();
        // Example: with 2 slots already held and 3 new textures, the textures go to slots 2, 3 and
        // 4. A renderer baked against index 0 moves to 2 and one at 2 moves to 4, and the set
        // keeps the renderer moved to 2 from matching again when textureIndex reaches 2.
        while (textureIndex < textures.Length)
        {
            m_lightmapData[lightmapIndex] = new LightmapData();
            if (lightmaps.m_textures != null)
            {
                m_lightmapData[lightmapIndex].lightmapLight = lightmaps.m_textures[textureIndex];
            }
            else
            {
                m_lightmapData[lightmapIndex].lightmapLight = null;
            }

            if (lightmaps.m_texturesNear != null)
            {
                m_lightmapData[lightmapIndex].lightmapDir = lightmaps.m_texturesNear[textureIndex];
            }
            else
            {
                m_lightmapData[lightmapIndex].lightmapDir = null;
            }

            //iterate through all the rendereres attached to the gameobjects marked as Static like the level tiles
            foreach (MeshRenderer meshRenderer in renderers)
            {
                // Only this piece's renderers are renumbered, each once: a renderer already moved
                // to a later index is not matched again by a later textureIndex.
                if (meshRenderer.lightmapIndex == textureIndex && renumbered.Add(meshRenderer))
                {
                    meshRenderer.lightmapIndex = lightmapIndex;
                }
            }

            textureIndex++;
            lightmapIndex++;
        }

        // The whole array is reassigned each time, and the mode comes from the piece added last.
        LightmapSettings.lightmaps = m_lightmapData;
        LightmapSettings.lightmapsMode = lightmaps.m_lightmapMode;
    }

    /// <summary>
    /// Acts only if the Singleton property has already created the instance. It never creates one
    /// itself, so an add made before then is dropped.
    /// </summary>
    public static void AddLightmaps(LevelLightmaps lightmaps)
    {
        if (s_instance != null)
        {
            s_instance.AddLightmapsPvt(lightmaps);
        }
    }
}
