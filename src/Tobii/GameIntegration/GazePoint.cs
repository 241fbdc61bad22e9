/*
 * Sequential-layout gaze sample for interop: microsecond timestamp, then X, Y.
 */
using System.Runtime.InteropServices;

namespace Tobii.GameIntegration
{
    [StructLayout(LayoutKind.Sequential)]
    public struct GazePoint
    {
        public long TimeStampMicroSeconds;
        public float X;
        public float Y;
    }
}
