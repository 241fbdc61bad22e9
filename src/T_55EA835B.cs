/*
 * Renders a planar reflection into a square render texture that is bound to this object's
 * _ReflectionTex material slot. Awake builds a child camera carrying a T_84937E2E helper.
 * OnWillRenderObject re-enables that camera through the helper. The helper's OnPreCull calls
 * PrerenderSetup, which mirrors the main camera's view across the plane through this transform
 * (normal transform.up) and hides listed objects, and its OnPostRender calls PostRenderCleanup to
 * undo that, so the two must stay paired around each render. The static s_blockMirrorRenders flag
 * stops every instance at once.
 */
using UnityEngine;
using _1A25B0A83;

public class T_55EA835B : MonoBehaviour
{
	public GameObject[] m_objectsToDisable;
	public bool m_DisablePixelLights = true;
	public int m_TextureSize = 256;
	public float m_ClipPlaneOffset = 0.07f;
	/// <summary>
	/// Positive values override the reflection camera's far plane; otherwise it gets one-tenth of
	/// the main camera's.
	/// </summary>
	public float m_farClip = -1f;
	/// <summary>
	/// Positive values switch the reflection camera off beyond this distance from the main camera;
	/// zero or below never does.
	/// </summary>
	public float m_drawDistance = -1f;
	public LayerMask m_ReflectLayers = -1;
	/// <summary>
	/// Shared by all mirrors; when set, the render hooks and Update return at once.
	/// </summary>
	public static bool s_blockMirrorRenders = false;
	
	Camera m_reflectionCamera;
	Renderer m_renderer = null;
	
	RenderTexture m_renderTexture;
	
	T_84937E2E m_frontCameraMirrorSetup; // Keep track of the front rendering camera
	static bool _s_insideRendering = false;
	/// <summary>
	/// Counts render cycles for logging; it stops growing at 10, so only the first ten cycles are
	/// logged.
	/// </summary>
	int m_mirrorCallbackCount = 0;
	Vector3 m_oldCameraPos;
	int m_priorPixelLights;
	bool m_isSetup = false;
	static int s_nextMirrorIndex = 0;
	string m_mirrorLabel;

	/********************************************************************/
	/***************         PUBLIC FUNCTIONS         *******************/
        /********************************************************************/
	public void OnWillRenderObject()
	{
		//GL clear is blocked elsewhere
		if( s_blockMirrorRenders ) return;

		m_frontCameraMirrorSetup.EnableCamera();
	}
	/********************************************************************/
	public void PrerenderSetup()
	{
		//GL clear is blocked elsewhere
		if( s_blockMirrorRenders ) return;

		// Runs from the reflection camera's OnPreCull via the helper, so the main camera's current
		// view is mirrored just before the reflection renders.
		Camera currentCamera = MainCameraUtility.main;

		// Back up some stuff
		Vector3 pos = transform.position;
		Vector3 normal = transform.up;
		
		m_priorPixelLights = QualitySettings.pixelLightCount;
		
		// Temporarily disable some objects.
		for (var i = 0; i < m_objectsToDisable.Length; i++)
		{
			// These stay hidden until PostRenderCleanup reactivates them after this reflection
			// render.
			m_objectsToDisable[i].SetActive(false);
		}
		
		// Reflect camera around reflection plane
        var d = -Vector3.Dot(normal, pos) - m_ClipPlaneOffset;
		// Plane in n·x + d = 0 form, moved along the normal by m_ClipPlaneOffset. Example: a
		// mirror at y=2 facing up with offset 0.07 gives d = -2.07, so the plane is y = 2.07.
		var reflectionPlane = new Vector4(normal.x, normal.y, normal.z, d);
		
		var reflection = Matrix4x4.zero;
		CalculateReflectionMatrix(ref reflection, reflectionPlane);
		
		m_oldCameraPos = currentCamera.transform.position;
		// Reflected main-camera position: with that plane, a camera at y=5 maps to 2*2.07-5 =
		// -0.86.
		var newCameraRotation = reflection.MultiplyPoint(m_oldCameraPos);

		// Main camera's view composed with the reflection, so the image is mirrored; the winding
		// flip this causes is why the helper sets GL.invertCulling.
		m_reflectionCamera.worldToCameraMatrix = currentCamera.worldToCameraMatrix*reflection;
        
		// Setup oblique projection matrix so that near plane is our reflection plane.
		// This way we clip everything below/above it for free.
		var clipPlane = CameraSpacePlane(m_reflectionCamera, pos, normal, 1.0f);

		// The main camera's projection with its near plane replaced by the mirror plane; that
		// plane was built in the reflection camera's space, which is why the view matrix is
		// assigned first.
		Matrix4x4 projection = currentCamera.CalculateObliqueMatrix(clipPlane);
		
		m_reflectionCamera.projectionMatrix = projection;
		
		
		((Component)m_reflectionCamera).transform.position = newCameraRotation;
		
		Vector3 euler = ((Component)currentCamera).transform.eulerAngles;
		((Component)m_reflectionCamera).transform.eulerAngles = new Vector3(0, euler.y, euler.z);
		
		if (m_mirrorCallbackCount < 10)
		{
			T_EF48DC26.Msg( "*****************************************" + m_mirrorLabel
				+ " PrerenderSetup " + m_mirrorCallbackCount.ToString() );
		}
	}
	/********************************************************************/
	public void PostRenderCleanup()
	{
		//GL clear is blocked elsewhere
		if( s_blockMirrorRenders ) return;
		
		if (m_mirrorCallbackCount < 10)
		{
			T_EF48DC26.Msg( "*****************************************" + m_mirrorLabel
				+ " PostRenderCleanup " + m_mirrorCallbackCount.ToString() );
			m_mirrorCallbackCount++;
		}

		((Component)m_reflectionCamera).transform.position = m_oldCameraPos;
		// Undoes the GL.invertCulling that the helper's OnPreRender set for this render.
		GL.invertCulling = false;
		for (var i = 0; i < m_objectsToDisable.Length; i++)
		{
			m_objectsToDisable[i].SetActive(true);
		}
	}

	/********************************************************************/
	/***************           PRIVATE FUNCTIONS          ***************/
        /********************************************************************/
	void Awake()
	{
		T_EF48DC26.Msg( "*****************************************Mirror Awake" );
		CreateMirrorObjects();
		// Copies camera settings once; within this class later changes on the main camera are not
		// picked up.
		UpdateCameraModes (MainCameraUtility.main, m_reflectionCamera);
		if (m_renderer == null)
		{
			m_renderer = GetComponent<Renderer>();
			if (m_renderer != null)
			{
				// Binds the reflection texture into every material on this renderer that declares
				// _ReflectionTex.
				foreach (var mat in m_renderer.materials)
				{
					if (mat.HasProperty("_ReflectionTex"))
					{
						mat.SetTexture("_ReflectionTex", m_renderTexture);
					}
				}
			}
		}

		m_isSetup = true;
	}
	
	void Update()
	{
		// Normally this function runs even when we don't care...
		if (!m_isSetup || ((T_A6E913D1.Instance != null) && (T_A6E913D1.Instance.m_levelManager.LoadInProgress)) || s_blockMirrorRenders)
		{
			// Skips work before Awake finishes, during level loads, and while mirrors are blocked.
			return;
		}
		// Turn on reflection camera no matter what so that it can see if it needs to render
		((Component)m_reflectionCamera).gameObject.SetActive( true );

		// With a positive draw distance, the camera just activated is switched off again when the
		// main camera is farther away: limit 20 and distance 25 gives inactive.
		if( m_drawDistance > 0 )
		{
			var dist = Vector3.Distance(((Component)MainCameraUtility.main).transform.position, transform.position);
			((Component)m_reflectionCamera).gameObject.SetActive( dist <= m_drawDistance );
		}
	}

	void OnDestroy()
	{
		if (m_renderTexture != null)
		{
			m_renderTexture.Release();
			Destroy(m_renderTexture);
			m_renderTexture = null;
		}
	}

	void UpdateCameraModes( Camera src, Camera dest ) 
	{
		if ( dest == null )
			return;
			
		T_EF48DC26.Msg( "*****************************************" + m_mirrorLabel
				+ " UpdateCameraModes" );

		dest.backgroundColor = src.backgroundColor;
		// Far plane is one-tenth of the main camera's, e.g. 1000 becomes 100, unless m_farClip is
		// positive.
		dest.farClipPlane = src.farClipPlane / 10f;
		if(m_farClip > 0)
		{
			dest.farClipPlane = m_farClip;
		}
		dest.nearClipPlane = src.nearClipPlane;
		dest.orthographic = src.orthographic;
		dest.fieldOfView = src.fieldOfView;
		dest.aspect = src.aspect;
		dest.orthographicSize = src.orthographicSize;
	}

	void CreateMirrorObjects()
	{
		T_EF48DC26.Msg( "*****************************************Mirror CreateMirrorObjects" );
		
		// Reflection render texture
		m_renderTexture = new RenderTexture(m_TextureSize, m_TextureSize, 16);
		// The texture is square at m_TextureSize with a 16-bit depth buffer; the instance ID keeps
		// names distinct across mirrors.
		m_renderTexture.name = "__MirrorReflection" + GetInstanceID ();
		m_renderTexture.isPowerOfTwo = true;
		m_renderTexture.hideFlags = HideFlags.DontSave;
		m_renderTexture.filterMode = FilterMode.Bilinear;
		
		// Two-sample anti-aliasing only for screens taller than 800 pixels at high or highest
		// effects quality; otherwise the default stays.
		if (Screen.height > 800)
		{
			switch (GraphicsQualitySettings.s_imGraphicsSettings.fxQuality)
			{
			case GraphicsQualitySettings.QualitySetting.kHighest:
			case GraphicsQualitySettings.QualitySetting.kHigh:
				m_renderTexture.antiAliasing = 2;
				break;
			}
		}

		// Camera for reflection
		m_mirrorLabel = "MirrorCam_" + s_nextMirrorIndex.ToString();
		var go = new GameObject( m_mirrorLabel, typeof(Camera), typeof (Skybox));
		s_nextMirrorIndex++;

		T_EF48DC26.Msg( "*****************************************Created " + go.name + "" );
		
		go.transform.parent = transform;

		m_reflectionCamera = go.GetComponent<Camera>();
		var currentCamera = MainCameraUtility.main;
		
		if (currentCamera != null && currentCamera.clearFlags == CameraClearFlags.Skybox)
		{
		// Set clear mode to skybox because something weird about the shader
		// that clears the alpha channel causes the render target texture to look
		// full of black holes
			m_reflectionCamera.clearFlags = CameraClearFlags.Skybox;
		}
		else
		{
			m_reflectionCamera.clearFlags = CameraClearFlags.Color;
		}
		((Behaviour)m_reflectionCamera).enabled = true;
		((Component)m_reflectionCamera).transform.position = transform.position;
		((Component)m_reflectionCamera).transform.rotation = transform.rotation;
		// Keeps only layers in m_ReflectLayers, minus layer 4 and the layers named EditorGizmo,
		// UI3D and ObjectiveUI.
		m_reflectionCamera.cullingMask = ~(1 << 4) & m_ReflectLayers.value & ~(1 << LayerMask.NameToLayer("EditorGizmo")) & ~(1 << LayerMask.NameToLayer("UI3D")) &  ~(1 << LayerMask.NameToLayer("ObjectiveUI")); // never render water layer
		go.hideFlags = HideFlags.DontSave;
		m_reflectionCamera.targetTexture = m_renderTexture;
		//Make sure this camera always renders first!
		m_reflectionCamera.depth = MainCameraUtility.main.depth - 1;
		//We get VRAM corruption if this isn't done this way
		m_reflectionCamera.renderingPath = RenderingPath.Forward;
		((Component)m_reflectionCamera).gameObject.SetActive(true);

		// The helper drives PrerenderSetup and PostRenderCleanup from this camera's render
		// callbacks and is what OnWillRenderObject enables.
		var mirrorSetup = go.AddComponent<T_84937E2E>();
		mirrorSetup.m_MirrorReflection = this;
		m_frontCameraMirrorSetup =mirrorSetup;
	}
	
	static float GetSignFloat(float a)
	{
		if (a > 0f)
			return 1.0F;
		if (a < 0f)
			return -1.0F;
		return 0.0F;
	}
	
	// Given position/normal of the plane, calculates plane in camera space.
	Vector4 CameraSpacePlane(Camera cam, Vector3 pos, Vector3 normal, float sideSign)
	{     
		// Offsets the point along the normal by the same m_ClipPlaneOffset used for the reflection
		// plane, then converts point and normal into the camera's space; sideSign flips which side
		// is kept.
		var offsetPos = pos + normal*m_ClipPlaneOffset;
		var m = cam.worldToCameraMatrix;
		var cpos = m.MultiplyPoint(offsetPos);
		
		var cnormal = m.MultiplyVector(normal).normalized*sideSign;
		return new Vector4(cnormal.x, cnormal.y, cnormal.z, -Vector3.Dot(cpos, cnormal));
	}
	
	// Calculates reflection matrix around the given plane
	static void CalculateReflectionMatrix(ref Matrix4x4 reflectionMat, Vector4 plane)
	{
		// Builds I - 2nn^T for the rotation part and -2dn for the translation, which mirrors
		// points correctly only when the plane's normal is unit length, as transform.up is.
		reflectionMat.m00 = (1F - 2F*plane[0]*plane[0]);
		reflectionMat.m01 = ( - 2F*plane[0]*plane[1]);
		reflectionMat.m02 = ( - 2F*plane[0]*plane[2]);
		reflectionMat.m03 = ( - 2F*plane[3]*plane[0]);
		
		reflectionMat.m10 = ( - 2F*plane[1]*plane[0]);
		reflectionMat.m11 = (1F - 2F*plane[1]*plane[1]);
		reflectionMat.m12 = ( - 2F*plane[1]*plane[2]);
		reflectionMat.m13 = ( - 2F*plane[3]*plane[1]);
		
		reflectionMat.m20 = ( - 2F*plane[2]*plane[0]);
		reflectionMat.m21 = ( - 2F*plane[2]*plane[1]);
		reflectionMat.m22 = (1F - 2F*plane[2]*plane[2]);
		reflectionMat.m23 = ( - 2F*plane[3]*plane[2]);
		
		reflectionMat.m30 = 0F;
		reflectionMat.m31 = 0F;
		reflectionMat.m32 = 0F;
		reflectionMat.m33 = 1F;
	}
}
