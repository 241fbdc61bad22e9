/*
 * A scene action that waits for timeDelay seconds. The timer is created on Trigger, or lazily on
 * the first IsComplete or OnUpdate, and it advances only while the game is not paused. IsComplete
 * reports done once the timer has elapsed. Resume restarts the timer from minTime instead of
 * continuing the earlier count.
 */
using System;
using UnityEngine;
using _169E4A3E;
using _169E4A3E._165972D5F;

namespace _15C6DD6D9
{
    [Serializable]
    public class T_754F058A : Game.SceneAction
    {
        /// <summary>
        /// Stays null until the first call to Trigger, IsComplete, OnUpdate or RestartTimer.
        /// </summary>
        private T_3A129DE7 m_timer;
        [field: NonSerialized]
        public float timeDelay { get; set; }
        [field: NonSerialized]
        public float minTime { get; set; }

        public override bool IsComplete()
        {
            if (m_timer == null)
            {
                m_timer = new T_3A129DE7();
                m_timer.Init(timeDelay);
                m_timer.Restart();
            }
            return m_timer.IsElapsed;
        }

        public override void OnUpdate(float deltaTime)
        {
            if (!T_A6E913D1.Instance.Paused) // hack - without this, a delay starting at the end of a dialog can end before the player chooses a response
            {
                if (m_timer == null)
                {
                    m_timer = new T_3A129DE7();
                    m_timer.Init(timeDelay);
                    m_timer.Restart();
                }
                // Time advances only through this update; IsComplete reads the timer but does not
                // advance it.
                m_timer.Update(deltaTime);
            }
        }

        public override void Resume()
        {
            base.Resume();
            // Resuming calls Restart with minTime rather than keeping the time counted before the
            // pause.
            RestartTimer(minTime);
        }

        public void RestartTimer(float startTime = 0)
        {
            // Created here without its own Restart, because the call below restarts it.
            if (m_timer == null)
            {
                m_timer = new T_3A129DE7();
                m_timer.Init(timeDelay);
            }
            m_timer.Restart(startTime);
        }

        public override bool Trigger()
        {
            // Each trigger builds a fresh timer, so a re-triggered delay starts over.
            m_timer = new T_3A129DE7();
            m_timer.Init(timeDelay);
            m_timer.Restart();
            return true;
        }
    }
}
