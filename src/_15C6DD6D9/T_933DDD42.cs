/*
 * Timeline object that owns a Light component on its instance and mirrors its serialized light
 * properties onto it. Load and create both build the instance, add the Light, run the base hook
 * and then copy every property in one pass. After that, each property change is routed by name
 * through a static table of setters, so only the changed property is pushed to the Light.
 */
using System.Collections.Generic;
using _169E4A3E;
using UnityEngine;
using _15C6DD6D9;

namespace _15C6DD6D9
{
    public class T_933DDD42 : T_4B84CB26
    {
        /// <summary>
        /// Setter signature for the table; each entry copies one property of the target onto its
        /// Light.
        /// </summary>
        private delegate void LightPropSetFunc(T_933DDD42 target);

        public Light light;

        private LightShadows m_shadows;

        /// <summary>
        /// Keyed by the name passed to PropertyChanged. Names not in the table, such as
        /// dontHideInFreeroam, change nothing on the Light.
        /// </summary>
        private static Dictionary<string, LightPropSetFunc> s_propSetters = new Dictionary<string, LightPropSetFunc>();
        /// <summary>
        /// Filled once for the type; Dictionary.Add throws if a key is added twice.
        /// </summary>
        static T_933DDD42()
        {
            s_propSetters.Add("color", SetColor);
            s_propSetters.Add("angle", SetAngle);
            s_propSetters.Add("shadows", SetShadows);
            s_propSetters.Add("range", SetRange);
            s_propSetters.Add("intensity", SetIntensity);
            s_propSetters.Add("cullingMask", SetCullingMask);
            s_propSetters.Add("shadowStrength", SetShadowStrength);
            s_propSetters.Add("shadowBias", SetShadowBias);
            s_propSetters.Add("type", SetType);
        }

        public LightType type
        {
            get; set;
        }

        public LightShadows shadows
        {
            get { return m_shadows; }
            set { m_shadows = value; }
        }

        public float range
        {
            get; set;
        }

        public Color32 color
        {
            get; set;
        }

        public float intensity
        {
            get; set;
        }

        public float angle
        {
            get; set;
        }

        public int cullingMask
        {
            get; set;
        }

        public float shadowStrength
        {
            get; set;
        }

        public float shadowBias
        {
            get; set;
        }

        public bool dontHideInFreeroam
        {
            get; set; 
        }

        private static void SetColor(T_933DDD42 target)
        {
            target.light.color = ToColor(target.color);
        }

        private static void SetAngle(T_933DDD42 target)
        {
            target.light.spotAngle = target.angle;
        }

        private static void SetShadows(T_933DDD42 target)
        {
            target.light.shadows = target.shadows;
        }

        private static void SetRange(T_933DDD42 target)
        {
            target.light.range = target.range;
        }

        private static void SetIntensity(T_933DDD42 target)
        {
            target.light.intensity = target.intensity;
        }

        private static void SetCullingMask(T_933DDD42 target)
        {
            target.light.cullingMask = target.cullingMask;
        }

        private static void SetShadowStrength(T_933DDD42 target)
        {
            // Clamped to 0..1 here, so 1.5 becomes 1.
            target.light.shadowStrength = Mathf.Clamp01(target.shadowStrength);
        }

        private static void SetShadowBias(T_933DDD42 target)
        {
            target.light.shadowBias = target.shadowBias;
        }

        private static void SetType(T_933DDD42 target)
        {
            target.light.type = target.type;
        }

        public override void PropertyChanged(string propertyName)
        {
            base.PropertyChanged(propertyName);

            // Changes made before the Light exists are skipped here and picked up by the full pass
            // at load or create.
            if (light != null)
            {
                LightPropSetFunc setFunc = null;

                if (s_propSetters.TryGetValue(propertyName, out setFunc))
                {
                    setFunc(this);
                }
            }
        }
        public override void PostLoadLate()
        {
            CreateEmptyInstance();
            // Instance must exist first, so the Light is added after CreateEmptyInstance and
            // before the base hook.
            light = Instance.AddComponent<Light>();

            base.PostLoadLate();

            SetLightPropsFull();
        }

        public override void PostCreate()
        {
            CreateEmptyInstance();
            light = Instance.AddComponent<Light>();

            base.PostCreate();

            SetLightPropsFull();
        }

        private void SetLightPropsFull()
        {
            light.color = ToColor(color);
            light.type = type;

            // This pass sets the spot angle only for spot lights, while the per-property angle
            // setter applies it for any type.
            if(type == LightType.Spot)
                light.spotAngle = angle;

            light.intensity = intensity;
            light.range = range;
            light.cullingMask = cullingMask;
            light.shadows = shadows;
            light.shadowStrength = shadowStrength;
            light.shadowBias = shadowBias;
        }

        /// <summary>
        /// Maps 0..255 bytes to 0..1 floats; for example, r = 128 gives about 0.502.
        /// </summary>
        private static Color ToColor(Color32 color32)
        {
            return new Color((float)color32.r / 255, (float)color32.g / 255, (float)color32.b / 255, (float)color32.a / 255);
        }
    }
}
