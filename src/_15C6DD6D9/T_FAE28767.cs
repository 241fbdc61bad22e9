namespace _15C6DD6D9
{
    /// <summary>
    /// A camera marker that specifies a transition will occur when the camera is activated by this marker
    /// </summary>
    public class T_FAE28767 : T_934A6E80
    {
        /// <summary>
        /// Instructs the camera object to have a custom modified transition at the start of this camera being activated
        /// </summary>
        public float          transitionTime
        {
            get; set;
        }

        /// <summary>
        /// Instructs the camera object to have a custom max transition speed at the start of this camera being activated
        /// </summary>
        public float          transitionMaxSpeed
        {
            get; set;
        }

        /// <summary>
        /// If specified, forces the camera to be repositioned at the start of the camera blend
        /// </summary>
        public bool forceRePosition
        {
            get; set;
        }
    }
}
