/*
 * Runs a looping timeline node that ends on a back input, after maxTime, or once numLoops passes
 * have run. OnEnter arms the max-time timer, enables dialog events and shows the exit prompt.
 * Update ticks that timer, reads input and drives a camera fade; when the timer or the fade
 * finishes it sets m_isReadyToExit, which ShouldExit reports. Each call to Loop counts a pass and
 * then either exits or rewinds the timeline with dialog events off. In zenJukeboxMode no prompt is
 * shown and input is not read.
 */
using _1A25B0A83;
using _169E4A3E;
using _169E4A3E._165972D5F;
using JALVEVIA;
using _15C6DD6D9;
using _15C6DD6D9._14FDF87F1;
using UnityEngine;
using System.Collections.Generic;

namespace JALVEVIA._14FDF87F1
{
    public class T_20C23D : T_F45060BF
    {
        public int numLoops { get; set; }
        public float fadeTime { get; set; }
		public float maxTime { get; set; }

        /// <summary>
        /// Returns the localized string for the stored key when localization is on, else the raw
        /// text, which defaults to "Leave".
        /// </summary>
        public string zenVerb
        {
            get
            {
                if(T_A7F32A9D.s_useLocalization) 
                    return T_A7F32A9D.Get(m_zenVerb);

                return m_zenVerb;
            }

            set { m_zenVerb = value; }
        }

        public bool m_isReadyToExit = false;

        private int m_loopsRemaining;

        private string m_zenVerb = "Leave";
        private T_3A129DE7 m_maxTimeTimeout = new T_3A129DE7();
        private T_3A129DE7 m_exitFadeOutTimeout = new T_3A129DE7();
        
        protected override bool OnEnter()
        {
            m_isReadyToExit = false;
            m_loopsRemaining = numLoops;
            // A maxTime of zero or less leaves the timer reset, so Update never ticks it and only
            // input or loop counting can end the node.
            if(maxTime > 0.0f)
            {
                m_maxTimeTimeout.Init(maxTime);
                m_maxTimeTimeout.Restart();
            }
            else
            {
                m_maxTimeTimeout.Reset();
            }
            SetDialog(true);

            if(!T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode)
            {
                DisplayInput();
            }
            return base.OnEnter();
        }

        public override bool ShouldExit()
        {
            return base.ShouldExit() || m_isReadyToExit;
        }

        public override void Update()
        {
            base.Update();

            // The max-time timer advances only while the game is unpaused; once elapsed it is
            // reset and the method returns, skipping this frame's input and fade handling.
            if (m_maxTimeTimeout.Running)
            {
                if (!T_A6E913D1.Instance.Paused)
                {
                    m_maxTimeTimeout.Update(Time.deltaTime);
                }
                if(m_maxTimeTimeout.IsElapsed)
                {
                    m_maxTimeTimeout.Reset();
                    m_isReadyToExit = true;
                    return;
                }
            }

            if (!T_A6E913D1.Instance.m_gameModeManager.zenJukeboxMode)
            {
                // Back starts the exit: the camera fade override is zeroed and given a black
                // colour, then a timer of fadeTime is started that the block below turns into the
                // fade amount.
                if(!T_A6E913D1.Instance.Paused && T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kZenMomentBack) == eInputState.kDown)
                {
                    CameraTimelineObject camera = PrototyperClient.s_instance.camMgr.GetActiveCamera();
                    camera.m_camTransOverride.fadeValue = 0.0f;
                    camera.m_camTransOverride.fadeColor = new Color32(0, 0, 0, 1);
                    m_exitFadeOutTimeout.Init(fadeTime);
                    m_exitFadeOutTimeout.Start();
                }
                else if(T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kAny) == eInputState.kDown || T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kZenAxisTriggers) != 0.0f)
                {
                    DisplayInput();
                }
            }

            // Unlike the max-time timer, the fade timer advances even while paused. Each frame it
            // writes Percent, clamped to 0..1, as the fade value and flags the override as used
            // this frame.
            if(m_exitFadeOutTimeout.Running)
            {
                m_exitFadeOutTimeout.Update(Time.deltaTime);
                CameraTimelineObject camera = PrototyperClient.s_instance.camMgr.GetActiveCamera();
                camera.m_camTransOverride.fadeValue = Mathf.Clamp01(m_exitFadeOutTimeout.Percent);
                camera.m_usedCameraTransOverrideThisFrame = true;
                if(m_exitFadeOutTimeout.IsElapsed)
                {
                    m_exitFadeOutTimeout.Reset();
                    m_isReadyToExit = true;
                }
            }
        }

        /// <summary>
        /// Puts the prefix for the current input before zenVerb: one tag for Xbox pads, one for
        /// PS3/PS4 pads and one for mouse and keyboard. A running message has its text replaced;
        /// otherwise a new 5-second message is opened with this node as owner. A controller of any
        /// other type gets no prompt.
        /// </summary>
        private void DisplayInput()
        {
            if(!T_859A152B.InformMessageRunning())
            {
                if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXbox360 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXboxOne))
                {
                    T_859A152B.ShowInformMessage("[XAR] " + zenVerb, 5f, this, eGameInput.kZenMomentBack, null);
                }
                else if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
                {
                    T_859A152B.ShowInformMessage("[PAR] " + zenVerb, 5f, this, eGameInput.kZenMomentBack, null);
                }
                else if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.MouseAndKeyboard)
                {
                    T_859A152B.ShowInformMessage("[SPACE] " + zenVerb, 5f, this, eGameInput.kZenMomentBack, null);
                }
            }
            else
            {
                if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXbox360 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kXboxOne))
                {
                    T_859A152B.UpdateInformMessage("[XAR] " + zenVerb);
                }
                else if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
                {
                    T_859A152B.UpdateInformMessage("[PAR] " + zenVerb);
                }
                else if(T_408CFC35.CurrentScheme == UICamera.ControlScheme.MouseAndKeyboard)
                {
                    T_859A152B.UpdateInformMessage("[SPACE] " + zenVerb);
                }
            }
        }

        /// <summary>
        /// With numLoops 2, the first call leaves 1 and rewinds, and the second reaches 0 and
        /// exits. A count of 0 is never decremented, so every call rewinds; a negative count moves
        /// away from zero and likewise never ends the node here.
        /// </summary>
        public void Loop()
        {
            if (m_loopsRemaining != 0)
            {
                m_loopsRemaining--;
                if (m_loopsRemaining == 0)
                {
                    // If the graph manager does not leave the node, the timeline is stopped at its
                    // current time instead of rewinding.
                    if (!T_A6E913D1.Instance.m_graphManager.ExitCurrentNode())
                    {
                        T_14474339.GetTimeline(sequence).UpdateSceneTime(T_14474339.GetTimeline(sequence).CurrentTime, TimelineGamePlayState.Stop);
                    }
                    return;
                }
            }

            // Asks the timeline to jump back to the sequence's start time, then disables dialog
            // events so replayed passes run without them until OnEnter enables them again.
            T_14474339.GetTimeline(sequence).m_changeTimeAfterSet = sequence.sequenceStartTime;

            //set dialog to false
            SetDialog(false);
        }

        /// <summary>
        /// Gathers the timeline events of every actor-instance scene object in the sequence and
        /// sets enabled on those that are T_6C80F463; with a null sequence nothing happens.
        /// </summary>
        public void SetDialog(bool enableDialog)
        {
            if(sequence != null)
            {
                var objList = new List<T_198FE454>();
                foreach(var pair in sequence.timelineEventsPerSceneObject)
                {
                    if(pair.Key is Actors.ActorInstance)
                    {
                        objList.AddRange(pair.Value);
                    }
                }
                for(int x=0;x<objList.Count;x++)
                {
                    if(objList[x] is T_6C80F463)
                        objList[x].enabled = enableDialog;
                }
            }
        }
    }
}
