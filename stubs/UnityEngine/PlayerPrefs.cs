// Stand-in for the Unity engine: PlayerPrefs kept in memory, loaded lazily from <persistentDataPath>/prefs.json and written by Save().
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Keeps preferences in memory in a dictionary filled on first access from prefs.json under
	/// persistentDataPath, where each key holds an int, float or string. Save writes every key back
	/// in ordinal order, and unload drops the dictionary so the next access reads the file again.
	/// </summary>
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		internal static void unload() { s_values = null; }

		static Dictionary<string, object> values
		{
			get
			{
				if (s_values == null) load();
				return s_values;
			}
		}

		static void load()
		{
			s_values = new Dictionary<string, object>();
			string path = file;
			if (!File.Exists(path)) return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						JsonElement v;
						if (p.Value.TryGetProperty("int", out v)) s_values[p.Name] = v.GetInt32();
						else if (p.Value.TryGetProperty("float", out v)) s_values[p.Name] = v.GetSingle();
						else if (p.Value.TryGetProperty("string", out v)) s_values[p.Name] = v.GetString() ?? "";
					}
				}
			}
			catch (Exception e)
			{
				Engine.report("Error: [prefs] cannot read " + path + ": " + e.Message);
			}
		}

		public static void Save()
		{
			string path = file;
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				List<string> keys = new List<string>(values.Keys);
				keys.Sort(StringComparer.Ordinal);
				using (FileStream fs = File.Create(path))
				using (Utf8JsonWriter w = new Utf8JsonWriter(fs, new JsonWriterOptions { Indented = true }))
				{
					w.WriteStartObject();
					foreach (string k in keys)
					{
						object v = s_values[k];
						w.WriteStartObject(k);
						if (v is int) w.WriteNumber("int", (int)v);
						else if (v is float) w.WriteNumber("float", (float)v);
						else w.WriteString("string", (string)v);
						w.WriteEndObject();
					}
					w.WriteEndObject();
				}
			}
			catch (Exception e)
			{
				Engine.report("Error: [prefs] cannot write " + path + ": " + e.Message);
			}
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
	}
}
