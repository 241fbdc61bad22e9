/*
 * Scene director that, on each main-timeline time change, finds the latest enabled camera marker
 * and the latest enabled behaviour marker at or before the current time. A camera marker selects
 * the scene camera and the audio listener mode. A behaviour marker starts its sequence's timeline,
 * ending the previous one, and may supply a camera of its own. When both apply, the one with the
 * later start takes precedence. The behaviour timeline ends when the graph mode moves away from
 * the marker's mode, when free roam starts, or when time goes back before the marker.
 */
using System.Collections.Generic;
using _169E4A3E;
using _1A25B0A83;
using JALVEVIA._14FDF87F1;

namespace _15C6DD6D9
{
    public class T_91B65A8C : T_4B84CB26
    {
        /// <summary>
        /// The camera marker chosen last. Null when none applies or when a later behaviour marker
        /// overrides it.
        /// </summary>
        private T_934A6E80 m_currentCamMarker;
        /// <summary>
        /// The behaviour marker whose sequence timeline is running; null after
        /// EndCurrentBehaviourTimeline.
        /// </summary>
        private T_B33477CE m_currentBehMarker;

        public override void PostLoadLate()
        {
            // Both the load path and the create path build the empty instance before the base hook
            // runs.
            CreateEmptyInstance();

            base.PostLoadLate();
        }

        public override void PostCreate()
        {
            CreateEmptyInstance();

            base.PostCreate();
        }

        public override void Enable(bool enable, T_156BDACC timeline = null)
        {
            base.Enable(enable, timeline);
            // Forgetting the camera marker lets the next time change activate a camera again, even
            // the same one.
            m_currentCamMarker = null;

            // Ends the behaviour timeline when the graph mode no longer matches the marker's mode,
            // unless the timeline belongs to a continuous sequence or is not the main one.
            if (m_currentBehMarker != null && T_A6E913D1.Instance.m_graphManager.currentMode != m_currentBehMarker.mode) //if the graph object has changed
            {
                // A null timeline counts as main and not continuous.
                if (timeline == null || timeline.OwningSequence == null || !timeline.OwningSequence.isContinuous)
                {
                    if (timeline == null || timeline.IsMainTimeline())
                        EndCurrentBehaviourTimeline();
                }
            }

            if (!enable)
            {
                // On disable, note events drop their notes: those for the given timeline, or all
                // events of this object when no timeline is given.
                List<T_198FE454> list = null;

                if(timeline != null)
                {
                    list = GetTimelineEventsForTimeline(timeline.CurrentTimelineInfo);
                }
                else
                {
                    list = timelineEvents;
                }

                if (list != null)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        T_30AB365F timelineNoteEvent = list[i] as T_30AB365F;

                        if (timelineNoteEvent != null)
                        {
                            timelineNoteEvent.RemoveNote();
                        }
                    }
                }
            }
            else if (timeline != null)
            {
                // On enable with a timeline, ModeChangedRevert runs whenever that timeline's play
                // mode changes.
                timeline.RegisterForPlayModeChange(ModeChangedRevert);
            }
        }

        public override  void UnloadEarly()
        {
            base.UnloadEarly();
        }

        /// <summary>
        /// Returns false for null, for the same marker whose camera is already active, and for a
        /// marker older than the current behaviour marker. For example, behaviour at 10 s and
        /// camera at 8 s keeps the behaviour in charge.
        /// </summary>
        private bool ShouldActivateCamMarker(T_934A6E80 marker)
        {
            if(marker == null)
                return false;

            if(m_currentCamMarker == marker && marker.cam == PrototyperClient.s_instance.camMgr.activeCamera)
                return false;

            if(m_currentBehMarker != null && m_currentBehMarker.activeStartTime > marker.activeStartTime)
                return false;

            return true;
        }

        public override void TimeChanged(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.TimeChanged(timelineInfo);

            // Only the main timeline drives camera and behaviour selection.
            if(!timelineInfo.IsMainTimeline())
                return;

            CameraTimelineObject cam = null;

            T_C6D8CC2E.eCameraMode? lastCamMode = PrototyperClient.s_instance.camMgr.camMode;
            // Camera markers are considered only in scene camera mode; in other modes
            // m_currentCamMarker keeps its previous value.
            if(lastCamMode == T_C6D8CC2E.eCameraMode.kScene)
            {
                T_934A6E80 nextMarker = FindCamMarker(timelineInfo);

                if(ShouldActivateCamMarker(nextMarker))
                {
                    cam = nextMarker.cam;

                    // The listener mode follows the marker's listenerType only when the audio
                    // manager singleton exists.
                    if(CriAudioManager.Singleton)
                    {
                        if(nextMarker.listenerType == T_934A6E80.ListenerMode.Camera)
                        {
                            CriAudioManager.Singleton.cameraMode = CriAudioManager.eCameraMode.Camera;
                        }
                        else
                        {
                            CriAudioManager.Singleton.cameraMode = CriAudioManager.eCameraMode.Character;
                        }
                    }
                }

                // A behaviour marker that started later than the found camera marker clears the
                // camera marker, which lets the paused branch below use the behaviour's camera.
                if(m_currentBehMarker != null && nextMarker != null && m_currentBehMarker.activeStartTime > nextMarker.activeStartTime)
                    m_currentCamMarker = null;
                else
                    m_currentCamMarker = nextMarker;

            }

            T_B33477CE newBehMarker = FindBehaviourMarker(timelineInfo);

            // Same mode-mismatch check as in Enable, here driven by the timeline info.
            if(m_currentBehMarker != null && T_A6E913D1.Instance.m_graphManager.currentMode != m_currentBehMarker.mode)	//if the graph object has changed
            {
                if(timelineInfo.OwningSeq == null || !timelineInfo.OwningSeq.isContinuous)
                {
                    if(timelineInfo.IsMainTimeline())
                        EndCurrentBehaviourTimeline();
                }
            }

            // A camera marker that starts later than the found behaviour marker ends the behaviour
            // timeline.
            if(m_currentCamMarker != null && newBehMarker != null && m_currentCamMarker.startTime > newBehMarker.startTime)
            {
                EndCurrentBehaviourTimeline();
            }
            else if(newBehMarker != null && m_currentBehMarker != newBehMarker)
            {
                // Switching markers ends the old sequence timeline before the new one starts at
                // its sequenceStartTime.
                if(m_currentBehMarker != null)
                    T_14474339.EndTimelineFor(m_currentBehMarker.sequence, true);

                T_14474339.StartTimelineFor(newBehMarker.sequence, newBehMarker.sequence.sequenceStartTime, true, false, true);

                if(newBehMarker.cam != null && newBehMarker.cam != PrototyperClient.s_instance.camMgr.activeCamera)
                {
                    cam = newBehMarker.cam;
                }

                m_currentBehMarker = newBehMarker;
            }
            else if(m_currentBehMarker != null)
            {
                // Time has moved back before the marker's start. It is compared against the
                // timeline returned for null or, in a continuous sequence, against the continuous
                // timeline.
                if((timelineInfo.OwningSeq == null || !timelineInfo.OwningSeq.isContinuous) && T_14474339.GetTimeline(null).CurrentTime < m_currentBehMarker.activeStartTime)
                {
                    EndCurrentBehaviourTimeline();
                }
                else if(timelineInfo.OwningSeq != null && timelineInfo.OwningSeq.isContinuous && T_14474339.continuousTimeline.CurrentTime < m_currentBehMarker.activeStartTime)
                {
                    EndCurrentBehaviourTimeline();
                }
                else if(!timelineInfo.IsPlaying() && m_currentCamMarker == null)
                {
                    // While not playing and with no camera marker in force, the behaviour marker's
                    // camera is used.
                    if(m_currentBehMarker.cam != null && m_currentBehMarker.cam != PrototyperClient.s_instance.camMgr.activeCamera)
                    {
                        cam = m_currentBehMarker.cam;
                    }

                    //We are scrubbing, if the main timeline is in scrub mode, ensure we are too
                    var t = T_14474339.GetTimeline(m_currentBehMarker.sequence);
                    if(t != null && !t.IsMainTimeline())
                    {
                        // Keeps the behaviour timeline aligned with the scrubbed time. For
                        // example, marker at 10 s, current time 13 s and sequence start 2 s set it
                        // to 5 s.
                        float offset = timelineInfo.CurrentTime - m_currentBehMarker.activeStartTime;
                        t.SetTime(m_currentBehMarker.sequence.sequenceStartTime + offset);
                    }
                }
            }

            // Activation happens once at the end, so a behaviour camera chosen after a marker
            // camera replaces it.
            if(cam != null)
            {
                PrototyperClient.s_instance.camMgr.ActivateCamera(cam);
            }
        }

        /// <summary>
        /// Picks the enabled marker with a camera whose activeStartTime is the latest not after the
        /// current time. On equal start times the earlier list entry wins, since a replacement
        /// needs a strictly later start.
        /// </summary>
        private T_934A6E80 FindCamMarker(T_156BDACC.TimelineInfo timelineInfo)
        {
            var camMarkers = GetTimelineEventsForTimeline(timelineInfo);

            if(camMarkers != null)
            {
                T_934A6E80 bestCandidate = null;

                for(int i = 0; i < camMarkers.Count; ++i)
                {
                    var camMarker = camMarkers[i] as T_934A6E80;

                    if(camMarker != null && camMarker.cam != null &&
                        camMarker.activeStartTime <= timelineInfo.CurrentTime)
                    {
                        if(bestCandidate == null || bestCandidate.activeStartTime < camMarker.activeStartTime)
                        {
                            if(camMarker.enabled)
                                bestCandidate = camMarker;
                        }
                    }
                }

                // These follow-camera settings are applied whenever the marker is found, even if
                // ShouldActivateCamMarker later rejects it. A transition marker sets the start
                // transition time and max speed and may force a reposition; a camera node named
                // FreeroamCamera requests the default start transition.
                if(bestCandidate is T_FAE28767)
                {
                    T_A6E913D1.Instance.m_followCamera.m_cameraStartTransitionTime = (bestCandidate as T_FAE28767).transitionTime;
                    T_A6E913D1.Instance.m_followCamera.m_cameraStartMaxTransitionSpeed = (bestCandidate as T_FAE28767).transitionMaxSpeed;

                    if((bestCandidate as T_FAE28767).forceRePosition)
                    {
                        T_C3DD66D9.s_forceRelocateNextEnable = true;
                    }
                }
                else if(bestCandidate != null && bestCandidate.cam.nodeName.Equals("FreeroamCamera"))
                {
                    T_A6E913D1.Instance.m_followCamera.m_cameraUseDefaultStartTransition = true;
                }

                return bestCandidate as T_934A6E80;
            }

            return null;
        }

        /// <summary>
        /// Same latest-not-after-now rule as FindCamMarker, over enabled behaviour markers that
        /// have a sequence.
        /// </summary>
        private T_B33477CE FindBehaviourMarker(T_156BDACC.TimelineInfo timelineInfo)
        {
            var behMarkers = GetTimelineEventsForTimeline(timelineInfo);

            if(behMarkers != null)
            {
                T_B33477CE bestCandidate = null;

                foreach(var behMarker in behMarkers)
                {
                    var t = behMarker as T_B33477CE;
                    if(t != null && t.sequence != null && t.activeStartTime <= timelineInfo.CurrentTime)
                    {
                        if(bestCandidate == null || bestCandidate.activeStartTime < t.activeStartTime)
                        {
                            if(t.enabled)
                                bestCandidate = t;
                        }
                    }
                }

                return bestCandidate;
            }

            return null;
        }

        public override void ModeChanged(eGameMode mode, eGameMode otherMode)
        {
            base.ModeChanged(mode, otherMode);

            // Entering free roam ends the behaviour timeline whatever the marker's mode.
            if(mode == eGameMode.kFreeRoam)
            {
                EndCurrentBehaviourTimeline();
            }
        }

        /// <summary>
        /// Play-mode callback: ends the behaviour timeline on a mode mismatch only while no
        /// continuous timeline exists.
        /// </summary>
        private void ModeChangedRevert(T_156BDACC.TimelineInfo timelineInfo)
        {
            if(m_currentBehMarker != null && T_A6E913D1.Instance.m_graphManager.currentMode != m_currentBehMarker.mode && T_14474339.continuousTimeline == null) //if the graph object has changed
            {
                EndCurrentBehaviourTimeline();
            }
        }

        /// <summary>
        /// Ends the marker's sequence timeline and forgets the marker; does nothing when no marker
        /// is current.
        /// </summary>
        private void EndCurrentBehaviourTimeline()
        {
            if(m_currentBehMarker != null)
            {
                T_14474339.EndTimelineFor(m_currentBehMarker.sequence, true);
                m_currentBehMarker = null;
            }
        }

        public T_934A6E80 currentCamMarker
        {
            get { return m_currentCamMarker; }
        }

        public T_B33477CE currentBehTimelineMarker
        {
            get { return m_currentBehMarker; }
        }
    }
}
