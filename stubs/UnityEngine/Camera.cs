// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// An orthographic camera looking along +Z from its position; its rotation is ignored.
	public sealed class Camera : Behaviour {
		bool m_orthographic = true;
		float m_orthographicSize = 5f;
		Color m_backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
		int m_cullingMask = -1;

		public bool orthographic {
			get { return m_orthographic; }
			set { m_orthographic = value; }
		}

		public float orthographicSize {
			get { return m_orthographicSize; }
			set { m_orthographicSize = value; }
		}

		/// <summary>
		/// Read-only here and always the screen's width over its height; Unity's aspect can also be
		/// set.
		/// </summary>
		public float aspect {
			get { return (float)Screen.width / (float)Screen.height; }
		}

		public Color backgroundColor {
			get { return m_backgroundColor; }
			set { m_backgroundColor = value; }
		}

		public int cullingMask {
			get { return m_cullingMask; }
			set { m_cullingMask = value; }
		}

		public static Camera main {
			get {
				foreach (Camera c in Engine.ComponentsOf<Camera>()) {
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") {
						return c;
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras {
			get {
				List<Camera> list = new List<Camera>();
				foreach (Camera c in Engine.ComponentsOf<Camera>()) {
					if (c.enabled && c.gameObject.activeInHierarchy) {
						list.Add(c);
					}
				}
				return list.ToArray();
			}
		}

		/// <summary>
		/// Always an orthographic mapping, even when orthographic is false; Unity uses a
		/// perspective projection then.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 eye = transform.position;
			float halfHeight = m_orthographicSize;
			float halfWidth = m_orthographicSize * aspect;
			float x = (position.x - eye.x) / halfWidth * (Screen.width * 0.5f) + Screen.width * 0.5f;
			float y = (position.y - eye.y) / halfHeight * (Screen.height * 0.5f) + Screen.height * 0.5f;
			return new Vector3(x, y, position.z - eye.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 eye = transform.position;
			float halfHeight = m_orthographicSize;
			float halfWidth = m_orthographicSize * aspect;
			float x = eye.x + (position.x - Screen.width * 0.5f) / (Screen.width * 0.5f) * halfWidth;
			float y = eye.y + (position.y - Screen.height * 0.5f) / (Screen.height * 0.5f) * halfHeight;
			return new Vector3(x, y, eye.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
			return new Ray(origin, Vector3.forward);
		}
	}

	public struct RaycastHit {
		internal Collider m_Collider;

		public Collider collider { get { return m_Collider; } }
	}

	public sealed class Physics {
		/// The nearest enabled collider of an active object whose world bounds the ray crosses; a
		/// collider scaled to nothing is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			bool hit = false;
			float best = float.PositiveInfinity;
			foreach (Collider c in Engine.ComponentsOf<Collider>()) {
				Vector3 size = c.bounds.size;
				if (!c.enabled || !c.gameObject.activeInHierarchy || size.x == 0f || size.y == 0f) {
					continue;
				}
				float d;
				if (c.bounds.IntersectRay(ray, out d) && d < best) {
					best = d;
					hit = true;
					hitInfo.m_Collider = c;
				}
			}
			return hit;
		}
	}

	public class Collider : Component {
		bool m_enabled = true;

		public bool enabled {
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// World bounds: the object's position and scale.
		public virtual Bounds bounds {
			get { return new Bounds(transform.position, Abs(transform.lossyScale)); }
		}

		internal static Vector3 Abs(Vector3 v) {
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}
	}

	public class BoxCollider : Collider {
		/// <summary>
		/// Nothing can set this, so it stays zero; Unity's BoxCollider has a settable center.
		/// </summary>
		Vector3 m_center = Vector3.zero;
		Vector3 m_size = Vector3.one;

		public Vector3 size {
			get { return m_size; }
			set { m_size = value; }
		}

		/// The rotation is ignored: position + center (scaled), size * lossyScale.
		public override Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(m_center, scale), Abs(Vector3.Scale(m_size, scale)));
			}
		}
	}
}
