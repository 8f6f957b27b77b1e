// Stand-in for the Unity engine: Resources, reading placeholder assets and prefabs from <output>/Resources/**.json (format in README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static SortedDictionary<string, string> s_index;   // relative path without extension -> file
		static readonly HashSet<string> s_loading = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Assets are JSON files in a Resources folder beside the running program, read when first
		/// asked for, unlike Unity, which loads them from Resources folders packed into the build.
		/// </summary>
		static string rootFolder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void reset()
		{
			s_cache.Clear();
			s_loading.Clear();
			s_index = null;
		}

		static SortedDictionary<string, string> index
		{
			get
			{
				if (s_index != null) return s_index;
				s_index = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				string root = rootFolder;
				if (Directory.Exists(root))
				{
					foreach (string file in Directory.EnumerateFiles(root, "*.json", SearchOption.AllDirectories))
					{
						string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
						rel = rel.Substring(0, rel.Length - ".json".Length);
						if (!s_index.ContainsKey(rel)) s_index[rel] = file;
					}
				}
				return s_index;
			}
		}

		static string normalize(string path)
		{
			if (path == null) return "";
			path = path.Replace('\\', '/').Trim('/');
			if (path.EndsWith(".json", StringComparison.OrdinalIgnoreCase)) path = path.Substring(0, path.Length - 5);
			return path;
		}

		public static Object Load(string path)
		{
			return loadPath(normalize(path));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return adapt(Load(path), systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)adapt(Load(path), typeof(T));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string folder = normalize(path);
			List<Object> result = new List<Object>();
			foreach (string rel in new List<string>(index.Keys))
			{
				if (folder.Length > 0 && !rel.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase) && !string.Equals(rel, folder, StringComparison.OrdinalIgnoreCase)) continue;
				Object o = adapt(loadPath(rel), systemTypeInstance);
				if (o != null) result.Add(o);
			}
			return result.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if (Object.isNull(assetToUnload)) return;
			string key = null;
			foreach (KeyValuePair<string, Object> kv in s_cache)
				if (ReferenceEquals(kv.Value, assetToUnload)) { key = kv.Key; break; }
			if (key != null) s_cache.Remove(key);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded here: the operation is only created and the cache keeps every
			// entry, whereas Unity frees the assets nothing references any more.
			return new AsyncOperation();
		}

		// the loaded object as the asked type (a prefab answers with its root component of that type)
		internal static Object adapt(Object o, Type type)
		{
			if (Object.isNull(o) || type == null) return null;
			if (type.IsInstanceOfType(o)) return o;
			GameObject go = o as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			Component c = o as Component;
			if (c != null && type == typeof(GameObject)) return c.gameObject;
			return null;
		}

		static Object loadPath(string rel)
		{
			Object cached;
			if (s_cache.TryGetValue(rel, out cached))
			{
				if (!Object.isNull(cached)) return cached;
				s_cache.Remove(rel);
			}
			string file;
			if (!index.TryGetValue(rel, out file)) return null;
			if (!s_loading.Add(rel))
			{
				Engine.report("Error: [resources] '" + rel + "' refers to itself while loading");
				return null;
			}
			Object loaded = null;
			try
			{
				string fileName = Path.GetFileNameWithoutExtension(file);
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
					loaded = PrefabReader.read(doc.RootElement, fileName, rel);
			}
			catch (Exception e)
			{
				Engine.report("Error: [resources] cannot load '" + rel + "': " + e.Message);
				return null;
			}
			finally
			{
				s_loading.Remove(rel);
			}
			if (loaded != null) s_cache[rel] = loaded;
			return loaded;
		}
	}

	// Builds placeholder assets and prefab GameObjects (assets, never woken) from the JSON format.
	internal sealed class PrefabReader
	{
		readonly string m_path;
		GameObject m_root;
		readonly List<KeyValuePair<Component, JsonElement>> m_pending = new List<KeyValuePair<Component, JsonElement>>();

		PrefabReader(string path) { m_path = path; }

		internal static Object read(JsonElement e, string defaultName, string path)
		{
			PrefabReader r = new PrefabReader(path);
			JsonElement assetType;
			if (e.TryGetProperty("asset", out assetType)) return r.asset(e, defaultName);
			r.m_root = r.node(e, null, defaultName);
			r.applyFields();
			return r.m_root;
		}

		Object asset(JsonElement e, string defaultName)
		{
			string typeName = e.GetProperty("asset").GetString();
			Type t = TypeFinder.find(typeName, typeof(Object));
			if (t == null || t.IsAbstract || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
			{
				warn("unknown asset type '" + typeName + "'");
				return null;
			}
			Object o = (Object)Serialization.newInstance(t);
			if (o == null) return null;
			o.m_isAsset = true;
			o.name = defaultName;
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name == "asset") continue;
				if (p.Name == "name") { o.name = p.Value.GetString(); continue; }
				setMember(o, p.Name, p.Value);
			}
			return o;
		}

		GameObject node(JsonElement e, Transform parent, string defaultName)
		{
			JsonElement v;
			string name = e.TryGetProperty("name", out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultName;
			GameObject go = new GameObject(name, true);
			if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (e.TryGetProperty("active", out v)) go.m_activeSelf = v.ValueKind != JsonValueKind.False;
			if (e.TryGetProperty("isStatic", out v)) go.isStatic = v.ValueKind == JsonValueKind.True;
			Transform t = go.m_transform;
			if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)convert(v, typeof(Vector3));
			if (e.TryGetProperty("rotation", out v)) t.localRotation = (Quaternion)convert(v, typeof(Quaternion));
			if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)convert(v, typeof(Vector3));
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement ce in v.EnumerateArray())
				{
					JsonElement typeEl;
					if (!ce.TryGetProperty("type", out typeEl)) { warn("component without type on '" + name + "'"); continue; }
					Type ct = TypeFinder.componentType(typeEl.GetString());
					if (ct == null || ct.IsAbstract) { warn("unknown component type '" + typeEl.GetString() + "' on '" + name + "'"); continue; }
					Component c = go.addComponentNoWake(ct);
					JsonElement fields;
					if (ce.TryGetProperty("fields", out fields) && fields.ValueKind == JsonValueKind.Object)
						m_pending.Add(new KeyValuePair<Component, JsonElement>(c, fields.Clone()));
				}
			}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) node(child, t, "GameObject");
			return go;
		}

		void applyFields()
		{
			foreach (KeyValuePair<Component, JsonElement> kv in m_pending)
			{
				Component c = kv.Key;
				foreach (JsonProperty p in kv.Value.EnumerateObject())
				{
					MemberInfo m = setMember(c, p.Name, p.Value);
					if (m != null)
					{
						if (c.m_jsonMembers == null) c.m_jsonMembers = new HashSet<string>();
						c.m_jsonMembers.Add(m.Name);
					}
				}
			}
		}

		MemberInfo setMember(object target, string name, JsonElement value)
		{
			MemberInfo m = Serialization.member(target.GetType(), name);
			if (m == null) { warn("no field or property '" + name + "' on " + target.GetType().Name); return null; }
			try
			{
				Serialization.setMember(m, target, convert(value, Serialization.memberType(m)));
				return m;
			}
			catch (Exception ex)
			{
				if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
				warn("cannot set '" + name + "' on " + target.GetType().Name + ": " + ex.Message);
				return null;
			}
		}

		void warn(string message)
		{
			Engine.report("Warning: [resources] " + m_path + ": " + message);
		}

		// ---------- value conversion ----------

		static float[] numbers(JsonElement e)
		{
			List<float> list = new List<float>();
			foreach (JsonElement n in e.EnumerateArray()) list.Add((float)n.GetDouble());
			return list.ToArray();
		}

		object convert(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined)
				return t.IsValueType ? Activator.CreateInstance(t) : null;

			Type nullable = Nullable.GetUnderlyingType(t);
			if (nullable != null) t = nullable;

			if (e.ValueKind == JsonValueKind.Object)
			{
				JsonElement r;
				if (e.TryGetProperty("ref", out r)) return reference(r.GetString() ?? "", t);
				if (e.TryGetProperty("resource", out r)) return resource(r.GetString(), t);
				if (e.TryGetProperty("asset", out r) && typeof(Object).IsAssignableFrom(t))
				{
					JsonElement n;
					return asset(e, e.TryGetProperty("name", out n) ? n.GetString() : r.GetString());
				}
			}

			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool))
			{
				if (e.ValueKind == JsonValueKind.True) return true;
				if (e.ValueKind == JsonValueKind.False) return false;
				if (e.ValueKind == JsonValueKind.Number) return e.GetDouble() != 0;
				return bool.Parse(e.GetString());
			}
			if (t.IsEnum)
			{
				if (e.ValueKind == JsonValueKind.Number) return Enum.ToObject(t, e.GetInt64());
				return Enum.Parse(t, e.GetString().Replace('|', ','), true);
			}
			if (t.IsPrimitive || t == typeof(decimal))
			{
				double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble();
				if (t == typeof(float)) return (float)d;
				if (t == typeof(double)) return d;
				return Convert.ChangeType(Math.Round(d), t, System.Globalization.CultureInfo.InvariantCulture);
			}
			if (e.ValueKind == JsonValueKind.Array)
			{
				if (t == typeof(Vector2)) { float[] n = numbers(e); return new Vector2(n[0], n[1]); }
				if (t == typeof(Vector3)) { float[] n = numbers(e); return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f); }
				if (t == typeof(Quaternion))
				{
					float[] n = numbers(e);
					return n.Length >= 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]);
				}
				if (t == typeof(Color)) { float[] n = numbers(e); return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f); }
				if (t == typeof(Color32)) { float[] n = numbers(e); return new Color32((byte)n[0], (byte)n[1], (byte)n[2], n.Length > 3 ? (byte)n[3] : (byte)255); }
				if (t == typeof(Bounds)) { float[] n = numbers(e); return new Bounds(new Vector3(n[0], n[1], n[2]), new Vector3(n[3], n[4], n[5])); }
				if (t.IsArray)
				{
					Type et = t.GetElementType();
					Array arr = Array.CreateInstance(et, e.GetArrayLength());
					int i = 0;
					foreach (JsonElement item in e.EnumerateArray()) arr.SetValue(convert(item, et), i++);
					return arr;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					Type et = t.GetGenericArguments()[0];
					IList list = (IList)Activator.CreateInstance(t);
					foreach (JsonElement item in e.EnumerateArray()) list.Add(convert(item, et));
					return list;
				}
			}
			if (t == typeof(AnimationClip) && e.ValueKind == JsonValueKind.Number)
			{
				AnimationClip clip = new AnimationClip { length = (float)e.GetDouble() };
				clip.m_isAsset = true;
				return clip;
			}
			if (e.ValueKind == JsonValueKind.Object)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>) && t.GetGenericArguments()[0] == typeof(string))
				{
					Type vt = t.GetGenericArguments()[1];
					IDictionary dict = (IDictionary)Activator.CreateInstance(t);
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = convert(p.Value, vt);
					return dict;
				}
				if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
				{
					object o = Serialization.newInstance(t);
					foreach (JsonProperty p in e.EnumerateObject()) setMember(o, p.Name, p.Value);
					return o;
				}
			}
			if (t == typeof(object))
			{
				switch (e.ValueKind)
				{
					case JsonValueKind.String: return e.GetString();
					case JsonValueKind.Number: return (float)e.GetDouble();
					case JsonValueKind.True: return true;
					case JsonValueKind.False: return false;
				}
			}
			throw new FormatException("cannot convert " + e.GetRawText() + " to " + t.Name);
		}

		object reference(string path, Type t)
		{
			Transform target = path.Length == 0 ? m_root.m_transform : m_root.m_transform.find(path);
			if (target == null)
			{
				// tolerate paths given from the root's name or naming a deeper object
				string last = path.Substring(path.LastIndexOf('/') + 1);
				foreach (Transform d in m_root.GetComponentsInChildren<Transform>(true))
					if (d.m_gameObject.name == last) { target = d; break; }
			}
			if (target == null) throw new FormatException("no object at path '" + path + "' in the prefab");
			Object o = Resources.adapt(target.m_gameObject, t == typeof(Object) ? typeof(GameObject) : t);
			if (o == null) throw new FormatException("object '" + path + "' has no " + t.Name);
			return o;
		}

		object resource(string path, Type t)
		{
			Object o = Resources.Load(path);
			if (o == null) { warn("resource '" + path + "' not found"); return null; }
			Object adapted = Resources.adapt(o, t);
			if (adapted == null) warn("resource '" + path + "' is not a " + t.Name);
			return adapted;
		}
	}
}
