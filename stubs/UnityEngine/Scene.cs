// Stand-in for the Unity engine: the live scene (object registry, waking Awake/OnEnable/Start, activation, destruction).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();

		sealed class DestroyEntry { public Object obj; public double due; }
		static readonly List<DestroyEntry> s_destroyQueue = new List<DestroyEntry>();

		internal static void addGameObject(GameObject go) { gameObjects.Add(go); }

		// ---------- waking ----------

		// A component was added to a live object: register it and wake it if its object is active.
		internal static void componentAdded(Component c)
		{
			if (c.m_isAsset) return;
			register(c);
			if (c.m_gameObject.activeInHierarchy) wake(c);
		}

		internal static void register(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) behaviours.Add(mb);
		}

		// Awake (once) and OnEnable for one component of an active object
		static void wake(Component c)
		{
			if (c.m_destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (!mb.m_awoken)
				{
					mb.m_awoken = true;
					Messages.call(mb, "Awake");
				}
				if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
				if (mb.m_enabled && !mb.m_enableCalled)
				{
					mb.m_enableCalled = true;
					Messages.call(mb, "OnEnable");
				}
				if (!mb.m_started && !mb.m_startQueued)
				{
					mb.m_startQueued = true;
					s_pendingStart.Add(mb);
				}
			}
			else
			{
				try
				{
					if (!c.m_awoken) { c.m_awoken = true; c.engineAwake(); }
					if (!c.m_enableCalled && c.isEnabledForLoop) { c.m_enableCalled = true; c.engineEnable(); }
				}
				catch (Exception e) { Messages.reportException(e); }
			}
		}

		static void sleep(Component c)
		{
			if (!c.m_enableCalled) return;
			c.m_enableCalled = false;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Messages.call(mb, "OnDisable");
			else
			{
				try { c.engineDisable(); }
				catch (Exception e) { Messages.reportException(e); }
			}
		}

		// Wakes a freshly made live hierarchy (new object or Instantiate result).
		internal static void wakeTree(GameObject root)
		{
			if (root.m_isAsset || root.m_destroyed || !root.activeInHierarchy) return;
			wakeObject(root);
		}

		static void wakeObject(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				wake(c);
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (!child.m_destroyed && child.m_gameObject.activeInHierarchy) wakeObject(child.m_gameObject);
		}

		static void sleepObject(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				sleep(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) Coroutines.stopAll(mb);
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (!child.m_destroyed && child.m_gameObject.m_activeSelf) sleepObject(child.m_gameObject);
		}

		// activeInHierarchy of `go` (and its active descendants) changed
		internal static void activeChanged(GameObject go, bool nowActive)
		{
			if (go.m_isAsset) return;
			if (nowActive) wakeObject(go);
			else sleepObject(go);
		}

		internal static void enabledChanged(Behaviour b)
		{
			if (b.m_isAsset || b.m_destroyed || b.m_gameObject == null || !b.m_gameObject.activeInHierarchy) return;
			if (b.m_enabled) wake(b);
			else sleep(b);
		}

		// engine-side components with their own enabled flag (renderers, colliders) call this
		internal static void engineEnabledChanged(Component c)
		{
			if (c.m_isAsset || c.m_destroyed || c.m_gameObject == null || !c.m_gameObject.activeInHierarchy) return;
			if (c.isEnabledForLoop) wake(c);
			else sleep(c);
		}

		// ---------- Start ----------

		internal static void runStarts()
		{
			for (int guard = 0; guard < 100 && s_pendingStart.Count > 0; guard++)
			{
				MonoBehaviour[] batch = s_pendingStart.ToArray();
				s_pendingStart.Clear();
				bool progressed = false;
				foreach (MonoBehaviour mb in batch)
				{
					if (mb.m_destroyed || mb.m_started) { mb.m_startQueued = false; continue; }
					if (!mb.m_enabled || !mb.m_gameObject.activeInHierarchy)
					{
						// waits until enabled; wake() queues it again
						mb.m_startQueued = false;
						continue;
					}
					mb.m_started = true;
					mb.m_startQueued = false;
					progressed = true;
					Messages.call(mb, "Start");
				}
				if (!progressed) break;
			}
		}

		// ---------- per-frame message passes ----------

		internal static void callAll(string message)
		{
			if (behaviours.Count == 0) return;
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.m_destroyed || !mb.m_started || !mb.m_enabled) continue;
				if (!Messages.has(mb, message)) continue;
				if (!mb.m_gameObject.activeInHierarchy) continue;
				Messages.call(mb, message);
			}
		}

		internal static void sendToActive(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.m_destroyed || !mb.m_enabled || !Messages.has(mb, message)) continue;
				if (!mb.m_gameObject.activeInHierarchy) continue;
				Messages.send(mb, message, arg, true);
			}
		}

		// ---------- destruction ----------

		internal static void queueDestroy(Object obj, float t)
		{
			s_destroyQueue.Add(new DestroyEntry { obj = obj, due = Time.s_time + t });
		}

		// end of frame: destroys whose time has come
		internal static void runDestroys()
		{
			if (s_destroyQueue.Count == 0) return;
			double now = Time.s_time;
			List<DestroyEntry> due = new List<DestroyEntry>();
			s_destroyQueue.RemoveAll(e =>
			{
				if (e.due <= now + 1e-6) { due.Add(e); return true; }
				return false;
			});
			foreach (DestroyEntry e in due) destroyNow(e.obj);
		}

		internal static void destroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.m_transform.m_parent != null) go.m_transform.detachFromParent();
				destroyTree(go, go.activeInHierarchy);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				// Destroying a Transform is silently ignored here, while Unity refuses it and logs
				// an error.
				if (c is Transform) return;
				destroyComponent(c, c.m_gameObject != null && c.m_gameObject.activeInHierarchy);
				if (c.m_gameObject != null) c.m_gameObject.m_components.Remove(c);
				return;
			}
			obj.m_destroyed = true;
		}

		static void destroyTree(GameObject go, bool active)
		{
			foreach (Transform child in go.m_transform.m_children.ToArray())
				destroyTree(child.m_gameObject, active && child.m_gameObject.m_activeSelf);
			foreach (Component c in go.m_components.ToArray())
				destroyComponent(c, active);
			go.m_components.Clear();
			go.m_destroyed = true;
			gameObjects.Remove(go);
		}

		static void destroyComponent(Component c, bool active)
		{
			if (c.m_destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (active) sleep(c);
			if (mb != null)
			{
				Coroutines.stopAll(mb);
				Invokes.cancel(mb);
				if (mb.m_awoken) Messages.call(mb, "OnDestroy");
				mb.m_destroyed = true;
				behaviours.Remove(mb);
			}
			else
			{
				if (c.m_awoken)
				{
					try { c.engineDestroy(); }
					catch (Exception e) { Messages.reportException(e); }
				}
				c.m_destroyed = true;
			}
		}

		internal static void reset()
		{
			// destroy everything, as an unloading scene does (OnDisable/OnDestroy run)
			for (int pass = 0; pass < 5 && gameObjects.Count > 0; pass++)
			{
				foreach (GameObject go in gameObjects.ToArray())
					if (!go.m_destroyed && go.m_transform.m_parent == null) destroyNow(go);
				foreach (GameObject go in gameObjects.ToArray())
					if (!go.m_destroyed) destroyNow(go);
			}
			gameObjects.Clear();
			behaviours.Clear();
			s_pendingStart.Clear();
			s_destroyQueue.Clear();
		}
	}
}
