using System;

namespace LB.TimelineMarkers {
	/// <summary>Reloads the character and changes the outfit in the customization window from within TL</summary>
	[Serializable]
	public class T_5E46479F : _169E4A3E.T_5CE5BCCD
	{
		public override void Started()
		{
			base.Started();
			// The outfit change only runs when the customization window exists and is of this
			// type; otherwise the marker does nothing beyond the base call.
			CustomizationWindow window = T_E7B3064D.Singleton.GetWindow("CustomizationWindow") as CustomizationWindow;
			if(window != null)
			{
				T_A6E913D1.Instance.m_gameDataManager.CharLoad();
				window.DoChangeOutfit();
			}
		}
	}
}
