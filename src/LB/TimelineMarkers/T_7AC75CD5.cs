/*
 * Timeline marker that shows the backtalk manager's next choices when started, and is not
 * evaluated during skips.
 */
using UnityEngine;
using System;

namespace LB.TimelineMarkers {

	/// <summary>Provides a way to enable choices in TL</summary>
	[Serializable]
	public class T_7AC75CD5 : _169E4A3E.T_5CE5BCCD
	{
		public override bool evaluateDuringSkip{
			get{ return false; }
		}

		public override void Started()
		{
            // With a continuous timeline set, even base.Started() is skipped.
            if(T_14474339.continuousTimeline == null){
                base.Started();
               
                T_A6E913D1.Instance.m_backtalkManager.ShowNextChoices();
            }
		}
	}
}
