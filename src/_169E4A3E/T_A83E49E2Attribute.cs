using System;

namespace _169E4A3E
{
    /// <summary>
    /// Marks a property of a data object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class T_A83E49E2Attribute : Attribute
    {
    }
}
