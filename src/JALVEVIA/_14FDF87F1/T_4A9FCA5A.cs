/*
 * Ends a backtalk exchange and routes to a success or failure branch depending on m_succeeded,
 * which this class only reads. Entry clears the manager's current backtalk node, and the node
 * always asks to exit at once. Outgoing connections are sorted into successes and fails by whether
 * the target's name contains "succeed" or "fail". The lists are rebuilt in PostLoad and kept in
 * step by the add and remove overrides, and GetNext picks from the one that matches.
 */
using _1A25B0A83;
using _169E4A3E;
using _169E4A3E._165972D5F;
using JALVEVIA;
using System.Collections.Generic;

namespace JALVEVIA._14FDF87F1
{
    public class T_4A9FCA5A : T_F21F6473
    {
        [T_F7663028]
        public T_C86EEDC7 backtalk { get; set; }
        [T_F7663028]
        public List<T_7808CA07> successes { get; set; }
        [T_F7663028]
        public List<T_7808CA07> fails { get; set; }
        public bool m_succeeded;

        public override bool ShouldExit()
        {
            return true;
        }

        protected override bool OnEnter()
        {
            T_A6E913D1.Instance.m_backtalkManager.CurrentBTNode = null;
            return base.OnEnter();
        }

        protected override void _191A4D8E6()
        {
        }

        public override T_F21F6473 GetNext(bool consume)
        {
            // The first connection whose conditional is null or evaluates true wins, in list
            // order, and its conditional is consumed only when consume is true. With a null or
            // empty list, the output connections are scanned instead for a target mode object
            // whose name contains "succeed", ignoring case. If nothing matches, an error is logged
            // and the base result is returned.
            if (m_succeeded)
            {
                if (successes != null && successes.Count > 0)
                {
                    for (int i = 0; i < successes.Count; i++)
                    {
                        if (successes[i].conditional == null || T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(successes[i].conditional))
                        {
                            if (consume)
                            {
                                T_A6E913D1.Instance.m_gameStateManager.ConsumeConditional(successes[i].conditional);
                            }
                            return successes[i].to;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < outputConnections.Count; j++)
                    {
                        if (outputConnections[j].to.modeObject != null && outputConnections[j].to.modeObject.nodeName.ToLowerInvariant().Contains("succeed"))
                        {
                            return outputConnections[j].to;
                        }
                    }
                }
                T_EF48DC26.ErrorMsg("Error in BacktalkEndGraphObject.GetNext() - Unable to find suitable success.");
            }
            else
            {
                // The failure branch follows the same steps as the success one, matching "fail"
                // instead.
                if (fails != null && fails.Count > 0)
                {
                    for (var i = 0; i < fails.Count; i++)
                    {
                        if (fails[i].conditional == null || T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(fails[i].conditional))
                        {
                            if (consume)
                            {
                                T_A6E913D1.Instance.m_gameStateManager.ConsumeConditional(fails[i].conditional);
                            }
                            return fails[i].to;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < outputConnections.Count; i++)
                    {
                        if (outputConnections[i].to.modeObject != null && outputConnections[i].to.modeObject.nodeName.ToLowerInvariant().Contains("fail"))
                        {
                            return outputConnections[i].to;
                        }
                    }
                }

                T_EF48DC26.ErrorMsg("Error in BacktalkEndGraphObject.GetNext() - Unable to find suitable fail.");
            }
            return base.GetNext(consume);
        }

        /// <summary>
        /// Rebuilds both lists from scratch by testing the target's nodeName. "succeed" is tested
        /// first, so a name containing both words goes only to successes, and a name with neither
        /// goes to neither list.
        /// </summary>
        public override void PostLoad(UnityEngine.Transform parent)
        {
            base.PostLoad(parent);
            successes = new List<T_7808CA07>();
            fails = new List<T_7808CA07>();
            for (int i = 0; i < outputConnections.Count; i++)
            {
                if (outputConnections[i].to.nodeName.ToLowerInvariant().Contains("succeed"))
                {
                    successes.Add(outputConnections[i]);
                }
                else if (outputConnections[i].to.nodeName.ToLowerInvariant().Contains("fail"))
                {
                    fails.Add(outputConnections[i]);
                }
            }
        }

        /// <summary>
        /// Unlike PostLoad, this tests the target mode object's nodeName and files nothing when the
        /// target has no mode object.
        /// </summary>
        public override void AddOutputConnection(T_7808CA07 connection)
        {
            base.AddOutputConnection(connection);
            if (connection.to.modeObject != null)
            {
                if (connection.to.modeObject.nodeName.ToLowerInvariant().Contains("succeed"))
                {
                    successes.Add(connection);
                }
                else if (connection.to.modeObject.nodeName.ToLowerInvariant().Contains("fail"))
                {
                    fails.Add(connection);
                }
            }
        }

        /// <summary>
        /// A connection is removed from at most one list, with successes checked first.
        /// </summary>
        public override void RemoveOutputConnection(T_7808CA07 connection)
        {
            base.RemoveOutputConnection(connection);
            if (successes.Contains(connection))
            {
                successes.Remove(connection);
            }
            else if (fails.Contains(connection))
            {
                fails.Remove(connection);
            }
        }
    }
}
