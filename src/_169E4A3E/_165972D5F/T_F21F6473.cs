using System.Collections.Generic;

namespace _169E4A3E._165972D5F
{
    /// <summary>
    /// Base of the story-graph nodes. The graph manager enters a node, updates it until
    /// ShouldExit, then exits it and enters GetNext(true).
    /// </summary>
    public class T_F21F6473 : T_C03E2C0
    {
        private T_F21F6473 m_previous;

        [T_F7663028]
        public T_F53DDC15 modeObject { get; set; }

        [T_F7663028]
        public T_645A627 containingGraph { get; set; }

        public List<T_7808CA07> outputConnections { get; set; } = new List<T_7808CA07>();

        /// <summary>
        /// Records the node the graph came from, then runs OnEnter; false means the node declined
        /// and the graph moves on at once.
        /// </summary>
        public bool Enter(T_F21F6473 previous)
        {
            m_previous = previous;
            return OnEnter();
        }

        public void Exit()
        {
            _191A4D8E6();
        }

        /// <summary>
        /// The node the graph was on when this one was entered.
        /// </summary>
        public T_F21F6473 GetPrevious()
        {
            return m_previous;
        }

        protected virtual bool OnEnter()
        {
            return true;
        }

        /// <summary>
        /// Exit hook; the base does nothing.
        /// </summary>
        protected virtual void _191A4D8E6()
        {
        }

        public virtual void Update()
        {
        }

        public virtual bool ShouldExit()
        {
            return false;
        }

        /// <summary>
        /// A node that returns true is passed over in continuous play and gets OnNodeSkipped.
        /// </summary>
        public virtual bool SkipNode()
        {
            return false;
        }

        public virtual void OnNodeSkipped()
        {
        }

        /// <summary>
        /// The first output connection whose conditional passes (a null one always does), in list
        /// order. Only a leaving call consumes that conditional.
        /// </summary>
        public virtual T_F21F6473 GetNext(bool leaving)
        {
            if (outputConnections != null)
            {
                for (int i = 0; i < outputConnections.Count; i++)
                {
                    T_7808CA07 connection = outputConnections[i];
                    if (connection == null)
                    {
                        continue;
                    }
                    if (connection.conditional == null || T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(connection.conditional))
                    {
                        if (leaving)
                        {
                            T_A6E913D1.Instance.m_gameStateManager.ConsumeConditional(connection.conditional);
                        }
                        return connection.to;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks at the next node without leaving this one.
        /// </summary>
        public T_F21F6473 GetNext()
        {
            return GetNext(false);
        }

        public virtual void AddOutputConnection(T_7808CA07 connection)
        {
            if (outputConnections == null)
            {
                outputConnections = new List<T_7808CA07>();
            }
            outputConnections.Add(connection);
        }

        public virtual void RemoveOutputConnection(T_7808CA07 connection)
        {
            if (outputConnections != null)
            {
                outputConnections.Remove(connection);
            }
        }
    }
}
