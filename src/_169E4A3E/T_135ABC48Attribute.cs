using System;

namespace _169E4A3E
{
    /// <summary>
    /// Names the data type that a tool editor class edits.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class T_135ABC48Attribute : Attribute
    {
        public Type m_editedType;

        public T_135ABC48Attribute(Type editedType)
        {
            m_editedType = editedType;
        }
    }
}
