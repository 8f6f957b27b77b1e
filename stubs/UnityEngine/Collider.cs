// Stand-in for the Unity engine: colliders (Collider, BoxCollider, SphereCollider, CapsuleCollider,
// MeshCollider, CharacterController) and CollisionFlags. Shapes are reduced to world axis-aligned boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		/// <summary>A disabled collider takes no part in queries, contacts or triggers.</summary>
		public bool enabled { get; set; } = true;

		internal override bool isEnabledForLoop { get { return enabled; } }

		public bool isTrigger { get; set; }

		/// <summary>The Rigidbody on this object or, failing that, on the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		/// <summary>World-space axis-aligned box around the collider.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				getWorldBox(out min, out max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		/// <summary>World axis-aligned box of the shape. The base collider is a point at the transform.</summary>
		internal virtual void getWorldBox(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}

		/// <summary>Size of the transform's world scale on each axis.</summary>
		internal static Vector3 worldScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}

		/// <summary>World box around a box with the given world centre and half sizes along the transform's own axes.</summary>
		internal void orientedBox(Vector3 worldCenter, Vector3 half, out Vector3 min, out Vector3 max)
		{
			Quaternion q = transform.rotation;
			Vector3 ax = q * new Vector3(1f, 0f, 0f);
			Vector3 ay = q * new Vector3(0f, 1f, 0f);
			Vector3 az = q * new Vector3(0f, 0f, 1f);
			Vector3 ext = new Vector3(
				Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
				Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
				Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
			min = worldCenter - ext;
			max = worldCenter + ext;
		}

		/// <summary>Live in the scene: not destroyed, enabled, on an active object.</summary>
		internal bool isLive
		{
			get { return this != null && enabled && gameObject.activeInHierarchy; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override void getWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = worldScale(transform);
			Vector3 half = new Vector3(Math.Abs(size.x) * s.x, Math.Abs(size.y) * s.y, Math.Abs(size.z) * s.z) * 0.5f;
			orientedBox(transform.TransformPoint(center), half, out min, out max);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		internal override void getWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = worldScale(transform);
			float r = Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z));
			Vector3 c = transform.TransformPoint(center);
			Vector3 ext = new Vector3(r, r, r);
			min = c - ext;
			max = c + ext;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// <summary>Axis of the capsule: 0 = X, 1 = Y, 2 = Z.</summary>
		public int direction { get; set; } = 1;

		internal override void getWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = worldScale(transform);
			float r, h;
			Vector3 half;
			switch (direction)
			{
				case 0:
					r = Math.Abs(radius) * Math.Max(s.y, s.z);
					h = Math.Max(Math.Abs(height) * s.x * 0.5f, r);
					half = new Vector3(h, r, r);
					break;
				case 2:
					r = Math.Abs(radius) * Math.Max(s.x, s.y);
					h = Math.Max(Math.Abs(height) * s.z * 0.5f, r);
					half = new Vector3(r, r, h);
					break;
				default:
					r = Math.Abs(radius) * Math.Max(s.x, s.z);
					h = Math.Max(Math.Abs(height) * s.y * 0.5f, r);
					half = new Vector3(r, h, r);
					break;
			}
			orientedBox(transform.TransformPoint(center), half, out min, out max);
		}
	}

	/// <summary>The mesh is not read: the shape is a box of a settable local size, centred on the transform.</summary>
	public class MeshCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;

		internal override void getWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = worldScale(transform);
			Vector3 half = new Vector3(Math.Abs(size.x) * s.x, Math.Abs(size.y) * s.y, Math.Abs(size.z) * s.z) * 0.5f;
			orientedBox(transform.position, half, out min, out max);
		}
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	/// <summary>An upright capsule moved only by Move, which stops at non-trigger colliders.</summary>
	public class CharacterController : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;

		/// <summary>True when the last Move was stopped while going down.</summary>
		public bool isGrounded { get; private set; }

		internal override void getWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = worldScale(transform);
			float r = Math.Abs(radius) * Math.Max(s.x, s.z);
			float h = Math.Max(Math.Abs(height) * s.y * 0.5f, r);
			Vector3 c = transform.TransformPoint(center);
			Vector3 ext = new Vector3(r, h, r);
			min = c - ext;
			max = c + ext;
		}

		/// <summary>
		/// Moves by motion one axis at a time (y, then x, then z), stopping at the first non-trigger
		/// collider in the way. Colliders already overlapping the controller, and colliders in its own
		/// hierarchy, do not block.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			if (!isLive)
			{
				isGrounded = false;
				return flags;
			}

			List<Collider> obstacles = new List<Collider>();
			foreach (Collider c in Physics.liveColliders())
			{
				if (c.isTrigger || (object)c == this || isInOwnHierarchy(c.transform)) continue;
				obstacles.Add(c);
			}
			Vector3[] omin = new Vector3[obstacles.Count];
			Vector3[] omax = new Vector3[obstacles.Count];
			for (int i = 0; i < obstacles.Count; i++)
			{
				obstacles[i].getWorldBox(out omin[i], out omax[i]);
			}

			Vector3 min, max;
			getWorldBox(out min, out max);
			Vector3 startMin = min, startMax = max;
			int[] order = { 1, 0, 2 };
			foreach (int a in order)
			{
				float d = Physics.axis(motion, a);
				if (d == 0f) continue;
				bool blocked = false;
				for (int i = 0; i < omin.Length; i++)
				{
					// Colliders the controller already stood in at the start never block it.
					if (Physics.overlaps(startMin, startMax, omin[i], omax[i], -1)) continue;
					Physics.limitMove(min, max, omin[i], omax[i], a, ref d, ref blocked);
				}
				min = Physics.withAxis(min, a, Physics.axis(min, a) + d);
				max = Physics.withAxis(max, a, Physics.axis(max, a) + d);
				if (blocked)
				{
					if (a == 1) flags |= Physics.axis(motion, 1) < 0f ? CollisionFlags.Below : CollisionFlags.Above;
					else flags |= CollisionFlags.Sides;
				}
			}

			Vector3 moved = min - startMin;
			if (moved.x != 0f || moved.y != 0f || moved.z != 0f)
			{
				transform.position = transform.position + moved;
			}
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}

		private bool isInOwnHierarchy(Transform t)
		{
			Transform own = transform;
			for (; t != null; t = t.parent)
			{
				if (t == own) return true;
			}
			return false;
		}
	}
}
