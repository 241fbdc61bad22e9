/*
 * Each frame copies onto the attached Light either the default or the lower shadow resolution from
 * the shared graphics quality settings, as picked by the enum field. Start caches the Light first.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class T_5A67CFF9 : MonoBehaviour
{
	public enum ShadowResolution
	{
		kDefault,
		kLower,
	};

	public ShadowResolution m_shadowResolution;
	Light light;

	void Start () {
		light = GetComponent<Light>();
	}

	// Update is called once per frame
	void Update()
	{
		switch(m_shadowResolution)
		{
		case ShadowResolution.kDefault:
			light.shadowResolution = GraphicsQualitySettings.s_imGraphicsSettings.m_defaultShadowQuality;
			break;
		
		case ShadowResolution.kLower:
			light.shadowResolution = GraphicsQualitySettings.s_imGraphicsSettings.m_lowerShadowQuality;
			break;
		}
	}
}
