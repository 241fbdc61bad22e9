/*
 * Defines the base for steps that a scene runs in sequence. Subclasses must supply Trigger and
 * IsComplete, and may react to per-frame OnUpdate, Pause, Resume and Stop. LazyTraversal walks the
 * action tree depth first and yields actions in child order. Because it is an iterator,
 * conditionals on branches are evaluated only as the caller enumerates, against game state at that
 * moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Game
{
    // Represents Actions that can be performed in a sequence as part of a scene
    public abstract class SceneAction : _169E4A3E.T_C03E2C0
    {
        #region Members

        /// <summary>
        /// Set by Pause and cleared by Resume, and the base class does nothing else with it.
        /// Subclasses that override either method should call base or keep the flag themselves.
        /// </summary>
        protected bool      m_paused;

        #endregion
        #region Methods
        // Must Override these - STRICT!
        public abstract bool            Trigger();
        public abstract bool            IsComplete();

        /// <summary>
        /// Returning false hides this action from the results, but its children are still walked,
        /// subject to IncludeChildrenInTraversal.
        /// </summary>
        public virtual bool             IncludeInTraversal()
        {
            return true;
        }

        public virtual bool             IncludeChildrenInTraversal( _15C6DD6D9.T_311FD922 root )
        {
            return true;
        }

        public virtual void             OnUpdate( float deltaTime )
        {
        }

        public bool                     paused
        {
            get
            {
                return m_paused;
            }
        }

        public virtual void             Pause()
        {
            m_paused = true;
        }

        public virtual void             Resume()
        {
            m_paused = false;
        }

        /// <summary>
        /// Yields this action unless it is the root the walk started from, so the root itself is
        /// never returned. It then recurses into each child in list order, and children that are
        /// neither conditional nor SceneAction are passed over.
        /// </summary>
        public virtual IEnumerable<SceneAction> LazyTraversal( _15C6DD6D9.T_311FD922 root )
        {
            if( IncludeInTraversal() && root != this )
            {
                yield return this;
            }

            if( IncludeChildrenInTraversal( root ) && m_children != null )
            {
                int     childIndex = 0;
                while( childIndex < m_children.Count )
                {
                    // A run of ConditionalAction children acts like an if/else-if chain. The inner
                    // loop keeps going while each one's conditional has a next link, and only the
                    // first child whose conditional evaluates true is traversed; the rest of the
                    // run yields nothing.
                    if( m_children[ childIndex ] is ConditionalAction )
                    {
                        // Take away the default - only traverse the children whose conditionals evaluate to true.
                        int     skipaheadIndex = childIndex;
                        bool    conditionalSucceeded = false;
                        while( childIndex < m_children.Count )
                        {
                            ConditionalAction      conditionalChild = m_children[ childIndex ] as ConditionalAction;
                            if( conditionalChild != null )
                            {
                                if( !conditionalSucceeded )
                                {
                                    if( T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional( conditionalChild.conditional ) )
                                    {
                                        conditionalSucceeded = true;

                                        SceneAction  child = m_children[ childIndex ] as SceneAction;
                                        foreach( SceneAction childResult in child.LazyTraversal( root ) )
                                        {
                                            yield return childResult;
                                        }
                                    }
                                }
                            }

                            // The chain ends at a child that is not conditional or whose
                            // conditional has no next link, and the outer increment then moves
                            // past it.
                            if( conditionalChild == null || 
                                conditionalChild.conditional == null || 
                                conditionalChild.conditional.next == null )
                            {
                                break;
                            }

                            childIndex = skipaheadIndex;
                            skipaheadIndex++;
                        }
                    }
                    else if( m_children[ childIndex ] is SceneAction )
                    {
                        SceneAction  child = m_children[ childIndex ] as SceneAction;
                        foreach( SceneAction childResult in child.LazyTraversal( root ) )
                        {
                            yield return childResult;
                        }
                    }

                    childIndex++;
                }
            }
        }

        public virtual void             Stop()
        {
        }

        #endregion
    }
}
