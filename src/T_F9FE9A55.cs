/// <summary>
/// Serves shared data to registered flares. It keeps a ring of four 128 by 1 single-float render
/// textures and hands out a write texture and a read texture. Each post-render snapshots the main
/// camera's matrices and depth parameters and advances the ring, so the read texture is the last
/// write target. Buffers and the flare position snapshot are rebuilt whenever the registered count
/// no longer matches.
/// </summary>
public class T_F9FE9A55 : UnityEngine.MonoBehaviour
{
    private const int s_cNumReadBuffers = 1;
    private const int s_cWriteBuffer = 0;

    private int m_WriteBuffer = 0;
    private int m_ReadBuffer = 0;

    private UnityEngine.Vector4 m_bufferZBufferParams;

    public UnityEngine.Vector3[] m_positions;

    public static T_F9FE9A55 s_idolFLaresManager = null;

    UnityEngine.RenderTexture[] m_rendTexts;

    private const int m_cNumBufers = s_cNumReadBuffers + 3;

    private int m_numFlares = 0;

    private System.Collections.Generic.List<T_4A9A89B0> m_flares = new System.Collections.Generic.List<T_4A9A89B0>();

    private UnityEngine.Matrix4x4 m_BufferMVPMat = UnityEngine.Matrix4x4.identity;
    private UnityEngine.Matrix4x4 m_BufferMVMat = UnityEngine.Matrix4x4.identity;


    public T_F9FE9A55()
    {
        // The static is set when the object is constructed, so registration and texture requests
        // reach this instance from then on; with none constructed they return -1 or null.
        s_idolFLaresManager = this;
    }


    private void Update()
    {
    }

    void Start()
    {
        if (m_flares.Count != m_numFlares)
        {
            CreateBuffers();
        }
    }

    public static int RegisterFlare(T_4A9A89B0 flare)
    {
        if (s_idolFLaresManager == null)
        {
            return -1;
        }

        s_idolFLaresManager.m_flares.Add(flare);

        // The returned index is the flare's position in m_flares, and in m_positions after the
        // next rebuild.
        return s_idolFLaresManager.m_flares.Count - 1;
    }

    public static UnityEngine.RenderTexture ReadTexture()
    {
        if (s_idolFLaresManager == null)
        {
            return null;
        }

        if (s_idolFLaresManager.m_flares.Count != s_idolFLaresManager.m_numFlares)
        {
            s_idolFLaresManager.CreateBuffers();
        }
            
        return s_idolFLaresManager.m_rendTexts[s_idolFLaresManager.m_ReadBuffer];
    }

    public static UnityEngine.RenderTexture WriteTexture()
    {
        if (s_idolFLaresManager == null)
        {
            return null;
        }

        if (s_idolFLaresManager.m_flares.Count != s_idolFLaresManager.m_numFlares)
        {
            s_idolFLaresManager.CreateBuffers();
        }

        return s_idolFLaresManager.m_rendTexts[s_idolFLaresManager.m_WriteBuffer];
    }

    public UnityEngine.Matrix4x4 MVPMat
    {
        get
        {
            return m_BufferMVPMat;
        }
    }

    public UnityEngine.Matrix4x4 MVMat
    {
        get 
        {
            return m_BufferMVMat;
        }
    }

    public UnityEngine.Vector4 ZBufferParams
    {
        get
        {
            return m_bufferZBufferParams;
        }
    }

    void CreateBuffers()
    {
        m_numFlares = m_flares.Count;

        m_positions = new UnityEngine.Vector3[m_numFlares];
        for (int i = 0; i < m_numFlares; ++i)
        {
            m_positions[i] = m_flares[i].transform.position;
        }

        m_rendTexts = new UnityEngine.RenderTexture[m_cNumBufers];
        for (int i = 0; i < m_cNumBufers; ++i)
        {
            // Point filtering keeps each texel's float value unblended when sampled.
            m_rendTexts[i] = new UnityEngine.RenderTexture(128,1,0,UnityEngine.RenderTextureFormat.RFloat);
            m_rendTexts[i].filterMode = UnityEngine.FilterMode.Point;
            m_rendTexts[i].Create();
        }
    }

    public void UpdateCameraMat()
    {
        UnityEngine.Matrix4x4 projMat = UnityEngine.GL.GetGPUProjectionMatrix(MainCameraUtility.main.projectionMatrix, false);

        UnityEngine.Matrix4x4 mvMat = MainCameraUtility.main.worldToCameraMatrix;
        UnityEngine.Matrix4x4 mvpMat = projMat * mvMat;

        m_BufferMVPMat = mvpMat;
        m_BufferMVMat = mvMat;

        // z-buffer parameters.
        float farPlane = MainCameraUtility.main.farClipPlane;
        float nearPlane = MainCameraUtility.main.nearClipPlane;

        // For near 0.3 and far 1000: x = 3332.33, y = 1, z = 3.332, w = 0.001.
        float z_w_x = ((float)farPlane / nearPlane - 1.0f);
        float z_w_y = 1.0f;

        float z_w2_z = (float)z_w_x / farPlane;
        float z_w2_w = (float)1.0f / farPlane;

        m_bufferZBufferParams.x = z_w_x;
        m_bufferZBufferParams.y = z_w_y;
        m_bufferZBufferParams.z = z_w2_z;
        m_bufferZBufferParams.w = z_w2_w;
    }

    /// <summary>
    /// This is a camera callback, so the flares prepare only when this component sits on a
    /// rendering camera.
    /// </summary>
    void OnPreRender()
    {
        for (int i = 0; i < m_flares.Count; ++i)
        {
            m_flares[i].PreRender();
        }
    }

    public int NumFlares
    {
        get
        {
            return m_numFlares;
        }
    }

    void OnPostRender()
    {
        if (m_flares.Count == 0)
        {
            return;
        }

        if (m_flares.Count != m_numFlares)
        {
            CreateBuffers();
        }

        UpdateCameraMat();
       
        m_WriteBuffer++;
        // Read follows one slot behind write: write 3 becomes 4 and read becomes 3, then the
        // modulo wraps write to 0; the next frame gives write 1, read 0.
        m_ReadBuffer = m_WriteBuffer - 1;

        m_WriteBuffer = m_WriteBuffer % m_cNumBufers;
    }
}
