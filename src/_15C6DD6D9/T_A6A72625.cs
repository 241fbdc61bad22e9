using System.Collections.Generic;
using _169E4A3E;
using _169E4A3E._165972D5F;

namespace _15C6DD6D9
{
    /// <summary>
    /// Mode object of a dialog-choice node. Its choices are its T_5B75ACD9 children; the fallback
    /// is taken when none of them can be offered.
    /// </summary>
    public class T_A6A72625 : T_F53DDC15
    {
        public bool autoComplete { get; set; }

        public bool isMajorChoice { get; set; }

        [T_F7663028]
        public T_F21F6473 fallbackGraphObject { get; set; }

        public List<T_5B75ACD9> m_choices = new List<T_5B75ACD9>();

        public override void PostLoad(UnityEngine.Transform root)
        {
            base.PostLoad(root);
            m_choices.Clear();
            GetChildrenOfType(m_choices);
        }
    }
}
