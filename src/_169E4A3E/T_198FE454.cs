/*
 * Serves as the base for events placed on a timeline. After creation and loading it finds its
 * owning project: the owner itself when the owner is a T_1C4E8E29, otherwise the owner's nearest
 * ancestor of that type. TimeChanged takes a T_156BDACC.TimelineInfo, drops it when the event is
 * exiting, disabled or bound to a different sequence, and respects traversal skipping. It calls
 * Started when the time crosses activeStartTime, then UpdateTime; subclasses override these empty
 * hooks.
 */
using UnityEngine;
using JALVEVIA._14FDF87F1;
using _169E4A3E._165972D5F;


namespace _169E4A3E
{
    public class T_198FE454 : T_78CE2E9C
    {

        public T_198FE454() : base()
        {
        }
        [T_F7663028]
        public T_C03E2C0 owner { get; set; }
        [T_F7663028]
        public T_F53DDC15 mode { get; set; }
        [T_F7663028]
        public T_C89750F track { get; set; }
        public float startTime { get; set; }


        protected bool m_isExiting;

        private
        bool m_enabled = true;
        public bool enabled
        {
            get
            {
                return m_enabled;;
            }
            set
            {
                m_enabled = value;
            }
        }

        public virtual float activeStartTime
        {
            get
            {
                return startTime;
            }
        }


        /// <summary>
        /// Subclasses return false to be left out of TimeChanged while the graph manager is
        /// skipping a traversal.
        /// </summary>
        public virtual bool evaluateDuringSkip
        {
            get
            {
                return true;
            }
        }


        public bool EvaluateDuringSkip()
        {
            if (T_A6E913D1.Instance.m_graphManager.TraversalSkipping)
            {
                return this.evaluateDuringSkip;
            }
            return true;
        }


        public override void PostCreate()
        {
            _1A25B0A83.T_59C4035B.Log("TimelineEvent.PostCreate", 0, '\t');
            base.PostCreate();
            base.m_owningProject = this.FindOwningProject();
        }

        /// <summary>
        /// Does not call the base method; it sets the project and passes it on to the track, if
        /// there is one.
        /// </summary>
        public override void PostLoad(UnityEngine.Transform parent)
        {
            base.m_owningProject = this.FindOwningProject();
            if (this.track != null)
            {
                this.track.m_owningProject = base.m_owningProject;
            }
        }

        public override void PostLoadLate()
        {
            base.PostLoadLate();
            base.m_owningProject = this.FindOwningProject();
        }


        /// <summary>
        /// Starts from the current project, so an event without an owner keeps whatever project it
        /// already had.
        /// </summary>
        private T_C03E2C0 FindOwningProject()
        {
            T_C03E2C0 project = null;
            project = base.m_owningProject;
            if (this.owner != null)
            {
                if (this.owner is T_1C4E8E29)
                {
                    project = this.owner;
                }
                else
                {
                    project = this.owner.GetAncestorOfBaseType(typeof(T_1C4E8E29));
                }
            }
            return project;
        }

        public override void Unload()
        {
            base.Unload();
            this.owner = null;
            this.mode = null;
            this.track = null;
        }



        public virtual void Enable(bool enable)
        {
        }


        /// <summary>
        /// Info from a different sequence is dropped only when both the mode and OwningSeq are set.
        /// Started fires on a crossing: with activeStartTime 2.0, a step from 1.98 to 2.01 calls
        /// Started and then UpdateTime, and the next step from 2.01 calls only UpdateTime. Jumping
        /// back before 2.0 and forward again fires it again.
        /// </summary>
        public virtual void TimeChanged(T_156BDACC.TimelineInfo info)
        {
            if (this.m_isExiting || !this.enabled)
            {
                return;
            }
            _15C6DD6D9.T_58A5E6E2 timeline = this.mode as _15C6DD6D9.T_58A5E6E2;
            if (timeline != null)
            {
                if (info.OwningSeq != null)
                {
                    if (info.OwningSeq != timeline)
                    {
                        return;
                    }
                }
            }

            if (this.EvaluateDuringSkip())
            {
                if (info.PreviousTime < this.activeStartTime && info.CurrentTime >= this.activeStartTime)
                {
                    this.Started();
                }
                this.UpdateTime(info);
            }
        }

        public virtual void PlayModeChanged(T_156BDACC.TimelineInfo info)
        {
        }


        protected virtual void PostTimeChanged()
        {
        }


        protected virtual void UpdateTime(T_156BDACC.TimelineInfo info)
        {
        }

        public virtual void Started()
        {
        }


        private bool m_debugMode;
        public bool DebugMode
        {
            get
            {
                return this.m_debugMode;
            }
            set
            {
                this.m_debugMode = value;
            }
        }


        /// <summary>
        /// Writes only in debug mode. The line holds the node name and a tab, one more tab per
        /// indent level, a space, then the message; indent 2 gives the name followed by three tabs.
        /// </summary>
        protected void _134DD26FC(string message, int indent = 0)
        {
            if (!this.DebugMode)
            {
                return;
            }
            string str = base.nodeName + "\t";
            for (int i = 0; i < indent; i++)
            {
                str += "\t";
            }
            str = str + " " + message;
            _1A25B0A83.T_EF48DC26.Msg(str);
        }

        /// <summary>
        /// Null when the owner is not a T_4B84CB26.
        /// </summary>
        protected T_4B84CB26 _18F920CC7
        {
            get
            {
                return this.owner as T_4B84CB26;
            }
        }
    }

    public class T_5CE5BCCD : T_198FE454
    {
    }
}
