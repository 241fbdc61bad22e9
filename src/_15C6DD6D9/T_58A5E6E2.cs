/*
 * A sequence mode that switches the game into cutscene mode when selected and measures the length
 * of its own timeline. After load it walks every T_4B84CB26 under the ancestor T_8BE82202 and
 * reads the events each one holds for this mode. From these it records the latest time plus the
 * start times of four event types into sequenceStartTime, sequenceEndTime,
 * sequenceContinuousEndTime and sequenceContinuousLoopTime. EventAdded keeps the maximum current
 * as events arrive. SetEnableForTimelineObjects enables this mode for a timeline and, for a
 * non-main timeline, also enables each object that owns one of its events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_58A5E6E2 : T_F53DDC15
  {
    protected bool m_isContinuous;

    /// <summary>
    /// Static, so every instance shares it; it is reassigned from the set on each enable pass.
    /// </summary>
    private static HashSet<T_4B84CB26>.Enumerator s_timelineObjectEnumerator;
    /// <summary>
    /// Shared by every sequence; it is cleared on each enable call and on UnloadEarly, and as a set
    /// it holds each owner once.
    /// </summary>
    private static HashSet<T_4B84CB26> s_timelineObjects = new HashSet<T_4B84CB26>();

    /// <summary>
    /// Scratch list filled from the project hierarchy and cleared again after each scan.
    /// </summary>
    private List<T_4B84CB26> m_sceneObjects = new List<T_4B84CB26>();

    [field: NonSerialized]
    public bool cantSkip { get; set; }

    [field: NonSerialized]
    public float sequenceMaxTime { get; set; }

    [field: NonSerialized]
    public float sequenceEndTime { get; set; }

    [field: NonSerialized]
    public float sequenceStartTime { get; set; }

    [field: NonSerialized]
    public float sequenceContinuousEndTime { get; set; }

    [field: NonSerialized]
    public float sequenceContinuousLoopTime { get; set; }

    public bool isContinuous
    {
      get { return m_isContinuous; }
      // Assignments are ignored; only BeginContinuous and EndContinuous change the flag.
      set { }
    }

    public override void Selected()
    {
      base.Selected();
      if (Enabled && T_A6E913D1.Instance != null)
      {
        T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kCutscene);
      }
    }

    public override void PostLoadLate()
    {
      base.PostLoadLate();

      // Reset before the scan. A value of -1 marks that no continuous end or loop event was found.
      sequenceMaxTime = 0f;
      sequenceEndTime = 0f;
      sequenceContinuousEndTime = -1f;
      sequenceContinuousLoopTime = -1f;

      var project = this.GetAncestorOfType<T_8BE82202>();
      m_sceneObjects.Clear();
      project.GetChildrenOfTypeRecursively<T_4B84CB26>(m_sceneObjects);

      for (int objIndex = 0; objIndex < m_sceneObjects.Count; objIndex++)
      {
        var sceneObj = m_sceneObjects[objIndex];
        // Other modes are skipped, so only ordinary scene objects contribute events.
        if (sceneObj is T_F53DDC15)
        {
          continue;
        }

        var events = sceneObj.GetTimelineEventsForMode(this);
        if (events == null)
        {
          continue;
        }

        foreach (var timelineEvent in events)
        {
          // Only events that belong to this mode count toward the times.
          if (timelineEvent.mode != this)
          {
            continue;
          }

          // A range event contributes its end time and is not checked against the four marker
          // types; other events contribute their start time. Example: a range from 2 to 9 and a
          // point event at 12 give sequenceMaxTime 12.
          var rangeEvent = timelineEvent as TimelineEvent;
          if (rangeEvent != null)
          {
            sequenceMaxTime = Mathf.Max(sequenceMaxTime, rangeEvent.endTime);
            continue;
          }

          sequenceMaxTime = Mathf.Max(sequenceMaxTime, timelineEvent.activeStartTime);

          if (timelineEvent is T_687B366D)
          {
            sequenceStartTime = timelineEvent.activeStartTime;
          }
          if (timelineEvent is T_58D8C982)
          {
            sequenceEndTime = timelineEvent.activeStartTime;
          }
          if (timelineEvent is T_75B4074B)
          {
            sequenceContinuousEndTime = timelineEvent.activeStartTime;
          }
          if (timelineEvent is T_96B348F7)
          {
            sequenceContinuousLoopTime = timelineEvent.activeStartTime;
          }
        }
      }
      m_sceneObjects.Clear();

      // With no end event found, the end falls back to the latest event time. An end event placed
      // at exactly 0 is treated the same way.
      if (sequenceEndTime == 0f)
      {
        sequenceEndTime = sequenceMaxTime;
      }
    }

    public void BeginContinuous()
    {
      m_isContinuous = true;
    }

    public void EndContinuous()
    {
      m_isContinuous = false;
    }

    public override void EventAdded(T_198FE454 timelineEvent)
    {
      base.EventAdded(timelineEvent);

      // This follows the same rule as the load scan: range events extend the maximum by their end
      // time, others by their start time. The value only grows here.
      var rangeEvent = timelineEvent as TimelineEvent;
      if (rangeEvent != null)
      {
        sequenceMaxTime = Mathf.Max(sequenceMaxTime, rangeEvent.endTime);
      }
      else
      {
        sequenceMaxTime = Mathf.Max(sequenceMaxTime, timelineEvent.activeStartTime);
      }
    }

    public override void UnloadEarly()
    {
      base.UnloadEarly();
      // The set is static, so unloading any sequence empties it for all of them.
      s_timelineObjects.Clear();
    }

    public void SetEnableForTimelineObjects(T_156BDACC timeline, bool enable)
    {
      // Disabling touches only this mode; owners enabled by an earlier call are not disabled here.
      Enable(enable, timeline);
      if (!enable)
      {
        return;
      }

      s_timelineObjects.Clear();

      // On the main timeline only the mode itself is enabled.
      if (!timeline.IsMainTimeline())
      {
        var project = this.GetAncestorOfType<T_8BE82202>();
        m_sceneObjects.Clear();
        project.GetChildrenOfTypeRecursively<T_4B84CB26>(m_sceneObjects);

        for (int objIndex = 0; objIndex < m_sceneObjects.Count; objIndex++)
        {
          var sceneObj = m_sceneObjects[objIndex];
          if (sceneObj is T_F53DDC15)
          {
            continue;
          }

          var events = sceneObj.GetTimelineEventsForMode(this);
          if (events == null)
          {
            continue;
          }

          foreach (var timelineEvent in events)
          {
            if (timelineEvent.mode != this)
            {
              continue;
            }

            var eventOwner = timelineEvent.owner as T_4B84CB26;
            // Each owner is added once, so an object with several events is enabled a single time.
            if (eventOwner != null && !s_timelineObjects.Contains(eventOwner))
            {
              s_timelineObjects.Add(eventOwner);
            }
          }
        }

        if (s_timelineObjects.Count > 0)
        {
          s_timelineObjectEnumerator = s_timelineObjects.GetEnumerator();
          while (s_timelineObjectEnumerator.MoveNext())
          {
            s_timelineObjectEnumerator.Current.Enable(enable, timeline);
          }
        }
      }

      m_sceneObjects.Clear();
    }
  }
}
