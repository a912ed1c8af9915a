// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public ScriptableObject() {
			Engine.RegisterAsset(this);
		}

		public static ScriptableObject CreateInstance(Type type) {
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) {
				Debug.LogError("Instance of " + (type == null ? "null" : type.Name) + " couldn't be created because it is not a ScriptableObject.");
				return null;
			}
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}

		public static T CreateInstance<T>() where T : ScriptableObject {
			return (T)CreateInstance(typeof(T));
		}
	}

	public class TextAsset : Object {
		internal TextAsset() {
		}
	}

	/// Loads what ships with the game under "Resources" beside the program: ScriptableObjects from
	/// "<path>.json", TextAssets from ".txt"/".json"/".bytes", and blank placeholders for art.
	public sealed class Resources {
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root {
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path) {
			return Load(path, null);
		}

		public static Object Load(string path, Type systemTypeInstance) {
			if (path == null) {
				return null;
			}
			string key = path + "|" + (systemTypeInstance == null ? "" : systemTypeInstance.FullName);
			Object cached;
			if (cache.TryGetValue(key, out cached) && (object)cached != null && !cached.destroyed) {
				return cached;
			}
			Object loaded = null;
			try {
				loaded = LoadUncached(path, systemTypeInstance);
			}
			catch (Exception e) {
				Debug.LogError("Resources.Load(\"" + path + "\"): " + e.Message);
			}
			if ((object)loaded != null) {
				cache[key] = loaded;
			}
			return loaded;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) {
			return Object.TypedArray(type, Engine.FindObjects(type, true));
		}

		internal static void ClearCache() {
			cache.Clear();
		}

		static string AssetName(string path) {
			int slash = path.LastIndexOf('/');
			return slash >= 0 ? path.Substring(slash + 1) : path;
		}

		static string FindFile(string path, params string[] extensions) {
			foreach (string ext in extensions) {
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file)) {
					return file;
				}
			}
			return null;
		}

		static Object LoadUncached(string path, Type type) {
			if (type == null) {
				string json = FindFile(path, ".json");
				if (json != null) {
					JsonNode node = JsonNode.Parse(File.ReadAllText(json));
					JsonObject obj = node as JsonObject;
					if (obj != null && obj.ContainsKey("$type")) {
						Type named = FindScriptableType((string)obj["$type"]);
						if (named != null) {
							return LoadScriptable(path, named, obj);
						}
					}
				}
				// With no type asked, only a ScriptableObject from JSON or a text asset is ever
				// returned, unlike Unity, which returns whatever asset lies at the path; art and
				// audio need their type passed.
				return LoadText(path);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				string json = FindFile(path, ".json");
				if (json == null) {
					return null;
				}
				JsonObject obj = JsonNode.Parse(File.ReadAllText(json)) as JsonObject;
				if (obj == null) {
					return null;
				}
				Type actual = type;
				if (obj.ContainsKey("$type")) {
					Type named = FindScriptableType((string)obj["$type"]);
					if (named != null && type.IsAssignableFrom(named)) {
						actual = named;
					}
				}
				return actual.IsAbstract ? null : LoadScriptable(path, actual, obj);
			}
			if (type == typeof(TextAsset)) {
				return LoadText(path);
			}
			if (type.IsAssignableFrom(typeof(TextAsset)) && FindFile(path, ".txt", ".json", ".bytes") != null) {
				return LoadText(path);
			}
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object) || type.IsAbstract) {
				// No prefabs ship with the stand-in.
				return null;
			}
			if (!typeof(Object).IsAssignableFrom(type)) {
				return null;
			}
			// Any other Object type gets a fresh blank object named after the last path segment
			// even when no file exists, unlike Unity, which returns null for a missing asset; Load
			// then caches it, so later calls share it.
			return Placeholder(path, type);
		}

		static Object Placeholder(string path, Type type) {
			Object placeholder;
			if (type == typeof(AudioClip)) {
				// 44100 samples at 44100 Hz in one channel makes a one-second clip.
				placeholder = AudioClip.Create(AssetName(path), 44100, 1, 44100, false);
			}
			else if (type == typeof(Texture2D)) {
				placeholder = new Texture2D();
			}
			else {
				placeholder = (Object)Activator.CreateInstance(type, true);
			}
			placeholder.name = AssetName(path);
			return placeholder;
		}

		static TextAsset LoadText(string path) {
			string file = FindFile(path, ".txt", ".json", ".bytes");
			if (file == null) {
				return null;
			}
			// Only the file's existence is checked and its contents are not read, unlike a Unity
			// TextAsset, which carries the file's text and bytes.
			TextAsset asset = new TextAsset();
			asset.name = AssetName(path);
			return asset;
		}

		static Type FindScriptableType(string name) {
			if (string.IsNullOrEmpty(name)) {
				return null;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = assembly.GetType(name, false);
				if (t == null) {
					foreach (Type candidate in SafeTypes(assembly)) {
						if (candidate.Name == name) {
							t = candidate;
							break;
						}
					}
				}
				if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) {
					return t;
				}
			}
			return null;
		}

		static Type[] SafeTypes(Assembly assembly) {
			try {
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e) {
				List<Type> types = new List<Type>();
				foreach (Type t in e.Types) {
					if (t != null) {
						types.Add(t);
					}
				}
				return types.ToArray();
			}
		}

		static JsonSerializerOptions options;

		static JsonSerializerOptions Options {
			get {
				if (options == null) {
					options = new JsonSerializerOptions();
					options.IncludeFields = true;
					options.PropertyNameCaseInsensitive = false;
					options.AllowTrailingCommas = true;
					options.ReadCommentHandling = JsonCommentHandling.Skip;
					options.NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals;
					options.Converters.Add(new JsonStringEnumConverter());
					options.Converters.Add(new AssetReferenceConverterFactory());
				}
				return options;
			}
		}

		static Object LoadScriptable(string path, Type type, JsonObject obj) {
			obj.Remove("$type");
			ScriptableObject so = (ScriptableObject)obj.Deserialize(type, Options);
			if ((object)so == null) {
				return null;
			}
			if (string.IsNullOrEmpty(so.name)) {
				so.name = AssetName(path);
			}
			return so;
		}

		/// A reference to another asset inside a JSON asset is written as its Resources path.
		class AssetReferenceConverterFactory : JsonConverterFactory {
			public override bool CanConvert(Type typeToConvert) {
				return typeof(Object).IsAssignableFrom(typeToConvert) && !typeof(ScriptableObject).IsAssignableFrom(typeToConvert);
			}

			public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) {
				return (JsonConverter)Activator.CreateInstance(typeof(AssetReferenceConverter<>).MakeGenericType(typeToConvert));
			}
		}

		class AssetReferenceConverter<T> : JsonConverter<T> where T : Object {
			public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
				if (reader.TokenType == JsonTokenType.String) {
					return Load(reader.GetString(), typeToConvert) as T;
				}
				reader.Skip();
				return null;
			}

			public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) {
				if ((object)value == null) {
					writer.WriteNullValue();
				}
				else {
					writer.WriteStringValue(value.name);
				}
			}
		}
	}
}
