/*
 * Shows a debug readout refreshed every LateUpdate: the first loaded scene, the graph mode, the
 * active camera and the main timeline time, plus the events and animations each actor received
 * since the previous frame. Other code feeds AddEvent, which groups event type names and animation
 * frames by owning actor in m_currentActors. PrintActorInfo sorts, prints and then empties those
 * lists, so each frame shows only new entries. Actors stay in the dictionary and print as (none)
 * until ResetWindow clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class T_E745DA90 : T_A67E7A0
{
    public UILabel m_seqInfo;
    public UILabel m_actorInfo;
    public UIDraggablePanel m_scrollView;

    private string m_seqName = string.Empty;
    private string m_seqTime = string.Empty;
    private string m_modeName = string.Empty;
    private string m_cameraName = string.Empty;

    /// <summary>
    /// Fragments for the actor text: an actor Bob with event Foo and no anims prints Bob:, then a
    /// tab-indented "- Events: Foo " line and a "- Anims: (none)" line.
    /// </summary>
    private string m_emptyString = "(none)";
    private string m_newActorLine = ":\n\t\t- Events: ";
    private string m_animListLine = "\n\t\t- Anims: ";
    private string m_newEntryLine = "\n";


    /// <summary>
    /// Per-actor lists filled by AddEvent and emptied after each print; keys are removed only by
    /// ResetWindow.
    /// </summary>
    private Dictionary<Actors.ActorInstance, EventLists> m_currentActors = new Dictionary<Actors.ActorInstance, EventLists>();

    //Used to get our Singleton instance
    public static T_E745DA90 Instance
    {
        // Looks the window up by the name STInfoWindow on each access rather than caching it.
        get { return T_E7B3064D.Singleton.GetWindow<T_E745DA90>("STInfoWindow"); }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        m_scrollView.ResetPosition();
    }

    public void LateUpdate()
    {
        PrintSeqInfo();
        PrintActorInfo();
    }

    public void PrintSeqInfo()
    {
        // Without the manager or its level manager, the sequence text is blanked.
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_levelManager != null)
        {
            _15C6DD6D9.T_8BE82202 _sceneNode = T_A6E913D1.Instance.m_levelManager.GetFirstLoadedScene();
            m_seqName = string.Empty;
            if (_sceneNode != null)
            {
                m_seqName = _sceneNode.nodeName;
            }
            // Example: 3725.5 seconds prints 01h:02m:05s:500ms; Hours is only the hours component,
            // so times of a day or more wrap.
            System.TimeSpan _sceneCurrentTimespan = System.TimeSpan.FromSeconds(T_14474339.GetTimeline().CurrentTime);
            m_seqTime = string.Format("{0:D2}h:{1:D2}m:{2:D2}s:{3:D3}ms", _sceneCurrentTimespan.Hours, _sceneCurrentTimespan.Minutes, _sceneCurrentTimespan.Seconds, _sceneCurrentTimespan.Milliseconds);
            m_modeName = string.Empty;
            if (T_A6E913D1.Instance.m_graphManager.CurrentGraphNode != null && T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.modeObject != null)
            {
                m_modeName = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.modeObject.nodeName;
            }
            _15C6DD6D9.CameraTimelineObject _cameraObject = T_C6D8CC2E.GetActiveCameraInstance();
            m_cameraName = string.Empty;
            if (_cameraObject != null)
            {
                m_cameraName = _cameraObject.nodeName;
            }

            // Layout: scene name, then mode and camera in parentheses, then the time; missing
            // names leave their slot empty.
            m_seqInfo.text = string.Format("{0}\n({1} - {2})\n{3}", m_seqName, m_modeName, m_cameraName, m_seqTime);
        }
        else
        {
            m_seqInfo.text = string.Empty;
        }
    }

    public void PrintActorInfo()
    {
        // The text is rebuilt from scratch each frame.
        m_actorInfo.text = string.Empty;
        foreach (KeyValuePair<Actors.ActorInstance, EventLists> _indexSA in m_currentActors)
        {
            // Keys that compare null are skipped but stay in the dictionary.
            if (_indexSA.Key == null)
            {
                continue;
            }
            // Both lists are sorted alphabetically, so the printed order does not depend on the
            // order events arrived.
            _indexSA.Value.SortEventLists();


            m_actorInfo.text += _indexSA.Key.nodeName + m_newActorLine;
            if (_indexSA.Value.m_eventList.Count > 0)
            {
                for (int _indexSB = 0; _indexSB < _indexSA.Value.m_eventList.Count; ++_indexSB)
                {
                    m_actorInfo.text += _indexSA.Value.m_eventList[_indexSB] + " ";
                }
                m_actorInfo.text += m_animListLine;
            }
            else
            {
                m_actorInfo.text += m_emptyString + m_animListLine;
            }

            if (_indexSA.Value.m_animList.Count > 0)
            {
                for (int _indexSB = 0; _indexSB < _indexSA.Value.m_animList.Count; ++_indexSB)
                {
                    m_actorInfo.text += _indexSA.Value.m_animList[_indexSB] + " ";
                }
                m_actorInfo.text += m_newEntryLine;
            }
            else
            {
                m_actorInfo.text += m_emptyString + m_newEntryLine;
            }

            // Emptied after printing, so the next frame shows only events added since.
            _indexSA.Value.ClearLists();
        }
    }

    public void AddEvent(_169E4A3E.T_198FE454 _event)
    {
        // Nothing is recorded while the window is inactive, so the lists do not grow unseen.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // Events whose owner is not an actor instance are ignored.
        Actors.ActorInstance _owner = _event.owner as Actors.ActorInstance;
        if (_owner == null)
        {
            return;
        }


        if (!m_currentActors.ContainsKey(_owner))
        {
            m_currentActors.Add(_owner, new EventLists());
        }

        m_currentActors[_owner].m_eventList.Add(_event.GetType().Name);

        // Events of this type also log their animation name and current frame, e.g. Walk at frame
        // 12 becomes "Walk (12) ".
        if (_event is _15C6DD6D9.T_90901777)
        {
            _15C6DD6D9.T_90901777 _myAnim = _event as _15C6DD6D9.T_90901777;
            m_currentActors[_owner].m_animList.Add(_myAnim.animation.nodeName + " (" + _myAnim.CurrentFrame + ") ");
        }
    }

    public override void ResetWindow()
    {
        m_currentActors.Clear();
    }

    private class EventLists : Object
    {
        public List<string> m_eventList = new List<string>();
        public List<string> m_animList = new List<string>();

        public void SortEventLists()
        {
            if (m_animList.Count > 0)
            {
                m_animList.Sort();
            }
            if (m_eventList.Count > 0)
            {
                m_eventList.Sort();
            }
        }

        public void ClearLists()
        {
            m_animList.Clear();
            m_eventList.Clear();
        }
    }

}
