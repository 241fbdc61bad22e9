using UnityEngine;

public class T_55CCC6C9 : MonoBehaviour
{

	public float m_textureFade;	// start texture set (0), at end texture set (1)

	public float textureFade
	{
		get
		{
			return m_textureFade;
		}
		set
		{
			m_textureFade = value;
		}
	}

	void Update()
	{
		// This writes to the shared skybox material, so the blend shows on everything using that
		// skybox.
		if(null != RenderSettings.skybox)
			RenderSettings.skybox.SetFloat( "_Blend", m_textureFade );
	}


}
