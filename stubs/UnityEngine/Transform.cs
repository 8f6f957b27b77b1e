// Stand-in for the Unity engine: Transform (local/world pose, hierarchy, FindChild, point and direction conversions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		// ---------- local pose ----------

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = normalized(value); } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		static Quaternion normalized(Quaternion q)
		{
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (n < 1E-06f) return Quaternion.identity;
			if (Math.Abs(n - 1f) < 1E-06f) return q;
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		// ---------- world pose ----------

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = normalized(m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			// This multiplies the scales axis by axis and ignores the child's rotation relative to
			// its parent. Unity derives lossyScale from the world matrix, so the results differ
			// under a rotated child of a non-uniformly scaled parent. For example, a parent scaled
			// (2, 1, 1) with a child turned 90° about z gives (2, 1, 1) here but about (1, 2, 1)
			// in Unity.
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}

		// ---------- conversions ----------

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? inParent : m_parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
			return new Vector3(safeDiv(v.x, m_localScale.x), safeDiv(v.y, m_localScale.y), safeDiv(v.z, m_localScale.z));
		}

		static float safeDiv(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		// ---------- motion ----------

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = m_localRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude < 1E-10f) return;
			rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		// ---------- hierarchy ----------

		public Transform parent
		{
			get { return m_parent; }
			set { setParent(value); }
		}

		void setParent(Transform p)
		{
			if (p == m_parent) return;
			if (!ReferenceEquals(p, null) && p.m_destroyed) p = null;
			for (Transform t = p; t != null; t = t.m_parent)
				if (t == this) { Debug.LogError("Setting the parent of a transform would create a loop."); return; }

			GameObject go = m_gameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;

			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);

			// the world pose is kept
			position = wp;
			rotation = wr;
			if (p != null)
			{
				Vector3 ps = p.lossyScale;
				m_localScale = new Vector3(safeDiv(ws.x, ps.x), safeDiv(ws.y, ps.y), safeDiv(ws.z, ps.z));
			}
			else m_localScale = ws;

			bool nowActive = go.activeInHierarchy;
			if (wasActive != nowActive) Scene.activeChanged(go, nowActive);
		}

		internal void detachFromParent()
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = null;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null) t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
			return m_children[index];
		}

		internal Transform childNamed(string n)
		{
			foreach (Transform c in m_children)
				if (!c.m_destroyed && c.m_gameObject.name == n) return c;
			return null;
		}

		// name or path ("Armature/Bust/Head"); inactive children are found too
		internal Transform find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				t = part == ".." ? t.m_parent : t.childNamed(part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return find(name); }

		public IEnumerator GetEnumerator() { return new Enumerator(this); }

		sealed class Enumerator : IEnumerator
		{
			readonly Transform m_outer;
			int m_index = -1;

			public Enumerator(Transform outer) { m_outer = outer; }
			public object Current { get { return m_outer.m_children[m_index]; } }
			public bool MoveNext() { m_index++; return m_index < m_outer.m_children.Count; }
			public void Reset() { m_index = -1; }
		}

		internal void copyPoseFrom(Transform src)
		{
			m_localPosition = src.m_localPosition;
			m_localRotation = src.m_localRotation;
			m_localScale = src.m_localScale;
		}
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
