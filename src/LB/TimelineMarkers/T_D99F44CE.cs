/*
 * Timeline marker that unhides the CustomizationWindow UI when started.
 */
using UnityEngine;
using System;

namespace LB.TimelineMarkers {

	/// <summary>Unhides the customization window UI</summary>
	[Serializable]
	public class T_D99F44CE : _169E4A3E.T_5CE5BCCD
	{

		public override void Started()
		{
			base.Started();
			CustomizationWindow window = T_E7B3064D.Singleton.GetWindow("CustomizationWindow") as CustomizationWindow;
			// Does nothing if the window is missing or not a CustomizationWindow.
			if(window != null)
			{
				window.UnhideUI();
			}
		}
	}
}
