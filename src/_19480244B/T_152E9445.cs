/*
 * A timeline event holding one MotionType setting, absolute or relative, with a plain get and set.
 */
using _15C6DD6D9;
using _169E4A3E;
using UnityEngine;

namespace _19480244B
{
	public class T_152E9445 : TimelineEvent
	{
		public enum MotionType
		{
			kAbsolute,
			kRelative
		}

		private MotionType m_motionType;

		public MotionType motionType
		{
			get
			{
				return m_motionType;
			}
			set
			{
				m_motionType = value;
			}
		}
	}
}
