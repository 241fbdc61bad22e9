using UnityEngine;

public class NCDebugMaterialAdjust : MonoBehaviour
{
	public Material m_fadeMaterial = null;

	public Color m_minEmission;
	public Color m_maxEmission;

	public float m_fadeStart = 2.0f;
	public float m_fadeDone = 4.0f;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		Vector3 screenPos = MainCameraUtility.main.WorldToScreenPoint(this.transform.position);
		float zDist = screenPos.z;

		// Maps depth m_fadeDone..m_fadeStart onto 1..0; with 2 and 4, depth 3 gives 0.5, and
		// beyond 4 gives 0.
		float scaleFactor = (zDist - m_fadeDone) / (m_fadeStart - m_fadeDone);
		scaleFactor = Mathf.Clamp01(scaleFactor);

		// set emission based on distance
		Color emission = Color.Lerp(m_maxEmission, m_minEmission, scaleFactor);
		// Doubled after blending, so the stored colours are half the applied emission.
		emission *= 2;

		m_fadeMaterial.SetColor("_EmissionColor", emission);
	}
}
