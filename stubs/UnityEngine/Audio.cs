// Stand-in for the Unity engine: audio as plain state; nothing is heard. A played clip plays for its length (on the unscaled clock).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }
		/// <summary>A clip of lengthSamples per channel at frequency; its data are not kept.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
		int samples, frequency;
		/// <summary>In seconds; 0 for a placeholder clip, which then plays until stopped.</summary>
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
	}

	/// <summary>
	/// Play starts the clip (none: nothing plays); it plays until Stop, or until its length has passed
	/// unless it loops. time runs with Time.unscaledTime while playing and not paused.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		AudioClip m_clip;
		bool m_playing, m_paused;
		float m_time, m_since;

		public AudioClip clip { get { return m_clip; } set { if (value != m_clip) { m_clip = value; m_time = 0f; m_playing = m_paused = false; } } }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		void Sync()
		{
			float now = Time.unscaledTime;
			if (m_playing && !m_paused)
			{
				m_time += now - m_since;
				float len = m_clip != null ? m_clip.length : 0f;
				if (len > 0f && m_time >= len)
				{
					if (loop) m_time %= len; else { m_playing = false; m_time = 0f; }
				}
			}
			m_since = now;
		}

		public bool isPlaying { get { Sync(); return m_playing && !m_paused; } }
		public float time { get { Sync(); return m_time; } set { Sync(); m_time = Math.Max(0f, value); } }

		public void Play()
		{
			Sync();
			if (m_clip == null) { m_playing = false; return; }
			if (!m_paused) m_time = 0f;
			m_playing = true; m_paused = false;
		}
		public void Stop() { Sync(); m_playing = false; m_paused = false; m_time = 0f; }
		public void Pause() { Sync(); if (m_playing) m_paused = true; }
	}
}
