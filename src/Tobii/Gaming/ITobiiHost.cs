/*
 * Internal host contract exposing gaze focus, display and game view info, user presence and
 * initialization and update state, plus gaze and head pose data providers and Shutdown.
 */
using UnityEngine;

namespace Tobii.Gaming
{
    namespace Internal
    {
        internal interface ITobiiHost
        {
            IGazeFocus GazeFocus { get; }
            DisplayInfo DisplayInfo { get; }
            UserPresence UserPresence { get; }
            bool IsInitialized { get; }
            bool IsUpdating { get; }
            GameViewInfo GameViewInfo { get; }

            IDataProvider<GazePoint> GetGazePointDataProvider();
            IDataProvider<HeadPose> GetHeadPoseDataProvider();
            void Shutdown();
        }
    }
}
