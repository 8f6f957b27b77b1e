// Stand-in for the Unity engine: silent audio (AudioClip placeholders and an AudioSource that only keeps time).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// placeholder length in seconds (asset JSON may set it)
		public float length = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;

		double m_startTime = -1;

		internal override void engineEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		internal override void engineDisable() { m_startTime = -1; }

		internal override void engineCloned(Component source) { m_startTime = -1; }

		public void Play() { m_startTime = Time.s_unscaledTime; }
		public void Stop() { m_startTime = -1; }

		// playing until the clip's length has passed (at its pitch), or forever when looping
		public bool isPlaying
		{
			get
			{
				if (m_startTime < 0 || Object.isNull(clip)) return false;
				if (loop) return true;
				double played = (Time.s_unscaledTime - m_startTime) * Math.Abs(pitch);
				return played < clip.length;
			}
		}
	}
}
