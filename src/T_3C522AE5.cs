/// <summary>
/// Plays light shows. Start parses one beat asset per song into a list of on/off tracks and
/// switches every light off. StartSong picks a song and rewinds it. Update advances the song clock
/// and drives set i from track i. The static instance is set in Awake so other components can reach
/// it. s_deltaLightTime, zeroed while the game is paused, is also the clock that the light fades
/// read. Each song's length is the latest pulse end found by Read.
/// </summary>
public class T_3C522AE5 : UnityEngine.MonoBehaviour
{
    public static T_3C522AE5 s_instance;

    public T_96B990D4 m_allLights;
    public T_96B990D4[] m_sets;
    public UnityEngine.TextAsset[] m_beatAssets;
    private System.Collections.Generic.List<T_B479CAF0>[] m_lightsa;
    private int m_activeSongIndex = 0;
    public bool m_loop;
    private float m_time;
    private float m_maxSongTime;
    private float[] m_songTimes;
    /// <summary>
    /// Frame step shared with the light fades; Update overwrites it with the frame delta, or with 0
    /// when paused, before it advances m_time.
    /// </summary>
    public static float s_deltaLightTime = 1.0f / 60.0f;

    public int ActiveSongIndex
    {
        get { return m_activeSongIndex; }
        private set { }
    }

    public int NumSongs
    { 
        get 
        {
            if (m_lightsa != null)
            {
                return m_lightsa.Length;
            }

            return 0;
        }
    }

    /// <summary>
    /// The data is a flat run of floats: a track count, then for each track a value count and
    /// values that alternate between pulse start and pulse length. For floats 1, 4, 0.5, 0.2, 2, 1
    /// there is one track with pulses 0.5–0.7 and 2–3, which gives m_maxSongTime 3.
    /// </summary>
    public void Read(System.Collections.Generic.List<T_B479CAF0> beats, byte[] data)
    {
        FileReadBuffer reader = new FileReadBuffer();
        reader.Setup(data, 0);

        int count = (int)reader.ReadFloat();

        // The song length kept is the latest end over all tracks of this data.
        m_maxSongTime = 0;

        for (int i = 0; i < count; ++i)
        {
            T_B479CAF0 beatData = new T_B479CAF0();

            beats.Add(beatData);

            int pulseCount = (int)reader.ReadFloat();
            beatData.m_pulses = new System.Collections.Generic.List<float>(pulseCount);

            float lastPulse = 0;

            for (int p = 0; p < pulseCount; ++p)
            {
                float pulse = reader.ReadFloat();

                if (p % 2 == 0)
                {
                    lastPulse = pulse;
                }
                else
                {
                    lastPulse += pulse;
                    if (lastPulse > m_maxSongTime)
                    {
                        m_maxSongTime = lastPulse;
                    }
                }

                beatData.m_pulses.Add(pulse);
            }

            beatData.Initialize();
        }

    }

    /// <summary>
    /// Resets the song clock to zero and reinitializes each track so its pulse search starts again
    /// from the first pulse; songIndex must lie in 0..NumSongs-1 because it indexes m_lightsa
    /// directly.
    /// </summary>
    public void StartSong(int songIndex)
    {
        m_activeSongIndex = songIndex;
        m_time = 0;

        for (int i = 0; i < m_lightsa[m_activeSongIndex].Count; ++i)
        {
            if (m_lightsa[m_activeSongIndex][i] != null)
            {
                m_lightsa[m_activeSongIndex][i].Initialize();
            }
        }
    }

    void Awake()
    {
        s_instance = this;
    }
    void OnDestroy()
    {
        s_instance = null;
    }

    void Start()
    {
        if (m_beatAssets != null)
        {
            m_lightsa = new System.Collections.Generic.List<T_B479CAF0>[m_beatAssets.Length];
            m_songTimes = new float[m_beatAssets.Length];
            for (int i = 0; i < m_lightsa.Length; ++i)
            {
                System.Collections.Generic.List<T_B479CAF0> list = new System.Collections.Generic.List<T_B479CAF0>();
                m_lightsa[i] = list;

                if (m_beatAssets[i] != null)
                {
                    Read(list, m_beatAssets[i].bytes);
                    m_songTimes[i] = m_maxSongTime;

                    for (int j = 0; j < list.Count; ++j)
                    {
                        if (list[j] != null)
                        {
                            list[j].Initialize();
                        }
                    }
                }
                else
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg("LightShowManager.Start() - m_beatAssets[" + i + "] is null.");
                }
            }

            // Every light begins dark and inactive, so on the first track update only the sets
            // whose track is on fade in.
            for (int i = 0; i < m_allLights.m_lights.Length; ++i)
            {
                if (m_allLights.m_lights[i] != null)
                {
                    m_allLights.m_lights[i].TurnOffImmediately();
                }
            }
        }
        else
        {
            _1A25B0A83.T_EF48DC26.ErrorMsg("LightShowManager.Start() - no beat assets.");
        }
    }

    void Update()
    {
        s_deltaLightTime = UnityEngine.Time.deltaTime;
        if (T_A6E913D1.Instance != null
            && T_A6E913D1.Instance.Paused)
        {
            s_deltaLightTime = 0f;
        }

        if (m_activeSongIndex >= 0)
        {
            m_time += s_deltaLightTime;
            if (m_loop)
            {
                // With looping the song restarts once time passes the song's end; otherwise
                // the tracks stay off after their end.
                if (m_time > m_songTimes[m_activeSongIndex])
                {
                    StartSong(m_activeSongIndex);
                }
            }

            // Track i drives m_sets[i], so the sets must be ordered to match the tracks in the
            // beat asset.
            System.Collections.Generic.List<T_B479CAF0> lights = m_lightsa[m_activeSongIndex];

            for (int i = 0; i < lights.Count; ++i)
            {
                if (lights[i] != null)
                {
                    var light = lights[i].Update(m_time);

                    if (m_sets[i] != null)
                    {
                        m_sets[i].SetEnabled(light);
                    }
                }                
            }
        }
    }
}
