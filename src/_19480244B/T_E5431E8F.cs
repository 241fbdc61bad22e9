using _169E4A3E;

namespace _19480244B
{
    /// <summary>
    /// Data node of a location: the Unity scene that holds it, and whether that scene is loaded
    /// additively (never made the active scene).
    /// </summary>
    public class T_E5431E8F : T_DF4651CC
    {
        public Projects.ReferencedAsset m_sceneAsset;

        public bool additiveScene { get; set; }
    }
}
