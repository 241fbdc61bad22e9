/*
 * A scene action that asks its target to switch to the configured behavior. It reports the outcome
 * of that attempt and counts as complete at once.
 */
using _169E4A3E;
using _16E58E206;

namespace _15C6DD6D9
{

    /// <summary>
    /// Sets the target actor's behavior
    /// </summary>
    public class T_BAD3EBB2 : Game.SceneAction
    {
        public override bool Trigger()
        {
            if (target != null)
            {
                // Returns the target's own success flag. Without a target it returns false and
                // does nothing.
                return target.AttemptChangeToBehavior(behavior, 0, false);
            }
            return false;
        }

        [T_F7663028()]
        public _16E58E206.T_DFD666E2 behavior { get; set; }

        [T_F7663028()]
        public _169E4A3E.T_4B84CB26 target { get; set; }

        public override bool IsComplete()
        {
            return true;
        }
    }
}
