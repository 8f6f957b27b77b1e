// Stand-in for the Unity engine: UnityEngine.Object (names, ids, null-check of destroyed objects, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextInstanceId = 1;

		string m_name = "";
		readonly int m_instanceId;
		internal bool m_destroyed;
		internal bool m_isAsset;          // loaded from Resources (prefab parts included): never in the scene

		public Object()
		{
			// IDs here count up from 1 for every object, including ones made at runtime; Unity
			// gives runtime-created objects negative IDs, so code that tests the sign behaves
			// differently against this stub.
			m_instanceId = s_nextInstanceId++;
		}

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value ?? ""; }
		}

		public int GetInstanceID() { return m_instanceId; }

		internal static bool isNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = isNull(a), bn = isNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !isNull(o); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && o == null) return false;
			return this == o;
		}

		public override int GetHashCode() { return m_instanceId; }

		public override string ToString()
		{
			if (m_destroyed) return "null";
			return m_name + " (" + GetType().FullName + ")";
		}

		// ---------- destruction ----------

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (isNull(obj)) return;
			if (obj.m_isAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			Scene.queueDestroy(obj, t);
		}

		// Scenes are only loaded additively here, so nothing is unloaded.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		// ---------- finding ----------

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			if (type == null) return result.ToArray();
			bool wantGameObjects = type.IsAssignableFrom(typeof(GameObject));
			bool wantComponents = typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component));
			foreach (GameObject go in Scene.gameObjects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (wantGameObjects) result.Add(go);
				if (wantComponents)
				{
					foreach (Component c in go.m_components)
						if (!c.m_destroyed && type.IsInstanceOfType(c)) result.Add(c);
				}
			}
			return result.ToArray();
		}

		// ---------- cloning ----------

		public static Object Instantiate(Object original)
		{
			if (isNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (isNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.instantiate(original, true, position, rotation);
		}

		// shallow copy used for plain assets (materials, textures, meshes...)
		internal virtual Object cloneAsset()
		{
			Object copy = (Object)Activator.CreateInstance(GetType(), true);
			foreach (System.Reflection.FieldInfo f in Cloner.allInstanceFields(GetType(), typeof(Object)))
				f.SetValue(copy, Cloner.copyLoose(f.GetValue(this)));
			copy.m_isAsset = false;
			copy.m_destroyed = false;
			return copy;
		}
	}
}
