/*
 * Continuous loop marker: on creation and on startTime changes, it writes its activeStartTime into
 * the mode sequence's sequenceContinuousLoopTime, the time the sequence end marker may jump to. It
 * does nothing when the mode is not a sequence.
 */
namespace _15C6DD6D9
{
    public class T_96B348F7 : _169E4A3E.T_5CE5BCCD
    {
        public override void PostCreate()
        {
            base.PostCreate();
            UpdateContinuousLoopTime();
        }

        public override void PropertyChanged(string propertyName)
        {
            if(propertyName == "startTime")
            {
                UpdateContinuousLoopTime();
            }

            base.PropertyChanged(propertyName);
        }

        private void UpdateContinuousLoopTime()
        {
            T_58A5E6E2 isContinuous = this.mode as T_58A5E6E2;

            if (isContinuous != null)
                isContinuous.sequenceContinuousLoopTime = activeStartTime;
        }
    }
}
