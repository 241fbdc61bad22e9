/*
 * A timeline event that drives eight wrinkle weights on a conversation behaviour component. Each
 * setter stores its value, then copies all eight weights onto the component found on the owning
 * prop's instance. Values set before the component exists are therefore kept and applied on the
 * next set. PostLoadLate subscribes to the prop's instance-changed event so the cached component
 * is looked up again when the instance changes; Unload removes that subscription.
 */
using _15C6DD6D9;
using _169E4A3E;
using UnityEngine;

namespace _15C6DD6D9
{
	public class T_10FFE2D1 : TimelineEvent
	{
		public float WrinkleWeight0
		{
			get { return m_wrinkleWeight0; }
			set { m_wrinkleWeight0 = value; ApplyValues();
			}
		}

		public float WrinkleWeight1
		{
			get { return m_wrinkleWeight1; }
			set { m_wrinkleWeight1 = value; ApplyValues();
			}
		}

		public float WrinkleWeight2
		{
			get { return m_wrinkleWeight2; }
			set { m_wrinkleWeight2 = value; ApplyValues();
			}
		}

		public float WrinkleWeight3
		{
			get { return m_wrinkleWeight3; }
			set { m_wrinkleWeight3 = value; ApplyValues();
			}
		}

		public float WrinkleWeight4
		{
			get { return m_wrinkleWeight4; }
			set { m_wrinkleWeight4 = value; ApplyValues();
			}
		}

		public float WrinkleWeight5
		{
			get { return m_wrinkleWeight5; }
			set { m_wrinkleWeight5 = value; ApplyValues();
			}
		}

		public float WrinkleWeight6
		{
			get { return m_wrinkleWeight6; }
			set { m_wrinkleWeight6 = value; ApplyValues();
			}
		}

		public float WrinkleWeight7
		{
			get { return m_wrinkleWeight7; }
			set { m_wrinkleWeight7 = value; ApplyValues();
			}
		}

		private T_AFD88E6E conversationBehaviour;
		private T_4B84CB26 prop;

		private float m_wrinkleWeight0;
		private float m_wrinkleWeight1;
		private float m_wrinkleWeight2;
		private float m_wrinkleWeight3;
		private float m_wrinkleWeight4;
		private float m_wrinkleWeight5;
		private float m_wrinkleWeight6;
		private float m_wrinkleWeight7;

		public override void SetAttribute(string name, object value, int index)
		{
			base.SetAttribute(name, value, index);
		}

		public override void PostLoadLate()
		{
			// The subscription exists only when the owner is a T_4B84CB26 and is made before
			// base.PostLoadLate runs.
			prop = owner as T_4B84CB26;
			if (prop != null) { prop.InstanceChangedEvent += OnInstanceChanged; }

			base.PostLoadLate();
		}

		public override void Unload()
		{
			if (prop != null)
			{
				prop.InstanceChangedEvent -= OnInstanceChanged;
				prop = null;
			}
			base.Unload();
		}

		private void Dispose()
		{
			if (prop != null)
			{
				prop.InstanceChangedEvent -= OnInstanceChanged;
				prop = null;
			}
		}

		private void OnInstanceChanged()
		{
			// Only refreshes the cached component; the weights reach the new instance on the next
			// setter call.
			GetConversationBehaviour();
		}

		private void ApplyValues()
		{
			// The component is looked up lazily; if it is still null afterwards, the weights stay
			// only in the fields.
			if (conversationBehaviour == null)
			{
				GetConversationBehaviour();
			}

			if (conversationBehaviour != null)
			{
				conversationBehaviour.m_wrinkleWeight0 = WrinkleWeight0;
				conversationBehaviour.m_wrinkleWeight1 = WrinkleWeight1;
				conversationBehaviour.m_wrinkleWeight2 = WrinkleWeight2;
				conversationBehaviour.m_wrinkleWeight3 = WrinkleWeight3;
				conversationBehaviour.m_wrinkleWeight4 = WrinkleWeight4;
				conversationBehaviour.m_wrinkleWeight5 = WrinkleWeight5;
				conversationBehaviour.m_wrinkleWeight6 = WrinkleWeight6;
				conversationBehaviour.m_wrinkleWeight7 = WrinkleWeight7;
			}
		}

		private void GetConversationBehaviour()
		{
			if (owner is T_4B84CB26)
			{
				T_4B84CB26 P = owner as T_4B84CB26;
				// When the instance is null, the previously cached component is kept unchanged.
				if (P.Instance != null)
				{
					conversationBehaviour = P.Instance.GetComponent<T_AFD88E6E>();
				}
			}
		}
	}
}
