// Stand-in for the Unity engine: Rigidbody (velocity, forces, torques, explosions), ForceMode and
// RigidbodyConstraints. Bodies are moved by Physics.simulate.
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		private Vector3 m_velocity;
		private Vector3 m_angularVelocity;
		private float m_mass = 1f;
		private Vector3 m_centerOfMass;
		private bool m_hasCenterOfMass;

		/// <summary>Force-mode pushes gathered until the next step, as accelerations.</summary>
		internal Vector3 m_pendingAcceleration;
		internal Vector3 m_pendingAngularAcceleration;
		internal bool m_sleeping;

		public Vector3 velocity
		{
			get { return m_velocity; }
			set { m_velocity = value; m_sleeping = false; }
		}

		/// <summary>Radians per second, world axes.</summary>
		public Vector3 angularVelocity
		{
			get { return m_angularVelocity; }
			set { m_angularVelocity = value; m_sleeping = false; }
		}

		public float mass
		{
			get { return m_mass; }
			set { m_mass = Math.Max(value, 1e-7f); }
		}

		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public int solverIterationCount { get; set; } = Physics.solverIterationCount;

		/// <summary>Local space. Until set, the centre of the body's colliders.</summary>
		public Vector3 centerOfMass
		{
			get { return m_hasCenterOfMass ? m_centerOfMass : transform.InverseTransformPoint(worldCenterOfMass); }
			set { m_centerOfMass = value; m_hasCenterOfMass = true; }
		}

		internal Vector3 worldCenterOfMass
		{
			get
			{
				if (m_hasCenterOfMass) return transform.TransformPoint(m_centerOfMass);
				Vector3 min, max;
				if (getBox(out min, out max, true)) return (min + max) * 0.5f;
				return transform.position;
			}
		}

		/// <summary>Union of the world boxes of the live colliders attached to this body.</summary>
		internal bool getBox(out Vector3 min, out Vector3 max, bool withTriggers)
		{
			bool any = false;
			min = max = Vector3.zero;
			foreach (Collider c in GetComponentsInChildren<Collider>())
			{
				if (!c.isLive || (!withTriggers && c.isTrigger) || (object)c.attachedRigidbody != this) continue;
				Vector3 cmin, cmax;
				c.getWorldBox(out cmin, out cmax);
				if (!any)
				{
					min = cmin; max = cmax; any = true;
				}
				else
				{
					min = new Vector3(Math.Min(min.x, cmin.x), Math.Min(min.y, cmin.y), Math.Min(min.z, cmin.z));
					max = new Vector3(Math.Max(max.x, cmax.x), Math.Max(max.y, cmax.y), Math.Max(max.z, cmax.z));
				}
			}
			return any;
		}

		/// <summary>A plain scalar inertia: a solid box of the colliders' size.</summary>
		internal float inertia
		{
			get
			{
				Vector3 min, max;
				float sq = 1f;
				if (getBox(out min, out max, false))
				{
					Vector3 s = max - min;
					sq = s.x * s.x + s.y * s.y + s.z * s.z;
				}
				return Math.Max(m_mass * sq / 18f, 1e-4f);
			}
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: m_pendingAcceleration += force / m_mass; break;
				case ForceMode.Acceleration: m_pendingAcceleration += force; break;
				case ForceMode.Impulse: m_velocity += force / m_mass; break;
				case ForceMode.VelocityChange: m_velocity += force; break;
			}
			m_sleeping = false;
		}

		public void AddTorque(Vector3 torque)
		{
			AddTorque(torque, ForceMode.Force);
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: m_pendingAngularAcceleration += torque / inertia; break;
				case ForceMode.Acceleration: m_pendingAngularAcceleration += torque; break;
				case ForceMode.Impulse: m_angularVelocity += torque / inertia; break;
				case ForceMode.VelocityChange: m_angularVelocity += torque; break;
			}
			m_sleeping = false;
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			AddTorque(transform.rotation * torque, ForceMode.Force);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForceAtPosition(force, position, ForceMode.Force);
		}

		/// <summary>The force, plus the torque it makes about the centre of mass.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			if (isKinematic) return;
			Vector3 r = position - worldCenterOfMass;
			Vector3 torque = new Vector3(r.y * force.z - r.z * force.y, r.z * force.x - r.x * force.z, r.x * force.y - r.y * force.x);
			AddForce(force, mode);
			AddTorque(torque, mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}

		/// <summary>
		/// Pushes away from the explosion (moved down by upwardsModifier, which lifts the push), falling
		/// linearly to nothing at explosionRadius measured to the body's bounds. Radius 0: full force.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			if (isKinematic) return;
			Vector3 closest = ClosestPointOnBounds(explosionPosition);
			float distance = (closest - explosionPosition).magnitude;
			float scale = 1f;
			if (explosionRadius > 0f)
			{
				if (distance > explosionRadius) return;
				scale = 1f - distance / explosionRadius;
			}
			Vector3 source = explosionPosition;
			source.y -= upwardsModifier;
			Vector3 dir = worldCenterOfMass - source;
			float len = dir.magnitude;
			dir = len > 1e-6f ? dir / len : new Vector3(0f, 1f, 0f);
			AddForce(dir * (explosionForce * scale), mode);
		}

		/// <summary>The point of the body's collider boxes closest to position (position itself when inside).</summary>
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 min, max;
			if (!getBox(out min, out max, true)) return transform.position;
			return Physics.clamp(position, min, max);
		}

		/// <summary>Stops the body until a force or a new velocity wakes it.</summary>
		public void Sleep()
		{
			m_sleeping = true;
			m_velocity = Vector3.zero;
			m_angularVelocity = Vector3.zero;
			m_pendingAcceleration = Vector3.zero;
			m_pendingAngularAcceleration = Vector3.zero;
		}

		internal void setMotion(Vector3 v, Vector3 w)
		{
			m_velocity = v;
			m_angularVelocity = w;
		}
	}
}
