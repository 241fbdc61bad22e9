using _169E4A3E;

namespace _7A990C6F
{
    /// <summary>
    /// Groups scene objects under one node; enabling a scene object reaches the ones grouped below it.
    /// </summary>
    public class T_878B0075 : T_C03E2C0
    {
    }
}
