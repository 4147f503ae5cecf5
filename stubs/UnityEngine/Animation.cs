// Stand-in for the Unity engine: legacy Animation and Animator as plain state; nothing is posed.
// A played state runs on game time (times its speed) and ends after its clip's length unless it loops;
// a state whose clip has no length plays until stopped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		public AnimationClip() { }
		/// <summary>In seconds. Settable here (Unity takes it from the curves) so that a placeholder clip can have one.</summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	[Serializable]
	public sealed class AnimationState
	{
		[SerializeField] internal string m_name;
		[SerializeField] internal AnimationClip m_clip;
		[SerializeField] internal float m_time, m_speed = 1f;
		[SerializeField] internal bool m_enabled;
		internal Animation m_owner;
		public AnimationState() { }

		public string name { get { return m_name; } }
		public float length { get { return m_clip != null ? m_clip.length : 0f; } }
		public float time { get { Sync(); return m_time; } set { Sync(); m_time = value; } }
		public float normalizedTime { get { float l = length; return l > 0f ? time / l : 0f; } set { time = value * length; } }
		public float speed { get { return m_speed; } set { Sync(); m_speed = value; } }
		void Sync() { if (m_owner != null) m_owner.Sync(); }

		internal void Advance(float dt)
		{
			if (!m_enabled) return;
			m_time += dt * m_speed;
			float l = length;
			WrapMode w = m_owner != null && m_owner.wrapMode != WrapMode.Default ? m_owner.wrapMode : m_clip != null ? m_clip.wrapMode : WrapMode.Default;
			if (l <= 0f || w == WrapMode.Loop || w == WrapMode.PingPong) return;
			if (w == WrapMode.ClampForever) { if (m_time > l) m_time = l; return; }
			if (m_time >= l || m_time < 0f) { m_enabled = false; m_time = 0f; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationState> m_states = new List<AnimationState>();
		float m_since = float.NaN;
		/// <summary>How the states end (Default: as their clip says).</summary>
		public WrapMode wrapMode { get; set; }

		// the states advance by the game time passed since they were last looked at (not while disabled)
		internal void Sync()
		{
			float now = Time.time;
			if (!float.IsNaN(m_since) && isActiveAndEnabled)
				foreach (AnimationState s in m_states) { s.m_owner = this; s.Advance(now - m_since); }
			m_since = now;
		}

		AnimationState State(string name, bool create)
		{
			Sync();
			AnimationState s = m_states.FirstOrDefault(x => x.m_name == name);
			if (s == null && create) s = Add(null, name);
			if (s != null) s.m_owner = this;
			return s;
		}
		AnimationState Add(AnimationClip clip, string name)
		{
			var s = new AnimationState { m_name = name, m_clip = clip, m_owner = this };
			m_states.Add(s);
			return s;
		}

		/// <summary>The state of that name; an unknown name gets a state without a clip (Unity gives null).</summary>
		public AnimationState this[string name] { get { return State(name, true); } }
		public bool isPlaying { get { Sync(); return m_states.Any(s => s.m_enabled); } }
		public bool IsPlaying(string name) { AnimationState s = State(name, false); return s != null && s.m_enabled; }
		public int GetClipCount() { return m_states.Count; }
		public AnimationClip GetClip(string name) { AnimationState s = State(name, false); return s != null ? s.m_clip : null; }
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = State(newName, false);
			if (s != null) s.m_clip = clip; else Add(clip, newName);
		}

		/// <summary>Plays the default (first) state; false when there is none.</summary>
		public bool Play() { Sync(); return m_states.Count > 0 && Play(m_states[0].m_name); }

		/// <summary>Plays that state (from where its time stands) and stops the others; the fade is instant.</summary>
		public bool Play(string animation)
		{
			AnimationState s = State(animation, true);
			foreach (AnimationState o in m_states) if (o != s) { o.m_enabled = false; o.m_time = 0f; }
			s.m_enabled = true;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { Sync(); foreach (AnimationState s in m_states) { s.m_enabled = false; s.m_time = 0f; } }
		public void Stop(string name) { AnimationState s = State(name, false); if (s != null) { s.m_enabled = false; s.m_time = 0f; } }
		public void Sample() { Sync(); }
		public IEnumerator GetEnumerator() { Sync(); return m_states.ToList().GetEnumerator(); }
	}

	/// <summary>Keeps the state last played; nothing runs.</summary>
	public class Animator : Behaviour
	{
		public string currentState { get; private set; } = "";
		public void Play(string stateName) { currentState = stateName; }
	}
}
