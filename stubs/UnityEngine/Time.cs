// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;

namespace UnityEngine {
	public sealed class Time {
		static float s_time;
		static float s_deltaTime;
		static float s_unscaledDeltaTime;
		static float s_timeScale = 1f;
		static float s_realtime;
		static int s_frameCount;
		static float s_fixedDeltaTime = 0.02f;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static int frameCount { get { return s_frameCount; } }

		public static float timeScale {
			get { return s_timeScale; }
			set {
				if (value < 0) {
					throw new ArgumentException("Time.timeScale cannot be negative.");
				}
				s_timeScale = value;
			}
		}

		public static float fixedDeltaTime {
			get { return s_fixedDeltaTime; }
			set { s_fixedDeltaTime = value; }
		}

		internal static void Advance(float step) {
			s_unscaledDeltaTime = step;
			s_deltaTime = step * s_timeScale;
			s_time += s_deltaTime;
			s_realtime += step;
			s_frameCount++;
		}

		internal static void Reset() {
			s_time = 0;
			s_deltaTime = 0;
			s_unscaledDeltaTime = 0;
			s_timeScale = 1f;
			s_realtime = 0;
			s_frameCount = 0;
			s_fixedDeltaTime = 0.02f;
		}
	}
}
