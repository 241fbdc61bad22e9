using System;

namespace Graph
{
    /// <summary>
    /// Keeps a computed property of a graph node out of the editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class HideInEditorAttribute : Attribute
    {
    }
}
