using UnityEngine;
using _15C6DD6D9;

namespace _16E58E206 {
	/// <summary>
	/// Switches an actor's behavior, optionally storing it as the default idle.
	/// </summary>
	public class T_BB1470A2 : _169E4A3E.T_5CE5BCCD {
		public T_BB1470A2() : base() {
		}
		
		[_169E4A3E.T_F7663028]
		public T_DFD666E2 behavior { get; set; }

		public bool noBlendPlayNow { get; set; }

		public bool setAsDefaultIdle { get; set; }

		public bool doBlendOutNow { get; set; }

		#region Timeline Callbacks
		public override void Started() {
			base.Started();

			_169E4A3E.T_4B84CB26 actor = owner as _169E4A3E.T_4B84CB26;
			if( actor != null ) {
				// Idle-only mode saves the behavior and returns unless a blend-out or instant play
				// was asked for.
				if( setAsDefaultIdle && owner is Actors.ActorInstance ) {
					Actors.ActorInstance fd = owner as Actors.ActorInstance;
					fd.idleBehaviorComponent = behavior;	// save this in-case we are already moving
					if( !doBlendOutNow && !noBlendPlayNow ) {
						return;
					}
				}

				// For behavior change events, use the end of the sequence as the blend time.
				T_58A5E6E2 sequence = mode as T_58A5E6E2;
				// Starting at zero keeps blendTime defined when the mode is not a sequence or
				// noBlendPlayNow is set.
				float blendTime = 0f;	// Do this to stop a NaN from making it's way in.
				if( sequence != null && !noBlendPlayNow ) {
					// The blend lasts until the sequence ends. Example: end at 10 s and start at 7
					// s blends over 3 s.
					blendTime = sequence.sequenceEndTime - activeStartTime;
				}

				actor.AttemptChangeToBehavior(behavior, blendTime, noBlendPlayNow);
			}
		}
		#endregion
		protected override void SetupBehaviorComponents() {
			_169E4A3E.T_4B84CB26 player = owner as _169E4A3E.T_4B84CB26;

			if( player != null && behavior != null ) {
				player.SetupActorBehaviorComponent(behavior, true);
			}
		}
	}
}
