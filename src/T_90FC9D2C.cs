/*
 * Drives a combination-lock window for the puzzle graph mode. OnOpen reads the puzzle from the
 * graph manager and shows either blank digits to enter or the code already found. Up and down
 * input, with a hold-to-repeat delay, changes the digit selected in m_numberMenu. ApplyPressed
 * compares the entered digits with the puzzle code. A full match shows the unlocked art, blocks
 * input and reports success after a delay; any other result reports a failed attempt.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityStandardAssets._1CC59503E;
using System.Collections.Generic;


public class T_90FC9D2C : T_7D0B406F
{
    public UITexture m_locked;

    public UITexture m_unlocked;

    public T_51AF6A60 m_numberMenu;

    public T_6C7B7218[] m_numbers;

    public MenuButtonBar m_options;

    public const float c_delayTime = 0.5f;

    private const float c_axisThreshold = 0.1f;

    private const float c_unlockDelay = 1.5f;

    /// <summary>
    /// Set in OnOpen from the current graph mode and cleared in _Close. ApplyPressed and
    /// UnlockRoutine read it.
    /// </summary>
    private JALVEVIA.T_11784259 m_puzzle;

    protected T_3A129DE7 m_holdTimer = new T_3A129DE7();

    public override void Awake()
    {
        base.Awake();
        m_holdTimer.Init(0.5f);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // If opened under any other mode, the window closes itself at once.
        if (T_A6E913D1.Instance.m_graphManager.currentMode is JALVEVIA.T_11784259)
        {
            m_puzzle = (T_A6E913D1.Instance.m_graphManager.currentMode as JALVEVIA.T_11784259);
            if (m_puzzle.IsLocked())
            {
                m_locked.gameObject.SetActive(true);
                m_unlocked.gameObject.SetActive(false);
                for (int i = 0; i < m_numbers.Length; i++)
                {
                    m_numbers[i].Clear();
                }
                // Digit entry is enabled only while the lock is closed. An unlocked lock shows its
                // code with digit selection disabled.
                m_numberMenu.UpdateAcceptingInput(true);
            }
            else
            {
                m_locked.gameObject.SetActive(false);
                m_unlocked.gameObject.SetActive(true);
                // Stops at the shorter of the digit row and the code.
                for (int i = 0; i < m_numbers.Length && i < m_puzzle.code.Count; i++)
                {
                    m_numbers[i].SetNumber(m_puzzle.code[i]);
                }
                m_numberMenu.UpdateAcceptingInput(false);
            }
        }
        else
        {
            CloseWindow();
        }
    }

    public void Update()
    {
        if (AcceptingInput)
        {
            // Up reads as a positive value and down as a negative one, with 0.1 as the dead zone
            // for both. The first push steps at once and restarts the 0.5 s timer, and holding
            // repeats each time it elapses. Letting go before then resets the timer, so the next
            // push steps immediately.
            float axisAndKeyValue = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateUp, 1f, 1f, 0f);
            float axisAndKeyValue2 = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateDown, -1f, -1f, 0f);
            m_holdTimer.Update(Time.deltaTime);
            if (!m_holdTimer.Running || m_holdTimer.IsElapsed)
            {
                if (axisAndKeyValue > 0.1f)
                {
                    UpPressed();
                    m_holdTimer.Restart();
                }
                else if (axisAndKeyValue2 < -0.1f)
                {
                    DownPressed();
                    m_holdTimer.Restart();
                }
                else if (m_holdTimer.Running)
                {
                    m_holdTimer.Reset();
                }
            }
            else if (axisAndKeyValue < 0.1f && axisAndKeyValue2 > -0.1f)
            {
                m_holdTimer.Reset();
            }
        }
    }

    public void UpPressed()
    {
        // Ignored when the selected index is outside the digit row.
        if (m_numberMenu.SelectedButtonIndex >= 0 && m_numberMenu.SelectedButtonIndex < m_numbers.Length)
        {
            m_numbers[m_numberMenu.SelectedButtonIndex].UpPressed();
        }
    }

    public void DownPressed()
    {
        if (m_numberMenu.SelectedButtonIndex >= 0 && m_numberMenu.SelectedButtonIndex < m_numbers.Length)
        {
            m_numbers[m_numberMenu.SelectedButtonIndex].DownPressed();
        }
    }
	
    public void ApplyPressed()
    {
        int num = 0;
        // Counts the positions where the entered digit matches the code digit, and unlocking needs
        // that count to equal the code length. For example, entering 3-1-4 against code 3-1-4
        // gives 3 == 3, while 3-1-5 gives 2 and a failed attempt.
        for (int i = 0; i < m_puzzle.code.Count && i < m_numbers.Length; i++)
        {
            if (m_puzzle.code[i] == m_numbers[i].CurrentNumber)
            {
                num++;
            }
        }
        if (num == m_puzzle.code.Count)
        {
            m_locked.gameObject.SetActive(false);
            m_unlocked.gameObject.SetActive(true);
            // Input stays off during the delay, so the digits cannot change before success is
            // reported.
            AcceptingInput = false;
            StartCoroutine(UnlockRoutine());
        }
        else
        {
            m_puzzle.AttemptFailed();
        }
    }

    private IEnumerator UnlockRoutine()
    {
        // The unlocked art is already showing. AttemptSucceeded runs only after the c_unlockDelay
        // wait of 1.5 s.
        Time.timeScale = 1f;
        yield return T_DAEEFD72.Seconds(c_unlockDelay);
        m_puzzle.AttemptSucceeded();
        yield break;
    }

    public override void UpdateAcceptingInput()
    {
        base.UpdateAcceptingInput();
        m_numberMenu.UpdateAcceptingInput(AcceptingInput);
        m_options.UpdateAcceptingInput(AcceptingInput);
    }

    public override void Back()
    {
        base.Back();
        // Only a current node of this type is notified. Other nodes get no callback when the lock
        // window is backed out of.
        if (T_A6E913D1.Instance.m_graphManager.CurrentGraphNode is JALVEVIA._14FDF87F1.T_3A8494D)
        {
            (T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as JALVEVIA._14FDF87F1.T_3A8494D).PuzzleClosed();
        }
    }

    public override void _Close()
    {
        base._Close();
        // Cleared so that each open must find the puzzle mode again.
        m_puzzle = null;
    }
}
