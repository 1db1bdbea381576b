// Stand-in for Unity's PlayerPrefs: kept in one JSON file, read at first use and written on Save().
// The file is $UNITY_PLAYERPREFS, or PlayerPrefs.json in the working directory. As in Unity, a key
// holds one type: GetInt on a key set with SetFloat gives the default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

public static class PlayerPrefs {
	sealed class Store {
		public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
		public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
	}

	static Store store;

	static string FilePath {
		get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.json"); }
	}

	static Store Values {
		get {
			if (store == null) {
				store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
			}
			return store;
		}
	}

	/// <summary>Drops what is held, so the next use reads the file again.</summary>
	internal static void Reload() { store = null; }

	static void Forget(string key) {
		Values.ints.Remove(key);
		Values.floats.Remove(key);
		Values.strings.Remove(key);
	}

	public static void SetInt(string key, int value) { Forget(key); Values.ints[key] = value; }
	public static void SetFloat(string key, float value) { Forget(key); Values.floats[key] = value; }
	public static void SetString(string key, string value) { Forget(key); Values.strings[key] = value; }
	public static int GetInt(string key) { return GetInt(key, 0); }
	public static int GetInt(string key, int defaultValue) { return Values.ints.TryGetValue(key, out int v) ? v : defaultValue; }
	public static float GetFloat(string key) { return GetFloat(key, 0f); }
	public static float GetFloat(string key, float defaultValue) { return Values.floats.TryGetValue(key, out float v) ? v : defaultValue; }
	public static string GetString(string key) { return GetString(key, ""); }
	public static string GetString(string key, string defaultValue) { return Values.strings.TryGetValue(key, out string v) ? v : defaultValue; }

	public static void Save() {
		File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
	}
}

}
