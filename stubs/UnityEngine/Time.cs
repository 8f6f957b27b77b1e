// Stand-in for the Unity engine: Time, driven by the stand-in's player loop (60 frames per second of game time).
using System;

namespace UnityEngine
{
	public sealed class Time
	{
		internal static double s_time;            // scaled game time, seconds
		internal static double s_unscaledTime;
		internal static double s_fixedTime;
		internal static float s_deltaTime;
		internal static float s_unscaledDeltaTime;
		internal static int s_frameCount;
		internal static bool s_inFixedStep;
		static float s_timeScale = 1f;
		static float s_fixedDeltaTime = 0.02f;
		static float s_maximumDeltaTime = 1f / 3f;

		internal static void reset()
		{
			s_time = 0;
			s_unscaledTime = 0;
			s_fixedTime = 0;
			s_deltaTime = 0f;
			s_unscaledDeltaTime = 0f;
			s_frameCount = 0;
			s_inFixedStep = false;
			s_timeScale = 1f;
			s_fixedDeltaTime = 0.02f;
			s_maximumDeltaTime = 1f / 3f;
		}

		public static float time { get { return s_inFixedStep ? (float)s_fixedTime : (float)s_time; } }
		public static float deltaTime { get { return s_inFixedStep ? s_fixedDeltaTime : s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static int frameCount { get { return s_frameCount; } }
		/// <summary>
		/// This stub advances it with the simulated loop; Unity uses wall-clock time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_unscaledTime; } }

		public static float timeScale
		{
			get { return s_timeScale; }
			set
			{
				if (value < 0f || float.IsNaN(value)) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
				s_timeScale = Math.Min(value, 100f);
			}
		}

		public static float fixedDeltaTime
		{
			get { return s_fixedDeltaTime; }
			set { s_fixedDeltaTime = Math.Max(value, 0.0001f); }
		}

		public static float maximumDeltaTime
		{
			get { return s_maximumDeltaTime; }
			set { s_maximumDeltaTime = Math.Max(value, 0.0001f); }
		}
	}
}
