/*
 * A timeline event that runs one game command through the game state manager when triggered. It
 * finishes immediately.
 */
using _169E4A3E;
namespace _15C6DD6D9
{
    /// <summary>
    /// A Timeline event to execute a game command.
    /// </summary>
    public class T_E4069C34 : Game.SceneAction
    {
        public STCommandBase executable { get; set; }

        public override bool Trigger()
        {
            // Runs the command on every trigger and always reports success.
            T_A6E913D1.Instance.m_gameStateManager.ExecuteCommand(executable);
            return true;
        }

        public override bool IsComplete() => true;

        public override void PostLoadLate()
        {
            base.PostLoadLate();
            if (executable != null)
            {
                // Gives the command this event's owning project, since the command is a separate
                // object loaded with it.
                executable.m_owningProject = m_owningProject;
            }
        }
    }
}
