using System;

namespace NodeGraph
{
    /// <summary>
    /// Marks a node property whose value the editor creates by type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class TypeConstructorAttribute : Attribute
    {
    }
}
