// Stand-in for the Unity engine: placeholder particles (Shuriken ParticleSystem and legacy ParticleEmitter): timing only, nothing is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		static readonly List<ParticleSystem> s_live = new List<ParticleSystem>();

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float size { get; set; }
			public Color32 color { get; set; }
		}

		// placeholder settings (prefab JSON may set them): alive for `duration` seconds after Play
		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float startSize = 1f;

		bool m_playing;
		float m_time;

		internal override void engineAwake() { s_live.Add(this); }
		internal override void engineEnable() { if (playOnAwake) playSelf(); }
		internal override void engineDisable() { m_playing = false; }
		internal override void engineDestroy() { s_live.Remove(this); }

		internal override void engineCloned(Component source)
		{
			m_playing = false;
			m_time = 0f;
		}

		public float time
		{
			get { return m_time; }
			set { m_time = Math.Max(0f, value); }
		}

		void playSelf()
		{
			if (!m_playing) m_time = 0f;
			m_playing = true;
		}

		// the system and the systems of its children, as the engine's withChildren default
		IEnumerable<ParticleSystem> family()
		{
			yield return this;
			foreach (ParticleSystem p in m_gameObject.GetComponentsInChildren<ParticleSystem>())
				if (p != this) yield return p;
		}

		public void Play() { foreach (ParticleSystem p in family()) p.playSelf(); }
		public void Stop() { foreach (ParticleSystem p in family()) p.m_playing = false; }

		public bool IsAlive()
		{
			foreach (ParticleSystem p in family())
				if (!p.m_destroyed && p.m_playing) return true;
			return false;
		}

		public void SetParticles(Particle[] particles, int size) { }

		// once per frame: a system that does not loop stops after its duration
		internal static void advanceAll()
		{
			if (s_live.Count == 0) return;
			float dt = Time.deltaTime;
			foreach (ParticleSystem p in s_live.ToArray())
			{
				if (p.m_destroyed || !p.m_playing || !p.m_gameObject.activeInHierarchy) continue;
				p.m_time += dt;
				if (!p.loop && p.m_time >= p.duration) p.m_playing = false;
			}
		}

		internal static void reset() { s_live.Clear(); }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;

		public void Emit() { }
	}
}
