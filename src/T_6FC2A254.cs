/*
 * Finds the body's first material that uses either of two named shaders and pushes the wetness
 * value to it every frame. If no material matches, Update does nothing.
 */
using UnityEngine;

public class T_6FC2A254 : MonoBehaviour
{

	public SkinnedMeshRenderer m_body;
	public float m_wetStrength;

	private Material wetMaterial;

	public float wetStrength
	{
		get
		{
			return m_wetStrength;
		}
		set
		{
			m_wetStrength = value;
		}
	}

	void Start ()
	{
		if(null != m_body)
		{
			// Stops at the first match, so only one material is driven.
			for(int i = 0; i < m_body.materials.Length; ++i)
			{
				if(m_body.materials[i].shader.name.Equals("Custom/LISCharacterWetmap") ||
				   m_body.materials[i].shader.name.Equals("Custom/LISCharacterBloodmap"))
				{
					wetMaterial = m_body.materials[i];
					break;
				}
			}
		}
	}

	void Update()
	{
		if(null != wetMaterial)
			wetMaterial.SetFloat( "_WetStrength", m_wetStrength );
	}
}
