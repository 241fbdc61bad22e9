namespace _169E4A3E
{
    /// <summary>
    /// An object that plays the clips of animation events: each clip is set by name at a time and
    /// weight, on the layer of its track.
    /// </summary>
    public interface IAnimationTarget
    {
        string GetTargetId();

        void SetAnimationState(string animName, float time, float weight, int layerOffset, bool isLibrary = false);
    }
}
