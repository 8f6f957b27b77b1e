// Stand-in for the Unity engine: Debug logging through Engine.report, and the drawing/shader no-ops (Gizmos, Shader, StaticBatchingUtility).
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		/// <summary>
		/// Always false in this stub, whereas Unity returns true in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		static string text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Engine.report(text(message)); }
		public static void LogWarning(object message) { Engine.report("Warning: " + text(message)); }
		public static void LogWarning(object message, Object context) { Engine.report("Warning: " + text(message)); }
		public static void LogError(object message) { Engine.report("Error: " + text(message)); }

		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void Break() { }
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public sealed class Shader : Object
	{
		public static void WarmupAllShaders() { }
	}

	public sealed class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot) { }
	}
}
