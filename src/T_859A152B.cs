/*
 * Shows a single notice through the window registered as "UserInformWindow". All message state is
 * kept in statics, so ShowInformMessage needs no window reference. Update closes the notice when
 * its timer elapses, when the graph moves off the node it was tied to, or when the dismiss input
 * is pressed, in which case the callback runs first. Closing plays the tween backwards, clears the
 * statics, and closes the window once the tween finishes.
 */
using System;
using UnityEngine;


public class T_859A152B : T_A67E7A0
{
    public override void OnOpen()
    {
        base.OnOpen();
        PlayTween(false);
    }

    public override void ResetWindow()
    {
        base.ResetWindow();
        // Looks up the registered window, plays its closing tween and closes it at once.
        T_859A152B window = T_E7B3064D.Singleton.GetWindow<T_859A152B>("UserInformWindow");
        if (window != null)
        {
            window.PlayTween(true);
            window.CloseWindow();
        }
    }

    protected void PlayTween(bool closing)
    {
        m_displayLabel.text = s_message;
        m_tweenResetter.m_playForward = !closing;
        // Closing clears the shared state first, so a later Update will not fire the timer or node
        // checks again. The one-shot onFinished callback then closes the window.
        if (closing)
        {
            s_timer.Reset();
            s_graphNode = null;
            s_dismissInput = eGameInput.kNone;
            s_onDismiss = null;
            EventDelegate.Add(m_tweenResetter.m_tween.onFinished, new EventDelegate.Callback(CloseWindow), true);
        }
        else
        {
            // Opening removes any close callback left pending by an earlier closing tween.
            m_tweenResetter.m_tween.onFinished.Clear();
        }
        m_tweenResetter.ResetTweenIfChangingEnabled(true);
    }

    private void Update()
    {
        // Copied every frame so that changes from UpdateInformMessage show without reopening the
        // window.
        m_displayLabel.text = s_message;
        if (s_graphNode != null && T_A6E913D1.Instance.m_graphManager.CurrentGraphNode != s_graphNode)
        {
            PlayTween(true);
            return;
        }
        if (AcceptingInput)
        {
            if (s_timer.Running)
            {
                s_timer.Update(Time.deltaTime);
                if (s_timer.IsElapsed)
                {
                    PlayTween(true);
                    return;
                }
            }
            if (T_A6E913D1.Instance.m_inputManager.GetInputState(s_dismissInput, true, true, true) == eInputState.kDown)
            {
                if (s_onDismiss != null)
                {
                    s_onDismiss();
                }

                PlayTween(true);
                return;
            }
        }
    }

    public override void CloseWindow()
    {
        // Clearing the message makes InformMessageRunning return false and makes the next show
        // call return true.
        s_message = string.Empty;
        base.CloseWindow();
    }

    public static bool ShowInformMessage(string message, float duration, _169E4A3E._165972D5F.T_F21F6473 graphNode = null, eGameInput dismissInput = eGameInput.kNone, Action onDismiss = null)
    {
        return ShowMessageInternal(message, duration, graphNode, dismissInput, onDismiss);
    }

    public static void Clear()
    {
        s_graphNode = null;
        T_859A152B window = T_E7B3064D.Singleton.GetWindow<T_859A152B>("UserInformWindow");
        if (window != null)
        {
            window.ResetWindow();
        }
    }

    public static void UpdateInformMessage(string message)
    {
        if (T_E7B3064D.Singleton.IsWindowOpen("UserInformWindow"))
        {
            s_message = message;
            // A running timer restarts with its full duration. For example, a 3 s notice updated
            // at 2 s stays another 3 s.
            if (s_timer.Running)
            {
                s_timer.Restart();
            }
        }
    }

    private static bool ShowMessageInternal(string message, float duration = 0f, _169E4A3E._165972D5F.T_F21F6473 graphNode = null, eGameInput dismissInput = eGameInput.kNone, Action onDismiss = null)
    {
        // A duration of 0 or less leaves the timer stopped. The notice then stays until it is
        // dismissed, its node changes, or Clear runs.
        if (duration > 0f)
        {
            s_timer.Init(duration);
            s_timer.Restart();
        }
        else
        {
            s_timer.Reset();
        }
        s_graphNode = graphNode;
        s_dismissInput = dismissInput;
        string previousMessage = s_message;
        s_message = message;
        s_onDismiss = onDismiss;
        T_E7B3064D.Singleton.OpenWindow("UserInformWindow", false);
        // Returns true when no message was showing before this call.
        return string.IsNullOrEmpty(previousMessage);
    }

    public static bool InformMessageRunning()
    {
        return !string.IsNullOrEmpty(s_message);
    }

    public T_5D6C057E m_displayLabel;

    public T_2C4BC087 m_tweenResetter;

    private static string s_message = string.Empty;

    private static T_3A129DE7 s_timer = new T_3A129DE7();

    private static _169E4A3E._165972D5F.T_F21F6473 s_graphNode = null;

    private static eGameInput s_dismissInput = eGameInput.kNone;

    private static Action s_onDismiss = null;
}
