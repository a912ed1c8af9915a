// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform {
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage {
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		Unknown = 40,
		Hungarian = 18
	}

	public sealed class Application {
		internal class SceneEntry {
			internal int index;
			internal string name;
			internal Action build;
		}

		internal static Dictionary<int, SceneEntry> scenes = new Dictionary<int, SceneEntry>();
		static int s_loadedLevel;
		static string s_loadedLevelName = "";
		static int pendingLevel = -1;
		static string s_dataPath;
		static bool s_runInBackground;
		static int s_targetFrameRate = -1;

		public static int loadedLevel { get { return s_loadedLevel; } }
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string persistentDataPath { get { return EngineHost.DataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(EngineHost.DataPath, "StreamingAssets"); } }
		public static string dataPath { get { return EngineHost.DataPath; } }

		public static bool runInBackground {
			get { return s_runInBackground; }
			set { s_runInBackground = value; }
		}

		public static int targetFrameRate {
			get { return s_targetFrameRate; }
			set { s_targetFrameRate = value; }
		}

		public static SystemLanguage systemLanguage {
			get {
				string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				switch (lang) {
					case "de": return SystemLanguage.German;
					case "fr": return SystemLanguage.French;
					case "es": return SystemLanguage.Spanish;
					case "it": return SystemLanguage.Italian;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "pl": return SystemLanguage.Polish;
					case "cs": return SystemLanguage.Czech;
					case "sk": return SystemLanguage.Slovak;
					case "nl": return SystemLanguage.Dutch;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "zh": return SystemLanguage.Chinese;
					case "sv": return SystemLanguage.Swedish;
					case "da": return SystemLanguage.Danish;
					case "fi": return SystemLanguage.Finnish;
					case "nb":
					case "nn":
					case "no": return SystemLanguage.Norwegian;
					case "hu": return SystemLanguage.Hungarian;
					case "tr": return SystemLanguage.Turkish;
					case "uk": return SystemLanguage.Ukrainian;
					case "el": return SystemLanguage.Greek;
					default: return SystemLanguage.English;
				}
			}
		}

		public static void LoadLevel(int index) {
			if (Engine.inFrame || EngineHost.IsLoading) {
				pendingLevel = index;
			}
			else {
				EngineHost.LoadScene(index);
			}
		}

		public static void LoadLevel(string name) {
			foreach (SceneEntry entry in scenes.Values) {
				if (entry.name == name) {
					LoadLevel(entry.index);
					return;
				}
			}
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void ApplyPendingLoad() {
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				EngineHost.LoadScene(level);
			}
		}

		internal static void SetLoaded(int index, string name) {
			pendingLevel = -1;
			s_loadedLevel = index;
			s_loadedLevelName = name ?? "";
		}

		internal static void Reset() {
			pendingLevel = -1;
			s_loadedLevel = 0;
			s_loadedLevelName = "";
		}

		public static void Quit() {
			Engine.Broadcast("OnApplicationQuit", null, false);
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url) {
			Debug.Log("OpenURL: " + url);
		}
	}
}
