using System.Collections.Generic;
using UnityEngine;


namespace Game
{
    public class                BehaviorSetupSequence : _15C6DD6D9.T_311FD922
    {
        #region Members

        // Serialized members go here.
        private List< _15C6DD6D9.T_BAD3EBB2 > m_behaviorActions = new List< _15C6DD6D9.T_BAD3EBB2 >();

        #endregion
        #region Methods

        // Accessor methods go here.
        // Invocation methods and coroutines go here.
        // Implemented abstract methods go here.
        protected override void     SetupBehaviorComponents()
        {
            base.SetupBehaviorComponents();

            // We limit this to only the children actions
            m_behaviorActions.Clear();

            GetChildrenOfType( m_behaviorActions );
            for( int i = 0; i < m_behaviorActions.Count; i++ )
            {
                // Actions missing a behavior or a target are skipped without error.
                if( m_behaviorActions[ i ].behavior == null || m_behaviorActions[ i ].target == null )
                {
                    continue;
                }

                m_behaviorActions[ i ].target.SetupActorBehaviorComponent( m_behaviorActions[ i ].behavior, true );
            }
            m_behaviorActions.Clear();
        }

        // Custom methods go here.

        #endregion
    }
}
