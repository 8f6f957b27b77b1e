// Stand-in for the Unity engine: silent audio (AudioClip placeholders and an AudioSource that only keeps time).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// placeholder length in seconds (prefab/asset JSON may set it)
		public float length = 1f;
		public int samples { get { return (int)(length * frequency); } }
		public int frequency { get { return 44100; } }
		public int channels { get { return 2; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool ignoreListenerVolume;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float panLevel = 1f;
		public int priority = 128;

		double m_startTime = -1;
		float m_pausedAt = -1f;

		internal override void engineEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		internal override void engineDisable() { m_startTime = -1; }

		internal override void engineCloned(Component source) { m_startTime = -1; m_pausedAt = -1f; }

		public void Play() { m_startTime = Time.s_unscaledTime; m_pausedAt = -1f; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_startTime = -1; m_pausedAt = -1f; }
		public void Pause() { if (isPlaying) { m_pausedAt = time; m_startTime = -1; } }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public float time
		{
			get
			{
				if (m_pausedAt >= 0f) return m_pausedAt;
				if (m_startTime < 0 || clip == null) return 0f;
				float t = (float)(Time.s_unscaledTime - m_startTime) * Math.Abs(pitch);
				return loop && clip.length > 0f ? t % clip.length : Math.Min(t, clip.length);
			}
			set { if (isPlaying) m_startTime = Time.s_unscaledTime - value / Math.Max(Math.Abs(pitch), 0.0001f); }
		}

		public bool isPlaying
		{
			get
			{
				if (m_startTime < 0 || clip == null || Object.isNull(clip)) return false;
				if (loop) return true;
				double played = (Time.s_unscaledTime - m_startTime) * Math.Abs(pitch);
				return played < clip.length;
			}
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
