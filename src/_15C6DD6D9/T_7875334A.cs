/*
 * Timeline event that stores a look-at target, an offset that starts at zero and a spring
 * magnitude, with no behaviour of its own.
 */
using UnityEngine;

namespace _15C6DD6D9 {
	public class T_7875334A : _169E4A3E.TimelineEvent {

		private Vector3 m_offset = Vector3.zero;

		public T_7875334A() : base() {
		}
		
		[_169E4A3E.T_F7663028]
		public _169E4A3E.T_4B84CB26 lookAtObject { get; set; }
		public Vector3 offset {
			get { return m_offset; }
			set { m_offset = value; }
		}
		public float springMagnitude { get; set; }
	}
}
