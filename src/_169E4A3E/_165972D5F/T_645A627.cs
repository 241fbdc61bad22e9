using System.Collections.Generic;

namespace _169E4A3E._165972D5F
{
    /// <summary>
    /// Story graph of a scene project: its nodes, the node it is entered at and the node it is
    /// left by.
    /// </summary>
    public class T_645A627 : T_C03E2C0
    {
        [T_F7663028]
        public T_F21F6473 graphEntry { get; set; }

        [T_F7663028]
        public T_F21F6473 graphExit { get; set; }

        public List<T_F21F6473> graphNodes { get; set; }

        /// <summary>
        /// Every node is told which graph holds it; nodes that are not also children get the
        /// load call here.
        /// </summary>
        public override void PostLoad(UnityEngine.Transform parentTransform)
        {
            base.PostLoad(parentTransform);
            if (graphNodes != null)
            {
                for (int i = 0; i < graphNodes.Count; i++)
                {
                    if (graphNodes[i] != null)
                    {
                        graphNodes[i].containingGraph = this;
                        graphNodes[i].m_owningProject = m_owningProject;
                        if (m_children == null || !m_children.Contains(graphNodes[i]))
                        {
                            graphNodes[i].PostLoad(parentTransform);
                        }
                    }
                }
            }
        }

        public override void Unload()
        {
            base.Unload();
            ForNodesNotChildren(node => node.Unload());
        }

        public override void PostLoadLate()
        {
            base.PostLoadLate();
            ForNodesNotChildren(node => node.PostLoadLate());
        }

        // Nodes that are also children get their calls from the base class.
        private void ForNodesNotChildren(System.Action<T_F21F6473> call)
        {
            if (graphNodes != null)
            {
                for (int i = 0; i < graphNodes.Count; i++)
                {
                    if (graphNodes[i] != null && (m_children == null || !m_children.Contains(graphNodes[i])))
                    {
                        call(graphNodes[i]);
                    }
                }
            }
        }
    }
}
