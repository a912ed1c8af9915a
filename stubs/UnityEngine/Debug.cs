// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;

namespace UnityEngine {
	/// Prints to standard output: Log as is, warnings, errors and exceptions with a prefix.
	public sealed class Debug {
		static readonly object consoleLock = new object();

		static void Write(string text) {
			lock (consoleLock) {
				Console.Out.WriteLine(text);
				Console.Out.Flush();
			}
		}

		static string Text(object message) {
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message) {
			Write(Text(message));
		}

		public static void LogWarning(object message) {
			Write("Warning: " + Text(message));
		}

		public static void LogWarning(object message, Object context) {
			Write("Warning: " + Text(message));
		}

		public static void LogError(object message) {
			Write("Error: " + Text(message));
		}

		/// Prints "Exception: <type>: <message>" and the first line of the stack trace.
		public static void LogException(Exception exception) {
			if (exception == null) {
				Write("Exception: Null");
				return;
			}
			string text = "Exception: " + exception.GetType().Name + ": " + exception.Message;
			string stack = exception.StackTrace;
			if (!string.IsNullOrEmpty(stack)) {
				string first = stack.Split('\n')[0].Trim();
				if (first.Length > 0) {
					text += Environment.NewLine + "  " + first;
				}
			}
			Write(text);
		}
	}

	public sealed class GUI {
		static Matrix4x4 s_matrix = Matrix4x4.identity;

		public static Matrix4x4 matrix {
			get { return s_matrix; }
			set { s_matrix = value; }
		}

		public static bool Button(Rect position, string text) {
			return false;
		}
	}

	public sealed class GUILayout {
		public static void Label(string text) {
		}

		public static bool Button(string text) {
			return false;
		}
	}

	public sealed class Screen {
		static int s_width = 1280;
		static int s_height = 720;
		static bool s_showCursor = true;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }

		public static bool showCursor {
			get { return s_showCursor; }
			set { s_showCursor = value; }
		}
	}
}
