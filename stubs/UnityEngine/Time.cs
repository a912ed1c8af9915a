// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;

namespace UnityEngine {
	public sealed class Time {
		static float s_time;
		static float s_deltaTime;
		static float s_timeScale = 1f;
		static float s_realtime;
		static int s_frameCount;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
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

		internal static void Advance(float step) {
			s_deltaTime = step * s_timeScale;
			s_time += s_deltaTime;
			s_realtime += step;
			s_frameCount++;
		}

		internal static void Reset() {
			s_time = 0;
			s_deltaTime = 0;
			s_timeScale = 1f;
			s_realtime = 0;
			s_frameCount = 0;
		}
	}
}
