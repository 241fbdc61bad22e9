/*
 * A graph node that, on entry, registers itself as the current backtalk node and switches the game
 * to dialog mode before running the base entry logic. It reports that it may exit immediately, and
 * it leaves one base hook empty.
 */
using NodeGraph;

namespace Narrative
{
    namespace Flow
    {
        public class CustomizationNode
            : _169E4A3E._165972D5F.T_F21F6473
        {
            // modes
            [TypeConstructor]
            [PortInput]
            public JALVEVIA.T_C86EEDC7 backtalk
            {
                // The getter and setter both use as-casts over modeObject, so a mode object of
                // another type reads as null, and assigning null clears it.
                get
                {
                    return this.modeObject as JALVEVIA.T_C86EEDC7;
                }
                set
                {
                    this.modeObject = (value as JALVEVIA.T_C86EEDC7);
                }
            }

            [TypeConstructor]
            [PortInput]
            public JALVEVIA._14FDF87F1.T_4A9FCA5A backtalkEnd
            {
                // An auto-property with no backing logic.
                get; set;
            }

            public override bool ShouldExit()
            {
                // The node is always ready to exit.
                return true;
            }

            protected override bool OnEnter()
            {
                // The node must be registered before the mode switch and base entry.
                T_A6E913D1.Instance.m_backtalkManager.CurrentBTNode = this;

                T_A6E913D1.Instance.m_gameModeManager.SetMode(eGameMode.kDialog);

                return base.OnEnter();
            }

            protected override void _191A4D8E6()
            {
                // intentionally do nothing
            }
        }
    }
}
