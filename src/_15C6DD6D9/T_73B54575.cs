/*
 * Editor component bound to an actor instance that points a translate manipulator at the actor's
 * current look-at event while that event is selected.
 */
using UnityEngine;

namespace _15C6DD6D9 {
	[_169E4A3E.T_135ABC48(typeof(Actors.ActorInstance))]
	public class T_73B54575 : T_D5646611 {
		public bool m_manipulatorJustBound = false;
		private bool m_hasSavedPosition = false;
		private Vector3 m_savedPosition = Vector3.zero;

		public Actors.ActorInstance m_actor { get; set; }

		public T_73B54575(Actors.ActorInstance actor) {
			m_actor = actor;

			BoundData(actor);
			Bind(actor);
		}

		/// <summary>
		/// The gizmo edits "offset" unless only eyeOffsetGizmo is set, in which case it edits
		/// "eyesOffset". After binding it sets m_manipulatorJustBound and unselects and clears any
		/// PrototyperClient selection.
		/// </summary>
		public override void BindTranslateManipulator(T_145450CB manipulator, int index) {
			if( m_actor != null ) {
				if( m_actor.currentLookAtEvent != null && m_actor.currentLookAtEvent.isSelected ) {
					if( m_actor.currentLookAtEvent.offsetGizmo || (!m_actor.currentLookAtEvent.offsetGizmo && !m_actor.currentLookAtEvent.eyeOffsetGizmo)) {
						manipulator.BindToComponent(this, "currentLookAtEvent", "offset", index);
					} else if( m_actor.currentLookAtEvent.eyeOffsetGizmo ) {
						manipulator.BindToComponent(this, "currentLookAtEvent", "eyesOffset", index);
					}
					base.BindTranslateManipulator(manipulator, index);
					m_manipulatorJustBound = true;
					if( PrototyperClient.s_instance.m_selectedObject != null ) {
						PrototyperClient.s_instance.m_selectedObject.Unselected();
						PrototyperClient.s_instance.m_selectedObject = null;
					}
				}
			}
		}

		/// <summary>
		/// Records a position and marks that one has been saved.
		/// </summary>
		public void SavePosition(Vector3 position) {
			this.m_savedPosition = position;
			this.m_hasSavedPosition = true;
		}
	}
}
