/*
 * When started, passes its state, selector and label to CriAudioManager and sets the state's next
 * cue block to val. It does nothing without an audio manager or with an empty state.
 */
using UnityEngine;

namespace _15C6DD6D9 {
	public class T_84393D03 : _169E4A3E.T_5CE5BCCD {

		/// <summary>
		/// Starts as "Unknown", so the event acts unless state is set empty.
		/// </summary>
		private string m_state = "Unknown";
		private string m_selector = string.Empty;
		private string m_label = string.Empty;

		public T_84393D03() : base() {
		}
		
		public string state
		{
			get { return m_state; }
			set { m_state = value; }
		}
		public int val { get; set; }


		public string Selector {
			get { return m_selector; }
			set { m_selector = value; }
		}
		public string Label {
			get { return m_label; }
			set { m_label = value; }
		}
		
		public override void Started() {
			base.Started();
			if( CriAudioManager.Singleton == null || string.IsNullOrEmpty(m_state) ) {
				return;
			}
			CriAudioManager.Singleton.setSelectorLabel(m_state, m_selector, m_label);
			CriAudioManager.Singleton.SetCueNextBlock(m_state, val);
		}
	}
}
