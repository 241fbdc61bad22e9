/*
 * Collects every material on the skinned mesh that uses one named fire shader and writes the fire
 * strength to each of them every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class T_8EBA6EB3 : MonoBehaviour
{
	public SkinnedMeshRenderer m_skinnedMesh;
	public float m_fireStrength;

    List< Material > fireMaterials;

	public float fireStrength
	{
		get
		{
			return m_fireStrength;
		}
		set
		{
			m_fireStrength = value;
		}
	}
	
	void Start ()
	{
		// Created before the null check, so Update finds an empty list, not null, when no mesh is
		// assigned.
		fireMaterials = new List<Material>();
        if(null != m_skinnedMesh)
        {
			for(int i = 0; i < m_skinnedMesh.materials.Length; ++i)
			{
				if(m_skinnedMesh.materials[i].shader.name == "Dawn/Characters/LISCharacterDreamFire")
				{
	                fireMaterials.Add( m_skinnedMesh.materials[i] );
				}
			}
        }
	}

	void Update()
	{
	    if(null != fireMaterials)
	    {
			for(int i = 0; i < fireMaterials.Count; ++i)
			{
		        fireMaterials[ i ].SetFloat( "_FireStrength", fireStrength );
			}
	    }
	}
}
