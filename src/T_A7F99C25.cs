/*
 * Shows one overlay GameObject at a time from the cookies list, using
 * T_A6E913D1.Instance.m_dawnUI.currentViewCookie as the index whenever the window opens or that UI
 * raises CookieChanged. ActivateCookie hides every entry before showing the chosen one. It skips
 * the hiding when a change was already recorded at the same Time.time, so an entry started by
 * ActivatePlayableCookie in that frame is not switched off. ResetWindow rewinds tweens and hides
 * all entries, and OnDestroy removes the CookieChanged handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class T_A7F99C25 : T_A67E7A0 {
    public enum eCookieChoices {
        kNone,
        kBinoculars,
        kBinocularSwitch,
        kE3Binoculars,
        kE4Binoculars,
    };

    public List<GameObject> cookies;
    private float m_lastCookieChange;
    /// <summary>
    /// Awake pads cookies with empty GameObjects up to this count, so after Awake indices 0 and 1
    /// exist even if nothing was assigned.
    /// </summary>
    const int cookieChoices = 2;

    public override void Awake() {
        base.Awake();

        if (cookies == null) {
            cookies = new List<GameObject>();
        }
        while (cookies.Count < cookieChoices) {
            cookies.Add(new GameObject());
        }
    }

    public override void Start() {
        base.Start();
    }

    public void OnDestroy() {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_dawnUI != null) {
            T_A6E913D1.Instance.m_dawnUI.CookieChanged -= ReactivateCookie;
        }
    }

    public override void OnOpen() {
        base.OnOpen();

        ActivateCookie();

        // pull the subtitle window on top if its open
        if (T_E7B3064D.Singleton.IsWindowOpen("SubtitleWindow")) {
            T_2F0DA2D9 subTitleWindow = T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
            if (subTitleWindow != null) {
                T_E7B3064D.Singleton.BringToFront(subTitleWindow);
            }
        }
    }

    public void ReactivateCookie() {
        OpenWindow( true );
    }

    public void ActivateCookie() {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_dawnUI != null) {
            // Removing before adding keeps a single subscription even though ActivateCookie runs
            // on every open.
            T_A6E913D1.Instance.m_dawnUI.CookieChanged -= ReactivateCookie;
            T_A6E913D1.Instance.m_dawnUI.CookieChanged += ReactivateCookie;
        }

        // only do a de-activate if there is a cookie change
        float cookieChangedTimeSig = Time.time;
        if (cookieChangedTimeSig != m_lastCookieChange) {
            for (int i = 0; i < cookies.Count; i++) {
                cookies[i].SetActive(false);
            }
        }
        m_lastCookieChange = cookieChangedTimeSig;        

        // The enum value is used directly as a list index, so currentViewCookie must be below
        // cookies.Count.
        cookies[ (int)T_A6E913D1.Instance.m_dawnUI.currentViewCookie ].SetActive(true);
    }

    public void ActivateSubCookie( eCookieChoices cookie ) {
        cookies[ (int)cookie ].SetActive( true );
    }

    public void ActivatePlayableCookie( eCookieChoices cookie ) {
        m_lastCookieChange = Time.time;
        T_414288A9 tweener = cookies[ (int)cookie ].GetComponent<T_414288A9>();
        // Entries without the tween component are neither shown nor played.
        if (tweener != null) {
            ActivateSubCookie( cookie );
            tweener.PlayTweens();
        }
    }

    public override void ResetWindow() {
        base.ResetWindow();
        for (int i = 0; i < cookies.Count; i++) {
            T_414288A9 tweener = cookies[i].GetComponent<T_414288A9>();
            if (tweener != null) {
                tweener.ResetTweens();
            }
            cookies[i].SetActive(false);
        }
    }
}
