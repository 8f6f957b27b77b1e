// Stand-in for the Unity engine: Object.Instantiate (copy of an object with its children and components, references re-pointed into the copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, Type), FieldInfo[]> s_fieldCache = new Dictionary<(Type, Type), FieldInfo[]>();

		// instance fields declared in `type` and its bases, stopping before `stop`
		internal static FieldInfo[] allInstanceFields(Type type, Type stop)
		{
			FieldInfo[] r;
			if (s_fieldCache.TryGetValue((type, stop), out r)) return r;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (!f.IsStatic && !f.IsLiteral) list.Add(f);
			r = list.ToArray();
			s_fieldCache[(type, stop)] = r;
			return r;
		}

		internal static Object instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcComp != null) srcGo = srcComp.m_gameObject;
			if (srcGo == null)
			{
				// plain asset: material, texture, mesh...
				Object copy = original.cloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = cloneTree(srcGo, null, map);
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.m_transform;
			if (placed)
			{
				rt.localPosition = position;
				rt.localRotation = rotation;
			}
			else if (srcGo.m_transform.m_parent != null)
			{
				rt.localPosition = srcGo.m_transform.position;
				rt.localRotation = srcGo.m_transform.rotation;
			}

			foreach (KeyValuePair<Object, Object> kv in map)
			{
				Component from = kv.Key as Component;
				if (from == null || from is Transform) continue;
				copyComponent(from, (Component)kv.Value, map);
			}

			Scene.wakeTree(root);
			if (srcComp != null)
			{
				Object mapped;
				return map.TryGetValue(srcComp, out mapped) ? mapped : null;
			}
			return root;
		}

		static GameObject cloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_activeSelf = src.m_activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			go.isStatic = src.isStatic;
			map[src] = go;
			map[src.m_transform] = go.m_transform;
			go.m_transform.copyPoseFrom(src.m_transform);
			if (parent != null)
			{
				go.m_transform.m_parent = parent;
				parent.m_children.Add(go.m_transform);
			}
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = Component.create(c.GetType(), go);
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.m_transform.m_children)
				if (!child.m_destroyed) cloneTree(child.m_gameObject, go.m_transform, map);
			// register the live components (woken later, once every field is copied)
			foreach (Component c in go.m_components)
				Scene.register(c);
			return go;
		}

		static void copyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			Type type = from.GetType();
			if (type.Assembly == typeof(Object).Assembly)
			{
				// engine components: plain state is copied, internal collections are rebuilt by the component
				foreach (FieldInfo f in allInstanceFields(type, typeof(Component)))
				{
					object v = f.GetValue(from);
					if (isPlainEngineValue(f.FieldType, v)) f.SetValue(to, copyValue(v, map, true));
				}
				to.engineCloned(from);
			}
			else
			{
				Behaviour fb = from as Behaviour;
				if (fb != null) ((Behaviour)to).m_enabled = fb.m_enabled;
				foreach (FieldInfo f in Serialization.serializedFields(type))
					f.SetValue(to, copyValue(f.GetValue(from), map, true));
			}
			// script members that a Resources prefab set although the engine would not serialize them
			if (from.m_jsonMembers != null && type.Assembly != typeof(Object).Assembly)
			{
				// Unity clones only serialized fields, so such members keep their initial values
				// in its clones. Here they are copied as well, with strict off, so dictionaries
				// are copied and other references are shared.
				to.m_jsonMembers = new HashSet<string>(from.m_jsonMembers);
				foreach (string name in from.m_jsonMembers)
				{
					MemberInfo m = Serialization.member(type, name);
					if (m == null) continue;
					try { Serialization.setMember(m, to, copyValue(Serialization.getMember(m, from), map, false)); }
					catch (Exception e) { Messages.reportException(e); }
				}
			}
		}

		static bool isPlainEngineValue(Type t, object v)
		{
			if (t.IsValueType || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return true;
			return false;
		}

		// Deep copy of a serialized value; references into the cloned hierarchy point at the clones.
		// strict: only what the engine serializes (other reference types are left out, as null).
		static object copyValue(object v, Dictionary<Object, Object> map, bool strict, int depth = 0)
		{
			// A null value stays null in the clone. When Unity's serializer clones a script, it
			// gives a null array, List or custom serializable class field a new empty value
			// instead.
			if (v == null || depth > 10) return null;
			Object uo = v as Object;
			if (uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return v;
			Array arr = v as Array;
			if (arr != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(copyValue(arr.GetValue(i), map, strict, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in src) copy.Add(copyValue(e, map, strict, depth + 1));
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				if (strict) return null;
				IDictionary src = (IDictionary)v;
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in src) copy[e.Key] = copyValue(e.Value, map, strict, depth + 1);
				return copy;
			}
			if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return v;
			if (Serialization.isCustomSerializable(t))
			{
				object copy = Serialization.newInstance(t);
				if (copy == null) return null;
				foreach (FieldInfo f in Serialization.serializedFields(t))
					f.SetValue(copy, copyValue(f.GetValue(v), map, strict, depth + 1));
				return copy;
			}
			return strict ? null : v;
		}

		// loose copy for plain assets: arrays and lists are duplicated, everything else shared
		internal static object copyLoose(object v)
		{
			if (v is Array) return ((Array)v).Clone();
			return v;
		}
	}
}
