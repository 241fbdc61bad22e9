using UnityEngine;
using System;

namespace LB.TimelineMarkers {

	/// <summary>Provides a way to allow interrupting in TL</summary>
	[Serializable]
	public class T_C2D90DE2 : _169E4A3E.T_5CE5BCCD
	{
		/// <summary>
		/// Interrupts are not enabled while the timeline is being skipped.
		/// </summary>
		public override bool evaluateDuringSkip{
			get{ return false; }
		}

		public override void Started()
		{
			base.Started();
			
			T_A6E913D1.Instance.m_backtalkManager.AllowInterrupt();
		}
	}
}
