/*
 * Spawns a particle prefab for a timeline event, keeps it following its owner object or a named
 * bone, and starts, pauses or stops its particle system as the event becomes active and the
 * timeline plays or halts. The instance is created in PostCreate, in PostLoadLate and when
 * ParticlesModel changes, and it is destroyed in Unload and UnloadEarly. The same two load hooks
 * register PlayModeChanged, and UnloadEarly removes it. UpdateTime sets m_active from the event
 * span and places the instance, then UpdateEmission turns m_active, the play state and the
 * emission flags into calls on the particle system. m_particleSystem is null whenever no instance
 * exists.
 */
using System;
using UnityEngine;

namespace _15C6DD6D9
{
    public class ParticleEffectEvent : _169E4A3E.TimelineEvent
    {
        public ParticleEffectEvent()
        {
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; }

        public Vector3 localScale { get; set; }

        public bool killParticlesAtEnd { get; set; }

        [_169E4A3E.T_F7663028]
        public T_42DA86BF ParticlesModel
        {
            get
            {
                return this.m_particlesModel;
            }
            set
            {
                this.m_particlesModel = value;
                // Assigning a non-null model replaces the current instance at once; assigning null
                // leaves the existing instance in place.
                if (this.m_particlesModel != null)
                {
                    this.DestroyParticles();
                    this.CreateParticles();
                }
            }
        }

        public bool emitWhenPaused
        {
            get
            {
                return false;
            }
            set
            {
                this.m_emitWhenPaused = value;
                this.UpdateEmission(T_14474339.GetTimeline(base.mode).Playing);
            }
        }

        public bool emitEnabled
        {
            get
            {
                return this.m_emitEnabled;
            }
            set
            {
                this.m_emitEnabled = value;
                // Each change takes effect immediately, using whether the timeline for base.mode
                // is playing.
                this.UpdateEmission(T_14474339.GetTimeline(base.mode).Playing);
            }
        }

        public string attachmentPoint
        {
            get
            {
                return this.m_attachmentPoint;
            }
            set
            {
                this.m_attachmentPoint = value;
                // The bone is looked up again only when the cached transform is missing or has a
                // different name.
                this.UpdateAttachment();
            }
        }

        public Vector3 attachmentOffset
        {
            get
            {
                return this.m_attachmentOffset;
            }
            set
            {
                this.m_attachmentOffset = value;
            }
        }

        public override void PostCreate()
        {
            base.PostCreate();
            // Registration happens on both the create and the load path; UnloadEarly removes it
            // with a delegate for the same target and method.
            T_14474339.GetTimeline(base.mode).RegisterForPlayModeChange(new T_156BDACC.PlayModeChangedFunc(this.PlayModeChanged));
            this.CreateParticles();
        }

        public override void PostLoadLate()
        {
            base.PostLoadLate();
            T_14474339.GetTimeline(base.mode).RegisterForPlayModeChange(new T_156BDACC.PlayModeChangedFunc(this.PlayModeChanged));
            this.CreateParticles();
        }

        public override void Unload()
        {
            base.Unload();
            this.DestroyParticles();
        }

        public override void UnloadEarly()
        {
            base.UnloadEarly();
            T_14474339.GetTimeline(base.mode).UnregisterForPlayModeChange(new T_156BDACC.PlayModeChangedFunc(this.PlayModeChanged));
            this.DestroyParticles();
        }

        public override void PropertyChanged(string propertyName)
        {
            base.PropertyChanged(propertyName);
            if (propertyName == "ParticlesModel")
            {
                this.CreateParticles();
                return;
            }
            // Only the "enabled" property needs emission applied again; any other name stops here.
            if (!(propertyName == "enabled"))
            {
                return;
            }
            this.UpdateEmission(T_14474339.GetTimeline(base.mode).Playing);
        }

        private void CreateParticles()
        {
            // If any link from model to asset is missing, a null prefab is passed instead, which
            // tears down the current instance and creates none.
            if (this.ParticlesModel != null && this.ParticlesModel.m_prefabAsset != null && this.ParticlesModel.m_prefabAsset.m_asset != null)
            {
                this.CreateParticles(this.ParticlesModel.m_prefabAsset.m_asset as GameObject);
                return;
            }
            GameObject asset = null;
            this.CreateParticles(asset);
        }

        /// <summary>
        /// Follows the same chain as the parameterless overload, but for an explicit
        /// _19480244B.T_E1C2C083 model.
        /// </summary>
        private void CreateParticles(_19480244B.T_E1C2C083 model)
        {
            if (model != null && model.m_prefabAsset != null && model.m_prefabAsset.m_asset != null)
            {
                this.CreateParticles(model.m_prefabAsset.m_asset as GameObject);
                return;
            }
            GameObject asset = null;
            this.CreateParticles(asset);
        }

        private void CreateParticles(GameObject prefab)
        {
            this.DestroyParticles();
            if (prefab != null)
            {
                this.m_particlesInstance = UnityEngine.Object.Instantiate<GameObject>(prefab);
                // The new instance is passed to T_A6E913D1.MoveObjectToEntryScene before its
                // transform and systems are set up.
                T_A6E913D1.MoveObjectToEntryScene(this.m_particlesInstance, true);
                this.InitializeParticles();
            }
        }

        public override void Ended()
        {
            base.Ended();
            // Setting m_active to false before UpdateEmission(false) makes that call stop the
            // system rather than pause it.
            this.m_active = false;
            this.UpdateEmission(false);
        }

        public override void Started()
        {
            base.Started();
            if (this.m_particleSystem != null)
            {
                // Clearing removes particles left from an earlier run, and dropping the cached
                // attachment forces a fresh bone lookup against the owner's current instance.
                this.m_particleSystem.Clear();
            }
            this.m_attachmentTransform = null;
            this.UpdateAttachment();
        }

        private void DestroyParticles()
        {
            if (this.m_particlesInstance != null)
            {
                UnityEngine.Object.Destroy(this.m_particlesInstance);
                this.m_particlesInstance = null;
                this.m_particleSystem = null;
            }
        }

        private void UpdateAttachment()
        {
            // With no owner instance or an empty attachmentPoint the transform is left null, and
            // UpdateTime then follows the owner's localPosition instead.
            if (this.m_attachmentTransform == null || this.m_attachmentTransform.name != this.m_attachmentPoint)
            {
                _169E4A3E.T_4B84CB26 ownerObject = base.owner as _169E4A3E.T_4B84CB26;
                if (!string.IsNullOrEmpty(this.m_attachmentPoint) && ownerObject != null && ownerObject.Instance != null)
                {
                    this.m_attachmentTransform = ParticleEffectEvent.FindDeepChild(ownerObject.Instance.transform, this.m_attachmentPoint);
                    return;
                }
                this.m_attachmentTransform = null;
            }
        }

        /// <summary>
        /// Tries parent.Find first, then searches each child depth first. It returns the first
        /// match, so with two bones of the same name the one reached earliest wins, and it returns
        /// null when nothing matches.
        /// </summary>
        public static Transform FindDeepChild(Transform parent, string childName)
        {
            Transform found = parent.Find(childName);
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in parent)
            {
                found = ParticleEffectEvent.FindDeepChild(child, childName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private void InitializeParticles()
        {
            if (this.m_particlesInstance != null)
            {
                this.m_particlesInstance.transform.localPosition = this.localPosition;
                this.m_particlesInstance.transform.localScale = this.localScale;
                this.m_particlesInstance.transform.localRotation = this.localRotation;
                // Only a system on the root object becomes m_particleSystem. Child systems are
                // collected only when that root system exists, and GetComponentsInChildren
                // includes the root's own system.
                this.m_particleSystem = this.m_particlesInstance.GetComponent<ParticleSystem>();
                if (this.m_particleSystem != null)
                {
                    this.m_childParticleSystems = this.m_particleSystem.transform.GetComponentsInChildren<ParticleSystem>();
                }
                // A new instance starts with emission worked out as not playing; m_active decides
                // whether that means pause or stop.
                this.UpdateEmission(false);
            }
        }

        public override void Enable(bool enable)
        {
            base.Enable(enable);
            this.UpdateEmission(T_14474339.GetTimeline(base.mode).Playing);
        }

        /// <summary>
        /// When the event is active, the object is switched on, then the system is paused if
        /// emitting is not allowed (timeline not playing and emitWhenPaused false), or played if
        /// emitting is allowed and the system is not already running. When inactive, a running or
        /// paused system is stopped, and with killParticlesAtEnd or a restart to the scene in-point
        /// its object is also switched off.
        /// </summary>
        private void UpdateEmission(bool playing)
        {
            if (this.m_particleSystem != null)
            {
                if (this.m_active)
                {
                    this.m_particleSystem.gameObject.SetActive(true);
                    if (!this.emitWhenPaused && !playing && this.m_particleSystem.isPlaying)
                    {
                        this.m_particleSystem.Pause();
                    }
                    else if ((this.emitWhenPaused || playing) && !this.m_particleSystem.isPlaying)
                    {
                        this.m_particleSystem.Play();
                    }
                }
                else if (this.m_particleSystem.isPlaying || this.m_particleSystem.isPaused)
                {
                    this.m_particleSystem.Stop();
                    if (this.killParticlesAtEnd || T_A6E913D1.Instance.m_restartingToSceneInPoint)
                    {
                        this.m_particleSystem.gameObject.SetActive(false);
                    }
                }
                // Child emission follows emitEnabled on every call, whatever the active state, but
                // only while a root system exists.
                if (this.m_childParticleSystems != null)
                {
                    for (int i = 0; i < this.m_childParticleSystems.Length; i++)
                    {
                        ParticleSystem.EmissionModule emission = this.m_childParticleSystems[i].emission;
                        emission.enabled = this.emitEnabled;
                    }
                }
            }
        }

        public override void TimeChanged(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.TimeChanged(timelineInfo);
            this.UpdateTime(timelineInfo);
        }

        public override void TimeChangedNotActive(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.TimeChangedNotActive(timelineInfo);
            this.m_active = false;
            this.UpdateEmission(timelineInfo.IsPlaying());
        }

        protected override void UpdateTime(T_156BDACC.TimelineInfo timelineInfo)
        {
            base.UpdateTime(timelineInfo);
            if (this.m_particlesInstance == null)
            {
                return;
            }
            // Activity is recomputed from the current time before emission is set, so scrubbing
            // into or out of the span starts or stops the system.
            this.m_active = this.IsActiveAt(timelineInfo.CurrentTime);
            this.UpdateEmission(timelineInfo.IsPlaying());
            if (this.m_particlesInstance != null)
            {
                _169E4A3E.T_4B84CB26 ownerObject = base.owner as _169E4A3E.T_4B84CB26;
                if (ownerObject != null)
                {
                    Vector3 position = ownerObject.localPosition;
                    if (this.m_attachmentTransform != null)
                    {
                        // With a bone, the instance sits at the bone's world position plus
                        // attachmentOffset rotated by the bone's rotation. For example, a bone at
                        // (1,2,0) turned 90° about Y with an offset of (0,0,1) gives (2,2,0).
                        position = this.m_attachmentTransform.position + this.m_attachmentTransform.rotation * this.attachmentOffset;
                    }
                    this.m_particlesInstance.transform.localPosition = position;
                    // A rotation with any NaN component is skipped, so the last rotation written
                    // stays in place.
                    if (!float.IsNaN(ownerObject.localRotation.x) && !float.IsNaN(ownerObject.localRotation.y) && !float.IsNaN(ownerObject.localRotation.z) && !float.IsNaN(ownerObject.localRotation.w))
                    {
                        this.m_particlesInstance.transform.localRotation = ownerObject.localRotation * this.localRotation;
                    }
                    // The owner's scale replaces the localScale applied in InitializeParticles.
                    this.m_particlesInstance.transform.localScale = ownerObject.localScale;
                }
            }
        }

        /// <summary>
        /// Instantiated from the prefab; this event owns it and DestroyParticles destroys it.
        /// </summary>
        private GameObject m_particlesInstance;

        private ParticleSystem m_particleSystem;

        /// <summary>
        /// Set by UpdateTime to whether the current time is inside the event's span, and set to
        /// false by Ended and TimeChangedNotActive.
        /// </summary>
        private bool m_active;

        private Transform m_attachmentTransform;

        private ParticleSystem[] m_childParticleSystems;

        private T_42DA86BF m_particlesModel;

        private bool m_emitWhenPaused;

        private bool m_emitEnabled;

        private string m_attachmentPoint;

        private Vector3 m_attachmentOffset;
    }
}
