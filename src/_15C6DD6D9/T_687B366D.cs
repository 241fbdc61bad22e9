/*
 * Sequence start marker: on creation and whenever startTime changes, it copies its activeStartTime
 * into the nearest ancestor sequence's sequenceStartTime. It does nothing when there is no such
 * ancestor.
 */
namespace _15C6DD6D9
{
    public class T_687B366D : _169E4A3E.T_5CE5BCCD
    {
        public override void PropertyChanged(string propertyName)
        {
            if(propertyName == "startTime")
            {
                UpdateSequenceStartTime();
            }

            base.PropertyChanged(propertyName);
        }

        public override void PostCreate()
        {
            base.PostCreate();
            UpdateSequenceStartTime();
        }

        private void UpdateSequenceStartTime()
        {
            T_58A5E6E2 ancestorOfType = base.owner.GetAncestorOfType<T_58A5E6E2>();
            if(ancestorOfType != null)
                ancestorOfType.sequenceStartTime = activeStartTime;
        }
    }
}
