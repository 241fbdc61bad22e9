/*
 * Runs in edit mode and in play. Setting the inspector flag makes the next Update scan every Light
 * once and warn for each non-baked light whose culling mask leaves out any layer other than the
 * four named ones.
 */
using UnityEngine;
using _1A25B0A83;

[ExecuteInEditMode]
public class T_2EF6CA18 : MonoBehaviour
{
	public bool m_checkLights;
	private uint invalidLayerMask;

	void Start()
	{
		uint[] validLayerMasks =
		{
			1U << LayerMask.NameToLayer("Default"),
			1U << LayerMask.NameToLayer("Environment"),
			1U << LayerMask.NameToLayer("Character"),
			1U << LayerMask.NameToLayer("MainCharacter")
		};
		
		// Sets every bit, then clears each named layer's bit, so only the other layers remain.
		invalidLayerMask = ~0U;
		for (int i = 0; i < validLayerMasks.Length; ++i)
		{
			invalidLayerMask &= ~validLayerMasks[i];
		}
	}

	void Update()
	{
		if (m_checkLights)
		{
			m_checkLights = false;
			Light[] lights = Resources.FindObjectsOfTypeAll(typeof(Light)) as Light[];
			foreach (Light light in lights)
			{
				if(light.isBaked)
				{
					continue;
				}
				int mask = light.cullingMask;
				uint umask = (uint)mask;

				if((umask & invalidLayerMask) != invalidLayerMask)
				{
					T_EF48DC26.WarningMsg("Warning, light " + light.name + " excludes some invalid light layers");
				}
			}
		}
	}
}
