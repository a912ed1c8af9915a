// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform {
		LinuxPlayer = 13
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

		public static int loadedLevel { get { return s_loadedLevel; } }
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Always LinuxPlayer, whatever the machine.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string persistentDataPath { get { return EngineHost.DataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(EngineHost.DataPath, "StreamingAssets"); } }

		public static void LoadLevel(int index) {
			if (Engine.inFrame || EngineHost.IsLoading) {
				pendingLevel = index;
			}
			else {
				EngineHost.LoadScene(index);
			}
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

		/// <summary>
		/// Only logs the URL; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) {
			Debug.Log("OpenURL: " + url);
		}
	}
}
