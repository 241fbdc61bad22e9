using _169E4A3E;

namespace _15C6DD6D9
{
    /// <summary>
    /// An marker that sets the current interactable behaviour or expression sequence
    /// </summary>
    public class T_B33477CE : _169E4A3E.T_5CE5BCCD
    {
        /// <summary>
        /// The sequence whose timeline is started from its sequenceStartTime when this marker
        /// becomes the current one.
        /// </summary>
        [T_F7663028]
        public T_58A5E6E2 sequence
        {
            get;
            set;
        }

        /// <summary>
        /// Optional. When it is set, this camera is activated along with the sequence.
        /// </summary>
        [T_F7663028]
        public CameraTimelineObject cam
        {
            get;
            set;
        }
    }
}
