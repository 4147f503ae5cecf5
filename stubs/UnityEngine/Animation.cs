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
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public sealed class AnimationClip : Object
	{
		public AnimationClip() { }
		/// <summary>In seconds. Settable here (Unity takes it from the curves) so that a placeholder clip can have one.</summary>
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
	}

	[Serializable]
	public sealed class AnimationState
	{
		[SerializeField] internal string m_name;
		[SerializeField] internal AnimationClip m_clip;
		[SerializeField] internal float m_time, m_speed = 1f, m_weight;
		[SerializeField] internal bool m_enabled;
		[SerializeField] internal WrapMode m_wrapMode;
		internal Animation m_owner;
		public AnimationState() { }

		public string name { get { return m_name; } set { m_name = value; } }
		public AnimationClip clip { get { return m_clip; } }
		public float length { get { return m_clip != null ? m_clip.length : 0f; } }
		public bool enabled { get { Sync(); return m_enabled; } set { Sync(); m_enabled = value; } }
		public float time { get { Sync(); return m_time; } set { Sync(); m_time = value; } }
		public float normalizedTime { get { float l = length; return l > 0f ? time / l : 0f; } set { time = value * length; } }
		public float speed { get { return m_speed; } set { Sync(); m_speed = value; } }
		public float weight { get { return m_weight; } set { m_weight = value; } }
		public WrapMode wrapMode { get { return m_wrapMode; } set { m_wrapMode = value; } }
		public int layer { get; set; }
		void Sync() { if (m_owner != null) m_owner.Sync(); }

		internal void Advance(float dt)
		{
			if (!m_enabled) return;
			m_time += dt * m_speed;
			float l = length;
			WrapMode w = m_wrapMode != WrapMode.Default ? m_wrapMode : m_clip != null ? m_clip.wrapMode : WrapMode.Default;
			if (l <= 0f || w == WrapMode.Loop || w == WrapMode.PingPong) return;
			if (w == WrapMode.ClampForever) { if (m_time > l) m_time = l; return; }
			if (m_time >= l || m_time < 0f) { m_enabled = false; m_time = 0f; m_weight = 0f; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationState> m_states = new List<AnimationState>();
		[SerializeField] AnimationClip m_clip;
		float m_since = float.NaN;
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get { return m_clip; } set { m_clip = value; } }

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
			var s = new AnimationState { m_name = name, m_clip = clip, m_wrapMode = wrapMode, m_owner = this };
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
		public void RemoveClip(string clipName) { Sync(); m_states.RemoveAll(s => s.m_name == clipName); }

		public bool Play() { return m_clip != null && Play(m_clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation, true);
			foreach (AnimationState o in m_states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.m_enabled = false; o.m_time = 0f; o.m_weight = 0f; }
			s.m_enabled = true; s.m_weight = 1f;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public AnimationState CrossFadeQueued(string animation) { Play(animation); return this[animation]; }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return CrossFadeQueued(animation); }
		public AnimationState PlayQueued(string animation) { return CrossFadeQueued(animation); }
		public void Blend(string animation) { State(animation, true).m_enabled = true; }
		public void Stop() { Sync(); foreach (AnimationState s in m_states) { s.m_enabled = false; s.m_time = 0f; s.m_weight = 0f; } }
		public void Stop(string name) { AnimationState s = State(name, false); if (s != null) { s.m_enabled = false; s.m_time = 0f; s.m_weight = 0f; } }
		public void Rewind() { Sync(); foreach (AnimationState s in m_states) s.m_time = 0f; }
		public void Rewind(string name) { AnimationState s = State(name, false); if (s != null) s.m_time = 0f; }
		public void Sample() { Sync(); }
		public IEnumerator GetEnumerator() { Sync(); return m_states.ToList().GetEnumerator(); }
	}

	/// <summary>Keeps its parameters and the state last played or set going by a trigger; nothing runs.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		/// <summary>The state name last played (Play/CrossFade).</summary>
		public string currentState { get; private set; } = "";
		public void Play(string stateName) { currentState = stateName; }
		public void Play(string stateName, int layer) { Play(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void SetTrigger(string name) { m_params[name] = true; }
		public void ResetTrigger(string name) { m_params[name] = false; }
		public void SetBool(string name, bool value) { m_params[name] = value; }
		public void SetInteger(string name, int value) { m_params[name] = value; }
		public void SetFloat(string name, float value) { m_params[name] = value; }
		public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && v is bool && (bool)v; }
		public int GetInteger(string name) { object v; return m_params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public float GetFloat(string name) { object v; return m_params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
	}

	public class RuntimeAnimatorController : Object { protected RuntimeAnimatorController() { } }
}
