/*
 * Finds a crying material on the head and a red-eye material on the eyes by shader name, then each
 * frame packs the fade fields into shader vectors. FindMaterials is public and can be called
 * again. A renderer with no match leaves its field as it was.
 */
using UnityEngine;

public class T_74D0D8D7 : MonoBehaviour
{
	public SkinnedMeshRenderer m_head;
	public SkinnedMeshRenderer m_eyes;

	public float m_tearFade;
	public float m_wetFade;
	public float m_redFade;
	public float m_redEyeWell;
	
	Material cryingMaterial;
	Material redEyeMaterial;

	// Use this for initialization
	void Start ()
	{
		FindMaterials();
	}

	public void FindMaterials()
	{
		if(null != m_head)
		{
			for(int i = 0; i < m_head.materials.Length; ++i)
			{
				if(m_head.materials[i].shader.name == "Custom/LISCharacterCrying")
				{
					cryingMaterial = m_head.materials[i];
					break;
				}
			}
		}
		
		if(null != m_eyes)
		{
			for(int i = 0; i < m_eyes.materials.Length; ++i)
			{
				if(m_eyes.materials[i].shader.name == "Custom/RedEyeShader" ||
				   m_eyes.materials[i].shader.name == "Dawn/LISRedEyeShader")
				{
					redEyeMaterial = m_eyes.materials[i];
					break;
				}
			}
		}
	}
	
	void Update()
	{
		if(null != cryingMaterial)
		{
			Vector4 tears = Vector4.zero;
			tears.x = m_tearFade;
			tears.y = m_wetFade;
			tears.z = m_redFade;
			cryingMaterial.SetVector( "_TearsStrength", tears );
		}

		if(null != redEyeMaterial)
		{
			Vector4 red = Vector4.zero;
			red.x = Mathf.Clamp01( m_redEyeWell );
			// Red fade is tripled before clamping, so the eyes reach full strength at a third: 0.2
			// gives 0.6, and 0.4 gives 1.
			red.y = Mathf.Clamp01( m_redFade * 3 );
			redEyeMaterial.SetVector( "_RedStrength", red );
		}
	}
}
