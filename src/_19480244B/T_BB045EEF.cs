namespace _19480244B
{
    /// <summary>
    /// Recorded motion of a scene object: a position track and a rotation track of Euler angles,
    /// each keyed by time.
    /// </summary>
    public class T_BB045EEF
    {
        public Vector3TimeSortedList PositionTrack { get; set; }

        public Vector3TimeSortedList RotationTrack { get; set; }

        public bool HasPositionTrack
        {
            get { return PositionTrack != null; }
        }

        public bool HasRotationTrack
        {
            get { return RotationTrack != null; }
        }
    }
}
