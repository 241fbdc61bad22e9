using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// One manager, reachable through s_highlightManager, highlights the current selection using the
/// outline and hatch image effect on this same GameObject.
/// </summary>
public class T_4679B25C : MonoBehaviour
{
	// PUBLIC
	public enum HighlightMode
	{
		// order is important.  anything after outline is a paper shading, anything after paper is an additional highlight layer that must be done in addition to the original
		kOutline,
		kHatch,
		kPaper,
		kOutlineHatch,
		kOutlinePaper
	};

	public Texture2D m_hatchTexture;
	public Texture2D m_noiseTexture;
	public Texture2D m_outlineNoiseTexture;
	public float m_objectJitter = 1.8f; // different jitter parameters for characters and for other objects
	public float m_characterJitter = 0.6f;


	// PRIVATE
	T_EE22C7E6 m_highlightTypeObject;
	Material m_cameraHighlightMaterial;
	bool m_isCharacter = false;

	FastList<Renderer> m_highlightedRenderers;
	UnityStandardAssets.ImageEffects.T_FA85E78 m_outlineAndHatchShader = null;

	CommandBuffer m_viewmodelOutlineCommandBuffer = null;
	bool m_isTransparent = false;
	List<T_A8FCC1F5> m_highlightedObjects = new List<T_A8FCC1F5>();

	void Start()
	{
		m_outlineAndHatchShader = GetComponent<UnityStandardAssets.ImageEffects.T_FA85E78>();
		if (m_outlineAndHatchShader != null)
		{
			m_outlineAndHatchShader.SetTextures(m_hatchTexture, m_noiseTexture, m_outlineNoiseTexture);
			// The effect stays off until a selection with a highlight type turns it on.
			m_outlineAndHatchShader.enabled = false;
		}
		m_cameraHighlightMaterial = new Material(Shader.Find("Hidden/WriteHighlightIntoOcclusion"));
	}

	public void SelectObject(T_A8FCC1F5 _highlightObject)
	{
		// Selecting an object that is already selected does nothing, so the command buffer is not
		// rebuilt.
		if (m_highlightedObjects.Contains(_highlightObject))
		{
			return;
		}

		// The transparent draw list is emptied here and refilled only with this selection's
		// transparent submeshes. Creating it the first time needs T_34182F31.main.
		BuildNewCommandBuffer();
		m_highlightedObjects.Add(_highlightObject);
		m_highlightTypeObject = _highlightObject as T_EE22C7E6;
		// T_58F8A8D8 derives from T_EE22C7E6, so characters also take the highlight-type branch
		// below.
		m_isCharacter = _highlightObject as T_58F8A8D8 != null;

		// Set the hatch jitter
		if (m_outlineAndHatchShader != null)
		{
			if (m_isCharacter)
			{
				m_outlineAndHatchShader.m_outlineJitter = m_characterJitter;
			}
			else
			{
				m_outlineAndHatchShader.m_outlineJitter = m_objectJitter;
			}
		}

		if (m_highlightTypeObject != null)
		{
			bool isHatch = false;	// so hacky...
			switch (m_highlightTypeObject.m_highlightMode)
			{
				case HighlightMode.kHatch:
					isHatch = true;
					break;
				case HighlightMode.kOutlineHatch:
					isHatch = true;
					break;
			}

			// set hatch scale of Outline & Hatch shader
			if (isHatch)
			{
				if (m_outlineAndHatchShader != null)
				{
					m_outlineAndHatchShader.m_hatchScale = m_highlightTypeObject.m_hatchScale;
				}
			}
			
			// Reset before marking. PrepareRenderer sets it when any non-skinned submesh is
			// transparent, and that switches the effect to pass 5.
			m_isTransparent = false;

			if( m_isCharacter )
			{
				// Characters are marked from their parent, so sibling meshes under that parent are
				// highlighted as well.
				MarkObjectAsHighlighted(m_highlightedObjects[m_highlightedObjects.Count-1].transform.parent);	// so hacky... because of the way we reZip our character meshes
			}
			else
			{
				MarkObjectAsHighlighted(m_highlightedObjects[m_highlightedObjects.Count-1].transform);
			}

			if (m_outlineAndHatchShader != null)
			{
				if (m_isTransparent)
				{
					m_outlineAndHatchShader.SetActivePass(5);
				}
				else
				{
					m_outlineAndHatchShader.SetActivePass((int)m_highlightTypeObject.m_highlightMode);
				}
	
				m_outlineAndHatchShader.enabled = true;
			}
		}
		else
		{
			// Objects without a highlight type are tracked but get no screen effect.
			if (m_outlineAndHatchShader != null)
			{
				m_outlineAndHatchShader.enabled = false;
			}
		}
	}

	public void DeselectObject(T_A8FCC1F5 _highlightObject)
	{
		if (!m_highlightedObjects.Contains(_highlightObject))
		{
			return;
		}
		
		// Deselecting any one selected object clears the whole selection, but only the passed
		// object's m_isSelected is reset.
		m_highlightedObjects.Clear();
		m_highlightTypeObject = null;
		m_isCharacter = false;
		
		_highlightObject.m_isSelected = false;

		if (m_outlineAndHatchShader != null)
		{
			m_outlineAndHatchShader.enabled = false;
		}
		
		// For viewmodel transparent overlays
		if (m_viewmodelOutlineCommandBuffer != null)
		{
			m_viewmodelOutlineCommandBuffer.Clear();
		}
		
		// Turn everything off. This was getting messy
		for (int i = 0; i < m_highlightedRenderers.size; i++)
		{
			Renderer renderer = m_highlightedRenderers[i];
			for (int j = 0; j < renderer.materials.Length; j++)
			{
				// A mask of 0 undoes the 2 written by PrepareRenderer.
				renderer.materials[j].SetFloat("_HighlightMask", 0.0f);
			}
		}
		
		m_highlightedRenderers.Clear();
	}

	public void DrawMe(T_A8FCC1F5 _highlightObject)
	{
	}

	void Awake()
	{
		m_highlightedRenderers = new FastList<Renderer>();
		// The instance that woke most recently is the one s_highlightManager refers to.
		s_highlightManager = this;
	}
	
	void OnDestroy() 
	{
		s_highlightManager = null;
	}
	
	/// <summary>
	/// A mask of 2 marks the submesh for the occlusion pass. A _Mode above 1 (Standard shader Fade
	/// or Transparent) also queues a draw into the transparent buffer, but skinned meshes never
	/// are.
	/// </summary>
	void PrepareRenderer(Renderer _currentRenderer, int _submeshId) 
	{
		// RENDER TO OCCLUSION
		_currentRenderer.materials[_submeshId].SetFloat("_HighlightMask", 2.0f);
		SkinnedMeshRenderer SkinnedMeshRenderer = _currentRenderer as SkinnedMeshRenderer;
	        
		// GRAB TRANSPARENTS
		if (SkinnedMeshRenderer == null && _currentRenderer.materials[_submeshId].HasProperty("_Mode"))
		{
			float _transparencyMode = _currentRenderer.materials[_submeshId].GetFloat("_Mode");
			if (_transparencyMode > 1.0f)
			{
				if( !m_isTransparent )
				{
					m_isTransparent = true;
				}
				m_viewmodelOutlineCommandBuffer.DrawRenderer(_currentRenderer, m_cameraHighlightMaterial, _submeshId);
			}
		}
	}

	void MarkObjectAsHighlighted(Transform _highlightObject)
	{
		// Each object to highlight may be made up of different meshes that should each be highlighted individually. This is so we can highlight a single door handle for example instead of the whole door.
		if (!_highlightObject.gameObject.activeInHierarchy)
		{
			return;
		}
		
		Renderer _renderer = _highlightObject.GetComponent<Renderer>();

		if( _renderer != null )
		{
			
			m_highlightedRenderers.Add(_renderer);
		
			// A meshIndex of -1 prepares every submesh. Any other out-of-range index falls back to
			// 0, e.g. index 3 on a renderer with 2 materials uses submesh 0.
			if (m_highlightTypeObject == null || m_highlightTypeObject.meshIndex == -1)
			{
				// Prepare all renderers if mesh type not explicitly stated
				for (int j = 0; j < _renderer.materials.Length; j++)
				{
					PrepareRenderer(_renderer, j);
				}
			}
			else
			{
				// Make sure it's in bounds
				int meshIndex = m_highlightTypeObject.meshIndex;
				if(meshIndex < 0 || meshIndex > _renderer.materials.Length - 1)
				{
					meshIndex = 0;
				}
				
				// Prepare renderer
				PrepareRenderer(_renderer, meshIndex);
			}
		}
		
		// all children are marked as highlighted too.
		for (int i = 0; i < _highlightObject.childCount; i++)
		{
			MarkObjectAsHighlighted(_highlightObject.GetChild(i));
		}
	}

	public void OnDisable()
	{
		// The buffer is removed and set to null, so the next selection creates it again and
		// re-adds it to the camera.
		if (m_viewmodelOutlineCommandBuffer != null && MainCameraUtility.main != null )
		{
			MainCameraUtility.main.RemoveCommandBuffer(CameraEvent.AfterGBuffer, m_viewmodelOutlineCommandBuffer);
			m_viewmodelOutlineCommandBuffer = null;
		}
	}

	public void DeselectAll()
	{
		if (m_highlightedObjects != null && m_highlightedObjects.Count > 0)
		{
			// DeselectObject clears the whole list, so passing only the first entry is enough.
			DeselectObject(m_highlightedObjects[0]);
		}
	}
	
	void Update()
	{
	}

	void BuildNewCommandBuffer()
	{
		// The buffer is added to the camera once at AfterGBuffer. Later calls only clear it.
		if (m_viewmodelOutlineCommandBuffer != null)
		{
			m_viewmodelOutlineCommandBuffer.Clear();
		}
		else
		{
			m_viewmodelOutlineCommandBuffer = new CommandBuffer();
			m_viewmodelOutlineCommandBuffer.name = "OutlineTransparent";
	        
			MainCameraUtility.main.AddCommandBuffer(CameraEvent.AfterGBuffer, m_viewmodelOutlineCommandBuffer);
		}
	}
	
	// Static
	public static T_4679B25C s_highlightManager = null;
}
