/*
 * A timeline event that shows its noteText as an on-screen note while the current time lies inside
 * the event and the event is enabled. m_noteAdded records whether the client holds this note, so
 * the note is added once per active stretch and removed only if it was added. Leaving the active
 * range, being disabled and unloading all go through RemoveNote.
 */
using _169E4A3E;
using _1A25B0A83;
using _15C6DD6D9;

namespace _15C6DD6D9
{
    public class T_30AB365F : TimelineEvent
    {
        private bool m_noteAdded;

        public T_30AB365F() : base()
        {
        }

        public override bool evaluateDuringSkip
        {
            get { return false; }
        }

        /// <summary>
        /// The text of the note to display on screen
        /// </summary>
        public string noteText
        {
            get;
            set;
        }

        public override void Unload()
        {
            base.Unload();

            RemoveNote();
        }

        public override void Enable(bool enable)
        {
            base.Enable(enable);

            if (!enable)
            {
                RemoveNote();
            }
        }

            protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo)
            {

            base.UpdateTime(timelineInfo);

            // Adds at most once, because later updates inside the active range find m_noteAdded
            // already true.
            if (IsActiveAt(timelineInfo.CurrentTime) == true && enabled == true && m_noteAdded == false)
            {
                PrototyperClient.s_instance.AddActiveNote(this);
                m_noteAdded = true;
            }
        }

        public override void TimeChangedNotActive(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.TimeChangedNotActive(timelineInfo);

            RemoveNote();
        }

        /// <summary>
        /// Also called by the owning object when it is disabled. Calls after the first do nothing
        /// until the note is added again.
        /// </summary>
        public void RemoveNote()
        {
            if (m_noteAdded)
            {
                PrototyperClient.s_instance.RemoveActiveNote(this);
                m_noteAdded = false;
            }
        }
        }
}
