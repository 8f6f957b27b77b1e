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
			public float rotation { get; set; }
			public float angularVelocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public Color32 color { get; set; }
			public uint randomSeed { get; set; }
		}

		// placeholder settings (prefab JSON may set them)
		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float startLifetime = 1f;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public float playbackSpeed = 1f;
		public bool enableEmission = true;

		bool m_playing;
		bool m_paused;
		float m_time;
		int m_particleCount;

		internal override void engineAwake()
		{
			s_live.Add(this);
		}

		internal override void engineEnable()
		{
			if (playOnAwake) playSelf();
		}

		internal override void engineDisable()
		{
			m_playing = false;
		}

		internal override void engineDestroy() { s_live.Remove(this); }

		internal override void engineCloned(Component source)
		{
			m_playing = false;
			m_paused = false;
			m_time = 0f;
			m_particleCount = 0;
		}

		public float time
		{
			get { return m_time; }
			set { m_time = Math.Max(0f, value); }
		}

		public bool isPlaying { get { return m_playing && !m_paused; } }
		public bool isStopped { get { return !m_playing; } }
		public bool isPaused { get { return m_paused; } }
		public int particleCount { get { return IsAlive() ? Math.Max(m_particleCount, 1) : 0; } }

		void playSelf()
		{
			if (!m_playing) m_time = 0f;
			m_playing = true;
			m_paused = false;
		}

		IEnumerable<ParticleSystem> withChildren(bool children)
		{
			yield return this;
			if (!children) yield break;
			foreach (ParticleSystem p in m_gameObject.GetComponentsInChildren<ParticleSystem>())
				if (p != this) yield return p;
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in this.withChildren(withChildren)) p.playSelf(); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in this.withChildren(withChildren)) { p.m_playing = false; p.m_paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in this.withChildren(withChildren)) if (p.m_playing) p.m_paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in this.withChildren(withChildren)) p.m_particleCount = 0; }
		public void Emit(int count) { m_particleCount += count; }
		public void Simulate(float t) { m_time += t; }

		public bool IsAlive() { return IsAlive(true); }

		// alive while playing and within its placeholder duration (forever when looping)
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in this.withChildren(withChildren))
				if (p.aliveSelf) return true;
			return false;
		}

		bool aliveSelf { get { return !m_destroyed && m_playing && (loop || m_time < duration); } }

		public void SetParticles(Particle[] particles, int size) { m_particleCount = Math.Max(0, size); }

		public int GetParticles(Particle[] particles) { return 0; }

		// once per frame
		internal static void advanceAll()
		{
			if (s_live.Count == 0) return;
			float dt = Time.deltaTime;
			foreach (ParticleSystem p in s_live.ToArray())
			{
				if (p.m_destroyed || !p.m_playing || p.m_paused || !p.m_gameObject.activeInHierarchy) continue;
				p.m_time += dt * p.playbackSpeed;
				if (!p.loop && p.m_time >= p.duration + p.startLifetime) p.m_playing = false;
			}
		}

		internal static void reset() { s_live.Clear(); }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled { get; set; } = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
		public bool useWorldSpace = true;
		internal int m_emitted;

		public int particleCount { get { return m_emitted; } }

		public void Emit() { m_emitted += (int)Math.Round((minEmission + maxEmission) * 0.5f); }
		public void Emit(int count) { m_emitted += count; }
		public void ClearParticles() { m_emitted = 0; }
	}
}
