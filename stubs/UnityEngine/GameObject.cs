// Stand-in for the Unity engine: GameObject (active state, layer/tag, components, Find, SendMessage, Unity 4 shortcuts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		int m_layer;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asAsset)
		{
			this.name = name;
			m_isAsset = asAsset;
			m_transform = new Transform();
			m_transform.attach(this);
			m_components.Add(m_transform);
			if (!asAsset) Scene.addGameObject(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }

		public int layer
		{
			get { return m_layer; }
			set
			{
				if (value < 0 || value > 31) { Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); return; }
				m_layer = value;
			}
		}

		public string tag
		{
			get { return m_tag; }
			// Any string is stored as the tag here, and null becomes Untagged. Unity instead
			// throws when the tag is not defined in the project's tag list.
			set { m_tag = value ?? "Untagged"; }
		}

		public bool isStatic { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed) return false;
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_destroyed || m_activeSelf == value) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			bool after = activeInHierarchy;
			if (before != after) Scene.activeChanged(this, after);
		}

		// ---------- components ----------

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type t = TypeFinder.componentType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent asking for invalid component type '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}

		public Component AddComponent(Type componentType)
		{
			if (m_destroyed) return null;
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid component type");
				return null;
			}
			if (componentType == typeof(Transform)) return m_transform;
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Only the first type named by a RequireComponent attribute is added here. Unity
				// also adds the second and third types the attribute can name.
				Type req = ((RequireComponent)a).m_Type0;
				if (req != null && GetComponent(req) == null) AddComponent(req);
			}
			Component c = addComponentNoWake(componentType);
			Scene.componentAdded(c);
			return c;
		}

		internal Component addComponentNoWake(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_transform;
			Component c = Component.create(componentType, this);
			Serialization.fillDefaults(c);
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T) list.Add((T)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		internal Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			return findInChildren(this, type);
		}

		static Component findInChildren(GameObject go, Type type)
		{
			Component c = go.GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in go.m_transform.m_children)
			{
				if (child.m_destroyed || !child.m_gameObject.m_activeSelf) continue;
				c = findInChildren(child.m_gameObject, type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		internal T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy) collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void collect<T>(GameObject go, List<T> list, bool includeInactive) where T : Component
		{
			foreach (Component c in go.m_components)
				if (!c.m_destroyed && c is T) list.Add((T)c);
			foreach (Transform child in go.m_transform.m_children)
				if (!child.m_destroyed && (includeInactive || child.m_gameObject.m_activeSelf)) collect(child.m_gameObject, list, includeInactive);
		}

		// ---------- Unity 4 shortcut properties ----------

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// ---------- messages ----------

		public void SendMessage(string methodName, SendMessageOptions options) { sendMessage(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { sendMessage(methodName, value, true, options); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { broadcast(methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { broadcast(methodName, parameter, true, options); }

		void sendMessage(string methodName, object value, bool hasArg, SendMessageOptions options)
		{
			bool received = deliver(this, methodName, value, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		void broadcast(string methodName, object value, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy) received = broadcastTo(this, methodName, value, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool broadcastTo(GameObject go, string methodName, object value, bool hasArg)
		{
			bool received = deliver(go, methodName, value, hasArg);
			Transform[] children = go.m_transform.m_children.ToArray();
			foreach (Transform child in children)
				if (!child.m_destroyed && child.m_gameObject.activeInHierarchy)
					received |= broadcastTo(child.m_gameObject, methodName, value, hasArg);
			return received;
		}

		// calls the method on every script of the object (disabled scripts too, as the engine does)
		internal static bool deliver(GameObject go, string methodName, object value, bool hasArg)
		{
			if (go.m_destroyed || go.m_isAsset || !go.activeInHierarchy) return false;
			bool received = false;
			Component[] comps = go.m_components.ToArray();
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				if (Messages.send(mb, methodName, value, hasArg)) received = true;
			}
			return received;
		}

		// ---------- finding ----------

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rootOnly = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Scene.gameObjects)
			{
				if (go.m_destroyed || go.name != parts[0]) continue;
				if (rootOnly && go.m_transform.m_parent != null) continue;
				if (!go.activeInHierarchy) continue;
				Transform t = go.m_transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.childNamed(parts[i]);
				if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
			}
			return null;
		}
	}
}
