// Stand-in for the Unity engine: which script fields the engine serializes, their defaults, type lookup by class name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class TypeFinder
	{
		static readonly Dictionary<string, Type> s_cache = new Dictionary<string, Type>();

		// a Component class by short or full name, in any loaded assembly (engine first)
		internal static Type componentType(string name)
		{
			return find(name, typeof(Component));
		}

		internal static Type find(string name, Type baseType)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string key = baseType.FullName + "|" + name;
			Type found;
			if (s_cache.TryGetValue(key, out found)) return found;
			found = search(typeof(Object).Assembly, name, baseType);
			if (found == null)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a == typeof(Object).Assembly || a.IsDynamic) continue;
					found = search(a, name, baseType);
					if (found != null) break;
				}
			}
			if (found != null) s_cache[key] = found;
			return found;
		}

		static Type search(Assembly a, string name, Type baseType)
		{
			Type[] types;
			try { types = a.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types; }
			Type best = null;
			foreach (Type t in types)
			{
				if (t == null || !baseType.IsAssignableFrom(t)) continue;
				if (t.FullName == name) return t;
				if (t.Name == name && (best == null || (t.Namespace == null && best.Namespace != null))) best = t;
			}
			return best;
		}
	}

	internal static class Serialization
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> s_serializable = new Dictionary<Type, bool>();

		static bool isEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		// Serialized fields of a script (or serializable class): public or [SerializeField], not static,
		// readonly, const or [NonSerialized], of a type the engine can serialize; base classes included.
		internal static FieldInfo[] serializedFields(Type type)
		{
			FieldInfo[] result;
			if (s_fields.TryGetValue(type, out result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !isEngineType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (!isSerializableType(f.FieldType)) continue;
					list.Add(f);
				}
			}
			result = list.ToArray();
			s_fields[type] = result;
			return result;
		}

		internal static bool isSerializableType(Type t)
		{
			bool r;
			if (s_serializable.TryGetValue(t, out r)) return r;
			s_serializable[t] = false;    // guards recursion
			r = computeSerializable(t);
			s_serializable[t] = r;
			return r;
		}

		static bool computeSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && isElementType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return isElementType(t.GetGenericArguments()[0]);
			if (isEngineType(t)) return t.IsValueType;          // Vector3, Color, Quaternion...
			return isCustomSerializable(t);
		}

		static bool isElementType(Type e)
		{
			if (e.IsArray || (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>))) return false;
			return isSerializableType(e);
		}

		// a plain [Serializable] class or struct of the game
		internal static bool isCustomSerializable(Type t)
		{
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || t.IsPointer) return false;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Assembly == typeof(object).Assembly || t.Assembly == typeof(Object).Assembly) return false;
			string ns = t.Namespace ?? "";
			if (ns == "System" || ns.StartsWith("System.")) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		// As the engine's serializer leaves a new script: strings "", arrays and lists empty, serializable classes made.
		internal static void fillDefaults(Component c)
		{
			if (isEngineType(c.GetType())) return;
			fillDefaultsOf(c, c.GetType(), 0);
		}

		static void fillDefaultsOf(object target, Type type, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in serializedFields(type))
			{
				if (f.GetValue(target) != null) continue;
				object v = defaultValue(f.FieldType, depth);
				if (v != null) f.SetValue(target, v);
			}
		}

		static object defaultValue(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			// This stub creates nested serializable classes only 7 levels down, so deeper fields
			// stay null; Unity's serializer goes to a depth of 10.
			if (!t.IsValueType && isCustomSerializable(t) && depth < 7)
			{
				object o = newInstance(t);
				if (o != null) fillDefaultsOf(o, t, depth + 1);
				return o;
			}
			return null;
		}

		internal static object newInstance(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				if (ctor != null) return ctor.Invoke(null);
				return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			}
			catch (Exception e)
			{
				Messages.reportException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return null;
			}
		}

		// field or settable property by name, walking base classes (public or private)
		internal static MemberInfo member(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Declared);
				if (f != null && !f.IsLiteral && !f.IsStatic) return f;
				PropertyInfo p = t.GetProperty(name, Declared);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
			}
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
					if (!f.IsStatic && !f.IsLiteral && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)) return f;
				foreach (PropertyInfo p in t.GetProperties(Declared))
					if (p.CanWrite && p.GetIndexParameters().Length == 0 && string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
			}
			return null;
		}

		internal static Type memberType(MemberInfo m)
		{
			return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
		}

		internal static object getMember(MemberInfo m, object target)
		{
			if (m is FieldInfo) return ((FieldInfo)m).GetValue(target);
			PropertyInfo p = (PropertyInfo)m;
			return p.CanRead ? p.GetValue(target) : null;
		}

		internal static void setMember(MemberInfo m, object target, object value)
		{
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value);
		}
	}
}
