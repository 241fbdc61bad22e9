using System;

namespace Behaviors
{
    /// <summary>
    /// One step of a behaviour. Enabling the behaviour makes an active instance of its current
    /// entry; the instance runs with the behaviour's time once activated.
    /// </summary>
    [Serializable]
    public class BehaviorEntry
    {
        public string m_name;

        public class ActiveInstance
        {
            public BehaviorEntry m_entry;

            /// <summary>
            /// A look-at event the behaviour keeps playing, handed back through the callback on
            /// each update.
            /// </summary>
            public ActorLookAtEvent m_lookAtEvent;

            public Action<ActorLookAtEvent> m_UpdateLookAtCallback;

            public bool m_active;

            public float m_time;

            public ActiveInstance(BehaviorEntry entry)
            {
                m_entry = entry;
            }

            public virtual void Activate()
            {
                m_active = true;
            }

            public virtual void Deactivate()
            {
                m_active = false;
            }

            public virtual void UpdateTime(float deltaTime)
            {
                if (!m_active)
                {
                    return;
                }
                m_time += deltaTime;
                if (m_UpdateLookAtCallback != null && m_lookAtEvent != null)
                {
                    m_UpdateLookAtCallback(m_lookAtEvent);
                }
            }
        }

        public virtual ActiveInstance CreateInstance(T_C96F59DF behavior)
        {
            return new ActiveInstance(this);
        }
    }
}
