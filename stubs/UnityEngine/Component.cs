// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_gameObject;
		// Lifecycle bookkeeping done by the engine loop.
		internal bool awoken;
		internal bool onEnableSent;
		internal bool started;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return (object)m_gameObject == null ? null : m_gameObject.transform; } }

		public override string name {
			get { return (object)m_gameObject == null ? base.name : m_gameObject.name; }
			set {
				if ((object)m_gameObject != null) {
					m_gameObject.name = value;
				}
				else {
					base.name = value;
				}
			}
		}

		public string tag {
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public Component GetComponent(Type type) {
			return (object)m_gameObject == null ? null : m_gameObject.GetComponent(type);
		}

		public T GetComponent<T>() {
			return (object)m_gameObject == null ? default(T) : m_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return (object)m_gameObject == null ? default(T) : m_gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return (object)m_gameObject == null ? new T[0] : m_gameObject.GetComponentsInChildren<T>();
		}

		/// Whether the engine sends this component's per-frame messages: alive and on an active object.
		internal virtual bool IsRunning {
			get { return !destroyed && (object)m_gameObject != null && m_gameObject.activeInHierarchy; }
		}

		// Engine-side hooks for the built-in components (the scripts' messages are found by reflection).
		internal virtual void EngineAwake() {
		}

		internal virtual void EngineStart() {
		}

		internal virtual void EngineOnEnable() {
		}

		internal virtual void EngineOnDisable() {
		}

		// Lets a component copied by Instantiate drop state that must not be shared with the original.
		internal virtual void OnCloned() {
		}
	}

	public class Behaviour : Component {
		internal bool m_enabled = true;

		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) {
					return;
				}
				m_enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		internal override bool IsRunning {
			get { return m_enabled && base.IsRunning; }
		}
	}
}
