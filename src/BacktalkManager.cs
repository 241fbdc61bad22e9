/*
 * Runs a backtalk contest against an opponent under one of three rule sets, picked by Version from
 * the dialog window's m_btVersion. The default set has a meter that drains over time and moves
 * toward a target after each answer. Version 2 scores points on a meter that drains while choices
 * are shown, and version 3 scores points and loses one each time a timer runs out. Setting
 * CurrentBTNode starts a run, Update advances it each frame, and ChoiceMade plus AllowInterrupt
 * together let Interrupt apply the chosen answer. BacktalkEnded records counts and analytics and
 * points the graph at the node's BacktalkEnd.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

public class BacktalkManager
{
	/// <summary>
	/// A non-null value starts a run through StartBacktalk. Null only closes the dialog's backtalk
	/// display and leaves the counters as they are; ResetBacktalk clears them.
	/// </summary>
	public Narrative.Flow.CustomizationNode CurrentBTNode
	{
		get
		{
			return m_currentBTNode;
		}
		set
		{
			m_currentBTNode = value;
			if (m_currentBTNode != null)
			{
				StartBacktalk();
			}
			else
			{
				EndBacktalk();
			}
		}
	}

	public int Version { get; set; }

	public bool InBacktalk
	{
		get
		{
			return m_currentBTNode != null;
		}
	}

	/// <summary>
	/// Once BacktalkEnded sets m_ended this turns false while InBacktalk stays true, which lets
	/// Update route the graph to the end node.
	/// </summary>
	public bool BacktalkRunning
	{
		get
		{
			return m_currentBTNode != null && m_ended == false;
		}
	}

	/// <summary>
	/// The windows are fetched lazily through Init on first use; returns false if no tutorial
	/// window is found.
	/// </summary>
	public bool InBacktalkTutorial
	{
		get
		{
			if (m_tutorialWindow != null)
			{
				return m_tutorialWindow.InTutorial;
			}
			Init();
			if (m_tutorialWindow != null)
			{
				return m_tutorialWindow.InTutorial;
			}
			return false;
		}
	}

	public JALVEVIA._19184704F.eBTTutorialStep TutorialStep
	{
		get
		{
			if (m_tutorialWindow != null)
			{
				return m_tutorialWindow.CurrentStep;
			}
			Init();
			if (m_tutorialWindow != null)
			{
				return m_tutorialWindow.CurrentStep;
			}
			return JALVEVIA._19184704F.eBTTutorialStep.kNone;
		}
	}

	public string Opponent
	{
		get
		{
			if (m_currentBTNode != null && m_currentBTNode.backtalk != null && m_currentBTNode.backtalk.Opponent != null)
			{
				return m_currentBTNode.backtalk.Opponent;
			}
			return string.Empty;
		}
	}

	public float DrainRate
	{
		get
		{
			if (m_currentBTNode != null)
			{
				return m_currentBTNode.backtalk.DrainRate;
			}
			return 0f;
		}
	}

	public float StartValue
	{
		get
		{
			if (m_currentBTNode != null)
			{
				return m_currentBTNode.backtalk.StartValue;
			}
			return 0f;
		}
	}

	public float SucceedValue
	{
		get
		{
			if (m_currentBTNode != null)
			{
				return m_currentBTNode.backtalk.SucceedValue;
			}
			return 0f;
		}
	}

	public int RequiredPoints
	{
		get
		{
			if (m_currentBTNode != null)
			{
				return m_currentBTNode.backtalk.RequiredPoints;
			}
			return 0;
		}
	}

	public int PointsPossible
	{
		get
		{
			if (m_currentBTNode != null)
			{
				return m_currentBTNode.backtalk.PointsPossible;
			}
			return 0;
		}
	}

	public float CurrentValue
	{
		get
		{
			if (InBacktalk)
			{
				return m_currentValue;
			}
			return 0f;
		}
		set
		{
			// Writes are ignored unless a run is active, and negative values are clamped to zero.
			if (BacktalkRunning)
			{
				m_currentValue = Mathf.Max(0f, value);
				switch (Version)
				{
					case 2:
						// Each point the drain passes through is counted as lost. Example:
						// SucceedValue 10 and PointsPossible 5 give m_valuePerPoint 2; with 3
						// points a value of 3.5 is at or below (3-1)*2=4, so points drop to 2, but
						// 3.5 is above 2, so the loop stops.
						while (m_points > 0 && m_currentValue <= (m_points - 1) * m_valuePerPoint)
						{
							m_points--;
							m_pointsLost++;
							m_dialogWindow.UpdatePointsLost(m_pointsLost);
						}
						CheckPoints(false);
						break;
					// In version 3 the meter never ends the run; only CheckPoints does.
					case 3:
						break;
					default:
						// The default meter wins on reaching SucceedValue and loses on reaching
						// zero.
						if (m_currentValue >= SucceedValue)
						{
							BacktalkEnded(true);
						}
						else if (m_currentValue <= 0f)
						{
							BacktalkEnded(false);
						}
						break;
				}
			}
		}
	}

	public float CurrentPercent
	{
		get
		{
			// Gives the meter as a fraction of the goal, or the raw value when the goal is zero.
			if (SucceedValue != 0f)
			{
				return m_currentValue / SucceedValue;
			}
			return m_currentValue;
		}
	}

	public bool CanInterrupt
	{
		get
		{
			if (BacktalkRunning)
			{
				// Needs both AllowInterrupt and a recorded choice, or else a current graph node of
				// type T_74A043F9 that already holds a choice.
				if (m_canInterrupt && m_choice != null)
				{
					return true;
				}
				_15C6DD6D9._14FDF87F1.T_74A043F9 choiceNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as _15C6DD6D9._14FDF87F1.T_74A043F9;
				return choiceNode != null && choiceNode.m_choiceMade != null;
			}
			return false;
		}
	}

	public void Init()
	{
		// Only fills fields that are still null, so calling this again is cheap.
		if (m_dialogWindow == null)
		{
			m_dialogWindow = T_E7B3064D.Singleton.GetWindow<DialogWindow>("DialogWindow");
		}
		if (m_tutorialWindow == null)
		{
			m_tutorialWindow = T_E7B3064D.Singleton.GetWindow<TutorialWindow>("BTTutorialWindow");
		}
	}

	public void StartBacktalk()
	{
		Init();
		// Clears the previous choice and timers before the version-specific setup.
		ResetChoices();
		// Version must be read before the switch below and before any CurrentValue write, because
		// the setter branches on it.
		Version = m_dialogWindow.m_btVersion;
		m_ended = false;
		m_choiceCount = 0;
		m_elapsedMs = 0f;
		switch (Version)
		{
			case 2:
				m_points = 0;
				m_pointsLost = 0;
				m_valuePerPoint = SucceedValue / (float)PointsPossible;
				// m_ended is already false, so this write goes through the setter; in version 2 it
				// also runs CheckPoints, so a RequiredPoints of zero ends the run at once as a
				// win.
				CurrentValue = 0f;
				m_choicesVisible.Init(0.5f);
				m_choicesVisible.Reset();
				break;
			case 3:
				m_points = 0;
				m_pointsLost = 0;
				m_valuePerPoint = SucceedValue / (float)PointsPossible;
				CurrentValue = 0f;
				// In version 3, DrainRate is used as the length of the point timer, not as a drain
				// per second.
				m_pointsTimer.Init(DrainRate);
				m_pointsTimer.Reset();
				m_choicesVisible.Init(0.5f);
				m_choicesVisible.Reset();
				break;
			default:
				ResetTarget();
				CurrentValue = StartValue;
				break;
		}
		m_dialogWindow.SetupBacktalk();
		T_E7B3064D.Singleton.OpenWindow("DialogWindow", false);
	}

	public void EndBacktalk()
	{
		m_dialogWindow.BacktalkEnded(true);
	}

	public void Update()
	{
		// A pause freezes everything, including the elapsed time sent to analytics.
		if (T_A6E913D1.Instance.Paused)
		{
			return;
		}
		if (BacktalkRunning)
		{
			m_elapsedMs += Time.deltaTime * 1000f;
			switch (Version)
			{
				case 2:
					// The version 2 meter drains only while the choices-visible timer is running;
					// ChoiceMade resets that timer.
					m_choicesVisible.Update(Time.deltaTime);
					if (m_choicesVisible.Running)
					{
						CurrentValue -= T_A6E913D1.Instance.m_backtalkManager.DrainRate * Time.deltaTime;
					}
					break;
				case 3:
					if (m_choicesVisible.Running)
					{
						m_choicesVisible.Update(Time.deltaTime);
						// In version 3 the point timer counts only after the half-second
						// choices-visible period has passed.
						if (m_choicesVisible.IsElapsed)
						{
							m_pointsTimer.Update(Time.deltaTime);
							if (m_pointsTimer.IsElapsed)
							{
								// On timeout both timers restart and the overshoot is carried into
								// the choices-visible timer; for example, TimeSet 3 and
								// TimeElapsed 3.02 carry 0.02 s.
								m_choicesVisible.Restart();
								m_choicesVisible.Update(m_pointsTimer.TimeElapsed - m_pointsTimer.TimeSet);
								m_pointsTimer.Restart();
								m_pointsLost++;
								m_dialogWindow.UpdatePointsLost(m_pointsLost);
								CheckPoints(true);
							}
						}
					}
					break;
				default:
					// With no target the meter drains; otherwise it steps toward the target, and
					// the target is cleared once it is reached or passed.
					if (m_targetDirection == 0)
					{
						CurrentValue -= T_A6E913D1.Instance.m_backtalkManager.DrainRate * Time.deltaTime;
					}
					else
					{
						CurrentValue += m_stepAmount * Time.deltaTime;
						if ((CurrentValue >= m_targetValue && m_targetDirection > 0) || (CurrentValue <= m_targetValue && m_targetDirection < 0))
						{
							ResetTarget();
						}
					}
					break;
			}
			m_dialogWindow.UpdateBacktalk();
		}
		else if (InBacktalk && T_A6E913D1.Instance.m_graphManager.NextNode == null && T_A6E913D1.Instance.m_graphManager.ExitQueued == false && !(T_A6E913D1.Instance.m_graphManager.CurrentGraphNode is _15C6DD6D9._14FDF87F1.T_74A043F9))
		{
			T_A6E913D1.Instance.m_graphManager.NextNode = m_currentBTNode.backtalk.BacktalkEnd;
		}
	}

	public void ShowNextChoices()
	{
		if (BacktalkRunning)
		{
			ResetChoices();
			m_dialogWindow.ShowNextChoices();
		}
	}

	public void ChoiceMade(_15C6DD6D9.T_5B75ACD9 choice)
	{
		if (!BacktalkRunning || choice == null)
		{
			return;
		}
		_15C6DD6D9._14FDF87F1.T_74A043F9 nextOfType = T_A6E913D1.Instance.m_graphManager.GetNextOfType<_15C6DD6D9._14FDF87F1.T_74A043F9>();
		// Only answers that belong to the graph's next choice node count; any other choice is
		// ignored.
		if (nextOfType != null && nextOfType.dialogChoice.m_choices.Contains(choice))
		{
			m_choicesVisible.Reset();
			switch (Version)
			{
				case 2:
					// Refills the version 2 meter to the level of the points held, undoing the
					// drain since the last point.
					CurrentValue = m_points * m_valuePerPoint;
					m_dialogWindow.UpdateBacktalk();
					break;
				case 3:
					m_pointsTimer.Reset();
					m_dialogWindow.UpdateBacktalk();
					break;
			}
			m_choiceCount++;
			m_choice = choice;
			// Applies the answer only if AllowInterrupt came first; otherwise the choice waits
			// until AllowInterrupt calls TryInterrupt.
			TryInterrupt();
		}
	}

	public void AllowInterrupt()
	{
		if (BacktalkRunning)
		{
			m_canInterrupt = true;
			TryInterrupt();
		}
	}

	public void TryInterrupt()
	{
		if (CanInterrupt)
		{
			Interrupt();
			// Cleared after each interrupt, so every AllowInterrupt permits one interrupt.
			m_canInterrupt = false;
		}
	}

	private void Interrupt()
	{
		_15C6DD6D9._14FDF87F1.T_74A043F9 nextOfType = T_A6E913D1.Instance.m_graphManager.GetNextOfType<_15C6DD6D9._14FDF87F1.T_74A043F9>();
		if (nextOfType == null || nextOfType.dialogChoice == null || !nextOfType.dialogChoice.m_choices.Contains(m_choice))
		{
			return;
		}
		// A reused buffer; only the first child's BacktalkValue counts, and versions 2 and 3 use
		// only its sign.
		m_backtalkValues.Clear();
		m_choice.GetChildrenOfType(m_backtalkValues);
		float backtalkValue = 0f;
		if (m_backtalkValues != null && m_backtalkValues.Count > 0)
		{
			backtalkValue = m_backtalkValues[0].BacktalkValue;
		}
		m_backtalkValues.Clear();
		switch (Version)
		{
			case 2:
				if (backtalkValue > 0f)
				{
					m_points++;
					m_dialogWindow.UpdatePoints(m_points);
				}
				else
				{
					m_pointsLost++;
					m_dialogWindow.UpdatePointsLost(m_pointsLost);
				}
				CurrentValue = m_points * m_valuePerPoint;
				break;
			case 3:
				if (backtalkValue > 0f)
				{
					m_points++;
					m_dialogWindow.UpdatePoints(m_points);
				}
				else
				{
					m_pointsLost++;
					m_dialogWindow.UpdatePointsLost(m_pointsLost);
				}
				CheckPoints(false);
				break;
			default:
				// The target is current plus value, clamped to 0..SucceedValue; current 4, value 3
				// and SucceedValue 6 give 6. m_stepAmount stays zero until SetStepAmount paces the
				// move.
				m_targetValue = Mathf.Max(0f, Mathf.Min(CurrentValue + backtalkValue, SucceedValue));
				m_dialogWindow.SetBTTarget(backtalkValue);
				m_stepAmount = 0f;
				if (backtalkValue < 0f)
				{
					m_targetDirection = -1;
				}
				else if (backtalkValue > 0f)
				{
					m_targetDirection = 1;
				}
				else
				{
					ResetTarget();
				}
				break;
		}
		// If the choice node is not yet current, the graph moves to it; otherwise the choice is
		// stored on it.
		if (T_A6E913D1.Instance.m_graphManager.CurrentGraphNode != nextOfType)
		{
			T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(nextOfType);
		}
		else
		{
			nextOfType.m_choiceMade = m_choice;
		}
	}

	public void SetStepAmount(_15C6DD6D9.T_6C80F463 line)
	{
		if (!BacktalkRunning)
		{
			return;
		}
		switch (Version)
		{
			case 2:
			case 3:
				break;
			default:
				// Spreads the move to the target across the voice line's audio length: target 6,
				// current 4 and a 2 s clip give 1 unit per second, which Update adds each frame. A
				// zero-length clip drops the target.
				if (m_targetDirection != 0 && m_stepAmount == 0f && line.wav != null)
				{
					float duration = line.wav.duration;
					if (duration != 0f)
					{
						m_stepAmount = (m_targetValue - CurrentValue) / duration;
					}
					else
					{
						ResetTarget();
					}
				}
				break;
		}
	}

	public void CheckPoints(bool timedOut)
	{
		// Wins once enough points are held, and loses once too many are lost to reach the goal:
		// RequiredPoints 3 and PointsPossible 5 allow 2 losses, and a third makes 6 > 5.
		if (m_points >= RequiredPoints)
		{
			BacktalkEnded(true);
		}
		else if (RequiredPoints + m_pointsLost > PointsPossible)
		{
			m_timedOut = timedOut;
			BacktalkEnded(false);
		}
	}

	public void BacktalkEnded(bool succeeded)
	{
		// Raises the per-opponent count kept under the Opponent key and logs that new count, the
		// number of choices and the elapsed milliseconds.
		float totalValue = T_A6E913D1.Instance.m_gameStateManager.GetFloatValue(Opponent, 0f);
		T_A6E913D1.Instance.m_gameStateManager.SetFloatValue(Opponent, 1f + totalValue);
		AnalyticsOnlineSuite.LogBacktalk(Opponent, (int)(totalValue + 1f), m_choiceCount, succeeded, (int)m_elapsedMs);
		T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().m_backtalkSinceLastBoundary++;
		totalValue = T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Tbacktalk", 0f);
		T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("i32_Tbacktalk", 1f + totalValue);
		m_ended = true;
		m_dialogWindow.BacktalkEnded(true);
		if (m_currentBTNode.backtalk.BacktalkEnd != null)
		{
			m_currentBTNode.backtalk.BacktalkEnd.m_succeeded = succeeded;
			// With a pending choice the graph is left alone here; Update later queues BacktalkEnd
			// once the graph is idle.
			if (m_choice == null)
			{
				if (T_A6E913D1.Instance.m_graphManager.CurrentGraphNode is _15C6DD6D9._14FDF87F1.T_74A043F9)
				{
					T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(m_currentBTNode.backtalk.BacktalkEnd);
				}
				else
				{
					T_A6E913D1.Instance.m_graphManager.NextNode = m_currentBTNode.backtalk.BacktalkEnd;
				}
			}
		}
	}

	public void ResetTarget()
	{
		m_targetDirection = 0;
		m_targetValue = 0f;
		m_stepAmount = 0f;
		m_dialogWindow.SetBTTarget(0f);
	}

	public void ResetChoices()
	{
		m_choice = null;
		m_choicesVisible.Reset();
		m_pointsTimer.Reset();
		m_canInterrupt = false;
	}

	/// <summary>
	/// Clears the node field directly, so the CurrentBTNode setter and EndBacktalk do not run.
	/// Version keeps its last value, so the switch below follows the previous run's rule set.
	/// </summary>
	public void ResetBacktalk()
	{
		Init();
		m_currentBTNode = null;
		ResetChoices();
		m_dialogWindow.ResetWindow();
		m_dialogWindow.m_lastChoice = null;
		if (m_tutorialWindow != null)
		{
			m_tutorialWindow.Restart();
		}
		m_ended = false;
		m_canInterrupt = false;
		m_timedOut = false;
		switch (Version)
		{
			case 2:
				m_points = 0;
				m_pointsLost = 0;
				CurrentValue = 0f;
				break;
			case 3:
				m_points = 0;
				m_pointsLost = 0;
				CurrentValue = 0f;
				m_pointsTimer.Reset();
				break;
			default:
				ResetTarget();
				CurrentValue = StartValue;
				break;
		}
	}

	private const float ChoicesVisibleTime = 0.5f;

	/// <summary>
	/// Half-second timer that starts each round of choices; version 2 drains while it runs.
	/// </summary>
	public T_3A129DE7 m_choicesVisible = new T_3A129DE7();

	/// <summary>
	/// Version 3 timer, with DrainRate as its length; each time it elapses a point is lost.
	/// </summary>
	public T_3A129DE7 m_pointsTimer = new T_3A129DE7();

	public bool m_canInterrupt;

	public _15C6DD6D9.T_5B75ACD9 m_choice;

	/// <summary>
	/// Meter value worth one point, found as SucceedValue / PointsPossible.
	/// </summary>
	public float m_valuePerPoint;

	public int m_points;

	public int m_pointsLost;

	private bool m_ended;

	private int m_choiceCount;

	private int m_unused;

	private DialogWindow m_dialogWindow;

	private TutorialWindow m_tutorialWindow;

	private float m_targetValue;

	/// <summary>
	/// -1, 0 or 1: the direction the default meter is moving toward m_targetValue, with 0 meaning
	/// no target.
	/// </summary>
	private int m_targetDirection;

	/// <summary>
	/// Meter units per second while moving toward the target.
	/// </summary>
	private float m_stepAmount;

	private float m_elapsedMs;

	/// <summary>
	/// Buffer reused by Interrupt to collect the choice's value children.
	/// </summary>
	private List<JALVEVIA.T_B5C3F8AC> m_backtalkValues = new List<JALVEVIA.T_B5C3F8AC>();

	private bool m_timedOut;

	private Narrative.Flow.CustomizationNode m_currentBTNode;

	private float m_currentValue;
}
