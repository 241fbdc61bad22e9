/*
 * Runs keyboard, controller and mouse-hover navigation over an ordered list of buttons.
 * m_currentIndex is the shared selection, with -1 meaning none. Update turns navigation axes into
 * MoveUp or MoveDown, and the hover callback that Awake or AddButton gives each button moves the
 * index under the pointer; Highlight calls keep the buttons' look in step. A repeat timer
 * throttles held input, and the optional UITable is laid out by hand, including after each
 * language change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class T_51AF6A60 : MonoBehaviour
{
	public eMenuDirection		m_allowedDir	= eMenuDirection.kVertical;
	public bool					m_keepSelected  = false;
	public bool					m_inverse		= false;
	public List<T_9E2FDFCF>		m_buttons;
	public UITable m_table;
	public bool					m_wraps         = true;
	public bool					m_acceptSubmit  = true;
	public bool                 m_resetOnEnable = true;
	public Action				m_navOffTopCB;
	public Action				m_navOffBottomCB;

	public const float			c_delayTime = 0.5f;
	public const float			c_minAxis	= 0.1f;

	protected bool				m_refreshLabels  = true;		// Needed to flag resetting label text so that the proper size is used.

	protected int				m_currentIndex	= -1;
	/// <summary>
	/// Gates repeated moves while a direction is held: it is restarted after each move and reset
	/// once no direction is held.
	/// </summary>
	protected T_3A129DE7		m_repeatTimer	= new T_3A129DE7();
	protected bool				m_acceptingInput	= true;

	/// <summary>
	/// Up, right, down and left axis values, refreshed each Update.
	/// </summary>
	protected float[]			m_axisValues	= new float[4];
	private List<Transform> m_tableChildren = new List<Transform>();
	private Queue<Vector3> m_savedScales = new Queue<Vector3>();

	public int SelectedButtonIndex
	{
		get { return m_currentIndex; }
	}
	public T_9E2FDFCF SelectedButton
	{
		set
		{
			// A button not in the list leaves the selection unchanged and plays no sound;
			// reselecting the current one just re-highlights it.
			for (int i = 0; i < m_buttons.Count; ++i)
			{
				if (value == m_buttons[i])
				{
					if (m_currentIndex != i)
					{
						if (m_currentIndex >= 0)
						{
							m_buttons[m_currentIndex].Highlight(false, true);
						}

						m_currentIndex = i;

						m_buttons[m_currentIndex].Highlight(true, true);
					}
					else
					{
						m_buttons[m_currentIndex].Highlight(true, true);
					}

					if (CriAudioManager.Singleton != null)
					{
						CriAudioManager.Singleton.Play(T_408CFC35.GetCurrentHoverSound(), 0L, -1.0f, false);
					}

					break;
				}
			}
		}

		get
		{
			if (m_currentIndex >= 0 && m_currentIndex < m_buttons.Count)
			{
				return m_buttons[m_currentIndex];
			}

			return null;
		}
	}

	public virtual void Awake()
	{
		if (m_table == null)
		{
			m_table = GetComponent<UITable>();
		}

		// Disable table because when we create buttons, we want control over when to reposition the table so that
		//	localized text isn't wrong
		if (m_table != null)
		{
			m_table.enabled = false;
		}

		// An empty or missing list disables the menu, so Update doesn't run until RefreshButtons
		// finds buttons.
		if (m_buttons == null || m_buttons.Count == 0)
		{
			enabled = false;
		}
		else
		{
			int select = 0;
			bool isDifferent = false;

			m_buttons.RemoveAll(b => b == null);

			for (int i = m_buttons.Count - 1; i >= 0; --i)
			{
				if (m_buttons[i] == null)
				{
					m_buttons.RemoveAt(i);
				}
				else
				{
					m_buttons[i].m_hoverCallback = SelectorCallback;
					m_buttons[i].m_menu = this;

					// select ends on a button with the smallest PulseTweenTo, and isDifferent
					// records whether any values differ; only then does every button copy that
					// button's select, pulse and pulse-duration settings, so mixed buttons share
					// one pulse.
					if (m_buttons[i].PulseTweenTo < m_buttons[select].PulseTweenTo)
					{
						isDifferent = true;
						select = i;
					}
					else if (!isDifferent &&
							m_buttons[i].PulseTweenTo != m_buttons[select].PulseTweenTo)
					{
						isDifferent = true;
					}
				}
			}

			if (isDifferent)
			{
				for (int i = 0; i < m_buttons.Count; ++i)
				{
					m_buttons[i].SelectTweenTo			= m_buttons[select].SelectTweenTo;
					m_buttons[i].PulseTweenTo			= m_buttons[select].PulseTweenTo;
					m_buttons[i].PulseTweenDuration		= m_buttons[select].PulseTweenDuration;
				}
			}
		}

		// This is so that if the menu starts with holding the arrow key down, the player has time to
		//	see the highlight move before the next one highlights
		m_repeatTimer.Init(c_delayTime);
	}

	public void Start()
	{
		// The language hook registered here is removed in OnDestroy, so the two must stay paired.
		T_A7F32A9D.RegisterPostLanguageChanged(OnPostLanguageChanged);
		RefreshButtons();
	}

	private void OnPostLanguageChanged()
	{
		RepositionTable();
	}

	public void OnEnable()
	{
		// With the flag off, re-enabling keeps the current selection instead of jumping to the
		// first active button.
		if (m_resetOnEnable)
		{
			ResetMenu();
		}
    }

	private void OnDestroy()
	{
		T_A7F32A9D.UnregisterPostLanguageChanged(OnPostLanguageChanged);
	}

	public void SetCurrentToFirst()
	{
		// Example: if buttons 0 and 1 are inactive and 2 is active, the index ends at 2; with no
		// active button it becomes -1.
		m_currentIndex = 0;
		while (m_currentIndex < m_buttons.Count &&
				!m_buttons[m_currentIndex].Active)
		{
			m_currentIndex++;
		}

		if (m_currentIndex == m_buttons.Count)
		{
			m_currentIndex = -1;
		}
	}

	public void UpdateAcceptingInput(bool accepting)
	{
		m_acceptingInput = accepting;
		for (int i = 0; i < m_buttons.Count; ++i)
		{
			m_buttons[i].AcceptingInput = accepting;
		}

		if (m_currentIndex >= 0 && m_currentIndex < m_buttons.Count)
		{
			// The current button's highlight follows the accepting flag, so it is unhighlighted
			// while input is blocked.
			m_buttons[m_currentIndex].Highlight(m_acceptingInput, false);
		}
	}

	public virtual void Update()
	{
		if (m_acceptingInput)
		{
			if (m_acceptSubmit &&
				T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuSelect, true, false, true) == eInputState.kDown)
			{
                SelectCurrent();
			}
			else
			{
                m_repeatTimer.Update(Time.deltaTime);

				m_axisValues[0] = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateUp, 1f, 1f, 0f);
				m_axisValues[1] = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateRight, 1.0f, 1f, 0f);
				m_axisValues[2] = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateDown, -1, -1, 0f);
				m_axisValues[3] = T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateLeft, -1, -1, 0f);

				// Each vertical direction must beat the combined horizontal magnitude, floored at
				// 0.1. Example: up 0.8 against right 0.3 moves up, while up 0.2 against right 0.5
				// falls through to the right branch. Right and down map to MoveDown, and left and
				// up to MoveUp.
				float absSum = Mathf.Abs(m_axisValues[3]) + Mathf.Abs(m_axisValues[1]);
				absSum = Mathf.Max(absSum, c_minAxis);

				float absSum2 = Mathf.Abs(m_axisValues[0]) + Mathf.Abs(m_axisValues[2]);
				absSum2 = Mathf.Max(absSum2, c_minAxis);

				if (m_allowedDir != eMenuDirection.kHorizontal &&
					m_axisValues[0] > absSum)
				{
					if (m_inverse == false)
						MoveUp();
					else
						MoveDown();
				}
				else if (m_allowedDir != eMenuDirection.kVertical &&
						m_axisValues[1] > absSum2)
				{
					if (m_inverse == false)
						MoveDown();
					else
						MoveUp();
				}
				else if (m_allowedDir != eMenuDirection.kHorizontal &&
						m_axisValues[2] < -absSum)
				{
					if (m_inverse == false)
						MoveDown();
					else
						MoveUp();
				}
				else if (m_allowedDir != eMenuDirection.kVertical &&
						m_axisValues[3] < -absSum2)
				{
					if (m_inverse == false)
						MoveUp();
					else
						MoveDown();
				}
				else
				{
					// With no direction held the timer stops, so the next press moves at once
					// instead of waiting out the delay.
					if (m_repeatTimer.Running)
					{
						m_repeatTimer.Reset();
					}
				}
			}
		}
	}

	public virtual void MoveUp()
	{
		// Moves only when the timer is idle or elapsed, so the first step of a hold happens at
		// once and later steps wait for the timer restarted after each move.
		if (!m_repeatTimer.Running || m_repeatTimer.IsElapsed)
		{
			int start = m_currentIndex;
			// Inactive buttons are skipped, and reaching start again ends the loop. Example: with
			// 4 buttons, wrapping on, current 0 and button 3 inactive, the index goes 0 → 3
			// (skipped) → 2.
			do 
			{
				if (m_currentIndex >= 0)
				{
					if (m_currentIndex > 0 || m_wraps)
					{
						m_currentIndex--;
						
						if (m_currentIndex < 0)
						{
							m_currentIndex = m_buttons.Count - 1;
						}
					}
					else if (!m_wraps)
					{
						// Without wrapping, stepping up from index 0 leaves the index at start,
						// which ends the loop and fires m_navOffTopCB instead of moving.
						m_currentIndex = start;
					}
				}
				else
				{
					SetCurrentToFirst();
				}
			} while (m_currentIndex >= 0 && m_currentIndex < m_buttons.Count &&
					!m_buttons[m_currentIndex].Active && m_currentIndex != start);

			if (m_currentIndex != start)
			{
				if (start >= 0 && start < m_buttons.Count)
				{
					m_buttons[start].Highlight(false, false);
				}

				if (m_currentIndex >= 0 && m_currentIndex < m_buttons.Count)
				{
					m_buttons[m_currentIndex].Highlight(true, false);
				}

				if (CriAudioManager.Singleton != null)
				{
					CriAudioManager.Singleton.Play(T_408CFC35.GetCurrentHoverSound(), 0L, -1.0f, false);
				}

				m_repeatTimer.Restart();
			}
			else if (!m_wraps && m_navOffTopCB != null)
			{
				m_navOffTopCB();
				m_repeatTimer.Restart();
			}
		}
	}

	public virtual void MoveDown()
	{
		if (!m_repeatTimer.Running || m_repeatTimer.IsElapsed)
		{
			int start = m_currentIndex;
			do
			{
				if (m_currentIndex >= 0)
				{
					if (m_currentIndex < m_buttons.Count - 1 || m_wraps)
					{
						m_currentIndex++;
						// Modulo wraps the last index back to 0 when m_wraps allows stepping past
						// the end.
						m_currentIndex %= m_buttons.Count;
					}
					else if (!m_wraps)
					{
						m_currentIndex = start;
					}
				}
				else
				{
					SetCurrentToFirst();
				}
			} while (m_currentIndex >= 0 && m_currentIndex < m_buttons.Count && 
					!m_buttons[m_currentIndex].Active && m_currentIndex != start);

			if (m_currentIndex != start)
			{
				if (start >= 0 && start < m_buttons.Count)
				{
					m_buttons[start].Highlight(false, false);
				}

				if (m_currentIndex >= 0 && m_currentIndex < m_buttons.Count)
				{
					m_buttons[m_currentIndex].Highlight(true, false);
				}

				if (CriAudioManager.Singleton != null)
				{
					CriAudioManager.Singleton.Play(T_408CFC35.GetCurrentHoverSound(), 0L, -1.0f, false);
				}

				m_repeatTimer.Restart();
			}
			else if (!m_wraps && m_navOffBottomCB != null)
			{
				m_navOffBottomCB();
				m_repeatTimer.Restart();
			}
		}
	}

	public void AddButton(T_9E2FDFCF button, int index = -1)
	{
		// Removing first keeps a button from appearing twice and lets an existing one move to a
		// new index; -1 appends.
		if (m_buttons.Contains(button))
		{
            m_buttons.Remove(button);
		}

		if (index >= 0)
		{
			m_buttons.Insert(index, button);
		}
		else
		{
			m_buttons.Add(button);
		}

		button.m_hoverCallback = SelectorCallback;
		button.m_menu = this;
	}

	public void SelectCurrent()
	{
		if (m_currentIndex >= 0 && m_currentIndex < m_buttons.Count)
		{
			m_buttons[m_currentIndex].Chosen();
		}
	}

	public virtual void SelectorCallback(bool hovered, T_9E2FDFCF button)
	{
		// Hover only counts outside the controller scheme, while the app has focus and this menu
		// is enabled.
		if (T_408CFC35.CurrentScheme != UICamera.ControlScheme.Controller &&
			T_A6E913D1.Instance.HasFocus &&
			enabled)
		{
			int start = m_currentIndex;

			if (hovered)
			{
				for (int i = 0; i < m_buttons.Count; ++i)
				{
					if (button == m_buttons[i])
					{
						if (m_currentIndex != i)
						{
							if (m_currentIndex >= 0)
							{
								m_buttons[m_currentIndex].Highlight(false, false, true);
							}

							m_currentIndex = i;

							m_buttons[m_currentIndex].Highlight(true, false, true);
						}

						if (CriAudioManager.Singleton != null)
						{
							CriAudioManager.Singleton.Play(T_408CFC35.GetCurrentHoverSound(), 0L, -1.0f, false);
						}

						break;
					}
				}
			}
			else  if (!m_keepSelected)
			{
				for (int i = 0; i < m_buttons.Count; ++i)
				{
					if (button == m_buttons[i])
					{
						// Unhovering clears the selection only when that button is current and
						// m_keepSelected is off; the timer reset lets the next key press act at
						// once.
						if (m_currentIndex == i)
						{
							m_currentIndex = -1;
							m_buttons[start].Highlight(false, false, true);
							m_repeatTimer.Reset();
						}

						break;
					}
				}
			}
		}
	}

	public void ResetMenu()
	{
		SetCurrentToFirst();
		RefreshButtons();
	}

	public void RefreshButtons()
	{
		if (m_buttons.Count > 0)
		{
			enabled = true;

			for (int i = 0; i < m_buttons.Count; ++i)
			{
				// Every button is unhighlighted and the table is laid out, then only the selected
				// button is re-highlighted, with a selected SliderButton getting LateUpdate first.
				m_buttons[i].Highlight(false, true);
			}

			RepositionTable();

			if (SelectedButton != null)
			{
				if (SelectedButton is SliderButton)
				{
					(SelectedButton as SliderButton).LateUpdate();
				}

				SelectedButton.Highlight(true, true);
			}
		}
		else
		{
            enabled = false;
		}
	}

	public void RepositionTable()
	{
		if (m_table != null)
		{
			// Runs only on the first layout; later calls go straight to the table.
			if (m_refreshLabels)
			{
				for (int i = 0; i < m_buttons.Count; ++i)
				{
					if (m_buttons[i].m_label != null && !m_buttons[i].m_label.Started)
					{
						m_buttons[i].m_label.RefreshTextKey();
					}
				}

				m_refreshLabels = false;
			}

			m_tableChildren = m_table.GetChildList(m_tableChildren);

			// Children are laid out at unit scale, so whatever scale a child currently has doesn't
			// affect spacing; the queue restores each scale in the same order afterwards.
			foreach (Transform t in m_tableChildren)
			{
				m_savedScales.Enqueue(t.localScale);
				t.localScale = Vector3.one;
			}


			m_table.Reposition();
			foreach (Transform t in m_tableChildren)
			{
				t.localScale = m_savedScales.Dequeue();
			}

			m_tableChildren.Clear();
		}
	}

	public void RemoveButton(T_9E2FDFCF button, bool clearHighlight = true)
	{
		if (m_buttons.Contains(button))
		{
			// Example: with the selection at 3, removing index 1 moves it to 2, so it still names
			// the same button; removing the selected button clears the selection.
			if (button == SelectedButton)
			{
				m_currentIndex = -1;
			}
			else if (m_buttons.IndexOf(button) < m_currentIndex)
			{
				m_currentIndex--;
			}

			if (clearHighlight)
			{
				button.Highlight(false, true);
			}

			button.m_hoverCallback = null;
			button.m_menu = null;

			m_buttons.Remove(button);
		}
	}

	public void ClearButtons()
	{
		// Runs backwards so removals don't shift unvisited entries; each button is unhooked and
		// unhighlighted before the final Clear.
		for (int i = m_buttons.Count - 1; i >= 0; --i)
		{
			RemoveButton(m_buttons[i]);
		}

		m_buttons.Clear();
	}
}
