using System;

namespace _169E4A3E
{
    /// <summary>
    /// Marks a property that is computed at runtime rather than stored with the data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class T_4AB6F8E1Attribute : Attribute
    {
    }
}
