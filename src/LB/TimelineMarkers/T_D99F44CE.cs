using UnityEngine;
using System;

namespace LB.TimelineMarkers {

	/// <summary>Unhides the customization window UI</summary>
	[Serializable]
	public class T_D99F44CE : LB._169E4A3E.T_5CE5BCCD
	{

		public override void Started()
		{
			base.Started();
			LB.TIM.T_9806DB88 window = LB.TIM.T_E7B3064D.Singleton.GetWindow("CustomizationWindow") as LB.TIM.T_9806DB88;
			// Does nothing when the customization window is absent or of another type.
			if(window != null)
			{
				window.UnhideUI();
			}
		}
	}
}
