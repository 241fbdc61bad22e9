/*
 * Keeps a scene's shadow setup in step with this component's fields. Start applies the main
 * directional light's shadow resolution from GraphicsQualitySettings and warms up an optional
 * shader variant collection. Update then re-applies that resolution, the shadow distance, the
 * cascade count and the cascade splits to QualitySettings every frame, writing each value only
 * when it differs. UpdateTagDictionary separately gathers the TagComponents found under the
 * scene's root objects and renames duplicates in place, so that m_tagsNames ends up holding
 * distinct names.
 */
using _1A25B0A83;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class IMScene : MonoBehaviour
{
    public IMScene()
    {
    }

    /// <summary>
    /// Rebuilt from scratch by UpdateTagDictionary; holds each non-null friendly name after
    /// duplicates were renamed.
    /// </summary>
    public List<string> m_tagsNames = new List<string>();
    public LightProbes m_lightProbes;
    public bool m_fogEnabled;
    public Color m_fogColor;
    public float m_fogDensity;
    public float m_fogEndDistance;
    public FogMode m_fogMode;
    public float m_fogStartDistance;
    public Texture2D[] m_reminderTextures;
    public Light m_mainDirectionalLight;
    [Range(1f, 100f)]
    public float m_shadowDistance = 30f;
    [Range(0f, 4f)]
    public int m_shadowCascades = 4;
    [Range(0f, 100f)]
    public float m_cascade2Split = 40f;
    /// <summary>
    /// Each component is the percentage of shadow distance covered by one cascade segment, not a
    /// cumulative boundary; Update turns the three values into running sums.
    /// </summary>
    public Vector3 m_cascade4Split = new Vector3(6f, 11.6f, 23.3f);
    [Tooltip("Create shader variant for this level in StoryTeller while running game in Editor. Save it to Published/ShaderVariants")]
    public ShaderVariantCollection m_shaderVariants;

    /// <summary>
    /// The quality setting is read every frame, so a change to m_mainDirectionalshadowQuality
    /// reaches the light without a reload.
    /// </summary>
    public void Update()
    {
        if (m_mainDirectionalLight && m_mainDirectionalLight.shadowResolution != GraphicsQualitySettings.s_imGraphicsSettings.m_mainDirectionalshadowQuality)
        {
            m_mainDirectionalLight.shadowResolution = GraphicsQualitySettings.s_imGraphicsSettings.m_mainDirectionalshadowQuality;
        }

        if (QualitySettings.shadowDistance != m_shadowDistance)
        {
            QualitySettings.shadowDistance = m_shadowDistance;
        }

        if (QualitySettings.shadowCascades != m_shadowCascades)
        {
            QualitySettings.shadowCascades = m_shadowCascades;
        }

        // Any cascade count other than 2, including 1, takes the four-way split branch.
        if (QualitySettings.shadowCascades > 0)
        {
            if (QualitySettings.shadowCascades == 2)
            {
                float temp2 = this.m_cascade2Split / 100f;
                if (temp2 != QualitySettings.shadowCascade2Split)
                {
                    QualitySettings.shadowCascade2Split = temp2;
                }
            }
            else
            {
                // With the default (6, 11.6, 23.3) this gives (0.06, 0.116, 0.233), and the
                // running sums make it (0.06, 0.176, 0.409).
                Vector3 temp4 = this.m_cascade4Split / 100f;
                temp4.y = temp4.x + temp4.y;
                temp4.z = temp4.y + temp4.z;
                if (temp4 != QualitySettings.shadowCascade4Split)
                {
                    QualitySettings.shadowCascade4Split = temp4;
                }
            }
        }
    }

    private void Start()
    {
        if (m_mainDirectionalLight)
        {
            m_mainDirectionalLight.shadowResolution = GraphicsQualitySettings.s_imGraphicsSettings.m_mainDirectionalshadowQuality;
        }

        if (m_shaderVariants != null)
        {
            // The warm-up is bracketed by StartProfile and EndProfile calls that use the same
            // label.
            T_7BE56BD9.StartProfile("ShaderWarmup", true);
            m_shaderVariants.WarmUp();
            T_7BE56BD9.EndProfile("ShaderWarmup");
        }
    }

    public void UpdateTagDictionary()
    {
        if (gameObject)
        {
            m_tagsNames.Clear();

            // GetComponentsInChildren fills a fresh list per root, and the results are appended in
            // root order, which decides which duplicate keeps the plain name.
            List<TagComponent> allSceneTags = new List<TagComponent>();
            GameObject[] rootObjects = gameObject.scene.GetRootGameObjects();
            // find root objects, then search downward for tags
            for (int j = 0; j < rootObjects.Length; j++)
            {
                List<TagComponent> tags = new List<TagComponent>();
                rootObjects[j].GetComponentsInChildren<TagComponent>(tags);
                allSceneTags.AddRange(tags);
            }

            // For three tags named "Door": the first is added as is, the second becomes "Door-01"
            // and count goes to 2, and the third becomes "Door-02" and count goes to 3.
            int count = 1;//start at one because the first name doesn't need numbering
            for (int i = 0; i < allSceneTags.Count; i++)
            {
                // Tags with a null name are skipped and not recorded; empty strings are recorded
                // like any other name.
                if (allSceneTags[i].m_friendlyName != null)
                {
                    bool autoRenamed = false;

                    // If the suffixed name also collides, a further suffix is appended using the
                    // counter that was already bumped, e.g. "Door-02" then "Door-02-03".
                    while (m_tagsNames.Contains(allSceneTags[i].m_friendlyName))
                    {
                        allSceneTags[i].m_friendlyName = allSceneTags[i].m_friendlyName + "-" + count.ToString("D2");
                        if (!autoRenamed)
                        {
                            count++;
                            autoRenamed = true;
                        }
                    }

                    //add the new tag name to the list
                    m_tagsNames.Add(allSceneTags[i].m_friendlyName);
                }
            }

            // count - 1 is the number of tags that were renamed.
            if (count > 1)
            {
                _1A25B0A83.T_EF48DC26.WarningMsg("Warning in IMScene.UpdateTagDictionary(), found " + (count - 1) + " tags with identical names.\n" + "These tags have been auto-renamed.");
            }
        }
        else
        {
            _1A25B0A83.T_EF48DC26.WarningMsg("Warning in IMScene.UpdateTagDictionary - IMScene not attached to valid game object.");
        }
    }

    public void ApplyFogSettings()
    {
    }
}
