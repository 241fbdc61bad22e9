/*
 * Hosts a lock puzzle as a graph node. Entering opens the lock-puzzle UI and pauses with blur, and
 * the node stays until m_playNext is set by PuzzleClosed or by the puzzle's AttemptFailed or
 * AttemptSucceeded.
 */
using _169E4A3E;
using _169E4A3E._165972D5F;
using JALVEVIA;

namespace JALVEVIA._14FDF87F1
{
    public class T_3A8494D : T_F21F6473
    {
        [T_4AB6F8E1]
        [T_F7663028]
        public T_11784259 puzzle
        {
            get { return modeObject as T_11784259; }
            set { modeObject = value; }
        }

        public bool m_playNext;

        protected override bool OnEnter()
        {
            m_playNext = false;

            T_A6E913D1.Instance.m_dawnUI.OpenLockPuzzle();
            T_A6E913D1.Instance.PauseAndBlur(true, GetPrevious());

            return base.OnEnter();
        }

        public void PuzzleClosed()
        {
            m_playNext = true;
        }

        /// <summary>
        /// The base exit check is ignored, so only m_playNext ends the node.
        /// </summary>
        public override bool ShouldExit()
        {
            return m_playNext;
        }

        protected override void _191A4D8E6()
        {
            // The UI is closed and pause and blur are lifted however the node is left.
            T_A6E913D1.Instance.m_dawnUI.CloseLockPuzzle();
            m_playNext = false;
            
            T_A6E913D1.Instance.PauseAndBlur(false, GetPrevious());
        }
    }
}
