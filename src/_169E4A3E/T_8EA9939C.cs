using System;

namespace _169E4A3E
{
    /// <summary>
    /// A keyable property of a component on a scene object's instance: the component's class, the
    /// property and its stored value, with the property's type by name.
    /// </summary>
    public class T_8EA9939C
    {
        public string className { get; set; }

        public string propertyName { get; set; }

        public string propertyType { get; set; }

        public object propertyValue { get; set; }

        /// <summary>
        /// With no type name the stored value keeps its own type.
        /// </summary>
        public Type GetPropertyType()
        {
            Type type = string.IsNullOrEmpty(propertyType) ? null : Type.GetType(propertyType);
            if (type == null)
            {
                type = (propertyValue != null) ? propertyValue.GetType() : typeof(object);
            }
            return type;
        }
    }
}
