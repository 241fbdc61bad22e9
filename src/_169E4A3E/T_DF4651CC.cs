namespace _169E4A3E
{
    /// <summary>
    /// Data node of a scene or asset: scene objects, media and animation nodes. Attributes can be
    /// aimed at a component class; the base sets them on the node itself.
    /// </summary>
    public class T_DF4651CC : T_C03E2C0
    {
        /// <summary>
        /// The tool editor bound to this node, if any.
        /// </summary>
        public T_D5646611 m_boundEditor;

        /// <summary>
        /// The node names from the root down to this node, separated by '/'.
        /// </summary>
        public string FullPathName
        {
            get
            {
                string path = nodeName;
                for (T_C03E2C0 node = parent; node != null; node = node.parent)
                {
                    path = node.nodeName + "/" + path;
                }
                return path;
            }
        }

        protected virtual bool _1BF2ADBE5
        {
            get { return false; }
        }

        protected virtual bool UsesBehaviorComponents
        {
            get { return false; }
        }

        protected virtual bool UsesAnimationBlending
        {
            get { return false; }
        }

        public virtual void SetAttribute(string propertyName, string className, object value, int index)
        {
            SetAttribute(propertyName, value, index);
        }
    }
}
