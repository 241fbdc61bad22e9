/*
 * Singleton that owns a fixed pool of CriMovieManager components and hands them out round-robin.
 * Awake stores the instance and subscribes Init to the UI-scene-loaded event. Init adds one
 * manager per slot, copies the shared static material, renderer, tween and parent into each, then
 * unsubscribes so it runs only once. The pool slots are null until Init runs.
 */
using UnityEngine;

public class T_8693D483 : MonoBehaviour
{
    public static T_8693D483 Instance { get; set; }
    private CriMovieManager[] m_ArrayMovieManager = new CriMovieManager[1];
    private int m_number = 0;
    public CriMovieManager m_currentPlayer;
    /// <summary>
    /// These statics are read only when Init runs, so assigning them later does not reach managers
    /// that already exist.
    /// </summary>
    public static Material s_movieMaterial = null;
    public static UIWidget s_moviePlayerParent;
    public static MeshRenderer s_renderer;
    public static TweenAlpha s_foregroundTween;

    public static void GetFreeManager()
    {
        // With a pool size of 1, the index goes 0, then 1 % 1 = 0, so every call returns the same
        // manager.
        Instance.m_currentPlayer = Instance.m_ArrayMovieManager[Instance.m_number];
        ++Instance.m_number;
        Instance.m_number = Instance.m_number % Instance.m_ArrayMovieManager.Length;
    }

    public static CriMovieManager Current()
    {
        return Instance.m_currentPlayer;
    }

    public static void ResetManager()
    {
        for (int i = 0; i < Instance.m_ArrayMovieManager.Length; i++)
        {
            // Relies on Init having filled every slot.
            Instance.m_ArrayMovieManager[i].Reset();
        }
    }

    void Awake()
    {
        Instance = this;

        T_E7B3064D.s_uiSceneLoaded += Init;
    }

    public void Init()
    {
        for (int i = 0; i < m_ArrayMovieManager.Length; ++i)
        {
            m_ArrayMovieManager[i] = gameObject.AddComponent<CriMovieManager>();
            SetMovieManagerVariables(m_ArrayMovieManager[i]);
        }

        T_E7B3064D.s_uiSceneLoaded -= Init;
    }

    void SetMovieManagerVariables(CriMovieManager _mm)
    {
        _mm.m_identifier = "movieManager";
        _mm.m_originalMaterial = s_movieMaterial;
        _mm.m_renderer = s_renderer;
        _mm.m_foregroundTween = s_foregroundTween;
        _mm.m_movieManagerParent = s_moviePlayerParent;
    }
}
