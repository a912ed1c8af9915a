// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
// The engine's inside: the live objects, the lifecycle messages, invokes, coroutines and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		static List<GameObject> objects = new List<GameObject>();
		static List<Component> components = new List<Component>();
		static List<ScriptableObject> assets = new List<ScriptableObject>();
		static List<Object> pendingDestroy = new List<Object>();
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static bool building;
		internal static bool inFrame;

		class InvokeEntry {
			internal MonoBehaviour owner;
			internal string methodName;
			internal float time;
			internal bool cancelled;
		}

		// ------------------------------------------------------------------ registry

		internal static void RegisterObject(GameObject go) {
			objects.Add(go);
		}

		internal static void RegisterAsset(ScriptableObject asset) {
			assets.Add(asset);
		}

		internal static List<GameObject> Objects() {
			List<GameObject> list = new List<GameObject>(objects.Count);
			foreach (GameObject go in objects) {
				if (!go.destroyed) {
					list.Add(go);
				}
			}
			return list;
		}

		internal static List<Component> Components() {
			List<Component> list = new List<Component>(components.Count);
			foreach (Component c in components) {
				if (!c.destroyed) {
					list.Add(c);
				}
			}
			return list;
		}

		internal static List<T> ComponentsOf<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in components) {
				T t = c as T;
				if ((object)t != null && !c.destroyed) {
					list.Add(t);
				}
			}
			return list;
		}

		internal static List<Object> FindObjects(Type type, bool includeInactive) {
			List<Object> found = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject))) {
				foreach (GameObject go in objects) {
					if (!go.destroyed && (includeInactive || go.activeInHierarchy)) {
						found.Add(go);
					}
				}
			}
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || c.gameObject.activeInHierarchy)) {
					found.Add(c);
				}
			}
			foreach (ScriptableObject a in assets) {
				if (!a.destroyed && type.IsInstanceOfType(a)) {
					found.Add(a);
				}
			}
			return found;
		}

		internal static GameObject FindGameObject(string path) {
			if (string.IsNullOrEmpty(path)) {
				return null;
			}
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in objects) {
				if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) {
					continue;
				}
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0; i--) {
					t = t.parent;
					if ((object)t == null || t.name != parts[i]) {
						match = false;
						break;
					}
				}
				if (match && rooted && (object)t.parent != null) {
					match = false;
				}
				if (match) {
					return go;
				}
			}
			return null;
		}

		// ------------------------------------------------------------------ components and lifecycle

		internal static void AttachComponent(GameObject go, Component c) {
			c.m_gameObject = go;
			go.components.Add(c);
			components.Add(c);
		}

		internal static Component AddComponent(GameObject go, Type type) {
			if (go.destroyed) {
				throw new UnityException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			}
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) {
				Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.Name));
				return null;
			}
			if (type == typeof(Transform)) {
				return go.transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (req.m_Type0 != null && (object)go.GetComponent(req.m_Type0) == null) {
					AddComponent(go, req.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(go, c);
			if (!building && go.activeInHierarchy) {
				Activate(c);
			}
			return c;
		}

		static bool EnabledFlag(Component c) {
			Behaviour b = c as Behaviour;
			return (object)b == null || b.m_enabled;
		}

		/// Awake (once) then OnEnable, for a component whose object is active in the hierarchy.
		internal static void Activate(Component c) {
			if (c.destroyed || !c.gameObject.activeInHierarchy) {
				return;
			}
			if (!c.awoken) {
				c.awoken = true;
				c.EngineAwake();
				SendLifecycle(c, "Awake");
			}
			if (!c.destroyed && EnabledFlag(c) && !c.onEnableSent && c.gameObject.activeInHierarchy) {
				c.onEnableSent = true;
				c.EngineOnEnable();
				SendLifecycle(c, "OnEnable");
			}
		}

		/// <summary>
		/// Only the built-in hook runs, so scripts never get an OnDisable message here; Unity sends
		/// it when a script is disabled, its object is deactivated or it is destroyed.
		/// </summary>
		internal static void Deactivate(Component c) {
			if (c.onEnableSent) {
				c.onEnableSent = false;
				c.EngineOnDisable();
			}
		}

		internal static void EnabledChanged(Behaviour b) {
			if (b.destroyed || !b.awoken || building) {
				return;
			}
			if (b.m_enabled) {
				Activate(b);
			}
			else {
				Deactivate(b);
			}
		}

		static void CollectSubtree(GameObject go, List<GameObject> list) {
			list.Add(go);
			foreach (Transform child in go.transform.children) {
				CollectSubtree(child.gameObject, list);
			}
		}

		/// Runs a change of activation or parenting and sends the messages for what it switched on or off.
		internal static void ChangeHierarchy(GameObject root, Action change) {
			if ((object)root == null || (object)root.transform == null) {
				change();
				return;
			}
			List<GameObject> subtree = new List<GameObject>();
			CollectSubtree(root, subtree);
			bool[] before = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++) {
				before[i] = subtree[i].activeInHierarchy;
			}
			change();
			for (int i = 0; i < subtree.Count; i++) {
				GameObject go = subtree[i];
				bool after = go.activeInHierarchy;
				if (before[i] == after || go.destroyed) {
					continue;
				}
				if (after) {
					if (!building) {
						foreach (Component c in go.components.ToArray()) {
							Activate(c);
						}
					}
				}
				else {
					foreach (Component c in go.components.ToArray()) {
						Deactivate(c);
						MonoBehaviour mb = c as MonoBehaviour;
						if ((object)mb != null) {
							StopOwned(mb);
						}
					}
				}
			}
		}

		// ------------------------------------------------------------------ destruction

		internal static void Destroy(Object obj) {
			if ((object)obj == null || obj.destroyed || obj.destroyQueued) {
				return;
			}
			if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			obj.destroyQueued = true;
			if (inFrame) {
				pendingDestroy.Add(obj);
			}
			else {
				DestroyNow(obj);
			}
		}

		internal static void FlushDestroys() {
			while (pendingDestroy.Count > 0) {
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) {
					DestroyNow(o);
				}
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if ((object)go != null) {
				List<GameObject> subtree = new List<GameObject>();
				CollectSubtree(go, subtree);
				foreach (GameObject g in subtree) {
					g.destroyQueued = true;
				}
				foreach (GameObject g in subtree) {
					foreach (Component c in g.components.ToArray()) {
						Deactivate(c);
					}
				}
				foreach (GameObject g in subtree) {
					foreach (Component c in g.components.ToArray()) {
						EndComponent(c);
					}
				}
				go.transform.DetachForDestroy();
				foreach (GameObject g in subtree) {
					g.destroyed = true;
					objects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if ((object)comp != null) {
				Deactivate(comp);
				EndComponent(comp);
				if ((object)comp.gameObject != null) {
					comp.gameObject.components.Remove(comp);
				}
				return;
			}
			obj.destroyed = true;
			ScriptableObject so = obj as ScriptableObject;
			if ((object)so != null) {
				assets.Remove(so);
			}
		}

		static void EndComponent(Component c) {
			if (c.destroyed) {
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) {
				StopOwned(mb);
				if (c.awoken) {
					SendLifecycle(c, "OnDestroy");
				}
			}
			c.destroyed = true;
			components.Remove(c);
		}

		static void StopOwned(MonoBehaviour mb) {
			StopCoroutines(mb, null, null);
			CancelInvokes(mb, null);
		}

		// ------------------------------------------------------------------ Instantiate

		internal static Object Instantiate(Object original) {
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if ((object)go == null && (object)comp == null) {
				Object copy = (Object)CloneObject(original);
				copy.name = original.name + "(Clone)";
				ScriptableObject so = copy as ScriptableObject;
				if ((object)so != null) {
					RegisterAsset(so);
				}
				return copy;
			}
			GameObject source = (object)go != null ? go : comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> newComponents = new List<Component>();
			GameObject clone = CloneHierarchy(source, null, map, newComponents);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = source.transform.position;
			clone.transform.localRotation = source.transform.rotation;
			foreach (Component c in newComponents) {
				RemapFields(c, map);
			}
			if (!building) {
				foreach (Component c in newComponents) {
					if (!c.destroyed && c.gameObject.activeInHierarchy) {
						Activate(c);
					}
				}
			}
			if ((object)comp != null) {
				return map[comp] as Object;
			}
			return clone;
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> newComponents) {
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.m_activeSelf = source.m_activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			if ((object)parent != null) {
				clone.transform.SetParentSilently(parent);
			}
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component copy = (Component)CloneObject(c);
				copy.awoken = false;
				copy.onEnableSent = false;
				copy.started = false;
				copy.destroyQueued = false;
				copy.OnCloned();
				AttachComponent(clone, copy);
				map[c] = copy;
				newComponents.Add(copy);
			}
			foreach (Transform child in source.transform.children.ToArray()) {
				CloneHierarchy(child.gameObject, clone.transform, map, newComponents);
			}
			return clone;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object CloneObject(Object original) {
			// MemberwiseClone copies every field, private and non-serialized ones too, and leaves
			// any referenced object that RemapFields does not map shared with the original;
			// Unity's Instantiate copies only serialized fields and gives the others their
			// defaults.
			Object copy = (Object)memberwiseClone.Invoke(original, null);
			copy.NewInstanceId();
			return copy;
		}

		static void RemapFields(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.FieldType.IsValueType || f.FieldType == typeof(string)) {
						continue;
					}
					object value = f.GetValue(c);
					if (value == null) {
						continue;
					}
					Object o = value as Object;
					if ((object)o != null) {
						Object mapped;
						if (map.TryGetValue(o, out mapped)) {
							f.SetValue(c, mapped);
						}
						continue;
					}
					Array array = value as Array;
					if (array != null && array.Rank == 1) {
						Array copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++) {
							Object e = copy.GetValue(i) as Object;
							Object mapped;
							if ((object)e != null && map.TryGetValue(e, out mapped)) {
								copy.SetValue(mapped, i);
							}
						}
						f.SetValue(c, copy);
						continue;
					}
					IList list = value as IList;
					if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
						IList copy = (IList)Activator.CreateInstance(value.GetType());
						foreach (object item in list) {
							Object e = item as Object;
							Object mapped;
							copy.Add((object)e != null && map.TryGetValue(e, out mapped) ? mapped : item);
						}
						f.SetValue(c, copy);
					}
				}
			}
		}

		// ------------------------------------------------------------------ messages

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount) {
			(Type, string, int) key = (type, name, parameterCount);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) {
				return found;
			}
			found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount) {
						found = m;
						break;
					}
				}
			}
			methodCache[key] = found;
			return found;
		}

		/// Calls a method, printing what it throws the way Unity does; returns the method's result.
		internal static object Call(object target, MethodInfo method, object[] args) {
			try {
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e) {
				Debug.LogException(e);
				return null;
			}
		}

		internal static void SendLifecycle(Component c, string message) {
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null) {
				return;
			}
			MethodInfo m = FindMethod(c.GetType(), message, 0);
			if (m != null) {
				Call(c, m, null);
			}
		}

		static void SendWithArgument(MonoBehaviour mb, string message, object arg) {
			MethodInfo m = FindMethod(mb.GetType(), message, 1);
			if (m != null && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) {
				Call(mb, m, new object[] { arg });
			}
		}

		internal static void Broadcast(string message, object arg, bool withArgument) {
			foreach (Component c in Components()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) {
					continue;
				}
				if (withArgument) {
					SendWithArgument(mb, message, arg);
				}
				else {
					SendLifecycle(mb, message);
				}
			}
		}

		// ------------------------------------------------------------------ invokes

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay) {
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.methodName = methodName;
			e.time = Time.time + delay;
			invokes.Add(e);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName) {
			for (int i = invokes.Count - 1; i >= 0; i--) {
				InvokeEntry e = invokes[i];
				if ((object)e.owner == owner && (methodName == null || e.methodName == methodName)) {
					e.cancelled = true;
					invokes.RemoveAt(i);
				}
			}
		}

		static void RunInvokes() {
			foreach (InvokeEntry e in invokes.ToArray()) {
				if (e.cancelled) {
					continue;
				}
				if (e.owner.destroyed) {
					invokes.Remove(e);
					continue;
				}
				if (Time.time < e.time) {
					continue;
				}
				invokes.Remove(e);
				MethodInfo m = FindMethod(e.owner.GetType(), e.methodName, 0);
				if (m == null) {
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
					continue;
				}
				Call(e.owner, m, null);
			}
		}

		// ------------------------------------------------------------------ coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null) {
				throw new NullReferenceException("routine is null");
			}
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = methodName;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool hasValue) {
			MethodInfo m = FindMethod(owner.GetType(), methodName, 1);
			object[] args = new object[] { value };
			if (m == null || !hasValue && FindMethod(owner.GetType(), methodName, 0) != null) {
				m = FindMethod(owner.GetType(), methodName, 0);
				args = null;
			}
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Call(owner, m, args) as IEnumerator;
			if (routine == null) {
				return null;
			}
			return StartCoroutine(owner, routine, methodName);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine) {
			for (int i = coroutines.Count - 1; i >= 0; i--) {
				Coroutine co = coroutines[i];
				if ((object)co.owner != owner) {
					continue;
				}
				bool all = methodName == null && routine == null;
				if (all || methodName != null && co.methodName == methodName || routine != null && co.routine == routine) {
					co.done = true;
					coroutines.RemoveAt(i);
				}
			}
		}

		static void Step(Coroutine co) {
			co.lastStepFrame = Time.frameCount;
			bool more;
			try {
				more = co.routine.MoveNext();
			}
			catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (co.done) {
				return;
			}
			if (!more) {
				Finish(co);
				return;
			}
			object yielded = co.routine.Current;
			co.waitFor = yielded;
			WaitForSeconds wait = yielded as WaitForSeconds;
			if (wait != null) {
				co.resumeTime = Time.time + wait.m_Seconds;
				return;
			}
			IEnumerator nested = yielded as IEnumerator;
			if (nested != null) {
				co.waitFor = StartCoroutine(co.owner, nested, null);
			}
		}

		static void Finish(Coroutine co) {
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine waiting in coroutines.ToArray()) {
				if (!waiting.done && waiting.waitFor == co) {
					waiting.waitFor = null;
					Step(waiting);
				}
			}
		}

		static bool OwnerRunning(Coroutine co) {
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
				co.done = true;
				coroutines.Remove(co);
				return false;
			}
			return true;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || !OwnerRunning(co) || co.lastStepFrame == Time.frameCount) {
					continue;
				}
				object w = co.waitFor;
				if (w is WaitForSeconds) {
					if (Time.time >= co.resumeTime) {
						Step(co);
					}
					continue;
				}
				Coroutine inner = w as Coroutine;
				if (inner != null) {
					if (inner.done) {
						Step(co);
					}
					continue;
				}
				// Any other yielded value, null included, resumes here on the next frame whatever
				// its type; in Unity, WaitForEndOfFrame resumes at the end of the same frame.
				Step(co);
			}
		}

		// ------------------------------------------------------------------ frame

		static void RunPhase(string message) {
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || !mb.started || !mb.IsRunning) {
					continue;
				}
				SendLifecycle(mb, message);
			}
			FlushDestroys();
		}

		static void RunStarts() {
			foreach (Component c in components.ToArray()) {
				if (c.started || !c.awoken || !c.IsRunning) {
					continue;
				}
				c.started = true;
				c.EngineStart();
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null) {
					continue;
				}
				MethodInfo m = FindMethod(mb.GetType(), "Start", 0);
				if (m == null) {
					continue;
				}
				IEnumerator routine = Call(mb, m, null) as IEnumerator;
				if (routine != null && !mb.destroyed && mb.gameObject.activeInHierarchy) {
					StartCoroutine(mb, routine, "Start");
				}
			}
			FlushDestroys();
		}

		internal static void Frame(float step) {
			if (inFrame) {
				throw new InvalidOperationException("Frame() called from inside a frame.");
			}
			inFrame = true;
			try {
				Input.BeginFrame();
				Time.Advance(step);
				// There is no FixedUpdate phase, so a script's FixedUpdate is never called here,
				// unlike in Unity.
				RunStarts();
				RunPhase("Update");
				RunInvokes();
				FlushDestroys();
				RunCoroutines();
				FlushDestroys();
				foreach (Animation a in ComponentsOf<Animation>()) {
					if (a.IsRunning) {
						a.Advance(Time.deltaTime);
					}
				}
				foreach (AudioSource s in ComponentsOf<AudioSource>()) {
					s.Advance(Time.deltaTime);
				}
				FlushDestroys();
				RunPhase("LateUpdate");
				// OnGUI is sent once per frame here; Unity calls it for each GUI event, so usually
				// several times a frame.
				RunPhase("OnGUI");
				FlushDestroys();
			}
			finally {
				inFrame = false;
			}
			Application.ApplyPendingLoad();
		}

		// ------------------------------------------------------------------ scenes

		internal static void DestroyScene(bool includePersistent) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || (object)go.transform.parent != null) {
					continue;
				}
				if (!includePersistent && go.dontDestroyOnLoad) {
					continue;
				}
				go.destroyQueued = true;
				DestroyNow(go);
			}
		}

		internal static void BuildScene(Action build) {
			building = true;
			try {
				if (build != null) {
					build();
				}
			}
			catch (Exception e) {
				Debug.LogException(e);
			}
			finally {
				building = false;
			}
			foreach (Component c in components.ToArray()) {
				if (!c.destroyed && c.gameObject.activeInHierarchy) {
					Activate(c);
				}
			}
		}

		internal static void Reset() {
			inFrame = false;
			building = false;
			pendingDestroy.Clear();
			DestroyScene(true);
			foreach (ScriptableObject a in assets.ToArray()) {
				a.destroyed = true;
			}
			assets.Clear();
			objects.Clear();
			components.Clear();
			invokes.Clear();
			coroutines.Clear();
		}
	}
}
