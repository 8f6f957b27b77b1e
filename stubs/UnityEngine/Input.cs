// Stand-in for the Unity engine: Input (one finger and keys fed by the host through Engine), Touch, TouchPhase, KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		internal int m_fingerId;
		internal Vector2 m_position;
		internal Vector2 m_deltaPosition;
		internal float m_deltaTime;
		internal TouchPhase m_phase;

		public int fingerId { get { return m_fingerId; } }
		public Vector2 position { get { return m_position; } }
		public Vector2 deltaPosition { get { return m_deltaPosition; } }
		public float deltaTime { get { return m_deltaTime; } }
		public TouchPhase phase { get { return m_phase; } }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public sealed class Input
	{
		enum FeedKind { Down, Move, Up }
		struct Feed { public FeedKind kind; public float x, y; }

		static readonly List<Feed> s_feed = new List<Feed>();
		static readonly List<KeyCode> s_keyFeed = new List<KeyCode>();
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

		static bool s_hasTouch;
		static Touch s_touch;
		static Vector2 s_lastPos;
		static Vector3 s_mousePosition;

		internal static void reset()
		{
			s_feed.Clear();
			s_keyFeed.Clear();
			s_keysDown.Clear();
			s_keysUp.Clear();
			s_hasTouch = false;
			s_touch = new Touch();
			s_lastPos = Vector2.zero;
			s_mousePosition = Vector3.zero;
		}

		internal static void feedDown(float x, float y) { s_feed.Add(new Feed { kind = FeedKind.Down, x = x, y = y }); }
		internal static void feedMove(float x, float y) { s_feed.Add(new Feed { kind = FeedKind.Move, x = x, y = y }); }
		internal static void feedUp() { s_feed.Add(new Feed { kind = FeedKind.Up }); }
		internal static void feedKey(KeyCode k) { s_keyFeed.Add(k); }

		// start of each frame: turn the host feed into this frame's touch and key state
		internal static void beginFrame()
		{
			s_keysUp.Clear();
			foreach (KeyCode k in s_keysDown) s_keysUp.Add(k);
			s_keysDown.Clear();
			foreach (KeyCode k in s_keyFeed) s_keysDown.Add(k);
			s_keyFeed.Clear();

			float dt = Time.s_unscaledDeltaTime;
			if (s_hasTouch && s_touch.m_phase == TouchPhase.Ended) s_hasTouch = false;

			if (!s_hasTouch)
			{
				// drop stray moves/ups until a finger comes down
				while (s_feed.Count > 0 && s_feed[0].kind != FeedKind.Down) s_feed.RemoveAt(0);
				if (s_feed.Count == 0) return;
				Feed down = s_feed[0];
				s_feed.RemoveAt(0);
				s_hasTouch = true;
				s_lastPos = new Vector2(down.x, down.y);
				s_touch = new Touch { m_fingerId = 0, m_position = s_lastPos, m_deltaPosition = Vector2.zero, m_deltaTime = dt, m_phase = TouchPhase.Began };
				s_mousePosition = new Vector3(down.x, down.y, 0f);
				return;
			}

			Vector2 pos = s_lastPos;
			bool ended = false;
			while (s_feed.Count > 0)
			{
				Feed f = s_feed[0];
				if (f.kind == FeedKind.Down) break;   // a new finger waits until this one has ended
				s_feed.RemoveAt(0);
				if (f.kind == FeedKind.Move) pos = new Vector2(f.x, f.y);
				else { ended = true; break; }
			}
			Vector2 delta = pos - s_lastPos;
			s_touch.m_deltaPosition = delta;
			s_touch.m_deltaTime = dt;
			s_touch.m_position = pos;
			s_touch.m_phase = ended ? TouchPhase.Ended : (delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary);
			s_lastPos = pos;
			s_mousePosition = new Vector3(pos.x, pos.y, 0f);
		}

		public static int touchCount { get { return s_hasTouch ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (!s_hasTouch || index != 0) throw new ArgumentException("Index out of bounds.");
			return s_touch;
		}

		public static Touch[] touches { get { return s_hasTouch ? new Touch[] { s_touch } : new Touch[0]; } }

		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_hasTouch && s_touch.m_phase != TouchPhase.Ended;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_hasTouch && s_touch.m_phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_hasTouch && s_touch.m_phase == TouchPhase.Ended;
		}

		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		/// <summary>
		/// Because keys are fed as single presses, a key shows up here one frame after its press,
		/// when it moves from the down set to the up set. In Unity, GetKeyUp is true in the frame
		/// the key is actually released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
		/// <summary>
		/// True only in the one frame after a fed key press, exactly like GetKeyDown. In Unity,
		/// GetKey stays true for every frame the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_keysDown.Contains(key); }
	}
}
