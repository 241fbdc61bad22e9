using System;

namespace _169E4A3E
{
    /// <summary>
    /// Marks a property that points at another data object; the pointer is fixed up after load.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class T_F7663028Attribute : Attribute
    {
    }
}
