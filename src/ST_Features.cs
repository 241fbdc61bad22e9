/*
 * Stores per-scene fog, background, amusement-park blend and bloom settings as serialized fields.
 * ApplySettings copies only the fog and background groups into Unity's global RenderSettings. The
 * amusement-park and bloom fields are not read by this class, and the asset-modification hook is
 * empty.
 */
using UnityEngine;

public class ST_Features : MonoBehaviour, ST_IAssetModificationProcessable
{
	//Fog
	public bool m_fog = false;
	public Color m_fogColor = Color.black;
	public FogMode m_fogMode = FogMode.Linear;
	public float m_fogDensity = 0.01f;
	public float m_fogStartDistance = 10.0f;
	public float m_fogEndDistance = 100.0f;

	//Background
	public Color m_ambientColor = Color.black;
	public Material m_skyboxMaterial = null;
	public float m_haloStrength = 0;
	public float m_flareStrength = 0;
	public float m_flareFadeSpeed = 0;

	//Amusement Park
	public float m_ampBlendAmount = 0.0f;
	public float m_ampExitVolumeBlendTime = 1.0f;
	/// <summary>
	/// A mask of -1 has every bit set, so every layer is included by default.
	/// </summary>
	public LayerMask m_ampVolumeCollisionMask = -1;

	public Texture m_ampLutTexture = null;
	public Texture m_ampLutBlendTexture = null;
	public Texture m_ampMaskTexture = null;

	public bool m_ampUseVolumes = false;
	public Transform m_ampTriggerVolumeProxy = null;

	//Bloom
	public Texture2D m_bloomLensDirtTexture = null;
	public float m_bloomBloomIntensity = 0.05f;
	public float m_bloomLensDirtIntensity = 0.05f;

	public void ProcessAssetModification()
    {
    }

	/// <summary>
	/// Overwrites the global values each time it is called, so the scene keeps whichever
	/// ST_Features applied last. A null skybox material leaves RenderSettings with no skybox.
	/// </summary>
	public void ApplySettings()
	{
		RenderSettings.fog = m_fog;
		RenderSettings.fogColor = m_fogColor;
		RenderSettings.fogMode = m_fogMode;
		RenderSettings.fogDensity = m_fogDensity;
		RenderSettings.fogStartDistance = m_fogStartDistance;
		RenderSettings.fogEndDistance = m_fogEndDistance;
		
		RenderSettings.ambientLight = m_ambientColor;
		RenderSettings.skybox = m_skyboxMaterial;
		RenderSettings.haloStrength = m_haloStrength;
		RenderSettings.flareStrength = m_flareStrength;
		RenderSettings.flareFadeSpeed = m_flareFadeSpeed;
	}
}
