// Stand-in for the Unity engine: Physics (settings, OverlapSphere, CapsuleCastAll, Raycast, the plain
// fixed-step simulation with trigger messages) and RaycastHit. Every shape is its world axis-aligned box.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static float sleepVelocity { get; set; } = 0.15f;
		public static float sleepAngularVelocity { get; set; } = 0.14f;
		public static int solverIterationCount { get; set; } = 6;

		/// <summary>Spin limit of every body, radians per second.</summary>
		private const float maxAngularVelocity = 7f;
		/// <summary>Sliding friction of bodies resting on something (a plain stand-in for contact friction).</summary>
		private const float groundFriction = 0.6f;
		/// <summary>Share of the spin lost per second while resting on something.</summary>
		private const float groundSpinDamping = 3f;
		/// <summary>Contact tolerance, world units.</summary>
		internal const float eps = 1e-4f;

		// ---------------------------------------------------------------- queries

		/// <summary>Colliders (triggers too) on the layers of layerMask whose box reaches into the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			List<Collider> found = new List<Collider>();
			float r2 = radius * radius;
			foreach (Collider c in liveColliders())
			{
				if (!inMask(c, layerMask)) continue;
				Vector3 min, max;
				c.getWorldBox(out min, out max);
				Vector3 p = clamp(position, min, max);
				if ((p - position).sqrMagnitude <= r2) found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>
		/// Every collider (triggers too) on the layers of layerMask touched by the capsule point1-point2
		/// of the given radius swept along direction for maxDistance; ones it starts in have distance 0.
		/// </summary>
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			float len = direction.magnitude;
			Vector3 dir = len > 1e-8f ? direction / len : Vector3.zero;
			float reach = Math.Min(Math.Max(maxDistance, 0f), 1e5f);
			foreach (Collider c in liveColliders())
			{
				if (!inMask(c, layerMask)) continue;
				Vector3 min, max;
				c.getWorldBox(out min, out max);
				Vector3 r = new Vector3(radius, radius, radius);
				min -= r;
				max += r;
				if (!sweepTouches(point1, point2, dir, reach, min, max)) continue;
				// The first touching distance, by halving.
				float lo = 0f, hi = reach;
				if (!sweepTouches(point1, point2, dir, 0f, min, max))
				{
					for (int i = 0; i < 16; i++)
					{
						float mid = (lo + hi) * 0.5f;
						if (sweepTouches(point1, point2, dir, mid, min, max)) hi = mid;
						else lo = mid;
					}
				}
				else
				{
					hi = 0f;
				}
				Vector3 at = (point1 + point2) * 0.5f + dir * hi;
				hits.Add(new RaycastHit { collider = c, point = clamp(at, min + r, max - r), normal = -dir, distance = hi });
			}
			return hits.ToArray();
		}

		/// <summary>The nearest collider (triggers too) on the layers of layerMask that the ray enters within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			float best = maxDistance;
			Vector3 o = ray.origin, d = ray.direction;
			foreach (Collider c in liveColliders())
			{
				if (!inMask(c, layerMask)) continue;
				Vector3 min, max;
				c.getWorldBox(out min, out max);
				float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
				int enterAxis = -1;
				float enterSign = 0f;
				bool miss = false;
				for (int a = 0; a < 3 && !miss; a++)
				{
					float oa = axis(o, a), da = axis(d, a), mina = axis(min, a), maxa = axis(max, a);
					if (Math.Abs(da) < 1e-12f)
					{
						if (oa < mina || oa > maxa) miss = true;
						continue;
					}
					float t1 = (mina - oa) / da, t2 = (maxa - oa) / da;
					float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
					if (near > tEnter)
					{
						tEnter = near;
						enterAxis = a;
						enterSign = da > 0f ? -1f : 1f;
					}
					if (far < tExit) tExit = far;
				}
				// A ray starting inside a collider does not hit it.
				if (miss || enterAxis < 0 || tEnter > tExit || tEnter < 0f || tEnter > best) continue;
				if (any && tEnter == best) continue;
				best = tEnter;
				any = true;
				hitInfo = new RaycastHit
				{
					collider = c,
					point = o + d * tEnter,
					normal = withAxis(Vector3.zero, enterAxis, enterSign),
					distance = tEnter
				};
			}
			return any;
		}

		// ---------------------------------------------------------------- simulation

		/// <summary>Pairs (trigger, other) overlapping after the last step, by instance ids.</summary>
		private static Dictionary<long, KeyValuePair<Collider, Collider>> s_triggerPairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		/// <summary>
		/// One fixed step: moves the non-kinematic bodies (gravity, forces, drag, spin), keeps them out of
		/// static non-trigger colliders, then sends OnTriggerEnter/OnTriggerExit for trigger overlaps that
		/// began or ended.
		/// </summary>
		internal static void simulate(float dt)
		{
			if (dt <= 0f) return;

			List<Collider> cols = liveColliders();
			int n = cols.Count;
			Vector3[] cmin = new Vector3[n], cmax = new Vector3[n];
			List<int> statics = new List<int>();
			Dictionary<Rigidbody, List<int>> owned = new Dictionary<Rigidbody, List<int>>(ReferenceComparer<Rigidbody>.instance);
			for (int i = 0; i < n; i++)
			{
				Collider c = cols[i];
				c.getWorldBox(out cmin[i], out cmax[i]);
				if (c.isTrigger) continue;
				Rigidbody body = c.attachedRigidbody;
				if (body == null || body.isKinematic)
				{
					statics.Add(i);
				}
				else
				{
					List<int> list;
					if (!owned.TryGetValue(body, out list)) owned[body] = list = new List<int>();
					list.Add(i);
				}
			}

			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody body = o as Rigidbody;
				if (body == null || !body.gameObject.activeInHierarchy) continue;
				if (body.isKinematic || body.m_sleeping)
				{
					body.m_pendingAcceleration = Vector3.zero;
					body.m_pendingAngularAcceleration = Vector3.zero;
					continue;
				}
				List<int> own;
				owned.TryGetValue(body, out own);
				stepBody(body, dt, own, statics, cmin, cmax);
			}

			updateTriggers(cols);
		}

		private static void stepBody(Rigidbody body, float dt, List<int> own, List<int> statics, Vector3[] cmin, Vector3[] cmax)
		{
			Vector3 v = body.velocity + body.m_pendingAcceleration * dt;
			Vector3 w = body.angularVelocity + body.m_pendingAngularAcceleration * dt;
			body.m_pendingAcceleration = Vector3.zero;
			body.m_pendingAngularAcceleration = Vector3.zero;
			if (body.useGravity) v += gravity * dt;
			v *= Mathf.Clamp01(1f - body.drag * dt);
			w *= Mathf.Clamp01(1f - body.angularDrag * dt);

			RigidbodyConstraints k = body.constraints;
			if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			if ((k & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((k & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((k & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			float spin = w.magnitude;
			if (spin > maxAngularVelocity)
			{
				w *= maxAngularVelocity / spin;
				spin = maxAngularVelocity;
			}

			Transform t = body.transform;

			// An unbroken joint holds the body; it breaks when that would take more than breakForce.
			Joint joint = body.GetComponent<Joint>();
			if (joint != null && !joint.m_broken)
			{
				float needed = body.mass * v.magnitude / dt;
				if (joint.breakForce <= 0f || needed > joint.breakForce)
				{
					joint.m_broken = true;
					Object.Destroy(joint);
				}
				else
				{
					holdByJoint(joint, t);
					body.setMotion(Vector3.zero, Vector3.zero);
					return;
				}
			}

			Vector3 move = Vector3.zero;
			bool grounded = false;
			if (own != null && own.Count > 0)
			{
				Vector3 bmin = cmin[own[0]], bmax = cmax[own[0]];
				for (int i = 1; i < own.Count; i++)
				{
					bmin = new Vector3(Math.Min(bmin.x, cmin[own[i]].x), Math.Min(bmin.y, cmin[own[i]].y), Math.Min(bmin.z, cmin[own[i]].z));
					bmax = new Vector3(Math.Max(bmax.x, cmax[own[i]].x), Math.Max(bmax.y, cmax[own[i]].y), Math.Max(bmax.z, cmax[own[i]].z));
				}

				// Out of anything already overlapped, along the axis of least overlap.
				foreach (int s in statics)
				{
					if (!overlaps(bmin, bmax, cmin[s], cmax[s], -1)) continue;
					int bestAxis = 0;
					float bestPush = float.PositiveInfinity;
					for (int a = 0; a < 3; a++)
					{
						float up = axis(cmax[s], a) - axis(bmin, a);
						float down = axis(cmin[s], a) - axis(bmax, a);
						float push = up < -down ? up : down;
						if (Math.Abs(push) < Math.Abs(bestPush))
						{
							bestPush = push;
							bestAxis = a;
						}
					}
					Vector3 shift = withAxis(Vector3.zero, bestAxis, bestPush);
					bmin += shift;
					bmax += shift;
					move += shift;
					float va = axis(v, bestAxis);
					if ((bestPush > 0f && va < 0f) || (bestPush < 0f && va > 0f)) v = withAxis(v, bestAxis, 0f);
					if (bestAxis == 1 && bestPush > 0f) grounded = true;
				}

				// Then along each axis in turn, stopping at the first static box in the way.
				int[] order = { 1, 0, 2 };
				foreach (int a in order)
				{
					float d = axis(v, a) * dt;
					if (d == 0f) continue;
					bool blocked = false;
					foreach (int s in statics)
					{
						limitMove(bmin, bmax, cmin[s], cmax[s], a, ref d, ref blocked);
					}
					bmin = withAxis(bmin, a, axis(bmin, a) + d);
					bmax = withAxis(bmax, a, axis(bmax, a) + d);
					move = withAxis(move, a, axis(move, a) + d);
					if (blocked)
					{
						if (a == 1 && v.y < 0f) grounded = true;
						v = withAxis(v, a, 0f);
					}
				}
			}
			else
			{
				move = v * dt;
			}

			if (grounded)
			{
				float slide = (float)Math.Sqrt(v.x * v.x + v.z * v.z);
				float loss = groundFriction * gravity.magnitude * dt;
				float keep = slide > loss ? (slide - loss) / slide : 0f;
				v.x *= keep;
				v.z *= keep;
				w *= Mathf.Clamp01(1f - groundSpinDamping * dt);
				spin = w.magnitude;
			}

			if (move.x != 0f || move.y != 0f || move.z != 0f)
			{
				t.position = t.position + move;
			}
			if (spin > 1e-6f)
			{
				t.rotation = Quaternion.AngleAxis(spin * dt * (180f / (float)Math.PI), w / spin) * t.rotation;
			}
			body.setMotion(v, w);
		}

		/// <summary>Keeps the body where it was relative to the joint's connectedBody (or to the world).</summary>
		private static void holdByJoint(Joint joint, Transform t)
		{
			Rigidbody other = joint.connectedBody;
			if (other == null) return;
			Transform ot = other.transform;
			Quaternion oq = ot.rotation;
			Quaternion inverse = new Quaternion(-oq.x, -oq.y, -oq.z, oq.w);
			if (!joint.m_hasOffset)
			{
				joint.m_offsetPosition = inverse * (t.position - ot.position);
				joint.m_offsetRotation = inverse * t.rotation;
				joint.m_hasOffset = true;
				return;
			}
			t.position = ot.position + oq * joint.m_offsetPosition;
			t.rotation = oq * joint.m_offsetRotation;
		}

		/// <summary>
		/// Boxes of triggers against every other collider (where one side has a Rigidbody or is a
		/// CharacterController): new overlaps get OnTriggerEnter, ended ones OnTriggerExit, on both
		/// objects. Pairs whose collider was destroyed, disabled or deactivated end without a message.
		/// </summary>
		private static void updateTriggers(List<Collider> cols)
		{
			int n = cols.Count;
			Vector3[] cmin = new Vector3[n], cmax = new Vector3[n];
			Rigidbody[] bodies = new Rigidbody[n];
			bool anyTrigger = false;
			for (int i = 0; i < n; i++)
			{
				cols[i].getWorldBox(out cmin[i], out cmax[i]);
				bodies[i] = cols[i].attachedRigidbody;
				anyTrigger |= cols[i].isTrigger;
			}

			Dictionary<long, KeyValuePair<Collider, Collider>> current = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			if (anyTrigger)
			{
				for (int i = 0; i < n; i++)
				{
					Collider a = cols[i];
					if (!a.isTrigger) continue;
					bool aMoves = bodies[i] != null || a is CharacterController;
					for (int j = 0; j < n; j++)
					{
						Collider b = cols[j];
						if (j == i || (b.isTrigger && j < i)) continue;
						if (!aMoves && bodies[j] == null && !(b is CharacterController)) continue;
						if (bodies[i] != null && (object)bodies[i] == bodies[j]) continue;
						if ((object)a.gameObject == b.gameObject) continue;
						if (!overlaps(cmin[i], cmax[i], cmin[j], cmax[j], -1)) continue;
						current[pairKey(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
					}
				}
			}

			Dictionary<long, KeyValuePair<Collider, Collider>> previous = s_triggerPairs;
			s_triggerPairs = current;

			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> old in previous)
			{
				if (current.ContainsKey(old.Key)) continue;
				Collider a = old.Value.Key, b = old.Value.Value;
				if (a.isLive && b.isLive) send(a, b, "OnTriggerExit");
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> now in current)
			{
				if (previous.ContainsKey(now.Key)) continue;
				send(now.Value.Key, now.Value.Value, "OnTriggerEnter");
			}
		}

		private static void send(Collider a, Collider b, string message)
		{
			if (a.isLive && b.isLive) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (a.isLive && b.isLive) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		private static long pairKey(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y)
			{
				int swap = x; x = y; y = swap;
			}
			return ((long)x << 32) | (uint)y;
		}

		// ---------------------------------------------------------------- helpers

		/// <summary>Colliders in the scene that are enabled and on active objects.</summary>
		internal static List<Collider> liveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.isLive) list.Add(c);
			}
			return list;
		}

		private static bool inMask(Collider c, int layerMask)
		{
			int layer = c.gameObject.layer;
			return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
		}

		internal static float axis(Vector3 v, int a)
		{
			return a == 0 ? v.x : (a == 1 ? v.y : v.z);
		}

		internal static Vector3 withAxis(Vector3 v, int a, float value)
		{
			if (a == 0) v.x = value;
			else if (a == 1) v.y = value;
			else v.z = value;
			return v;
		}

		internal static Vector3 clamp(Vector3 p, Vector3 min, Vector3 max)
		{
			return new Vector3(Math.Min(Math.Max(p.x, min.x), max.x), Math.Min(Math.Max(p.y, min.y), max.y), Math.Min(Math.Max(p.z, min.z), max.z));
		}

		/// <summary>Whether two boxes overlap by more than the contact tolerance on every axis but skipAxis.</summary>
		internal static bool overlaps(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, int skipAxis)
		{
			for (int a = 0; a < 3; a++)
			{
				if (a == skipAxis) continue;
				if (axis(amin, a) >= axis(bmax, a) - eps || axis(amax, a) <= axis(bmin, a) + eps) return false;
			}
			return true;
		}

		/// <summary>
		/// Shortens the move d of box (min,max) along axis a so that it stops at the face of the other
		/// box, when that box lies ahead on that axis and overlaps it on the other two.
		/// </summary>
		internal static void limitMove(Vector3 min, Vector3 max, Vector3 smin, Vector3 smax, int a, ref float d, ref bool blocked)
		{
			if (!overlaps(min, max, smin, smax, a)) return;
			if (d < 0f && axis(min, a) >= axis(smax, a) - eps)
			{
				float allowed = axis(smax, a) - axis(min, a);
				if (d < allowed)
				{
					d = allowed;
					blocked = true;
				}
			}
			else if (d > 0f && axis(max, a) <= axis(smin, a) + eps)
			{
				float allowed = axis(smin, a) - axis(max, a);
				if (d > allowed)
				{
					d = allowed;
					blocked = true;
				}
			}
		}

		/// <summary>
		/// Whether the parallelogram swept by segment p1-p2 moved along dir for len meets the box
		/// (separating-axis test: box axes, the sweep's normal, and the edges crossed with the box axes).
		/// </summary>
		private static bool sweepTouches(Vector3 p1, Vector3 p2, Vector3 dir, float len, Vector3 min, Vector3 max)
		{
			Vector3 e1 = p2 - p1, e2 = dir * len;
			Vector3 center = (min + max) * 0.5f, half = (max - min) * 0.5f;
			Vector3 v0 = p1 - center, v1 = p2 - center, v2 = p2 + e2 - center, v3 = p1 + e2 - center;
			Vector3 x = new Vector3(1f, 0f, 0f), y = new Vector3(0f, 1f, 0f), z = new Vector3(0f, 0f, 1f);
			Vector3[] axes =
			{
				x, y, z, Vector3.Cross(e1, e2),
				Vector3.Cross(e1, x), Vector3.Cross(e1, y), Vector3.Cross(e1, z),
				Vector3.Cross(e2, x), Vector3.Cross(e2, y), Vector3.Cross(e2, z)
			};
			foreach (Vector3 n in axes)
			{
				if (n.x * n.x + n.y * n.y + n.z * n.z < 1e-12f) continue;
				float d0 = Vector3.Dot(v0, n), d1 = Vector3.Dot(v1, n), d2 = Vector3.Dot(v2, n), d3 = Vector3.Dot(v3, n);
				float lo = Math.Min(Math.Min(d0, d1), Math.Min(d2, d3));
				float hi = Math.Max(Math.Max(d0, d1), Math.Max(d2, d3));
				float r = half.x * Math.Abs(n.x) + half.y * Math.Abs(n.y) + half.z * Math.Abs(n.z);
				if (lo > r || hi < -r) return false;
			}
			return true;
		}

		private sealed class ReferenceComparer<T> : IEqualityComparer<T> where T : class
		{
			public static readonly ReferenceComparer<T> instance = new ReferenceComparer<T>();
			public bool Equals(T a, T b) { return ReferenceEquals(a, b); }
			public int GetHashCode(T o) { return RuntimeHelpers.GetHashCode(o); }
		}
	}
}
