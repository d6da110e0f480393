// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// HasKey and DeleteAll, which Unity's PlayerPrefs has, are absent in this stub.
	/// </summary>
	public class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store;
		static string s_LoadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// Loaded from the file on first use, and again whenever the host points persistentDataPath elsewhere.
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (s_Store == null || s_LoadedFrom != path)
				{
					s_LoadedFrom = path;
					s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
				}
				return s_Store;
			}
		}

		internal static void Reload() { s_Store = null; }

		static void Remove(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		/// <summary>
		/// Each setter, and DeleteKey, writes the whole file at once in this stub, whereas Unity
		/// keeps changes in memory until Save or application quit.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

		public static void DeleteKey(string key) { Remove(key); Save(); }

		public static void Save()
		{
			string path = FilePath;
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(Data));
			File.Move(tmp, path, true);
		}
	}
}
