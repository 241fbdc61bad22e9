using System;

namespace NodeGraph
{
    /// <summary>
    /// Marks a node property that is shown as an input port.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PortInputAttribute : Attribute
    {
    }
}
