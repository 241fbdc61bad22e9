/*
 * Timeline event that carries a fade colour and a fade value.
 */
using UnityEngine;

namespace _15C6DD6D9 {
	public class T_54CA09FB : _169E4A3E.TimelineEvent {
		
		public T_54CA09FB() : base() {
		}
		
		public Color32 fadeColor { get; set; }
		public float fadeValue { get; set; }
	}
}
