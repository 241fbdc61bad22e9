using _169E4A3E;

namespace _15C6DD6D9
{
    /// <summary>
    /// Conditional node of a hotspot or verb tree: its children count only while it is active and
    /// its conditional passes.
    /// </summary>
    public class T_9C3E8EFE : T_C03E2C0
    {
        /// <summary>
        /// Starts as true, like the verbs and hotspots beside it.
        /// </summary>
        private bool m_active = true;

        public bool active
        {
            get { return m_active; }
            set { m_active = value; }
        }

        public STConditionalBase conditional { get; set; }
    }
}
