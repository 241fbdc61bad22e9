using UnityEngine;

/// <summary>
/// A flare: registers with the flare manager T_F9FE9A55 and, before each render, hands its
/// material the occlusion texture read back last frame and its slot in it.
/// </summary>
public class T_4A9A89B0 : MonoBehaviour
{
	private int m_flareIndex = -1;
	private Renderer m_renderer;

	void Start()
	{
		m_renderer = GetComponent<Renderer>();
		m_flareIndex = T_F9FE9A55.RegisterFlare(this);
	}

	public void PreRender()
	{
		if (m_flareIndex < 0 || m_renderer == null)
		{
			return;
		}

		Material material = m_renderer.material;
		material.SetTexture("_FlareOcclusionTex", T_F9FE9A55.ReadTexture());
		material.SetFloat("_FlareIndex", m_flareIndex);
	}
}
