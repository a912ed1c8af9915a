// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Each GameObject registers itself with Engine and attaches its Transform when built, keeps
	/// its components in a list that lookups scan in order (skipping destroyed ones), and routes
	/// activation changes through Engine.ChangeHierarchy.
	/// </summary>
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool dontDestroyOnLoad;
		string m_tag = "Untagged";

		public GameObject(string name) {
			base.name = name;
			Engine.RegisterObject(this);
			m_transform = new Transform();
			Engine.AttachComponent(this, m_transform);
		}

		public Transform transform { get { return m_transform; } }

		public string tag {
			get { return m_tag; }
			set { m_tag = value ?? "Untagged"; }
		}

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy {
			get {
				if (destroyed || !m_activeSelf) {
					return false;
				}
				Transform parent = m_transform != null ? m_transform.parent : null;
				return (object)parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (destroyed || m_activeSelf == value) {
				return;
			}
			Engine.ChangeHierarchy(this, delegate { m_activeSelf = value; });
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component AddComponent(Type componentType) {
			return Engine.AddComponent(this, componentType);
		}

		public T AddComponent<T>() where T : Component {
			return (T)Engine.AddComponent(this, typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() {
			Component c = GetComponent(typeof(T));
			return (object)c == null ? default(T) : (T)(object)c;
		}

		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (!c.destroyed && c is T) {
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() {
			Component c = GetComponentInChildren(typeof(T));
			return (object)c == null ? default(T) : (T)(object)c;
		}

		public Component GetComponentInChildren(Type type) {
			if (activeInHierarchy) {
				Component c = GetComponent(type);
				if ((object)c != null) {
					return c;
				}
			}
			for (int i = 0; i < m_transform.childCount; i++) {
				Component c = m_transform.GetChild(i).gameObject.GetComponentInChildren(type);
				if ((object)c != null) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> list = new List<T>();
			CollectInChildren(list);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list) {
			if (activeInHierarchy) {
				list.AddRange(GetComponents<T>());
			}
			for (int i = 0; i < m_transform.childCount; i++) {
				m_transform.GetChild(i).gameObject.CollectInChildren(list);
			}
		}

		public static GameObject Find(string name) {
			return Engine.FindGameObject(name);
		}

		/// <summary>
		/// Tags are compared as plain strings, so a tag that was never defined just finds nothing
		/// and gives null, unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject go in Engine.Objects()) {
				if (go.activeInHierarchy && go.tag == tag) {
					return go;
				}
			}
			return null;
		}
	}
}
