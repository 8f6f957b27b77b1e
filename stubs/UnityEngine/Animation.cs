// Stand-in for the Unity engine: legacy Animation with timed placeholder states (no poses are computed).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public class AnimationClip : Object
	{
		// placeholder length in seconds (asset JSON may set it)
		public float length = 1f;
	}

	public sealed class AnimationState : TrackedReference
	{
		internal readonly Animation m_owner;
		internal bool m_forward = true;
		internal bool m_enabled;

		internal AnimationState(Animation owner, string name, float length)
		{
			m_owner = owner;
			this.name = name;
			this.length = length;
		}

		public string name { get; set; }
		public float length { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; }

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; if (value && weight == 0f) weight = 1f; }
		}

		internal WrapMode effectiveWrap
		{
			get { return wrapMode != WrapMode.Default ? wrapMode : (m_owner.wrapMode != WrapMode.Default ? m_owner.wrapMode : WrapMode.Once); }
		}

		internal void stop()
		{
			m_enabled = false;
			weight = 0f;
			time = 0f;
			m_forward = true;
		}

		internal void advance(float dt)
		{
			float step = dt * speed;
			WrapMode mode = effectiveWrap;
			if (mode == WrapMode.PingPong)
			{
				time += m_forward ? step : -step;
				if (length <= 0f) { time = 0f; return; }
				while (time > length || time < 0f)
				{
					if (time > length) { time = 2f * length - time; m_forward = false; }
					if (time < 0f) { time = -time; m_forward = true; }
				}
				return;
			}
			time += step;
			if (mode == WrapMode.Loop)
			{
				if (length > 0f && time >= length) time %= length;
				else if (length <= 0f) time = 0f;
				return;
			}
			if (mode == WrapMode.ClampForever)
			{
				if (time > length) time = length;
				return;
			}
			// Once / Clamp: the state stops when it reaches its end
			if (time >= length || (speed < 0f && time <= 0f)) stop();
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		static readonly List<Animation> s_live = new List<Animation>();

		// clip lengths in seconds by state name; set from prefab JSON ("clips": { "idle": 2.0 })
		public Dictionary<string, float> clips = new Dictionary<string, float>();
		public WrapMode wrapMode = WrapMode.Default;
		// prefab data only: the stand-in has no default clip to start
		public bool playAutomatically = true;

		readonly List<AnimationState> m_states = new List<AnimationState>();
		readonly List<string> m_queue = new List<string>();

		internal override void engineAwake() { s_live.Add(this); }

		internal override void engineDestroy() { s_live.Remove(this); }

		internal override void engineCloned(Component source)
		{
			Animation src = (Animation)source;
			clips = new Dictionary<string, float>(src.clips);
			wrapMode = src.wrapMode;
			playAutomatically = src.playAutomatically;
		}

		/// <summary>
		/// Any name other than null gets a state, created on first use with its length taken from
		/// clips or set to 1 second. So in this stub the indexer never gives null and Play returns
		/// true for every non-null name. In Unity, a name with no clip gives null from the indexer
		/// and false from Play.
		/// </summary>
		AnimationState state(string name)
		{
			if (name == null) return null;
			foreach (AnimationState s in m_states)
				if (s.name == name) return s;
			float length;
			if (!clips.TryGetValue(name, out length)) length = 1f;
			AnimationState created = new AnimationState(this, name, length);
			m_states.Add(created);
			return created;
		}

		public AnimationState this[string name] { get { return state(name); } }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.m_enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			foreach (AnimationState s in m_states)
				if (s.name == name && s.m_enabled) return true;
			return false;
		}

		// stops the other states; a state already playing is not rewound
		public bool Play(string animation)
		{
			AnimationState s = state(animation);
			if (s == null) return false;
			foreach (AnimationState o in m_states)
				if (o != s && o.m_enabled) o.stop();
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		/// <summary>
		/// Both overloads switch at once and ignore fadeLength, unlike Unity, which fades the new
		/// state in and the other states out over fadeLength (0.3 seconds by default).
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		// no blending: the queued state starts when the playing ones have stopped
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			AnimationState s = state(animation);
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else m_queue.Add(animation);
			return s;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_states) s.stop();
			m_queue.Clear();
		}

		public void Stop(string name)
		{
			foreach (AnimationState s in m_states)
				if (s.name == name) s.stop();
		}

		// every clip the animation holds, as the engine lists them
		public IEnumerator GetEnumerator()
		{
			foreach (string name in new List<string>(clips.Keys)) state(name);
			return new List<AnimationState>(m_states).GetEnumerator();
		}

		void advance(float dt)
		{
			foreach (AnimationState s in m_states.ToArray())
				if (s.m_enabled) s.advance(dt);
			if (m_queue.Count > 0 && !isPlaying)
			{
				string next = m_queue[0];
				m_queue.RemoveAt(0);
				Play(next);
			}
		}

		// once per frame, after Update
		internal static void advanceAll(float dt)
		{
			if (s_live.Count == 0) return;
			foreach (Animation a in s_live.ToArray())
				if (!a.m_destroyed && a.m_enabled && a.m_gameObject.activeInHierarchy) a.advance(dt);
		}

		internal static void reset() { s_live.Clear(); }
	}
}
