using UnityEngine;

/// <summary>
/// Sits on a mirror camera and wraps each of its renders with the mirror's setup and cleanup.
/// </summary>
public class T_84937E2E : MonoBehaviour
{
	public T_55EA835B m_MirrorReflection;

	Camera m_camera;
	int _cameraCallbackCount = 2;
	
	public void EnableCamera()
	{
		_cameraCallbackCount = 2;
		m_camera.enabled = true;
	}
	
	void Awake()
	{
		m_camera = base.gameObject.GetComponent<Camera>();
	}
	
	void OnPreCull()
	{
		m_MirrorReflection.PrerenderSetup();
	}

	void OnPreRender()
	{
		// bleh, gotta do this here until Unity properly handles the GL.invertCulling status
		GL.invertCulling = true;
	}

	void OnPostRender()
	{
		m_MirrorReflection.PostRenderCleanup();
	}
}
