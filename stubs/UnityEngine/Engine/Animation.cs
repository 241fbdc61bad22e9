// Stand-in for UnityEngine (Unity engine): legacy Animation, AnimationState, AnimationClip,
// AnimationEvent and Animator. Nothing is posed; a playing state's time advances with Time.time
// while its Animation is active and enabled (worked out when read), and wrap modes end or loop it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public string functionName { get; set; } = "";
		public int intParameter { get; set; }
		public float time { get; set; }
	}

	// Events are stored on the clip; nothing plays them back, so they are never sent.
	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		public float length { get; set; }
		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
		public AnimationEvent[] events { get { return m_events.ToArray(); } }
	}

	public sealed class AnimationState
	{
		internal Animation m_owner;
		private float m_time;
		private float m_stamp;
		private bool m_enabled;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_owner = owner;
			this.clip = clip;
			this.name = name;
			m_stamp = Time.time;
		}

		internal AnimationState CopyFor(Animation owner)
		{
			Sync();
			var s = (AnimationState)MemberwiseClone();
			s.m_owner = owner;
			return s;
		}

		public AnimationClip clip { get; }
		public string name { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public bool enabled
		{
			get { Sync(); return m_enabled; }
			set { Sync(); m_enabled = value; }
		}

		public float time
		{
			get { Sync(); return m_time; }
			set { Sync(); m_time = value; }
		}

		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}

		public void AddMixingTransform(Transform mix, bool recursive = true) { }

		// Brings time up to now: it runs while the state is enabled and its Animation active and
		// enabled; Once/Default ends the state at the clip's end and rewinds it.
		internal void Sync()
		{
			float now = Time.time;
			if (m_enabled && m_owner != null && m_owner.Running)
			{
				m_time += (now - m_stamp) * speed;
				if ((wrapMode == WrapMode.Default || wrapMode == WrapMode.Once) && length > 0f && (speed >= 0f ? m_time >= length : m_time <= 0f))
				{
					m_enabled = false;
					m_time = 0f;
				}
			}
			m_stamp = now;
		}

		internal void Stop() { Sync(); m_enabled = false; m_time = 0f; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> m_states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public AnimationCullingType cullingType { get; set; }

		internal bool Running { get { return m_enableSent && !m_destroyed; } }

		internal override void ResetCopiedState()
		{
			base.ResetCopiedState();
			m_states = m_states.Select(s => s.CopyFor(this)).ToList();
		}

		internal override void SendEnable() { SyncAll(); base.SendEnable(); }
		internal override void SendDisable() { SyncAll(); base.SendDisable(); }
		private void SyncAll() { foreach (AnimationState s in m_states) s.Sync(); }

		public AnimationState this[string name] { get { return m_states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		public AnimationClip GetClip(string name) { return this[name]?.clip; }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState old = this[newName];
			if (old != null) m_states.Remove(old);
			m_states.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.clip == clip); }

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play(PlayMode mode = PlayMode.StopSameLayer)
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name, mode);
		}

		// Stops the others (of the layer, or all) and plays the state at full weight; an already
		// playing state is not rewound.
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in m_states)
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) s.Stop();
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		// The fade is not run: the weight is the target weight at once.
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState state = this[animation];
			if (state == null) return;
			state.enabled = true;
			state.weight = targetWeight;
		}

		public void Stop() { foreach (AnimationState s in m_states) s.Stop(); }
		public void Stop(string name) { this[name]?.Stop(); }

		public void Sample() { }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	// No controller runs: the state's normalized time is what was forced.
	public class Animator : Behaviour
	{
		private float m_normalizedTime;
		public float speed { get; set; } = 1f;
		public void ForceStateNormalizedTime(float normalizedTime) { m_normalizedTime = normalizedTime; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = m_normalizedTime }; }
	}
}
