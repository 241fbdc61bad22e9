/*
 * When started on an Actors.ActorInstance owner with a controller, switches the owner's animation
 * set. It passes the attach object and the transform named by attachSocket under the instance's
 * Reference child; any other owner type logs an error.
 */
using UnityEngine;

namespace _15C6DD6D9 {
	/// <summary>
	/// CharAnimSetEvent Event.
	/// </summary>
	public class T_B84D0946 : _169E4A3E.T_5CE5BCCD {
		public T_B84D0946() : base() {
		}
		
		[_169E4A3E.T_F7663028]
		public T_59B7B63D charAnimSet { get; set; }
		
		[_169E4A3E.T_F7663028]
		public _19480244B.T_E1C2C083 attachObject { get; set; }

		public string attachSocket { get; set; }

		public override void Started() {
			base.Started();

			if( owner is Actors.ActorInstance ) {
				Actors.ActorInstance player = owner as Actors.ActorInstance;
				if( player != null && player.m_controller != null ) {
					Transform socketT = Actors.ActorInstance.FindDeepChild(player.Instance.transform.FindChild("Reference"), attachSocket);
					player.m_controller.ChangeAnimSet(charAnimSet, attachObject, socketT);
				}
			} else {
				_1A25B0A83.T_EF48DC26.ErrorMsg("CharAnimSetEvent.Started(): AnimSets not supported for " + owner.nodeName);
			}
		}
	}
}
