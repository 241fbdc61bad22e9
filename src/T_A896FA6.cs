using UnityEngine;

/// <summary>
/// Keyable particle material values: soft-particle factor and tint colour, written to the
/// renderer's material each frame.
/// </summary>
public class T_A896FA6 : MonoBehaviour
{
	public float m_softParticleFactor = 1f;
	public Color32 m_color = new Color32(255, 255, 255, 255);

	private Renderer m_renderer;

	public float softParticleFactor
	{
		get
		{
			return m_softParticleFactor;
		}
		set
		{
			m_softParticleFactor = value;
		}
	}

	public Color32 color
	{
		get
		{
			return m_color;
		}
		set
		{
			m_color = value;
		}
	}

	void Start()
	{
		m_renderer = GetComponent<Renderer>();
	}

	void Update()
	{
		if (m_renderer != null && m_renderer.material != null)
		{
			m_renderer.material.SetFloat("_InvFade", m_softParticleFactor);
			m_renderer.material.SetColor("_TintColor", m_color);
		}
	}
}
