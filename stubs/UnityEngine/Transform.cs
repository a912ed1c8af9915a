// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;
		Transform m_parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition {
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation {
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale {
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		/// <summary>
		/// Write-only here, unlike Unity, where the angles can also be read back; setting them
		/// replaces the local rotation with Quaternion.Euler of the value.
		/// </summary>
		public Vector3 localEulerAngles {
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Transform parent {
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root {
			get {
				Transform t = this;
				while ((object)t.m_parent != null) {
					t = t.m_parent;
				}
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			// An out-of-range index throws the list's ArgumentOutOfRangeException, unlike Unity,
			// which throws a UnityException for a child out of bounds.
			return children[index];
		}

		public void SetParent(Transform newParent, bool worldPositionStays) {
			if ((object)newParent == (object)m_parent) {
				return;
			}
			for (Transform t = newParent; (object)t != null; t = t.m_parent) {
				if ((object)t == this) {
					throw new UnityException("Cannot make a transform a child of itself or of its own children.");
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			Engine.ChangeHierarchy(gameObject, delegate {
				if ((object)m_parent != null) {
					m_parent.children.Remove(this);
				}
				m_parent = newParent;
				if ((object)newParent != null) {
					newParent.children.Add(this);
				}
			});
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				if ((object)newParent == null) {
					m_localScale = worldScale;
				}
				else {
					Vector3 ps = newParent.lossyScale;
					m_localScale = new Vector3(SafeDivide(worldScale.x, ps.x), SafeDivide(worldScale.y, ps.y), SafeDivide(worldScale.z, ps.z));
				}
			}
		}

		// Parents a freshly made clone without the activation bookkeeping (it has had no messages yet).
		internal void SetParentSilently(Transform newParent) {
			m_parent = newParent;
			newParent.children.Add(this);
		}

		// Detaches without the activation bookkeeping (used when the object is destroyed).
		internal void DetachForDestroy() {
			if ((object)m_parent != null) {
				m_parent.children.Remove(this);
				m_parent = null;
			}
		}

		static float SafeDivide(float a, float b) {
			return b == 0 ? 0 : a / b;
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = m_localRotation * Vector3.Scale(m_localScale, p) + m_localPosition;
			return (object)m_parent == null ? local : m_parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 inParent = (object)m_parent == null ? p : m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
			return new Vector3(SafeDivide(v.x, m_localScale.x), SafeDivide(v.y, m_localScale.y), SafeDivide(v.z, m_localScale.z));
		}

		public void LookAt(Transform target) {
			if ((object)target == null) {
				return;
			}
			Vector3 d = target.position - position;
			if (d.sqrMagnitude > 0) {
				rotation = Quaternion.LookRotation(d, Vector3.up);
			}
		}

		public Transform Find(string name) {
			if (name == null) {
				return null;
			}
			Transform current = this;
			foreach (string part in name.Split('/')) {
				if (part.Length == 0) {
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.children) {
					if (child.name == part) {
						next = child;
						break;
					}
				}
				if ((object)next == null) {
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) {
			return Find(name);
		}

		public IEnumerator GetEnumerator() {
			return new List<Transform>(children).GetEnumerator();
		}
	}
}
