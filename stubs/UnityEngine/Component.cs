// Stand-in for the Unity engine: Component and Behaviour (owner object, shortcuts, enabled state, lifecycle flags).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		// lifecycle flags, kept here so that clones never copy them
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_enableCalled;
		internal bool m_startQueued;
		internal HashSet<string> m_jsonMembers;    // members set from a Resources prefab (copied by Instantiate too)

		internal static Component create(Type type, GameObject owner)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.attach(owner);
			return c;
		}

		internal void attach(GameObject owner)
		{
			m_gameObject = owner;
			m_isAsset = owner.m_isAsset;
		}

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject != null ? m_gameObject.m_transform : null; } }

		public override string name
		{
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
		}

		public string tag { get { return m_gameObject.tag; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }

		// Unity 4 shortcut properties
		public Rigidbody rigidbody { get { return m_gameObject.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return m_gameObject.GetComponent<Collider>(); } }
		public Renderer renderer { get { return m_gameObject.GetComponent<Renderer>(); } }
		public Animation animation { get { return m_gameObject.GetComponent<Animation>(); } }
		public Camera camera { get { return m_gameObject.GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return m_gameObject.GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.GetComponent<ParticleEmitter>(); } }

		// ---------- hooks for engine-side components (cameras, renderers, particles, physics...) ----------
		// Called by the player loop like Awake / OnEnable / OnDisable / OnDestroy for scripts.
		internal virtual void engineAwake() { }
		internal virtual void engineEnable() { }
		internal virtual void engineDisable() { }
		internal virtual void engineDestroy() { }
		// after Instantiate copied the fields of `source` into this clone
		internal virtual void engineCloned(Component source) { }

		// whether the component counts as enabled (Behaviour / Renderer / Collider override it)
		internal virtual bool isEnabledForLoop { get { return true; } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Scene.enabledChanged(this);
			}
		}

		internal override bool isEnabledForLoop { get { return m_enabled; } }
	}
}
