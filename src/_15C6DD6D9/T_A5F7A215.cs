/*
 * Rebuilds a lookup from bone name to each T_DD3A8483 child after load and after creation. One
 * list buffer is reused and cleared both before and after the scan.
 */
using _169E4A3E;
using _1A25B0A83;
using System.Collections.Generic;

using UnityEngine;

namespace _15C6DD6D9 
{
	public class T_A5F7A215 : T_C03E2C0 {
		public Dictionary<string, T_DD3A8483> m_weights;
		private List<T_DD3A8483> m_weightBuffer = new List<T_DD3A8483>();

		override public void PostLoad(Transform root) {
			base.PostLoad(root);
			EnsureWeights();
		}

		override public void PostCreate() {
			base.PostCreate();
			EnsureWeights();
		}

		private void EnsureWeights() {
			m_weights = new Dictionary<string, T_DD3A8483>();
			m_weightBuffer.Clear();
			GetChildrenOfType<T_DD3A8483>(m_weightBuffer);
			if (m_weightBuffer != null) {
				foreach (var weight in m_weightBuffer) {
					// Dictionary.Add throws on a repeated boneName, so bone names must be unique
					// among the children.
					m_weights.Add(weight.boneName, weight);
				}
			}

			m_weightBuffer.Clear();
		}

		public int boneCount { get; set; }
	}
}
