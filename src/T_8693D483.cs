using UnityEngine;

/// <summary>
/// A single shared instance that hands out movie players in turn.
/// </summary>
public class T_8693D483 : MonoBehaviour
{
    public static T_8693D483 Instance { get; set; }
    private T_EF88A416[] m_ArrayMovieManager = new T_EF88A416[1];
    private int m_number = 0;
    public T_EF88A416 m_currentPlayer;
    public static Material s_movieMaterial = null;
    public static T_73BC0C17 s_moviePlayerParent;
    public static MeshRenderer s_renderer;
    public static T_5A79B056 s_foregroundTween;

    public static void GetFreeManager()
    {
        Instance.m_currentPlayer = Instance.m_ArrayMovieManager[Instance.m_number];
        ++Instance.m_number;
        // The index wraps around, so with one player every call returns that same player.
        Instance.m_number = Instance.m_number % Instance.m_ArrayMovieManager.Length;
    }

    public static T_EF88A416 Current()
    {
        return Instance.m_currentPlayer;
    }

    public static void ResetManager()
    {
        for (int i = 0; i < Instance.m_ArrayMovieManager.Length; i++)
        {
            Instance.m_ArrayMovieManager[i].Reset();
        }
    }

    void Awake()
    {
        // The static members only work once this has run and Init has filled the array.
        Instance = this;

        T_E7B3064D.s_uiSceneLoaded += Init;
    }

    public void Init()
    {
        for (int i = 0; i < m_ArrayMovieManager.Length; ++i)
        {
            m_ArrayMovieManager[i] = gameObject.AddComponent<T_EF88A416>();
            SetMovieManagerVariables(m_ArrayMovieManager[i]);
        }

        // Unsubscribes after its first run, so the players are created once.
        T_E7B3064D.s_uiSceneLoaded -= Init;
    }

    void SetMovieManagerVariables(T_EF88A416 _mm)
    {
        _mm.m_identifier = "movieManager";
        _mm.m_originalMaterial = s_movieMaterial;
        _mm.m_renderer = s_renderer;
        _mm.m_foregroundTween = s_foregroundTween;
        _mm.m_movieManagerParent = s_moviePlayerParent;
    }
}
