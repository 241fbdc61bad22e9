/*
 * A timeline marker that, when started, saves a checkpoint of the current game model under its
 * identifier. The checkpoint is tagged with the current graph node's unique id and the
 * evaluateForNextNode flag. Nothing is saved if a checkpoint with that identifier already exists,
 * if the identifier is null or empty, or while collectable mode is on.
 */
using _169E4A3E;
using _1A25B0A83;

namespace _15C6DD6D9
{
    public class T_15BE0465 : T_5CE5BCCD
    {
        public override bool evaluateDuringSkip
        {
            get { return false; }
        }

        public string    identifier
        {
            get; set;
        }

        public bool evaluateForNextNode
        {
            get; set;
        }

        public override void Started()
        {
            base.Started();

            // An existing checkpoint with this identifier wins: the marker only logs and leaves
            // the stored data as it is.
            if (T_A6E913D1.Instance.m_gameStateManager.CurrentModelHasCheckpoint(identifier))
            {
                T_EF48DC26.Msg(string.Format("CheckpointMarker: Current game state already has checkpoint data matching the identifier {0}, this data is not being overwritten", identifier));
            }
            else
            {
                if (!string.IsNullOrEmpty(identifier) && !T_A6E913D1.Instance.m_gameModeManager.collectableMode)
                {
                    T_EF48DC26.Msg("Checkpointing Game: " + identifier);
                    T_A6E913D1.Instance.m_gameStateManager.CheckpointCurrentModel(identifier, T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.uniqueId, evaluateForNextNode);

                }
            }      
        }
    }
}
