using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>
	/// Outline-and-hatch camera effect of the highlight manager: holds the pass to draw (a
	/// T_4679B25C.HighlightMode, or 5 for transparent selections), the jitter and hatch scale, and
	/// the hatch and noise textures, all set on its material.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class T_FA85E78 : PostEffectsBase
	{
		public float m_outlineJitter = 1f;
		public Vector2 m_hatchScale = Vector2.one;

		private int m_activePass;
		private Material m_material;

		public int ActivePass
		{
			get
			{
				return m_activePass;
			}
		}

		public Material EffectMaterial
		{
			get
			{
				if (m_material == null)
				{
					m_material = new Material(Shader.Find("Hidden/OutlineAndHatch"));
				}
				return m_material;
			}
		}

		public void SetActivePass(int pass)
		{
			m_activePass = pass;
		}

		public void SetTextures(Texture2D hatchTexture, Texture2D noiseTexture, Texture2D outlineNoiseTexture)
		{
			EffectMaterial.SetTexture("_HatchTex", hatchTexture);
			EffectMaterial.SetTexture("_NoiseTex", noiseTexture);
			EffectMaterial.SetTexture("_OutlineNoiseTex", outlineNoiseTexture);
		}

		void Update()
		{
			EffectMaterial.SetFloat("_OutlineJitter", m_outlineJitter);
			EffectMaterial.SetVector("_HatchScale", m_hatchScale);
		}
	}
}
