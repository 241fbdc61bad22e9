/*
 * Plays cutscene movies from graph nodes, batching each run of consecutive movie nodes into one
 * playback. On entry each node adds itself to the static s_queuedNodes. If the next node is
 * another movie node it hands over at once; otherwise PlayQueuedMovies builds s_movieQueue from
 * the batch and starts the movie window. End, subscribed to CriMovieManager.OnMovieFinished, marks
 * the node finished so ShouldExit lets the graph move on. On episode 3, a batch followed by an
 * end-of-episode exit is assembled with music cues and played as an episode ending.
 */
using _1A25B0A83;
using _169E4A3E;
using _169E4A3E._165972D5F;
using JALVEVIA;
using System.Collections.Generic;
using UnityEngine;
using _15C6DD6D9._14FDF87F1;
using _15C6DD6D9;

namespace JALVEVIA._14FDF87F1
{
    public class T_D7ACC84B : T_F21F6473
    {
        /// <summary>
        /// Shared by every instance; holds the nodes of the current batch in entry order.
        /// </summary>
        private static List<T_D7ACC84B> s_queuedNodes = new List<T_D7ACC84B>();
        private static Queue<CriMovieManager.CriMoviePeram> s_movieQueue = new Queue<CriMovieManager.CriMoviePeram> ();
        private bool m_finished = false;
        private bool m_canSkip = false;
        private string m_videoFile = string.Empty;
        private float m_fadeInTime = 3f;
        private float m_fadeOutTime = 3f;
        private Color32 m_fadeInColor = new Color32(0,0,0,255);
        private Color32 m_fadeOutColor = new Color32(0,0,0,255);

        public string videoFile
        {
            get { return m_videoFile; }

            // Appends ".usm" when the value does not already contain it: "intro" becomes
            // "intro.usm", while "intro.usm" is kept as is.
            set
            {
                var v = value;

                if(!v.Contains(".usm"))
                {
                    v += ".usm";
                }

                m_videoFile = v;
            }
        }
        public bool canSkip
        {
            get { return m_canSkip; }
            set { m_canSkip = value; }
        }
        public float fadeInTime
        {
            // Negative fade times are clamped to 0.
            set
            {
                if(value < 0)
                    m_fadeInTime = 0;
                else
                    m_fadeInTime = value;
            }
            get { return m_fadeInTime; }
        }
        public float fadeOutTime
        {
            set
            {
                if(value < 0)
                    m_fadeOutTime = 0;
                else
                    m_fadeOutTime = value;
            }
            get { return m_fadeOutTime; }
        }
        public Color32 fadeInColor
        {
            get { return m_fadeInColor; }
            set { m_fadeInColor = value; }
        }
        public Color32 fadeOutColor
        {
            get { return m_fadeOutColor; }
            set { m_fadeOutColor = value; }
        }

        public override bool ShouldExit()
        {
            return m_finished;
        }

        /// <summary>
        /// Unsubscribes itself first so it runs once per playback, then marks the node finished and
        /// updates the graph manager at once so the exit is picked up without waiting for the next
        /// update.
        /// </summary>
        public void End()
        {
            CriMovieManager.OnMovieFinished -= End;
            m_finished = true;
            T_A6E913D1.Instance.m_graphManager.Update();
        }

        private void PlayQueuedMovies()
        {
            // The episode number stays 0 when the game instance or its data manager is missing,
            // which selects the normal path.
            int epNum = 0;
            if(T_A6E913D1.Instance && T_A6E913D1.Instance.m_gameDataManager != null)
                epNum = T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber;

            MovieWindow moviePlayer = T_E7B3064D.Singleton.GetWindow<MovieWindow>("MovieWindow");

            //if we're playing an EP ending, let's combine em
            var movieQueue = s_movieQueue;
            movieQueue.Clear();

            // Walks ahead with GetNext(false), consuming nothing and passing over movie nodes and
            // skippable nodes. A LevelExitNode flagged EndOfEpisode stops the walk; one without
            // the flag is passed over too. Any other node means no episode ending follows, so the
            // batch plays normally with End subscribed.
            if(epNum == 3)
            {
                T_F21F6473 cur = null;
                bool hasEnd = false;
                while (!hasEnd)
                {
                    if(cur == null)
                        cur = GetNext(false);
                    else
                        cur = cur.GetNext(false);

                    if(cur is T_D7ACC84B || cur.SkipNode())
                        continue;

                    if(cur is Game.SceneNodes.LevelExitNode)
                    {
                        var endNode = (Game.SceneNodes.LevelExitNode) cur;
                        if(endNode.EndOfEpisode)
                        {
                            hasEnd = true;
                        }
                    }
                    else
                    {
                        //no ep movie, just play normal
                        CriMovieManager.OnMovieFinished += End;

                        for (int x = 0; x < s_queuedNodes.Count; x++)
                        {
                            T_D7ACC84B node = s_queuedNodes[x];
                            movieQueue.Enqueue(new CriMovieManager.CriMoviePeram(node.videoFile, node.fadeInTime, node.fadeOutTime, node.fadeInColor, node.fadeOutColor, CriAudioManager.CriPlayParams.DefaultPerams()));
                        }

                        moviePlayer.PlayMovie(movieQueue);
                        s_queuedNodes.Clear();
                        return;
                    }
                }

                //so, did we hit the EP end?
                if(hasEnd)
                {
                    if(s_queuedNodes.Count != 10)
                    {
                        cur.Enter(this);
                        moviePlayer.PlayEpEnding(movieQueue);
                        return;
                    }
                    
                    // A batch of exactly ten is queued in order, indices 0 to 9. Named music cues
                    // go on movies 0, 2 and 8, and default audio parameters on the rest.
                    CriMovieManager.CriMoviePeram movieperam = new CriMovieManager.CriMoviePeram(s_queuedNodes[0].videoFile, s_queuedNodes[0].fadeInTime, s_queuedNodes[0].fadeOutTime, s_queuedNodes[0].fadeInColor, s_queuedNodes[0].fadeOutColor, new CriAudioManager.CriPlayParams("E3_Ep_Edit1", "Music"));
                    movieQueue.Enqueue(movieperam);

                    for (int x = 1; x < 2; x++)
                    {
                        T_D7ACC84B node = s_queuedNodes[x];
                        movieperam = new CriMovieManager.CriMoviePeram(node.videoFile, node.fadeInTime, node.fadeOutTime, node.fadeInColor, node.fadeOutColor, CriAudioManager.CriPlayParams.DefaultPerams());
                        movieQueue.Enqueue(movieperam);
                    }

                    movieperam = new CriMovieManager.CriMoviePeram(s_queuedNodes[2].videoFile, s_queuedNodes[2].fadeInTime, s_queuedNodes[2].fadeOutTime, s_queuedNodes[2].fadeInColor, s_queuedNodes[2].fadeOutColor, new CriAudioManager.CriPlayParams("E3_EP_Edit2", "Music"));
                    movieQueue.Enqueue(movieperam);

                    for (int x = 3; x < 8; x++)
                    {
                        T_D7ACC84B node = s_queuedNodes[x];
                        movieperam = new CriMovieManager.CriMoviePeram(node.videoFile, node.fadeInTime, node.fadeOutTime, node.fadeInColor, node.fadeOutColor, CriAudioManager.CriPlayParams.DefaultPerams());
                        movieQueue.Enqueue(movieperam);
                    }

                    movieperam = new CriMovieManager.CriMoviePeram(s_queuedNodes[8].videoFile, s_queuedNodes[8].fadeInTime, s_queuedNodes[8].fadeOutTime, s_queuedNodes[8].fadeInColor, s_queuedNodes[8].fadeOutColor, new CriAudioManager.CriPlayParams("E3_EP_Edit3", "Music"));
                    movieQueue.Enqueue(movieperam);

                    for (int x = 9; x < 10; x++)
                    {
                        T_D7ACC84B node = s_queuedNodes[x];
                        movieperam = new CriMovieManager.CriMoviePeram(node.videoFile, node.fadeInTime, node.fadeOutTime, node.fadeInColor, node.fadeOutColor, CriAudioManager.CriPlayParams.DefaultPerams());
                        movieQueue.Enqueue(movieperam);
                    }

                    // Outside collectable mode the exit node is entered and the queue plays as an
                    // episode ending. In collectable mode the exit node is not entered; End is
                    // subscribed and the queue plays as an ordinary movie, so this node finishes
                    // through End.
                    if(!T_A6E913D1.Instance.m_gameModeManager.collectableMode)
                    {
                        cur.Enter(this);
                    }

                    CriAudioManager.Singleton.startAllSounds();
                    CriAudioManager.Singleton.loadAll("E3_S08Hospital", string.Empty, false);

                    if(!T_A6E913D1.Instance.m_gameModeManager.collectableMode)
                    {
                        moviePlayer.PlayEpEnding(movieQueue);
                    }
                    else
                    {
                        CriMovieManager.OnMovieFinished += End;
                        moviePlayer.PlayMovie(movieQueue);
                    }

                    s_queuedNodes.Clear();
                    return;
                }
            }
            
            //normal movies, not an in-ep crazy one
            CriMovieManager.OnMovieFinished += End;

            for (int x = 0; x < s_queuedNodes.Count; x++)
            {
                T_D7ACC84B node = s_queuedNodes[x];
                movieQueue.Enqueue(new CriMovieManager.CriMoviePeram(node.videoFile, node.fadeInTime, node.fadeOutTime, node.fadeInColor, node.fadeOutColor, CriAudioManager.CriPlayParams.DefaultPerams()));
            }

            moviePlayer.PlayMovie(movieQueue);
            s_queuedNodes.Clear();
        }

        /// <summary>
        /// Entry adds this node to the batch, then looks at the next node without consuming it.
        /// </summary>
        protected override bool OnEnter()
        {
            m_finished = false;

            s_queuedNodes.Add(this);

            T_F21F6473 next = GetNext(false);
            // When another movie node comes next, this one is marked finished and the graph moves
            // straight on, so the whole run builds up in s_queuedNodes before anything plays.
            if(next is T_D7ACC84B)
            {
                m_finished = true;
                T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(next);
                T_A6E913D1.Instance.m_graphManager.Update();
            }
            else
            {
                // In continuous play, skippable nodes are consumed until a cutscene, which joins
                // the batch, or a playable node, which triggers playback. Otherwise playback
                // starts at once.
                while (true)
                {
                    // Each skipped node gets OnNodeSkipped and its successor is taken with consume
                    // set. A null next, a node that cannot be skipped, or continuous play being
                    // off all lead to playback.
                    if (T_A6E913D1.Instance.m_graphManager.m_continuousPlayMode && next != null && next.SkipNode())
                    {
                        next.OnNodeSkipped();
                        next = next.GetNext(true);
                        if(next is T_D7ACC84B)
                        {
                            m_finished = true;
                            T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(next);
                            T_A6E913D1.Instance.m_graphManager.Update();
                            break;
                        }
                    }
                    else
                    {
                        PlayQueuedMovies();
                        break;
                    }
                }
            }

            return base.OnEnter();
        }

        /// <summary>
        /// Unsubscribes End on exit so a later movie finishing does not call back into this node.
        /// </summary>
        protected override void _191A4D8E6()
        {
            CriMovieManager.OnMovieFinished -= End;
        }
    }
}
