// Stand-in for the Unity engine: Application, Screen, SystemInfo, RuntimePlatform (an Android device set up by the host).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public sealed class Application
	{
		internal static string s_persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		static int s_loadedLevel;

		internal static void reset()
		{
			s_loadedLevel = 0;
			targetFrameRate = -1;
		}

		/// <summary>
		/// Always Android here, whichever machine runs the stub; Unity gives the real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int loadedLevel { get { return s_loadedLevel; } }
		public static string persistentDataPath { get { return s_persistentDataPath; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevelAdditive(int index)
		{
			Action<int> cb = Engine.onLoadLevel;
			if (cb != null) cb(index);
			s_loadedLevel = index;
		}

		/// <summary>
		/// Opens nothing: the URL only goes to Engine.report, where Unity hands it to the system.
		/// </summary>
		public static void OpenURL(string url) { Engine.report("[url] " + url); }

		public static void Quit()
		{
			Engine.report("[quit]");
			Engine.quitRequested = true;
		}
	}

	public sealed class Screen
	{
		internal static int s_width = 1280;
		internal static int s_height = 720;

		internal static void reset()
		{
			autorotateToPortrait = true;
			autorotateToPortraitUpsideDown = true;
			autorotateToLandscapeLeft = true;
			autorotateToLandscapeRight = true;
		}

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	public sealed class SystemInfo
	{
		internal static int s_memory = 1024;
		internal static int s_apiLevel = 19;

		public static int systemMemorySize { get { return s_memory; } }
		public static string operatingSystem { get { return "Android OS (API-" + s_apiLevel + ")"; } }
	}
}
