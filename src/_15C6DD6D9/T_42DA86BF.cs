using _19480244B;

namespace _15C6DD6D9
{
    /// <summary>
    /// Particle data node: the particle prefab a particle effect event creates.
    /// </summary>
    public class T_42DA86BF : T_E1C2C083
    {
    }
}
