// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	/// Kept in "PlayerPrefs.json" in the data folder: written on every change, read when the folder is set.
	public sealed class PlayerPrefs {
		const string FileName = "PlayerPrefs.json";

		// Values are int, float or string, as in Unity.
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
						else if (pair.Value is float) {
							w.WriteString("type", "float");
							w.WriteNumber("value", (float)pair.Value);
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
						if (e.ValueKind == JsonValueKind.Object) {
							string type = e.TryGetProperty("type", out JsonElement t) ? t.GetString() : "string";
							JsonElement v = e.GetProperty("value");
							if (type == "int") {
								values[p.Name] = v.GetInt32();
							}
							else if (type == "float") {
								values[p.Name] = v.GetSingle();
							}
							else {
								values[p.Name] = v.GetString();
							}
						}
						else if (e.ValueKind == JsonValueKind.String) {
							values[p.Name] = e.GetString();
						}
						else if (e.ValueKind == JsonValueKind.Number) {
							int i;
							if (e.TryGetInt32(out i)) {
								values[p.Name] = i;
							}
							else {
								values[p.Name] = e.GetSingle();
							}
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
