/*
 * Tints this object's own material by its distance to the main camera. The color blends from the
 * near color up close to the far color, which Start copies from the shared material's _Color.
 */
using UnityEngine;

public class NCDistFade : MonoBehaviour
{
	Renderer m_material = null;

	public float m_fadeStart = 8.0f;
	public float m_fadeEnd = 1.5f;

	public Color m_farColor = Color.white;
	public Color m_nearColor = Color.black;

	// Use this for initialization
	void Start()
	{
		m_material = GetComponent<Renderer>();

		if (m_material != null)
		{
			m_farColor = m_material.sharedMaterial.GetColor("_Color");
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (m_material == null)
			return;

		var cameraPos = MainCameraUtility.main.transform.position;

		float dist = Vector3.Distance(this.transform.position, cameraPos);
		// Maps distance to 0..1. With defaults, 4.75 gives (4.75-1.5)/6.5 = 0.5; anything at or
		// below 1.5 is 0 and anything at or beyond 8 is 1.
		float scaleFactor = (dist - m_fadeEnd) / (m_fadeStart - m_fadeEnd);
		scaleFactor = Mathf.Clamp01(scaleFactor);


		float fade = scaleFactor;

		Color color = Color.Lerp(m_nearColor, m_farColor, fade);
		m_material.material.SetColor("_Color", color);
	}
}
