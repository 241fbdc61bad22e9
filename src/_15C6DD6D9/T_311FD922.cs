#pragma warning disable 108, 114, 219, 162
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;
namespace _15C6DD6D9 {
using _15C6DD6D9;
using _1A25B0A83;
using System.Collections.Generic;
using System.Collections;
public abstract class T_311FD922 : Game.SceneAction
	{
		private Coroutine m_coroutine;
		private IEnumerator<Game.SceneAction> m_traversal;
		protected bool _1A2873707;
		private T_8BE82202 m_project;
		private Game.SceneAction m_currentTriggerable;
		private bool m_finished = true;
        public Dictionary<string, string> dataTags { get; set; }

        /// <summary>
        /// Called when the entry object finishes its traversal.
        /// </summary>
        public Action m_callback;

        private List<Game.SceneAction> m_children = new List<Game.SceneAction>();

        /// <summary>
        /// We say that an entry object is active if it's currently being triggered.
        /// </summary>
        public bool isActive
        {
            get
            {
                return (m_traversal != null);
            }
        }

		public bool isPaused
		{
			get
			{
				return _1A2873707;
			}
		}

		public bool Finished
		{
			get
			{
				return m_finished;
			}
		}

		public override void PostLoadLate()
		{
			base.PostLoadLate();
			m_project = (m_owningProject as T_8BE82202);
		}

		//The currently active triggerable during traversal.
		public Game.SceneAction CurrentTriggerable
		{
			get
			{
				return m_currentTriggerable;
			}
		}

        /// <summary>
        /// Trigger the entry object coroutine.
        /// </summary>
        public override bool Trigger()
        {
            // With no project set, the entry object always runs; with a project, only while the
            // project is enabled.
            if (m_project == null || m_project.Enabled)
            {

                //Reset the global that signals EO completion.
                m_finished = false;
                _1A2873707 = false;

                //stop the last one, if it's still running.
                if (m_coroutine != null)
                {
                    T_A6E913D1.Instance.StopCoroutine(m_coroutine);
                }
                // A leftover traversal is discarded, so Trigger always starts the sequence from
                // the beginning, unlike ResumeEntryObject.
                if (m_traversal != null)
                {
                    m_traversal.Dispose();
                }

                m_traversal = null;

                m_currentTriggerable = null;

                m_coroutine = null;

                if (m_coroutine == null)
                {
                    m_coroutine = T_A6E913D1.Instance.StartCoroutine(RunCoroutine());
                }
                else
                {

                    T_EF48DC26.ErrorMsg("Error in EntryOBject.Trigger - trigger called multiple times before it was finished.");
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks whether this entry object's current triggerable is of a given type.
        /// </summary>
        public bool CheckCurrentTriggerableType<T>()
        {
            return m_currentTriggerable is T;
        }

		//Restarting is a bit tricky. Not only do we have to restart the coroutine, but
		//also restart the traversal.
		public IEnumerator CR_Restart()
		{
			if (m_project == null || m_project.Enabled)
			{

				if (m_coroutine != null)
				{
					T_A6E913D1.Instance.StopCoroutine(m_coroutine);
				}

				m_coroutine = null;

				m_currentTriggerable = null;

                T_A6E913D1.Instance.m_dawnUI.ClearSubtitles();

                //Wait a frame. We need this delay because if we just restart the traversal, we'll continue to trigger the restart trigger over and over forever.
                yield return null;

                //stop the last one, if it's still running.

                if (m_traversal != null)
				{
					m_traversal.Dispose();
				}

				m_traversal = null;

				Trigger();
			}
			yield break;
		}

		public override bool IsComplete()
		{
			return true;
		}

		public override bool IncludeChildrenInTraversal(T_311FD922 entryObject)
		{
			return this == entryObject;
		}


		/// <summary>
		/// Called at a triggerable level, causes us to pause the entire entry object that contains the triggerable we're calling pause on.
		/// </summary>
		public override void Pause()
		{
			base.Pause();
			PauseEntryObject();
		}

        /// <summary>
        /// Pauses the entire entry object, rather than just this triggerable as the regular triggerable pause function does.
        /// </summary>
        public void PauseEntryObject()
		{
			if (m_project == null || m_project.Enabled)
			{
				// The flag is set before stopping, so RunCoroutine sees the pause and skips its
				// finish handling.
				_1A2873707 = true;

				if (m_coroutine != null)
				{
					// The current triggerable is paused but kept, so RunCoroutine can resume it
					// first on the next run.
					if (m_currentTriggerable != null)
					{
						m_currentTriggerable.Pause();
					}

					T_A6E913D1.Instance.StopCoroutine(m_coroutine);
					m_coroutine = null;
				}
				else
				{
					//Pause all children that have not completed yet.
					m_children.Clear();
					GetChildrenOfTypeRecursively(m_children);
					foreach (Game.SceneAction eo in m_children)
					{
						if (!eo.IsComplete())
						{
							eo.Pause();
						}
					}

					T_EF48DC26.ErrorMsg("Error in EntryObject.PauseEntryObject - Entry object had no running coroutine to pause.");
				}
			}
			else
			{
				StopEntryObject();
			}
		}

		/// <summary>
		/// Resumes an entry object that is in a paused state.
		/// </summary>
		public void ResumeEntryObject()
		{
			// Resume also checks the nearest ancestor of this type; if it is disabled, the object
			// stops rather than resuming.
			T_A0855345 ancestor = GetAncestorOfType<T_A0855345>();

			bool ancestorEnabled = ancestor == null || ancestor.Enabled;

			if (ancestorEnabled && (m_project == null || m_project.Enabled))
			{
				_1A2873707 = false;

				// The traversal and current triggerable are kept, so the new coroutine continues
				// where the pause left off.
				m_finished = false;

				if (m_coroutine != null)
				{
					T_A6E913D1.Instance.StopCoroutine(m_coroutine);
				}
				m_coroutine = null;
				m_coroutine = T_A6E913D1.Instance.StartCoroutine(RunCoroutine());
			}
			else
			{
				StopEntryObject();
			}
		}

		/// <summary>
		/// Stops the entry object and notifies the ambient manager, so that it can clear it, for instance.
		/// </summary>
		public void StopEntryObject()
		{
				_1A2873707 = false;
				m_finished = true;
				if (m_coroutine != null)
				{
					T_A6E913D1.Instance.StopCoroutine(m_coroutine);
				}
				m_coroutine = null;
				if (m_currentTriggerable != null)
				{
					m_currentTriggerable.Stop();
				}
				m_currentTriggerable = null;
				if (m_traversal != null)
				{
					m_traversal.Dispose();
				}

				m_traversal = null;

				// The ambient manager is notified every time, even when nothing was running.
				T_A6E913D1.Instance.m_ambientManager.EntryObjectStopped(this);
		}

		/// <summary>
		/// Calls stop.
		/// </summary>
		public override void Stop()
		{
					StopEntryObject();
		}

		/// <summary>
		/// The coroutine that handles the Entry Object.
		/// </summary>
		private IEnumerator RunCoroutine()
		{
			if (m_traversal == null)
            {
				// A traversal kept from a pause is reused; a new one is created only when none
				// exists.
				m_traversal = LazyTraversal(this).GetEnumerator();
			}

			//If we were mid-traversal, run the last traversable first.
			if (m_currentTriggerable != null)
			{
				if (m_currentTriggerable.paused)
				{
					m_currentTriggerable.Resume();
				}
				while (!m_currentTriggerable.IsComplete())
				{
					m_currentTriggerable.OnUpdate(Time.deltaTime);
					yield return null;
				}
			}

			//run the main traversal
			while (m_traversal != null && m_traversal.MoveNext())
            {
				m_currentTriggerable = m_traversal.Current;
				if (m_currentTriggerable != null)
				{

					//The root entry object itself is not triggered again.
					if (m_currentTriggerable != this)
					{
						//A restart triggerable ends this traversal once it has been triggered.
						if (m_currentTriggerable is T_3E49B377)
						{
							if (TriggerInTraversal(m_currentTriggerable))
							{
								m_currentTriggerable.Trigger();
							}
							yield break;
						}
						else
						{
							if (TriggerInTraversal(m_currentTriggerable))
							{
								m_currentTriggerable.Trigger();
							}
						}
					}


					if (m_currentTriggerable != null)                                       //This avoids a null if the EO wants to remove itself from the world.
					{
						while (!m_currentTriggerable.IsComplete())
						{
							m_currentTriggerable.OnUpdate(Time.deltaTime);
							yield return null;
						}
					}
				}
				// Pause is checked only after the current triggerable completes.
				if (_1A2873707)
				{
					break;
				}
			}

			//If we've paused, we don't want to run the finish handling code below.
			if (!_1A2873707)
			{
				if (m_traversal != null)
				{
					m_traversal.Dispose();
				}
				m_traversal = null;
				m_currentTriggerable = null;
				T_A6E913D1.Instance.m_ambientManager.RemoveFromTriggerOnFinished(this);

				// The callback runs once and is then cleared, so a later Trigger needs a new
				// callback. It runs last, so a Trigger from it starts a run of its own.
				Action callback = m_callback;

				m_callback = null;

				m_coroutine = null;

				m_finished = true;

				if (callback != null)
				{
					callback();
				}

				yield break;
			}
			else
			{
				yield break;
			}


		}

		//This runs the entire entry object traversal in one frame.
		public virtual void InstantTraversal()
		{
			// The whole traversal runs in one call and does not wait for any triggerable to
			// complete.
			foreach (Game.SceneAction c in LazyTraversal(this))
			{
				if (TriggerInTraversal(c))
				{
					c.Trigger();
				}
			}
		}

		public virtual void TextTriggered(string triggerContents, string triggererName)
		{

		}

		public override void Unload()
		{
			base.Unload();
			m_children.Clear();
			m_project = null;
		}

        /// <summary>
        /// Unloads the EntryObject before its parent has been removed.
        /// </summary>
        public override void UnloadEarly()
		{
			// The coroutine and traversal are released before the base unload, so no further steps
			// run after the parent is removed.
			if (m_coroutine != null)
			{
				T_A6E913D1.Instance.StopCoroutine(m_coroutine);
				m_coroutine = null;
			}

			if (m_traversal != null)
			{
				m_traversal.Dispose();
				m_traversal = null;
			}
			m_currentTriggerable = null;

			base.UnloadEarly();
		}

        /// <summary>
        /// Allows subclasses to decide whether a triggerable reached during traversal is triggered.
        /// If we return false, the triggerable is not triggered.
        /// </summary>
        protected virtual bool TriggerInTraversal(Game.SceneAction triggerable)
		{
			return true;
		}

	}

}
