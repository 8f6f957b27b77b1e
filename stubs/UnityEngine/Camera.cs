// Stand-in for the Unity engine: Camera (projection maths between world, viewport and screen points; Camera.main).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public sealed class Camera : Behaviour
	{
		static readonly List<Camera> s_cameras = new List<Camera>();

		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		internal static void reset() { s_cameras.Clear(); }

		internal override void engineAwake() { s_cameras.Add(this); }
		internal override void engineDestroy() { s_cameras.Remove(this); }

		// enabled cameras of active objects, in creation order
		internal static IEnumerable<Camera> liveCameras
		{
			get
			{
				foreach (Camera c in s_cameras.ToArray())
					if (!c.m_destroyed && c.m_enabled && c.m_gameObject.activeInHierarchy) yield return c;
			}
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in liveCameras)
					if (c.m_gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>
		/// Read-only here and always Screen.width divided by Screen.height (1 when the height is
		/// 0); Unity also lets scripts set it.
		/// </summary>
		public float aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		// ---------- conversions ----------
		// camera space: x right, y up, z = distance along the camera's forward axis

		Vector3 toCamera(Vector3 world)
		{
			Transform t = transform;
			return Quaternion.Inverse(t.rotation) * (world - t.position);
		}

		Vector3 fromCamera(Vector3 local)
		{
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		float halfHeightAt(float z)
		{
			if (orthographic) return orthographicSize;
			return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = toCamera(position);
			float h = halfHeightAt(c.z);
			if (h == 0f) return new Vector3(0.5f, 0.5f, c.z);
			float w = h * aspect;
			return new Vector3((c.x / w + 1f) * 0.5f, (c.y / h + 1f) * 0.5f, c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = halfHeightAt(position.z);
			float w = h * aspect;
			return fromCamera(new Vector3((position.x * 2f - 1f) * w, (position.y * 2f - 1f) * h, position.z));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}

		/// <summary>
		/// Private in this stub, while Unity's Camera exposes it as a public method.
		/// </summary>
		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(Screen.width > 0 ? position.x / Screen.width : 0f, Screen.height > 0 ? position.y / Screen.height : 0f, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		/// <summary>
		/// Private here as well; Unity's ViewportPointToRay is public.
		/// </summary>
		Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : (origin - transform.position).normalized;
			return new Ray(origin, dir);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		// whether a world point is inside this camera's view volume
		internal bool sees(Vector3 world)
		{
			Vector3 v = WorldToViewportPoint(world);
			return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
		}

	}
}
