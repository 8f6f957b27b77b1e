// Stand-in for the Unity engine: the host-facing Engine API and the player loop (the host and the tests drive the engine only through it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public const int frameRate = 60;
		internal const int RandomSeed = 12345;

		public static Action<string> log = Console.WriteLine;
		public static Action<int> onLoadLevel;
		public static bool quitRequested;
		public static event Action onReset;

		internal static bool s_pastEndOfFrame = true;
		static double s_fixedAccumulator;

		sealed class Later { public int frame; public Action action; }
		static readonly List<Later> s_later = new List<Later>();

		// ---------- host set-up ----------

		public static void setScreen(int w, int h) { Screen.s_width = w; Screen.s_height = h; }
		public static void setSystemMemory(int mb) { SystemInfo.s_memory = mb; }
		public static void setAndroidApiLevel(int level) { SystemInfo.s_apiLevel = level; }
		public static void setPersistentDataPath(string path) { Application.s_persistentDataPath = path; PlayerPrefs.unload(); }

		public static void report(string line)
		{
			Action<string> l = log;
			if (l != null) l(line);
		}

		public static void afterFrames(int frames, Action action)
		{
			if (action == null) return;
			s_later.Add(new Later { frame = Time.s_frameCount + Math.Max(frames, 0), action = action });
		}

		// ---------- input feed ----------

		public static void touchDown(float x, float y) { Input.feedDown(x, y); }
		public static void touchMove(float x, float y) { Input.feedMove(x, y); }
		public static void touchUp() { Input.feedUp(); }
		public static void keyPress(KeyCode k) { Input.feedKey(k); }

		public static void applicationPause(bool paused)
		{
			Scene.sendToActive("OnApplicationPause", paused);
			Scene.sendToActive("OnApplicationFocus", !paused);
		}

		// ---------- reset ----------

		public static void reset()
		{
			Scene.reset();
			Coroutines.reset();
			Invokes.reset();
			Time.reset();
			Input.reset();
			Resources.reset();
			PlayerPrefs.unload();
			Random.reset();
			Application.reset();
			Screen.reset();
			Camera.reset();
			Renderer.reset();
			Animation.reset();
			ParticleSystem.reset();
			s_later.Clear();
			s_fixedAccumulator = 0;
			s_pastEndOfFrame = true;
			quitRequested = false;
			Action handlers = onReset;
			if (handlers != null) handlers();
		}

		// ---------- player loop ----------

		public static void runSeconds(float s)
		{
			int frames = (int)Math.Round(s * frameRate);
			for (int i = 0; i < frames; i++) runFrame();
		}

		public static void runFrame()
		{
			// Each frame advances exactly 1/60 of a second of unscaled time, whatever real time
			// passes. In Unity, deltaTime follows the real elapsed time, capped by
			// maximumDeltaTime and scaled by timeScale.
			float unscaled = 1f / frameRate;
			float dt = Math.Min(unscaled, Time.maximumDeltaTime) * Time.timeScale;
			Time.s_frameCount++;
			Time.s_unscaledDeltaTime = unscaled;
			Time.s_unscaledTime += unscaled;
			Time.s_deltaTime = dt;
			Time.s_time += dt;
			s_pastEndOfFrame = false;

			Input.beginFrame();
			Scene.runStarts();

			// fixed steps over the scaled time of this frame
			s_fixedAccumulator += dt;
			float fixedStep = Time.fixedDeltaTime;
			int steps = 0;
			while (s_fixedAccumulator >= fixedStep - 1e-7 && steps < 50)
			{
				s_fixedAccumulator -= fixedStep;
				steps++;
				Time.s_fixedTime += fixedStep;
				Time.s_inFixedStep = true;
				try
				{
					Scene.callAll("FixedUpdate");
					Physics.simulate(fixedStep);
				}
				catch (Exception e) { Messages.reportException(e); }
				finally { Time.s_inFixedStep = false; }
			}
			if (steps >= 50) s_fixedAccumulator = 0;

			Scene.callAll("Update");
			Invokes.runPhase();
			Coroutines.runFramePhase();
			Animation.advanceAll(dt);
			Scene.callAll("LateUpdate");
			ParticleSystem.advanceAll();

			runLater();
			Renderer.updateVisibility();
			s_pastEndOfFrame = true;
			Coroutines.runEndOfFramePhase();
			Scene.runDestroys();
		}

		static void runLater()
		{
			if (s_later.Count == 0) return;
			int frame = Time.s_frameCount;
			List<Later> due = new List<Later>();
			s_later.RemoveAll(l =>
			{
				if (l.frame <= frame) { due.Add(l); return true; }
				return false;
			});
			foreach (Later l in due)
			{
				try { l.action(); }
				catch (Exception e) { Messages.reportException(e); }
			}
		}
	}
}
