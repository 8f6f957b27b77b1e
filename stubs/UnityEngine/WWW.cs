// Stand-in for the Unity engine: WWW without a network (done at once, with a blank texture).
using System;

namespace UnityEngine
{
	public sealed class WWW
	{
		readonly Texture2D m_texture = new Texture2D(2, 2);

		public WWW(string url) { }

		public bool isDone { get { return true; } }
		public Texture2D texture { get { return m_texture; } }

		public void LoadImageIntoTexture(Texture2D tex) { }
	}
}
