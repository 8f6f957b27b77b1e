// Stand-in for the Unity engine: WWW without a network (done at once, blank texture, empty text).
using System;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		readonly Texture2D m_texture = new Texture2D(2, 2);

		public WWW(string url) { this.url = url; }

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return null; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public Texture2D texture { get { return m_texture; } }

		public void LoadImageIntoTexture(Texture2D tex) { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }

		public void Dispose() { }
	}
}
