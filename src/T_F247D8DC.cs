using UnityEngine;

/// <summary>
/// Keyable water splash values, written to the renderer's material each frame.
/// </summary>
public class T_F247D8DC : MonoBehaviour
{
	public float m_splashSpeed;
	public float m_splashStrength;

	private Renderer m_renderer;

	public float SplashSpeed
	{
		get
		{
			return m_splashSpeed;
		}
		set
		{
			m_splashSpeed = value;
		}
	}

	public float SplashStrength
	{
		get
		{
			return m_splashStrength;
		}
		set
		{
			m_splashStrength = value;
		}
	}

	void Start()
	{
		m_renderer = GetComponent<Renderer>();
	}

	void Update()
	{
		// Reading material gives this renderer its own copy of the material, so these values reach
		// this object only, not others sharing the material.
		if (m_renderer != null && m_renderer.material != null)
		{
			m_renderer.material.SetFloat("_SplashSpeed", m_splashSpeed);
			m_renderer.material.SetFloat("_SplashStrength", m_splashStrength);
		}
	}
}
