/*
 * Sets the light probe usage of the SkinnedMeshRenderers in a target object's hierarchy when the
 * timeline event starts. PostLoadLate reads targetObject's Instance and caches the renderers it
 * finds there, and Started then writes the chosen mode onto each cached renderer. The order
 * matters: if no PostLoadLate has found an instance before Started runs, the cache stays null and
 * nothing changes.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace _15C6DD6D9
{
    public class LightProbeUsageEvent : _169E4A3E.T_5CE5BCCD
    {
        public LightProbeUsageEvent()
        {
        }

        [_169E4A3E.T_F7663028]
        public _169E4A3E.T_4B84CB26 targetObject
        {
            get
            {
                return this.m_targetObject;
            }
            set
            {
                this.m_targetObject = value;
            }
        }

        public LightProbeUsageEvent.eLightProbeUsage lightProbeUsage
        {
            get
            {
                return this.m_lightProbeUsage;
            }
            set
            {
                this.m_lightProbeUsage = value;
            }
        }

        /// <summary>
        /// Maps this event's own enum onto Unity's LightProbeUsage, one renderer at a time; any
        /// value outside the three named members, such as a cast 7, falls back to BlendProbes.
        /// </summary>
        private void ApplyLightProbeUsage()
        {
            if (this.m_renderers != null)
            {
                for (int i = 0; i < this.m_renderers.Length; i++)
                {
                    switch (this.lightProbeUsage)
                    {
                        case LightProbeUsageEvent.eLightProbeUsage.kOff:
                            this.m_renderers[i].lightProbeUsage = LightProbeUsage.Off;
                            break;
                        case LightProbeUsageEvent.eLightProbeUsage.kBlendProbes:
                            this.m_renderers[i].lightProbeUsage = LightProbeUsage.BlendProbes;
                            break;
                        case LightProbeUsageEvent.eLightProbeUsage.kUseProxyVolume:
                            this.m_renderers[i].lightProbeUsage = LightProbeUsage.UseProxyVolume;
                            break;
                        default:
                            this.m_renderers[i].lightProbeUsage = LightProbeUsage.BlendProbes;
                            break;
                    }
                }
            }
        }

        public override void PostLoadLate()
        {
            if (this.targetObject != null && this.targetObject.Instance != null)
            {
                // GetComponentsInChildren includes a renderer on the instance itself as well as
                // those on its descendants; the list is taken only here, so renderers added later
                // are not updated.
                this.m_renderers = this.targetObject.Instance.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            }
            base.PostLoadLate();
        }

        public override void Started()
        {
            base.Started();
            this.ApplyLightProbeUsage();
        }

        private SkinnedMeshRenderer[] m_renderers;

        private _169E4A3E.T_4B84CB26 m_targetObject;

        private LightProbeUsageEvent.eLightProbeUsage m_lightProbeUsage;

        /// <summary>
        /// The numeric values 0 to 2 are the only ones ApplyLightProbeUsage handles by name.
        /// </summary>
        public enum eLightProbeUsage
        {
            kOff = 0,
            kBlendProbes = 1,
            kUseProxyVolume = 2
        }
    }
}
