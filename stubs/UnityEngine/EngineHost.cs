// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
// Not Unity API: what the console host calls to play the engine's part.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class EngineHost {
		static string s_dataPath = "";
		static float s_frameStep = 1f / 60f;

		/// The data folder (Application.persistentDataPath, PlayerPrefs.json, StreamingAssets). Created if missing.
		public static string DataPath {
			get { return s_dataPath; }
			set {
				s_dataPath = value ?? "";
				if (s_dataPath.Length > 0) {
					Directory.CreateDirectory(s_dataPath);
				}
				PlayerPrefs.Load();
			}
		}

		public static bool QuitRequested { get; set; }

		/// Live objects, in creation order.
		public static IEnumerable<GameObject> AllObjects { get { return Engine.Objects(); } }

		/// Registers the builder that creates scene `index` (what Application.LoadLevel runs).
		public static void RegisterScene(int index, string name, Action build) {
			Application.SceneEntry entry = new Application.SceneEntry();
			entry.index = index;
			entry.name = name;
			entry.build = build;
			Application.scenes[index] = entry;
		}

		/// Loads a scene at once: destroys the scene's objects (not the DontDestroyOnLoad ones), runs the builder
		/// with Awake/OnEnable held back until it returns, then sends them in creation order.
		public static void LoadScene(int index) {
			Application.SceneEntry entry;
			if (!Application.scenes.TryGetValue(index, out entry)) {
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (Engine.inFrame) {
				throw new InvalidOperationException("LoadScene called inside a frame; use Application.LoadLevel.");
			}
			if (loading) {
				// Asked for by a script's Awake/OnEnable while a scene loads: done right after this load.
				Application.LoadLevel(index);
				return;
			}
			loading = true;
			try {
				Engine.FlushDestroys();
				Engine.DestroyScene(false);
				Application.SetLoaded(entry.index, entry.name);
				Engine.BuildScene(entry.build);
			}
			finally {
				loading = false;
			}
			Application.ApplyPendingLoad();
		}

		static bool loading;

		internal static bool IsLoading { get { return loading; } }

		public static void Frame() {
			Engine.Frame(s_frameStep);
		}

		public static void RunFrames(int n) {
			for (int i = 0; i < n; i++) {
				Frame();
			}
		}

		/// Runs Ceiling(seconds / FrameStep) frames (unscaled, so it ends while timeScale is 0 too).
		public static void RunFor(float seconds) {
			int n = (int)Math.Ceiling(seconds / s_frameStep - 1e-4);
			RunFrames(Math.Max(0, n));
		}

		public static void KeyDown(KeyCode key) {
			Input.QueueKey(key, true);
		}

		public static void KeyUp(KeyCode key) {
			Input.QueueKey(key, false);
		}

		public static void TouchBegin(int fingerId, Vector2 screenPosition) {
			Input.QueueTouch(fingerId, screenPosition, true);
		}

		public static void TouchEnd(int fingerId) {
			Input.QueueTouch(fingerId, Vector2.zero, false);
		}

		public static void ApplicationPause(bool paused) {
			Engine.Broadcast("OnApplicationPause", paused, true);
		}

		public static void ApplicationFocus(bool focused) {
			Engine.Broadcast("OnApplicationFocus", focused, true);
		}

		public static void Quit() {
			Application.Quit();
		}

		/// Destroys every object (DontDestroyOnLoad ones too) and resets time, input, pending loads and
		/// QuitRequested; scene registrations stay.
		public static void Reset() {
			loading = false;
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Resources.ClearCache();
			QuitRequested = false;
		}
	}
}
