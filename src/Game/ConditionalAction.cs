using System;


namespace Game
{
    // Groups the actions below it behind a conditional; a run of these acts as one if / else-if chain
    public class ConditionalAction : SceneAction
    {
        #region Methods

        public STConditionalBase    conditional { get; set; }

        // Nothing to do itself - its children are the actions
        public override bool            Trigger()
        {
            return true;
        }

        public override bool            IsComplete()
        {
            return true;
        }

        #endregion
    }
}
