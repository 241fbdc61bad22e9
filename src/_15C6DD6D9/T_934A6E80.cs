/*
 * Camera marker naming the camera to activate from its start time, and whether the audio listener
 * follows that camera or, by default, the character.
 */
using _169E4A3E;

namespace _15C6DD6D9
{
    public class T_934A6E80 : T_5CE5BCCD
    {
        private ListenerMode m_listenerType = ListenerMode.Character;

        [T_F7663028]
        public CameraTimelineObject cam
        {
            get; set;
        }

        public ListenerMode listenerType
        {
            set { m_listenerType = value; }
            get { return m_listenerType; }
        }

        public enum ListenerMode
        {
            Camera,
            Character
        }
    }
}
