/*
 * Sequence end marker. When reached in a continuous sequence, it queues a jump of the continuous
 * timeline to the loop time or the continuous end time, and stops that timeline if neither is set.
 * Otherwise it loops the current graph node, or exits it and stops the main timeline if the exit
 * fails. On creation and whenever startTime changes, it writes its start time into the nearest
 * ancestor sequence's sequenceEndTime.
 */
using _169E4A3E;
using _1A25B0A83;
using JALVEVIA._14FDF87F1;

namespace _15C6DD6D9
{
    public class T_58D8C982 : T_5CE5BCCD
    {
        public override bool evaluateDuringSkip
        {
            get { return false; }
        }

        public override void Started()
        {
            T_EF48DC26.Msg("Reached Sequence End Marker");

            T_58A5E6E2 isContinuous = this.mode as T_58A5E6E2;

            if (isContinuous!=null && isContinuous.isContinuous)
            {
                T_156BDACC ct = T_14474339.continuousTimeline;

                if (ct != null)
                {
                    // The loop time is used only when it is set (non-negative) and later than the
                    // continuous end. For example, loop 12 with end 8 jumps to 12, while loop 5
                    // with end 8 jumps to 8.
                    if (isContinuous.sequenceContinuousLoopTime >= 0 && isContinuous.sequenceContinuousLoopTime > isContinuous.sequenceContinuousEndTime)
                    {
                        ct.m_changeTimeAfterSet = isContinuous.sequenceContinuousLoopTime;
                        // Flags the next evaluation as a full one, to go with the pending time
                        // change.
                        T_4B84CB26.s_forceFullEvaluateNext = true;
                    }
                    else if (isContinuous.sequenceContinuousEndTime >= 0)
                    {
                        ct.m_changeTimeAfterSet = isContinuous.sequenceContinuousEndTime;
                        T_4B84CB26.s_forceFullEvaluateNext = true;
                    }
                    else
                    {
                        ct.UpdateSceneTime(ct.CurrentTime, TimelineGamePlayState.Stop);
                    }
                }
            }
            else
            {
                // A current node of type T_20C23D is looped instead of exited.
                var t = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as JALVEVIA._14FDF87F1.T_20C23D;

                if (t==null)
                {
                    var ct = T_14474339.GetTimeline(this.mode);
                    //only exit the graph node if we are the primary mode and this is the primary marker
                    if (ct.IsMainTimeline() && !T_A6E913D1.Instance.m_graphManager.ExitCurrentNode())
                    {
                        // Reached only on the main timeline when ExitCurrentNode returns false;
                        // the timeline then stops at its current time.
                        ct.UpdateSceneTime(ct.CurrentTime, TimelineGamePlayState.Stop);
                    }
                }
                else
                    t.Loop();
            }

            base.Started();
        }


        public override void PropertyChanged(string propertyName)
        {
            if(propertyName == "startTime")
            {
                UpdateSequenceEndTime();
            }

            base.PropertyChanged(propertyName);
        }

        public override void PostCreate()
        {
            base.PostCreate();
            UpdateSequenceEndTime();
        }

        /// <summary>
        /// Copies activeStartTime into the enclosing sequence and does nothing when the marker has
        /// no such ancestor.
        /// </summary>
        private void UpdateSequenceEndTime()
        {
            T_58A5E6E2 ancestorOfType = base.owner.GetAncestorOfType<T_58A5E6E2>();
            if(ancestorOfType != null)
                ancestorOfType.sequenceEndTime = activeStartTime;
        }
    }
}
