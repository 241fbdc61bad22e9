/// <summary>
/// Plays the movie texture on this object's material while the game runs. Each frame it restarts a
/// stopped movie when the game is not paused and the main timeline is not scrubbing. Alt plus V,
/// from the keyboard or from the T_7642E9D5 input source, stops it.
/// </summary>
public class T_BD73AAED : UnityEngine.MonoBehaviour
{
    private UnityEngine.Renderer m_renderer;
	private UnityEngine.MovieTexture m_globe;

	// Use this for initialization
	void Start ()
    {
        m_renderer = GetComponent<UnityEngine.Renderer>();
        if (m_renderer != null)
        {
            // The material's main texture must be a MovieTexture, since this direct cast throws
            // for any other texture type.
            m_globe = (UnityEngine.MovieTexture)m_renderer.material.mainTexture;
        }
    }	
	
	// Update is called once per frame
	void Update ()
    {
        if (m_globe != null)
        {
            bool altDown = UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftAlt)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.RightAlt)
                || T_7642E9D5.s_instance.GetKeyDown(UnityEngine.KeyCode.LeftAlt)
                || T_7642E9D5.s_instance.GetKeyDown(UnityEngine.KeyCode.RightAlt);

            bool turnAllDownKeyDown = UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.V)
                || T_7642E9D5.s_instance.GetKeyDown(UnityEngine.KeyCode.V);

            // GetKeyDown is true only in the frame a key goes down, so Alt and V must go down in
            // the same frame.
            if (altDown && turnAllDownKeyDown)
            {
                // debug key - stop the movie
                if (m_globe != null && m_globe.isPlaying)
                {
                    m_globe.Stop();
                }
            }
            else if (T_A6E913D1.Instance != null && !T_A6E913D1.Instance.Paused)
            {
                T_156BDACC timeline = T_14474339.GetTimeline(null);

                if (timeline != null && timeline.IsMainTimeline())
                {
                    bool playMode = timeline.CurrentPlayMode != TimelineMode.kScrub;
                    if (playMode)
                    {
                        if (!m_globe.isPlaying)
                        {
                            m_globe.Play();
                        }
                    }
                }
            }
        }
	}
}
