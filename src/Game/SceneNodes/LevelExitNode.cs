/*
 * Ends a scene graph at the point where play leaves it. On entry it looks for the following scene
 * project in the currently loaded level, and if one exists ShouldExit reports true so the graph
 * moves on into it. Otherwise the level is over: collectable mode fades to black and returns to
 * scene select through a coroutine. Normal play finishes the level, then closes out the episode,
 * switches to the level named by NextLevelKey, or stops timelines and opens the pause window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


namespace Game.SceneNodes
{
    public class                                                    LevelExitNode : _169E4A3E._165972D5F.T_F21F6473
    {
        #region Members

        /// <summary>
        /// Result of the GetNext check in OnEnter, returned by ShouldExit; it stays false until
        /// OnEnter runs.
        /// </summary>
        bool                                                        m_foundNext;
        // Serialized members go here.

        #endregion
        #region Methods

        // Accessor methods go here.

        public string                                               NextLevelKey { get; set; }
        public bool                                                 EndOfEpisode { get; set; }

        /// <summary>
        /// Cached on the first lookup that finds a level. A null result is not cached, so the
        /// lookup repeats on each access, and once a level is cached a later change to NextLevelKey
        /// is not picked up.
        /// </summary>
        private LevelBundleInfo                                     m_nextLevel;
        [Graph.HideInEditor]
        public LevelBundleInfo                                      NextLevel
        {
            get
            {
                if( m_nextLevel == null )
                { 
					m_nextLevel = T_A6E913D1.Instance.m_gameDataManager.GetLevel( NextLevelKey ); 
                }
                return m_nextLevel;
            }
        }

        /// <summary>
        /// Starts a preload of the next level ahead of the exit; does nothing when the key resolves
        /// to no level or CanLoad reports false.
        /// </summary>
        public void                                                 PreLoad()
        {
			if( NextLevel != null && NextLevel.CanLoad() )
            {
				T_A6E913D1.Instance.m_levelManager.StartPreloadLevel( NextLevel );
            }
        }
        
        // Invocation methods and coroutines go here.
        // Implemented abstract methods go here.
        protected override bool OnEnter()
        {
            m_foundNext = GetNext() != null;
            if ( !m_foundNext )
            {
                if ( T_A6E913D1.Instance.m_gameModeManager.collectableMode )
                {
                    T_A6E913D1.Instance.m_dawnUI.UpdateFade( 1f, UnityEngine.Color.black );
                    T_A6E913D1.Instance.StartCoroutine( ReturnToSceneSelect() );
                }
                else
                {
                    DawnWelsalor.FinishCurrentLevel();

                    if ( EndOfEpisode )
                    {
                        // The achievement key is built from the episode number, e.g. episode 2
                        // gives "EndOfEpisode2"; finishing episode 3 also reports
                        // "CompleteEps123".
                        T_FE49EC5B.SetAchievementProgress( "EndOfEpisode"
                                                           + T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber.ToString() );
                        if ( T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber == 3 )
                        {
                            T_FE49EC5B.SetAchievementProgress( "CompleteEps123" );
                        }
                        AnalyticsOnlineSuite.LogEpisodeFinished();
                        // Episode end records completion in game state and stores the episode
                        // number in f_episodesCompleted. It then unloads the current level and
                        // shows the end-of-episode window instead of loading another level.
                        T_A6E913D1.Instance.m_gameStateManager.FinishCurrentEpisode(
                            T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber );
                        T_745393DF.SetCompletedEpisodesFromCurrent();
                        T_A6E913D1.Instance.m_gameStateManager.SetFloatValue( "f_episodesCompleted",
                                                                              T_A6E913D1.Instance.m_gameDataManager
                                                                                  .currentEpisodeNumber );
                        T_A6E913D1.Instance.m_levelManager.UnloadCurrentLevel( false );
                        T_E7B3064D.Singleton.OpenWindow( "EndOfEpisodeWindow", false );
                    }
                    else
                    {
                        if( NextLevel != null && NextLevel.CanLoad() ) 
                        {
							T_A6E913D1.Instance.m_overrideBlackScreen = false;
							T_A6E913D1.Instance.m_gameDataManager.SetCurrentScene( NextLevelKey );
							T_A6E913D1.Instance.m_levelManager.SwitchToLevel( NextLevel, true );

							// Adds a fixed 0.05 to f_progress, starting from 0 when unset; e.g.
							// 0.40 becomes 0.45, and an unset value becomes 0.05.
							T_A6E913D1.Instance.m_gameStateManager.SetFloatValue(
								"f_progress",
								(0.05f) + T_A6E913D1.Instance.m_gameStateManager.GetFloatValue( "f_progress", 0.0f ) );
                        }
                        else
                        {
                            // No loadable next level: timelines are stopped and the black screen
                            // override is set before the pause window opens.
                            T_14474339.UpdateTimelines( TimelineGamePlayState.Stop, -1f, false );
                            if( T_A6E913D1.Instance != null )
                            {
                                T_A6E913D1.Instance.m_overrideBlackScreen = true;
                                T_E7B3064D.Singleton.OpenWindow( "PauseWindow", false );
                            }
                        }
                    }
                }
            }
            else
            {
                // So they don't start talking during loads
                _15C6DD6D9.CameraTimelineObject.m_sceneTransition = true;
            }
            return base.OnEnter();
        }

        /// <summary>
        /// Requests the main menu UI, then waits frame by frame, reapplying the full black fade
        /// each frame, until the "mainmenuui" bundle reports loaded. When it is already loaded it
        /// still waits one frame, and only then does it return to the scene select menu.
        /// </summary>
        private IEnumerator ReturnToSceneSelect()
        {
            T_A6E913D1.Instance.m_dawnUI.LoadMainMenuUI();
            if( T_1A8A2194.Instance.BundleStatus( "mainmenuui" ) != T_1A8A2194.T_38C1FF37.eUIBundleStatus.kLoaded )
            {
                while( T_1A8A2194.Instance.BundleStatus( "mainmenuui" ) != T_1A8A2194.T_38C1FF37.eUIBundleStatus.kLoaded )
                {
                    T_A6E913D1.Instance.m_dawnUI.UpdateFade( 1f, UnityEngine.Color.black );
                    yield return null;
                }
            }
            else
            {
                yield return null;
            }

            T_A6E913D1.Instance.m_dawnUI.UpdateFade( 1f, UnityEngine.Color.black );
            T_A6E913D1.Instance.ReturnToSpecificMenu( T_A6E913D1.eReturnToMenuOptions.kSceneSelect, true );
        }

        public override bool                    ShouldExit()
        {
            return m_foundNext;
        }

        // Custom methods go here.
        protected override void                 _191A4D8E6()
        {

        }

        /// <summary>
        /// Finds this graph's scene project in the current level's list by reference and returns
        /// the entry node of the project right after it. E.g. with projects A, B, C and this graph
        /// in B, the result is C's entry. If this graph is in C, or the next project has no graph
        /// or is marked ignoreInProjectTraversal, it falls back to the base lookup without
        /// searching further.
        /// </summary>
        public override _169E4A3E._165972D5F.T_F21F6473     GetNext( bool skipCheck )
        {

            // Override to continue into the next scene project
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
                            && sceneProject == thisSceneProject )
                        {
                            if( i + 1 < T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects.Count )
                            {
                                _15C6DD6D9.T_8BE82202  nextSceneProject = T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects[ i + 1 ];
                                if(    nextSceneProject != null 
                                    && nextSceneProject.SceneGraph != null 
                                    && !nextSceneProject.ignoreInProjectTraversal )
                                {
                                    return nextSceneProject.SceneGraph.graphEntry;
                                }
                            }
                            break;
                        }
                    }
                }
            }

            return base.GetNext( skipCheck );
        }

        #endregion
    }
}
