/*
 * Continuous end marker. On creation and on startTime changes, it records its start time as the
 * mode sequence's sequenceContinuousEndTime. When reached on the main timeline in a sequence that
 * is not yet continuous, it looks ahead past skipped graph nodes. If the next node is a T_74A043F9
 * the sequence begins continuous playback, otherwise an error is logged; in both cases the current
 * node is then exited. A full evaluation is forced afterwards.
 */
using _169E4A3E;
using _1A25B0A83;
using _169E4A3E._165972D5F;
using _15C6DD6D9._14FDF87F1;

namespace _15C6DD6D9
{
    public class T_75B4074B : T_5CE5BCCD
    {
        public override bool evaluateDuringSkip
        {
            get { return false; }
        }

        public override void Started()
        {
            T_EF48DC26.Msg("Reached Sequence Continuous End Marker");

            var ct = T_14474339.GetTimeline(this.mode);
            if (ct.IsMainTimeline() && TryBeginContinuous(ct))
            {
                T_A6E913D1.Instance.m_graphManager.ExitCurrentNode();
            }

            base.Started();

            T_4B84CB26.s_forceFullEvaluateNext = true;   
        }

        public override void PostCreate()
        {
            base.PostCreate();
            UpdateContinuousEndTime();
        }

        public override void PropertyChanged(string propertyName)
        {
            if(propertyName == "startTime")
            {
                UpdateContinuousEndTime();
            }

            base.PropertyChanged(propertyName);
        }

        private void UpdateContinuousEndTime()
        {
            T_58A5E6E2 isContinuous = this.mode as T_58A5E6E2;

            if (isContinuous != null)
                isContinuous.sequenceContinuousEndTime = activeStartTime;
        }

        private bool TryBeginContinuous(T_156BDACC timeline)
        {
            T_58A5E6E2 isContinuous = this.mode as T_58A5E6E2;

            if (isContinuous != null && !isContinuous.isContinuous)
            {
                T_F21F6473 nextGraphNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.GetNext(false);

                // Skipped nodes are passed over, so the check applies to the first following node
                // that will actually run.
                while (nextGraphNode != null && nextGraphNode.SkipNode())
                {
                    nextGraphNode = nextGraphNode.GetNext(false);
                }

                if (nextGraphNode != null && nextGraphNode is T_74A043F9)
                {
                    isContinuous.BeginContinuous();
                }
                else
                {
                    T_EF48DC26.ErrorMsg("Continuous Out Point Detected when no following dialog graph object was detected!");
                }

                // Returns true even after the error is logged, so the caller still exits the node.
                return true;
            }

            // False when the mode is not a sequence or is already continuous, and the current node
            // is then left alone.
            return false;
        }
    }
}
