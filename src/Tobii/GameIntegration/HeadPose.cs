/*
 * Sequential-layout structs for a head pose sample: a microsecond timestamp, then rotation as yaw,
 * pitch and roll, then position as X, Y, Z. Field order fixes the memory layout.
 */
using System.Runtime.InteropServices;

namespace Tobii.GameIntegration
{
    [StructLayout(LayoutKind.Sequential)]
    public struct HeadPose
    {
        public long TimeStampMicroSeconds;
        public HeadRotation Rotation;
        public HeadPosition Position;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HeadPosition
    {
        public float X;
        public float Y;
        public float Z;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HeadRotation
    {
        public float Yaw;
        public float Pitch;
        public float Roll;
    }
}
