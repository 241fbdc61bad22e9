// Stand-in for UnityEngine (Unity engine): coroutines and the yield instructions the game uses,
// resumed by the player loop as Unity resumes them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float m_until;
		public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly System.Func<bool> m_predicate;
		public WaitUntil(System.Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return !m_predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly System.Func<bool> m_predicate;
		public WaitWhile(System.Func<bool> predicate) { m_predicate = predicate; }
		public override bool keepWaiting { get { return m_predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour m_owner;
		private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		private object m_waitingOn;
		private int m_yieldFrame;
		private float m_resumeTime;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			Root = routine;
			m_stack.Push(routine);
		}

		internal IEnumerator Root { get; private set; }
		internal bool WaitsForEndOfFrame { get { return m_waitingOn is WaitForEndOfFrame; } }

		internal void Stop()
		{
			m_done = true;
			m_owner.m_coroutines.Remove(this);
		}

		// Whether what the coroutine last yielded lets it go on now.
		internal bool Ready()
		{
			switch (m_waitingOn)
			{
				case WaitForSeconds _: return Time.time >= m_resumeTime;
				case Coroutine c: return c.m_done;
				case AsyncOperation op: return op.isDone;
				// WaitForFixedUpdate also lands here and resumes on the next frame; Unity resumes
				// it after the next physics step.
				default: return Time.frameCount > m_yieldFrame;
			}
		}

		internal void Advance()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (m_done) return;
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0) { Stop(); return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { m_stack.Push(nested); continue; }
				m_waitingOn = current;
				m_yieldFrame = Time.frameCount;
				if (current is WaitForSeconds w) m_resumeTime = Time.time + w.m_seconds;
				return;
			}
		}
	}
}
