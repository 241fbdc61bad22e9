using UnityEngine;
using System;

namespace LB.TimelineMarkers {

	/// <summary>Shows game logo and End Card</summary>
	[Serializable]
	public class T_D957619D : _169E4A3E.T_5CE5BCCD
	{
		/// <summary>Enumerated values of applicable overlay actions.</summary>
		public enum eOverlayAction
		{
			kNone,
			kLogoIn,
			kLogoOut,
			kEndCardIn,
			kEndCardOut,
			kIntroGameLogoIn,
			kIntroGameLogoOut,
			kIntroIdolLogoIn,
			kIntroIdolLogoOut,
			kIntroDaltalorLogoIn,
			kIntroDaltalorLogoOut,
			kBinocularCookieIn,
			kBinocularCookieOut,
			kStartBinocularZoomSwitch,			
			kIntroE3IdolLogoIn,
    		/// <summary>
    		/// Enum values are likely stored by index in timeline data; add new actions at the end
    		/// so existing markers keep their meaning.
    		/// </summary>
    		kIntroE3IdolLogoOut,
			kTelescopeIn,
			kTelescopeOut,
		}
		const string OVERLAY_WINDOW = "ImageOverlayWindow";

		/// <summary> The action to either show the logo or hide the logo.</summary>
		public eOverlayAction action {get;set;}
		/// <summary> The time duration for the game logo ot fade in and out.</summary>
		public float actionDuration {get;set;}
		/// <summary> If used will not use the default intro logo position</summary>
		public bool dontUseDefaultPos {get;set;}
		/// <summary> The first position of the intro logo on the screen, used only when dontUseDefaultPos is true</summary>
		public float actionXPos {get;set;}
		/// <summary> The second position of the intro logo on the screen, used only when dontUseDefaultPos is true</summary>
		public float actionYPos {get;set;}
		/// <summary> The an identifier that indicates if we're using the binoculars or telescope.</summary>
		public T_A7F99C25.eCookieChoices binocularChoice {get;set;}

		/// <summary>
		/// Unlike most markers, base.Started runs after the overlay action rather than before it.
		/// </summary>
		public override void Started()
		{
			_1A25B0A83.T_EF48DC26.Msg(string.Format("Overlay Information Marker reached: {0} - {1}",action.ToString(), actionDuration) );
			T_94BAC810 overlayWindow = T_E7B3064D.Singleton.GetWindow<T_94BAC810>(OVERLAY_WINDOW);
			// If the overlay window is missing, no case runs, including the view-cookie cases that
			// do not use it.
			if(overlayWindow != null)
			{
				switch(action)
				{
					case eOverlayAction.kLogoIn:
						overlayWindow.EnableGameLogo(true, actionDuration);
						break;
					case eOverlayAction.kLogoOut:
						overlayWindow.EnableGameLogo(false, actionDuration);
						break;
					case eOverlayAction.kEndCardIn:
						overlayWindow.EnableEndCard(true, actionDuration);
						break;
					case eOverlayAction.kEndCardOut:
						overlayWindow.EnableEndCard(false, actionDuration);
						break;
					case eOverlayAction.kIntroGameLogoIn:
						overlayWindow.EnableIntroGameLogo(true, actionDuration, dontUseDefaultPos, actionXPos, actionYPos);
						break;
					case eOverlayAction.kIntroGameLogoOut:
						// Hiding always passes true and zero positions, so the position fields
						// only matter for the In actions.
						overlayWindow.EnableIntroGameLogo(false, actionDuration, true, 0, 0);
						break;
					case eOverlayAction.kIntroIdolLogoIn:
						overlayWindow.EnableIntroIdolLogo(true, actionDuration, dontUseDefaultPos, actionXPos, actionYPos);
						break;
					case eOverlayAction.kIntroIdolLogoOut:
						overlayWindow.EnableIntroIdolLogo(false, actionDuration, true, 0, 0);
						break;
					case eOverlayAction.kIntroDaltalorLogoIn:
						overlayWindow.EnableIntroDaltalorLogo(true, actionDuration, dontUseDefaultPos, actionXPos, actionYPos);
						break;
					case eOverlayAction.kIntroDaltalorLogoOut:
						overlayWindow.EnableIntroDaltalorLogo(false, actionDuration, true, 0, 0);
						break;
					case eOverlayAction.kBinocularCookieIn:
						T_A6E913D1.Instance.m_dawnUI.EnableViewCookie();
                        // The cookie is enabled before its choice is set; binocularChoice comes
                        // from the marker's data.
                        T_A6E913D1.Instance.m_dawnUI.currentViewCookie = binocularChoice;
						break;
					case eOverlayAction.kBinocularCookieOut:
						T_A6E913D1.Instance.m_dawnUI.DisableViewCookie();
						break;
					case eOverlayAction.kStartBinocularZoomSwitch:
						// Enables the view cookie, then switches the overlay cookie window to the
						// binocular switch if that window exists.
						T_A6E913D1.Instance.m_dawnUI.EnableViewCookie();
						T_A7F99C25 overlayCookieWindow = T_E7B3064D.Singleton.GetWindow("OverlayCookie") as T_A7F99C25;
						if(overlayCookieWindow != null)
						{
							overlayCookieWindow.ActivatePlayableCookie(T_A7F99C25.eCookieChoices.kBinocularSwitch);
						}
						break;
					case eOverlayAction.kIntroE3IdolLogoIn:
						overlayWindow.EnableE3IntroIdolLogo(true, actionDuration, dontUseDefaultPos, actionXPos, actionYPos);
						break;
					case eOverlayAction.kIntroE3IdolLogoOut:
						overlayWindow.EnableE3IntroIdolLogo(false, actionDuration, true, 0, 0);
						break;
					case eOverlayAction.kTelescopeIn:
						T_A6E913D1.Instance.m_dawnUI.EnableViewCookie();
                        // The telescope action sets a fixed cookie choice and ignores
                        // binocularChoice.
                        T_A6E913D1.Instance.m_dawnUI.currentViewCookie = T_A7F99C25.eCookieChoices.kE4Binoculars;
						break;
					case eOverlayAction.kTelescopeOut:
						T_A6E913D1.Instance.m_dawnUI.DisableViewCookie();
						break;
					default:
						// Reached for kNone and for any value without a case.
						_1A25B0A83.T_EF48DC26.WarningMsg(string.Format("Overlay Information Marker with kNone will not do anything, please set the intended action."));
						break;
				}
			}
			base.Started();
		}
	}
}
