using System;

namespace StateMachine
{
    /// <summary>
    /// Keeps a property of a state-machine object out of the editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class STHiddenAttribute : Attribute
    {
    }
}
