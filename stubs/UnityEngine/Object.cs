// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextInstanceId = 1;

		int instanceId;
		string objectName;
		internal bool destroyed;
		internal bool destroyQueued;

		public Object() {
			instanceId = nextInstanceId++;
			objectName = "";
		}

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal void NewInstanceId() {
			instanceId = nextInstanceId++;
		}

		public static void Destroy(Object obj) {
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if ((object)go == null) {
				Component c = target as Component;
				if ((object)c != null) {
					go = c.gameObject;
				}
			}
			if ((object)go != null && !go.destroyed) {
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		public static Object Instantiate(Object original) {
			if ((object)original == null || original.destroyed) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			return Engine.Instantiate(original);
		}

		public static Object[] FindObjectsOfType(Type type) {
			return TypedArray(type, Engine.FindObjects(type, false));
		}

		/// The objects in an array of the asked type, so that `as T[]` casts work as in Unity.
		internal static Object[] TypedArray(Type type, List<Object> found) {
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) {
				array.SetValue(found[i], i);
			}
			if (array is Object[]) {
				return (Object[])array;
			}
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() {
			List<Object> found = Engine.FindObjects(typeof(T), false);
			return found.Count > 0 ? (T)(object)found[0] : default(T);
		}

		public override bool Equals(object other) {
			Object o = other as Object;
			if ((object)o == null && other != null) {
				return false;
			}
			return CompareObjects(this, o);
		}

		public override int GetHashCode() {
			return instanceId;
		}

		static bool CompareObjects(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull && bNull) {
				return true;
			}
			if (aNull || bNull) {
				return false;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y) {
			return CompareObjects(x, y);
		}

		public static bool operator !=(Object x, Object y) {
			return !CompareObjects(x, y);
		}
	}
}
