// Stand-in for the Unity engine: PlayerPrefs kept in a JSON file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>The stored file: one entry per key, each holding one int, float or string.</summary>
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		const string FileName = "PlayerPrefs.json";
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static Store s_store;
		static string s_loadedFrom;

		/// <summary>Loaded on first use, and again when the host points persistentDataPath elsewhere.</summary>
		static Store Current
		{
			get {
				string path = FilePath;
				if (s_store == null || s_loadedFrom != path) {
					s_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), s_options) : new Store();
					s_loadedFrom = path;
				}
				return s_store;
			}
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath ?? "", FileName); } }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return Current.Ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v;
			return Current.Floats.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Current.Strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		/// <summary>
		/// Each setter here rewrites the whole file at once. Unity keeps changes in memory and
		/// writes them on Save or on a normal quit.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Current.Ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Current.Floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Current.Strings[key] = value; Save(); }

		public static bool HasKey(string key)
		{
			Store s = Current;
			return s.Ints.ContainsKey(key) || s.Floats.ContainsKey(key) || s.Strings.ContainsKey(key);
		}

		public static void DeleteKey(string key) { Remove(key); Save(); }

		public static void DeleteAll() { s_store = new Store(); s_loadedFrom = FilePath; Save(); }

		public static void Save()
		{
			Store s = Current;
			string path = FilePath;
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(path, JsonSerializer.Serialize(s, s_options));
		}

		static void Remove(string key)
		{
			Store s = Current;
			s.Ints.Remove(key);
			s.Floats.Remove(key);
			s.Strings.Remove(key);
		}
	}
}
