// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections;

namespace UnityEngine {
	public class UnityException : Exception {
		public UnityException(string message) : base(message) {
		}
	}

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object waitFor;
		internal float resumeTime;
		internal int lastStepFrame;

		internal Coroutine() {
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_Seconds;

		public WaitForSeconds(float seconds) {
			m_Seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) {
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class SerializeField : Attribute {
	}

	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Movie" };

		public static int NameToLayer(string layerName) {
			for (int i = 0; i < names.Length; i++) {
				if (names[i] != null && names[i] == layerName) {
					return i;
				}
			}
			return -1;
		}
	}

	public enum CursorMode {
		Auto = 0
	}

	public sealed class Cursor {
		/// <summary>
		/// Ignores its arguments and changes nothing, unlike Unity, which sets the cursor image.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) {
		}
	}

	public enum FullScreenMovieControlMode {
		CancelOnInput = 2,
		Hidden = 3
	}

	public sealed class Handheld {
		/// <summary>
		/// Plays nothing and returns true, unlike Unity, which plays the movie full screen on
		/// handheld devices.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) {
			return true;
		}
	}
}
