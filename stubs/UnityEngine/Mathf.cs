// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;

namespace UnityEngine {
	public struct Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180.0);

		public static float Abs(float f) { return Math.Abs(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }

		public static float Clamp(float value, float min, float max) {
			if (value < min) {
				value = min;
			}
			else if (value > max) {
				value = max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max) {
			if (value < min) {
				value = min;
			}
			else if (value > max) {
				value = max;
			}
			return value;
		}

		public static float Clamp01(float value) {
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}

		public static float Repeat(float t, float length) {
			// Unlike Unity, which clamps this result to the range 0 to length, the stub returns it
			// unclamped, so float rounding can leave it slightly outside that range.
			return t - (float)Math.Floor(t / length) * length;
		}

		public static float PingPong(float t, float length) {
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}

		public static bool Approximately(float a, float b) {
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
		}
	}

	public sealed class Random {
		static System.Random generator = new System.Random();

		public static int Range(int min, int max) {
			if (max <= min) {
				return min;
			}
			return generator.Next(min, max);
		}
	}

	public struct Bounds {
		Vector3 m_center;
		Vector3 m_extents;

		public Bounds(Vector3 center, Vector3 size) {
			m_center = center;
			m_extents = size * 0.5f;
		}

		public Vector3 size { get { return m_extents * 2f; } }
		public Vector3 min { get { return m_center - m_extents; } }
		public Vector3 max { get { return m_center + m_extents; } }

		public bool IntersectRay(Ray ray, out float distance) {
			// Slab test; the distance is where the ray enters the box (0 when it starts inside).
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 o = ray.origin;
			Vector3 d = ray.direction;
			double tmin = double.NegativeInfinity;
			double tmax = double.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-12) {
					if (o[i] < lo[i] || o[i] > hi[i]) {
						distance = 0;
						return false;
					}
				}
				else {
					double t1 = (lo[i] - o[i]) / d[i];
					double t2 = (hi[i] - o[i]) / d[i];
					if (t1 > t2) {
						double tmp = t1;
						t1 = t2;
						t2 = tmp;
					}
					tmin = Math.Max(tmin, t1);
					tmax = Math.Min(tmax, t2);
					if (tmin > tmax) {
						distance = 0;
						return false;
					}
				}
			}
			if (tmax < 0) {
				distance = 0;
				return false;
			}
			distance = (float)Math.Max(tmin, 0);
			return true;
		}

		public override string ToString() {
			return string.Format("Center: {0}, Extents: {1}", m_center, m_extents);
		}
	}

	public struct Ray {
		Vector3 m_origin;
		Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction) {
			m_origin = origin;
			m_direction = direction.normalized;
		}

		public Vector3 origin { get { return m_origin; } }
		public Vector3 direction { get { return m_direction; } }

		public override string ToString() {
			return string.Format("Origin: {0}, Dir: {1}", m_origin, m_direction);
		}
	}
}
