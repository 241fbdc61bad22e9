/*
 * Tracks a code puzzle through two named variables in the current game-state model: one marks it
 * solved, the other counts failed attempts. When the current graph node's mode object is this
 * puzzle, a success or the hint-triggering failure sets m_playNext on that node, which is cast to
 * T_3A8494D, so the node reports it should exit.
 */
using System.Collections.Generic;
using _169E4A3E;
using _15C6DD6D9;

namespace JALVEVIA
{
    public class T_11784259 : T_F53DDC15
    {
        public List<int> code { get; set; }
        public string successVariable { get; set; }
        public string attemptVariable { get; set; }
        public int failsForHintSeq { get; set; }

        /// <summary>
        /// Locked while the success variable reads 0; any other value, such as the 1 written by
        /// AttemptSucceeded, counts as unlocked.
        /// </summary>
        public bool IsLocked()
        {
            return T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(successVariable) == 0;
        }

        public void AttemptFailed()
        {
            int attempt = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(attemptVariable);
            attempt++;

            T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetValue(attemptVariable, attempt);

            // The hint fires only on the attempt that equals failsForHintSeq exactly. With 3,
            // failure 3 ends the puzzle node, while failures 1, 2 and 4 onward pass every
            // T_311FD922 child to the ambient manager instead.
            if(attempt == failsForHintSeq)
            {
                if(T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.modeObject == this)
                {
                    //we are the puzzle, play the hint
                    (T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as _14FDF87F1.T_3A8494D).m_playNext = true;
                }
            }
            else
            {
                for (int idx = 0; idx < m_children.Count; ++idx)
			    {
                    if(m_children[idx] is T_311FD922)
                    {
                        T_A6E913D1.Instance.m_ambientManager.HandleGenericEntryObject(m_children[idx] as T_311FD922, true, this);
                    }
			    }
            }
        }

        public void AttemptSucceeded()
        {
            T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetValue(successVariable, 1);

            if (T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.modeObject == this)
            {
                //we are the puzzle, play the success
                (T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as _14FDF87F1.T_3A8494D).m_playNext = true;
            }
        }


    }


}
