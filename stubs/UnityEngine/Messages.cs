// Stand-in for the Unity engine: calling scripts by message name (Awake, Update, SendMessage, Invoke...) with per-type lookup caches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly MethodInfo[] s_none = new MethodInfo[0];

		// The most-derived class that declares a method of this name (public or not, 0 or 1 parameter) wins
		// and hides any base declaration, as the engine does.
		internal static MethodInfo[] find(Type type, string name)
		{
			MethodInfo[] found;
			var key = (type, name);
			if (s_cache.TryGetValue(key, out found)) return found;
			found = s_none;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				List<MethodInfo> list = null;
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					if (list == null) list = new List<MethodInfo>();
					list.Add(m);
				}
				if (list != null) { found = list.ToArray(); break; }
			}
			s_cache[key] = found;
			return found;
		}

		internal static bool has(MonoBehaviour mb, string name)
		{
			return find(mb.GetType(), name).Length > 0;
		}

		static MethodInfo pick(MethodInfo[] ms, object value, bool hasArg)
		{
			if (ms.Length == 1) return ms[0];
			MethodInfo noArg = null, withArg = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (noArg == null) noArg = m; }
				else if (withArg == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) withArg = m;
			}
			if (hasArg && withArg != null) return withArg;
			return noArg ?? withArg ?? ms[0];
		}

		// the call's arguments; false (with the engine's error) when the method can't take what is sent
		static bool argsFor(MonoBehaviour mb, MethodInfo m, object value, bool hasArg, out object[] args)
		{
			args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return true;
			Type pt = ps[0].ParameterType;
			if (!hasArg)
			{
				Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + "\nCalling function " + m.Name + " with no parameters but the function requires 1.");
				return false;
			}
			if (value == null) { args = new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null }; return true; }
			if (!pt.IsInstanceOfType(value))
			{
				try { value = Convert.ChangeType(value, pt); }
				catch (Exception)
				{
					Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + "\nCalling function " + m.Name + " with a " + value.GetType().Name + " argument but the function takes a " + pt.Name + ".");
					return false;
				}
			}
			args = new object[] { value };
			return true;
		}

		// Calls a message; reports exceptions thrown by game code and goes on. Returns whether a receiver existed.
		internal static bool send(MonoBehaviour mb, string name, object value, bool hasArg)
		{
			MethodInfo[] ms = find(mb.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = pick(ms, value, hasArg);
			object[] args;
			if (!argsFor(mb, m, value, hasArg, out args)) return true;
			object result = invoke(mb, m, args);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && !mb.m_destroyed) Coroutines.start(mb, routine, null);
			return true;
		}

		// a parameterless message of the player loop
		internal static void call(MonoBehaviour mb, string name)
		{
			send(mb, name, null, false);
		}

		internal static IEnumerator callForEnumerator(MonoBehaviour mb, string name, object value, bool hasArg)
		{
			MethodInfo[] ms = find(mb.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo m = pick(ms, value, hasArg);
			object[] args;
			if (!argsFor(mb, m, value, hasArg, out args)) return null;
			return invoke(mb, m, args) as IEnumerator;
		}

		static object invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				reportException(e);
				return null;
			}
		}

		internal static void reportException(Exception e)
		{
			Engine.report(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> s_all = new List<Coroutine>();

		internal static Coroutine start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.m_destroyed || owner.m_gameObject == null || owner.m_isAsset || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_owner = owner;
			c.m_routine = routine;
			c.m_methodName = methodName;
			owner.m_coroutines.Add(c);
			s_all.Add(c);
			step(c);
			return c;
		}

		internal static void step(Coroutine c)
		{
			if (c.m_finished) return;
			bool more;
			try
			{
				more = c.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Messages.reportException(e);
				more = false;
			}
			if (c.m_finished) return;           // stopped from inside its own step
			if (!more) { finish(c); return; }
			// Waits that end in the same frame resume in the order they were yielded.
			s_all.Remove(c);
			s_all.Add(c);
			setWait(c, c.m_routine.Current);
		}

		static void finish(Coroutine c)
		{
			c.m_finished = true;
			c.m_owner.m_coroutines.Remove(c);
			s_all.Remove(c);
			List<Coroutine> waiters = c.m_waiters;
			c.m_waiters = null;
			if (waiters != null)
				foreach (Coroutine w in waiters)
					if (!w.m_finished && w.m_child == c) { w.m_child = null; w.m_wait = Coroutine.Wait.None; step(w); }
		}

		static void setWait(Coroutine c, object y)
		{
			int frame = Time.frameCount;
			c.m_child = null;
			if (y == null) { c.m_wait = Coroutine.Wait.Frame; c.m_resumeFrame = frame + 1; return; }
			WaitForSeconds ws = y as WaitForSeconds;
			if (ws != null)
			{
				c.m_wait = Coroutine.Wait.Seconds;
				c.m_resumeFrame = frame + 1;
				c.m_resumeTime = Time.s_time + ws.m_Seconds;
				return;
			}
			if (y is WaitForEndOfFrame)
			{
				c.m_wait = Coroutine.Wait.EndOfFrame;
				c.m_resumeFrame = Engine.s_pastEndOfFrame ? frame + 1 : frame;
				return;
			}
			Coroutine child = y as Coroutine;
			if (child == null)
			{
				IEnumerator nested = y as IEnumerator;
				if (nested != null) child = start(c.m_owner, nested, null);
			}
			if (child != null)
			{
				if (child.m_finished) { c.m_wait = Coroutine.Wait.Frame; c.m_resumeFrame = frame + 1; return; }
				c.m_wait = Coroutine.Wait.Child;
				c.m_child = child;
				if (child.m_waiters == null) child.m_waiters = new List<Coroutine>();
				child.m_waiters.Add(c);
				return;
			}
			// AsyncOperation, WWW and anything else: resume on the next frame
			c.m_wait = Coroutine.Wait.Frame;
			// Unity keeps a coroutine that yields an AsyncOperation waiting until the operation is
			// done; here it resumes one frame later whatever the operation's state, which matches
			// only because this stub's operations report done on the next frame.
			c.m_resumeFrame = frame + 1;
		}

		// after Update
		internal static void runFramePhase()
		{
			if (s_all.Count == 0) return;
			int frame = Time.frameCount;
			double now = Time.s_time;
			foreach (Coroutine c in s_all.ToArray())
			{
				if (c.m_finished) continue;
				if (c.m_resumeFrame > frame) continue;
				if (c.m_wait == Coroutine.Wait.Frame) step(c);
				else if (c.m_wait == Coroutine.Wait.Seconds && now >= c.m_resumeTime - 1e-6) step(c);
			}
		}

		internal static void runEndOfFramePhase()
		{
			if (s_all.Count == 0) return;
			int frame = Time.frameCount;
			foreach (Coroutine c in s_all.ToArray())
				if (!c.m_finished && c.m_wait == Coroutine.Wait.EndOfFrame && c.m_resumeFrame <= frame) step(c);
		}

		internal static void stopAll(MonoBehaviour mb)
		{
			if (mb.m_coroutines.Count == 0) return;
			foreach (Coroutine c in mb.m_coroutines.ToArray()) c.stop();
		}

		internal static void reset()
		{
			foreach (Coroutine c in s_all.ToArray()) c.m_finished = true;
			s_all.Clear();
		}
	}

	internal static class Invokes
	{
		sealed class Entry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public bool cancelled;
		}

		static readonly List<Entry> s_entries = new List<Entry>();

		internal static void add(MonoBehaviour mb, string method, float time)
		{
			if (!Messages.has(mb, method))
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			s_entries.Add(new Entry { target = mb, method = method, due = Time.s_time + time });
		}

		internal static void cancel(MonoBehaviour mb)
		{
			foreach (Entry e in s_entries)
				if (e.target == (object)mb) e.cancelled = true;
			s_entries.RemoveAll(e => e.cancelled);
		}

		internal static void runPhase()
		{
			if (s_entries.Count == 0) return;
			double now = Time.s_time;
			foreach (Entry e in s_entries.ToArray())
			{
				if (e.cancelled) continue;
				if (e.target.m_destroyed) { e.cancelled = true; continue; }
				if (now < e.due - 1e-6) continue;
				e.cancelled = true;
				Messages.call(e.target, e.method);
			}
			s_entries.RemoveAll(e => e.cancelled);
		}

		internal static void reset() { s_entries.Clear(); }
	}
}
