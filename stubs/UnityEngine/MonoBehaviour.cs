// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke) and the yield instruction types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine(methodName, value, true);
		}

		Coroutine StartCoroutine(string methodName, object value, bool hasArg)
		{
			IEnumerator routine = Messages.callForEnumerator(this, methodName, value, hasArg);
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_coroutines.ToArray())
				if (c.m_methodName == methodName) c.stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_coroutines.ToArray()) c.stop();
		}

		public void Invoke(string methodName, float time)
		{
			Invokes.add(this, methodName, time);
		}

		public void CancelInvoke() { Invokes.cancel(this); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// Async operations of the stand-in finish on the next frame.
	public class AsyncOperation : YieldInstruction
	{
		internal readonly int m_doneFrame;

		public AsyncOperation() { m_doneFrame = Time.frameCount + 1; }

		public bool isDone { get { return Time.frameCount >= m_doneFrame; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, Frame, Seconds, EndOfFrame, Child }

		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal bool m_finished;
		internal Wait m_wait;
		internal int m_resumeFrame;
		internal double m_resumeTime;
		internal Coroutine m_child;
		internal List<Coroutine> m_waiters;

		internal Coroutine() { }

		internal void stop()
		{
			if (m_finished) return;
			m_finished = true;
			m_owner.m_coroutines.Remove(this);
			Coroutines.s_all.Remove(this);
			// waiters on a stopped coroutine never resume in the engine either; drop the links
			m_waiters = null;
		}
	}

	public class TrackedReference
	{
		/// <summary>
		/// Equality here is plain reference equality, whereas Unity compares the underlying native
		/// pointers, so in Unity a tracked object whose native side is gone also equals null and
		/// converts to false.
		/// </summary>
		public static bool operator ==(TrackedReference x, TrackedReference y)
		{
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(TrackedReference x, TrackedReference y) { return !(x == y); }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static implicit operator bool(TrackedReference exists) { return !ReferenceEquals(exists, null); }
	}
}
