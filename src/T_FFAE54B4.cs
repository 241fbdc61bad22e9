/// <summary>
/// Shows or hides a set of child objects depending on whether a given episode is finished in the
/// current game-state model. The set defaults to this object's first-level children. The choice is
/// reapplied at Start, on every enable and whenever the static model-load event fires; Start
/// subscribes to that event and OnDestroy unsubscribes.
/// </summary>
public class T_FFAE54B4 : UnityEngine.MonoBehaviour
{
    public enum eEpisodeStateEnableType
    {
        kNone,
        kEnableOnEpisodeComplete,
        kDisableOnEpisodeComplete,
        kEnableOnEpisodeIncomplete,
        kDisableOnEpisodeIncomplete,
    }

    public eEpisodeStateEnableType m_action;

    [UnityEngine.Tooltip("Will change what this object considers children when activating and deactivating. Leave this field null or with 0 count to operate on all 1st level children of this object in the heirarchy")]
    public System.Collections.Generic.List<UnityEngine.GameObject> m_overrideChildren;

    [UnityEngine.Range(1, 4)]
    public int m_episodeNumber = 1;

    void Start()
    {
        Core.StoryData.GameStateManager.s_onModelLoadChanged += ModelLoaded;

        // An empty or missing inspector list is filled from the direct children at Start;
        // grandchildren are not included.
        if (m_overrideChildren == null || m_overrideChildren.Count == 0)
        {
            if (m_overrideChildren == null)
            {
                m_overrideChildren = new System.Collections.Generic.List<UnityEngine.GameObject>();
            }

            int childCount = base.gameObject.transform.childCount;
            for (int i = 0; i < childCount; i++) 
            {
                var child = base.gameObject.transform.GetChild(i);

                if (!m_overrideChildren.Contains(child.gameObject))
                {
                    m_overrideChildren.Add(child.gameObject);
                }

            }

        }

        ApplyEpisodeState();
    }
    public void OnEnable()
    {
        ApplyEpisodeState();
    }
    public void OnDestroy()
    {
        Core.StoryData.GameStateManager.s_onModelLoadChanged-=ModelLoaded;
    }
    public void ModelLoaded()
    {
        ApplyEpisodeState();
    }
    private void ApplyEpisodeState()
    {
        // With kNone the children keep whatever state they already have.
        if (m_action ==eEpisodeStateEnableType.kNone)
            return;

        GameStateModel model = null;

        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null)
        {
             model = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
            // Without a manager or a loaded model, nothing changes.
            if (model !=null)
            {
                var state =  model.GetEpisodeStateByNumber(m_episodeNumber) ;

                bool doEnable = false;

                // doEnable is true when the action's condition for visibility holds. With episode
                // 2 finished, kEnableOnEpisodeComplete and kDisableOnEpisodeIncomplete show the
                // children, while kDisableOnEpisodeComplete and kEnableOnEpisodeIncomplete hide
                // them.
                switch (m_action)
                {
                    case eEpisodeStateEnableType.kEnableOnEpisodeComplete: if(state == EpisodePlaythroughModel.eEpisodePlayState.kFinished) doEnable =true; break;
                    case eEpisodeStateEnableType.kDisableOnEpisodeComplete: if(state !=EpisodePlaythroughModel.eEpisodePlayState.kFinished) doEnable =true; break;
                    case eEpisodeStateEnableType.kEnableOnEpisodeIncomplete: if(state !=EpisodePlaythroughModel.eEpisodePlayState.kFinished) doEnable =true; break;
                    case eEpisodeStateEnableType.kDisableOnEpisodeIncomplete: if(state == EpisodePlaythroughModel.eEpisodePlayState.kFinished) doEnable =true; break;
                }


                for (int i = 0; i < m_overrideChildren.Count; i++ )
                {
                    // Every listed object gets the same active state, so all of them switch
                    // together.
                    m_overrideChildren[i].SetActive(doEnable);
                }
            }
        }
    }
}
