using _169E4A3E;

namespace _19480244B
{
    /// <summary>
    /// Data node backed by a prefab asset (actors, behaviours, anim sets, props, pose sets).
    /// </summary>
    public class T_E1C2C083 : T_DF4651CC
    {
        public Projects.ReferencedAsset m_prefabAsset;
    }
}
