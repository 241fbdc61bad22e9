using System;
using UnityEngine;

namespace Game.SceneNodes
{
    public class        ProjectJumpNode : _169E4A3E._165972D5F.T_F21F6473
    {
        #region Members

        bool            m_foundProject;
        // Serialized members go here.

        #endregion
        #region Methods
        // Accessor methods go here.
        public string   ProjectNameKey { get; set; }
        public bool     SkipCheckpoint { get; set; }

        // Invocation methods and coroutines go here.
        // Implemented abstract methods go here.
        public override bool                SkipNode()
        {
            // Always skipped. OnNodeSkipped runs OnEnter, so the jump, trigger clearing and
            // checkpoint flag still take effect.
            return true;
        }

        /// <summary>
        /// Matching is case-insensitive and the first project in list order wins. This may be the
        /// project that contains this node.
        /// </summary>
        public override _169E4A3E._165972D5F.T_F21F6473     GetNext( bool skipCheck )
        {
            // Override to find the project node matching the name given in the inspector
            if(    containingGraph != null 
                && T_A6E913D1.Instance.m_levelManager != null
                && T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel != null )
            {
                _15C6DD6D9.T_8BE82202      thisSceneProject = containingGraph.GetAncestorOfType< _15C6DD6D9.T_8BE82202 >();
                if( thisSceneProject != null )
                {
                    for( int i = 0; i < T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects.Count; i++ )
                    {
                        _15C6DD6D9.T_8BE82202      sceneProject = T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects[ i ];
                        if(    sceneProject != null 
                            && sceneProject.nodeName.Equals( ProjectNameKey, StringComparison.OrdinalIgnoreCase ) )
                        {
                            return sceneProject.SceneGraph.graphEntry;
                        }
                    }
                }
            }

            return base.GetNext( skipCheck );
        }

        public override bool                ShouldExit()
        {
            return m_foundProject;
        }

        public override void                OnNodeSkipped()
        {
            base.OnNodeSkipped();
            OnEnter();
        }

        protected override bool             OnEnter()
        {
            m_foundProject = GetNext() != null;
            // Failing to find the project is only logged; ShouldExit then stays false and the
            // graph does not jump.
            if( !m_foundProject )
            {
                _1A25B0A83.T_EF48DC26.ErrorMsg( "Could not find project in level bundle matching key: " 
                                                + ProjectNameKey );
            }
            else
            {
                // So they don't start talking during loads
                _15C6DD6D9.CameraTimelineObject.m_sceneTransition = true;
            }

            // All triggers are cleared whether or not the target project was found.
            T_F8FE3E1C.RemoveAllTriggers();

            if( SkipCheckpoint )
            {
                // Special case when going from cutscene to cutscene. This
                // will stop the creation of a checkpoint in between so we don't
                // crash when going straight from prologue to main cutscene.
                _15C6DD6D9._14FDF87F1.T_9C232202.s_skipCheckpointLogic = true;
            }

            return base.OnEnter();
        }

        // Custom methods go here.
        protected override void             _191A4D8E6()
        {
        }

        #endregion
    }
}
