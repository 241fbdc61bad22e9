using UnityEngine;
using System;

namespace LB.TimelineMarkers {

	/// <summary>Provides a way to show tutorial steps from within TL</summary>
	[Serializable]
	public class T_76410BF8 : _169E4A3E.T_5CE5BCCD
	{
		/// <summary>
		/// Skipping past this marker does not show its tutorial step.
		/// </summary>
		public override bool evaluateDuringSkip{
			get{ return false; }
		}
		public JALVEVIA._19184704F.eBTTutorialStep Step { get; set;}
		public override void Started()
		{
			base.Started();

			T_A6E913D1.Instance.m_dawnUI.ShowBTTutorialStep(Step);
		}
	}
}
