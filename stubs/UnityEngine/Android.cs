// Stand-in for the Unity engine: the Android Java bridge answering as a device whose Java side has nothing (defaults), plus the SDK_INT field.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string m_className;

		public AndroidJavaObject(string className, params object[] args) { m_className = className; }

		internal AndroidJavaObject(string className, bool raw) { m_className = className; }

		// answers as an app that isn't there: false, 0 or null
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void Call(string methodName, params object[] args) { }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public FieldType Get<FieldType>(string fieldName) { return default(FieldType); }
		public void SetStatic<FieldType>(string fieldName, FieldType val) { }
		public void Set<FieldType>(string fieldName, FieldType val) { }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}

	public sealed class AndroidJNI
	{
		static readonly List<string> s_names = new List<string> { "" };

		static IntPtr handle(string name)
		{
			int i = s_names.IndexOf(name);
			if (i < 0) { s_names.Add(name); i = s_names.Count - 1; }
			return new IntPtr(i);
		}

		static string nameOf(IntPtr h)
		{
			long i = h.ToInt64();
			return i > 0 && i < s_names.Count ? s_names[(int)i] : null;
		}

		public static IntPtr FindClass(string name) { return handle("class:" + name); }

		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return handle("field:" + name); }

		public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID)
		{
			return nameOf(fieldID) == "field:SDK_INT" ? SystemInfo.s_apiLevel : 0;
		}
	}
}
