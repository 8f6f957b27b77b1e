// Stand-in for the Unity engine: the Android Java bridge answering as a device whose Java side has nothing (defaults), plus the SDK_INT field.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal AndroidJavaObject(string className) { }

		// answers as an app that isn't there: false, 0 or null
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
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
