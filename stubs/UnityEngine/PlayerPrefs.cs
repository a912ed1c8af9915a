// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	/// Kept in "PlayerPrefs.json" in the data folder: written on every change, read when the folder is set.
	public sealed class PlayerPrefs {
		const string FileName = "PlayerPrefs.json";

		// Values are int or string (nothing sets a float).
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) {
			values[key] = value;
			Write();
		}

		public static int GetInt(string key) {
			object v;
			if (values.TryGetValue(key, out v) && v is int) {
				return (int)v;
			}
			return 0;
		}

		public static void SetString(string key, string value) {
			values[key] = value ?? "";
			Write();
		}

		public static string GetString(string key, string defaultValue) {
			object v;
			if (values.TryGetValue(key, out v) && v is string) {
				return (string)v;
			}
			return defaultValue;
		}

		static string FilePath {
			get {
				string dir = EngineHost.DataPath;
				return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, FileName);
			}
		}

		static void Write() {
			string path = FilePath;
			if (path == null) {
				return;
			}
			// Each entry keeps its type: {"key": {"type": "int", "value": 3}}.
			using (FileStream stream = File.Create(path)) {
				using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true })) {
					w.WriteStartObject();
					foreach (KeyValuePair<string, object> pair in values) {
						w.WriteStartObject(pair.Key);
						if (pair.Value is int) {
							w.WriteString("type", "int");
							w.WriteNumber("value", (int)pair.Value);
						}
						else {
							w.WriteString("type", "string");
							w.WriteString("value", (string)pair.Value);
						}
						w.WriteEndObject();
					}
					w.WriteEndObject();
				}
			}
		}

		internal static void Load() {
			values.Clear();
			string path = FilePath;
			if (path == null || !File.Exists(path)) {
				return;
			}
			try {
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path))) {
					foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
						JsonElement e = p.Value;
						JsonElement v = e.GetProperty("value");
						if (e.GetProperty("type").GetString() == "int") {
							values[p.Name] = v.GetInt32();
						}
						else {
							values[p.Name] = v.GetString();
						}
					}
				}
			}
			catch (Exception e) {
				Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
			}
		}
	}
}
