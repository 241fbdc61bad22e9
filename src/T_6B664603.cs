/*
 * Holds the current and previous game mode plus several public flags, and notifies listeners when
 * the mode is set. SetMode copies the current mode into the previous one before comparing. So
 * setting the same mode fires re-enter callbacks and leaves both modes equal, and a later
 * SetModeToPrevious then changes nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

	public class T_6B664603
	{
		public bool isDebug = false;
		public bool genericMovementBlock = false;
		public bool blockInput = false;
		public bool collectableMode = false;
		public bool zenJukeboxMode = false;
		public bool isDebugFlying = false;


		private eGameMode m_currentMode = eGameMode.kNone;
		private eGameMode m_previousMode = eGameMode.kNone;
		private List<Action<eGameMode, eGameMode>> m_modeChangedCallbacks = new List<Action<eGameMode, eGameMode>>();
		private List<Action<eGameMode>> m_modeReEnterCallbacks = new List<Action<eGameMode>>();

		private bool m_executeHeader = true;

		public eGameMode CurrentMode
		{
			get { return m_currentMode; }
		}

		public eGameMode PreviousMode
		{
			get { return m_previousMode; }
		}

		public bool SetMode(eGameMode newMode)
		{
			// Input blocking is cleared on every call, whether or not the mode changes.
			blockInput = false;
			m_previousMode = m_currentMode;

			if(newMode != m_currentMode)
			{
				m_currentMode = newMode;

				switch (newMode)
				{
					case eGameMode.kNone:
						break;
					case eGameMode.kDialog:
						break;
					case eGameMode.kCustomization:
						break;
					case eGameMode.kFreeRoam:
						break;
					case eGameMode.kCutscene:
						break;
					case eGameMode.kMainMenu:
						break;
					case eGameMode.kLoading:
						break;
				}

				// Inform all scripts of the game mode change
				if (m_modeChangedCallbacks != null)
				{
					// Count is read each step, so a callback added during notification is also
					// called in this pass.
					for (int i = 0; i < m_modeChangedCallbacks.Count; ++i)
					{
						if (m_modeChangedCallbacks[i] != null)
						{
							// Arguments are the new mode first, then the old one.
							m_modeChangedCallbacks[i](m_currentMode, m_previousMode);
						}
					}
				}

				return true;
			}
			else
			{
				if (m_modeReEnterCallbacks != null)
				{
					for (int i = 0; i < m_modeReEnterCallbacks.Count; ++i)
					{
						if (m_modeReEnterCallbacks[i] != null)
						{
							m_modeReEnterCallbacks[i](m_currentMode);
						}
					}
				}
			}

			return false;
		}

		public void RegisterOnModeChanged(Action<eGameMode, eGameMode> callback)
		{
			// A delegate equal to one already listed is not added again, so it is called once per
			// change.
			if (m_modeChangedCallbacks != null && callback != null && !m_modeChangedCallbacks.Contains(callback) && callback != null)
			{
				m_modeChangedCallbacks.Add(callback);
			}
		}

		public void UnregisterOnModeChanged(Action<eGameMode, eGameMode> callback)
		{
			if (m_modeChangedCallbacks != null && callback != null)
			{
				m_modeChangedCallbacks.Remove(callback);
			}
		}

		public void RegisterOnModeReEnter(Action<eGameMode> callback)
		{
			if (m_modeReEnterCallbacks != null && callback != null && !m_modeReEnterCallbacks.Contains(callback) && callback != null)
			{
				m_modeReEnterCallbacks.Add(callback);
			}
		}

		public void UnregisterOnModeReEnter(Action<eGameMode> callback)
		{
			if (m_modeReEnterCallbacks != null && callback != null)
			{
				m_modeReEnterCallbacks.Remove(callback);
			}
		}

		/// <summary>
		/// Returns to the previous mode.
		/// </summary>
		/// <returns>true if the mode changed</returns>
		public bool SetModeToPrevious()
		{
			// Example: kFreeRoam then kDialog leaves previous kFreeRoam; this call returns to
			// kFreeRoam and makes kDialog the previous mode, so repeated calls toggle.
			return SetMode(m_previousMode);
		}

		public void SetExecuteModeHeader(bool modeHeader)
		{
			// Only stored here and read back by ShouldExecuteModeHeader.
			m_executeHeader = modeHeader;
		}

		public bool ShouldExecuteModeHeader()
		{
			return m_executeHeader;
		}

	}
