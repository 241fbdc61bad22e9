/*
 * Adds nothing to TimelineEvent; it has only an empty public constructor.
 */
namespace _15C6DD6D9
{
    public class EmptyTimelineEvent : _169E4A3E.TimelineEvent
    {
        public EmptyTimelineEvent()
        {
        }
    }
}
