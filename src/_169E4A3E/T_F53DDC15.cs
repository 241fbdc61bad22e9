/*
 * A scene object that owns timeline events grouped by the scene object they act on. When that
 * dictionary is set, it forwards its post-load, post-create, unload and enable calls to every
 * event. PostLoadEvents runs each event's late post-load and then orders each group by start time.
 * Selecting a disabled timeline jumps the graph to it and enables it. Enabling also makes it the
 * active project when its owning project is a T_8BE82202.
 */
using System.Collections.Generic;
using _15C6DD6D9;

namespace _169E4A3E
{
    public class T_F53DDC15 : T_4B84CB26
    {
        private List<T_F53DDC15> m_subTimelines = new List<T_F53DDC15>();

        /// <summary>
        /// May be null, and every forwarding method checks for that before iterating.
        /// </summary>
        public Dictionary<T_4B84CB26, List<T_198FE454>> timelineEventsPerSceneObject { get; set; }

        public override void PostLoad(UnityEngine.Transform root)
        {
            base.PostLoad(root);
            if (timelineEventsPerSceneObject != null)
            {
                foreach (var events in timelineEventsPerSceneObject.Values)
                {
                    foreach (var timelineEvent in events)
                    {
                        timelineEvent.PostLoad(root);
                    }
                }
            }
        }

        public void PostLoadEvents()
        {
            if (timelineEventsPerSceneObject != null)
            {
                foreach (var events in timelineEventsPerSceneObject.Values)
                {
                    foreach (var timelineEvent in events)
                    {
                        timelineEvent.PostLoadLate();
                    }
                    // Orders each group by ascending start time, so events starting at 2.0 and 0.5
                    // become 0.5 then 2.0. List.Sort is unstable, so events with equal start times
                    // may swap.
                    events.Sort((first, second) => first.activeStartTime.CompareTo(second.activeStartTime));
                }
            }
        }

        public override void UnloadEarly()
        {
            base.UnloadEarly();
            if (timelineEventsPerSceneObject != null)
            {
                foreach (var events in timelineEventsPerSceneObject.Values)
                {
                    foreach (var timelineEvent in events)
                    {
                        timelineEvent.UnloadEarly();
                    }
                }
            }
        }

        public override void Unload()
        {
            base.Unload();
            if (timelineEventsPerSceneObject != null)
            {
                foreach (var events in timelineEventsPerSceneObject.Values)
                {
                    foreach (var timelineEvent in events)
                    {
                        timelineEvent.Unload();
                    }
                }
            }
        }

        public override void PostCreate()
        {
            base.PostCreate();
            if (timelineEventsPerSceneObject != null)
            {
                foreach (var events in timelineEventsPerSceneObject.Values)
                {
                    foreach (var timelineEvent in events)
                    {
                        timelineEvent.PostCreate();
                    }
                }
            }
        }

        protected void EnableEvents(bool enable)
        {
            if (timelineEventsPerSceneObject != null)
            {
                foreach (var events in timelineEventsPerSceneObject.Values)
                {
                    for (var i = 0; i < events.Count; i++)
                    {
                        events[i].Enable(enable);
                    }
                }
            }
        }

        /// <summary>
        /// Timelines never register for time-changed callbacks.
        /// </summary>
        public override bool ShouldRegisterForTimeChanged() => false;

        public virtual void EventAdded(T_198FE454 timelineEvent)
        {
        }

        public override void Selected()
        {
            base.Selected();
            // Selecting an already enabled timeline does nothing beyond the base handling.
            if (Enabled)
            {
                return;
            }
            // Jumps the graph to this object before enabling it.
            T_A6E913D1.Instance.m_graphManager.JumpToModeObject(this);
            Enable(true);
        }

        public override void Enable(bool enable, T_156BDACC context = null)
        {
            base.Enable(enable, context);
            var project = m_owningProject as T_8BE82202;
            if (enable && project != null)
            {
                // Only enabling sets the active project; disabling leaves it as it is. Events are
                // switched in both directions.
                project.SetActiveProject(this);
            }
            EnableEvents(enable);
        }
    }
}
