using NodeGraph;
using Nodes = NodeGraph.Nodes;

namespace Narrative
{
    namespace Flow
    {
        /// <summary>
        /// Graph node that registers itself as the current backtalk node and switches the game to
        /// dialog mode on entry.
        /// </summary>
        public class CustomizationNode
            : Nodes.ModeFlowNode
        {
            // modes
            [TypeConstructor]
            [PortInput]
            public BacktalkMode backtalk
            {
                get
                {
                    return this.modeObject as BacktalkMode;
                }
                set
                {
                    this.modeObject = (value as BacktalkMode);
                }
            }

            [TypeConstructor]
            [PortInput]
            public BacktalkEndNode backtalkEnd
            {
                get; set;
            }

            /// <summary>
            /// Always exits as soon as it is checked.
            /// </summary>
            public override bool ShouldExit()
            {
                return true;
            }

            protected override bool OnEnter()
            {
                GameManager.Instance.m_backtalkManager.CurrentBTNode = this;

                GameManager.Instance.m_gameModeManager.SetMode(eGameMode.kDialog);

                return base.OnEnter();
            }

            /// <summary>
            /// Left empty so exiting does not run the base exit behaviour.
            /// </summary>
            protected override void OnExitInternal()
            {
                // intentionally do nothing
            }
        }
    }
}
