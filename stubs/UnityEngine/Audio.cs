// Stand-in for the Unity engine: audio as plain state; nothing is heard. A played clip plays for its length (on the unscaled clock).
using System;

namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	public sealed class AudioClip : Object
	{
		AudioClip() { }
		/// <summary>A clip of lengthSamples per channel at frequency; its data are not kept.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
		public int samples { get; private set; }
		public int channels { get; private set; } = 2;
		public int frequency { get; private set; } = 44100;
		/// <summary>In seconds; 0 for a placeholder clip, which then plays until stopped.</summary>
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	/// <summary>
	/// Play starts the clip (none: nothing plays); it plays until Stop, or until its length has passed
	/// unless it loops. time runs with Time.unscaledTime times pitch while playing and not paused.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		AudioClip m_clip;
		bool m_playing, m_paused;
		float m_time, m_since;

		public AudioClip clip { get { return m_clip; } set { if (value != m_clip) { m_clip = value; m_time = 0f; m_playing = m_paused = false; } } }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public float panStereo { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;

		void Sync()
		{
			float now = Time.unscaledTime;
			if (m_playing && !m_paused)
			{
				m_time += (now - m_since) * pitch;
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
		public int timeSamples
		{
			get { return m_clip != null ? (int)(time * m_clip.frequency) : 0; }
			set { if (m_clip != null && m_clip.frequency > 0) time = (float)value / m_clip.frequency; }
		}

		public void Play()
		{
			Sync();
			if (m_clip == null) { m_playing = false; return; }
			if (!m_paused) m_time = 0f;
			m_playing = true; m_paused = false;
		}
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { Sync(); m_playing = false; m_paused = false; m_time = 0f; }
		public void Pause() { Sync(); if (m_playing) m_paused = true; }
		public void UnPause() { Sync(); m_paused = false; }
	}
}
