using _19480244B;

namespace _15C6DD6D9
{
    /// <summary>
    /// Prop data node: the prefab a prop scene object instantiates.
    /// </summary>
    public class T_28D7A275 : T_E1C2C083
    {
    }
}
