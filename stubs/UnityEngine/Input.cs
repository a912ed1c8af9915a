// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {
	/// <summary>
	/// The host queues key and touch events, and BeginFrame turns them into the current frame's
	/// state. It clears the per-frame sets, drops touches that ended or were canceled, and marks
	/// the remaining touches stationary. It then applies queued events in order until one names a
	/// key or finger already changed this frame, and leaves that event and the ones after it for
	/// later frames.
	/// </summary>
	public enum TouchPhase {
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch {
		internal int m_FingerId;
		internal Vector2 m_Position;
		internal TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public sealed class Input {
		enum EventKind {
			KeyDown,
			KeyUp,
			TouchBegin,
			TouchEnd
		}

		struct PendingEvent {
			internal EventKind kind;
			internal KeyCode key;
			internal int fingerId;
			internal Vector2 position;
		}

		static List<PendingEvent> pending = new List<PendingEvent>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
		static HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();
		static StringBuilder typed = new StringBuilder();
		static string s_inputString = "";
		static List<Touch> currentTouches = new List<Touch>();
		static bool mouseHeld;
		static bool mouseDownThisFrame;
		static bool mouseUpThisFrame;
		static Vector3 s_mousePosition;
		static Vector3 s_acceleration = Vector3.zero;
		static bool s_multiTouchEnabled = true;
		static bool s_simulateMouseWithTouches = true;

		public static bool GetKey(KeyCode key) {
			if (key == KeyCode.Mouse0) {
				return mouseHeld;
			}
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			if (key == KeyCode.Mouse0) {
				return mouseDownThisFrame;
			}
			return downThisFrame.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key) {
			if (key == KeyCode.Mouse0) {
				return mouseUpThisFrame;
			}
			return upThisFrame.Contains(key);
		}

		public static bool anyKeyDown { get { return downThisFrame.Count > 0 || mouseDownThisFrame; } }
		public static string inputString { get { return s_inputString; } }

		public static int touchCount { get { return currentTouches.Count; } }
		public static Touch[] touches { get { return currentTouches.ToArray(); } }

		public static Touch GetTouch(int index) {
			if (index < 0 || index >= currentTouches.Count) {
				throw new ArgumentException("Index out of bounds.");
			}
			return currentTouches[index];
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDownThisFrame;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUpThisFrame;
		}

		/// <summary>
		/// Nothing here ever sets mouse position or acceleration, so both stay zero, unlike Unity,
		/// where they follow the pointer and the device.
		/// </summary>
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static Vector3 acceleration { get { return s_acceleration; } }

		public static bool multiTouchEnabled {
			get { return s_multiTouchEnabled; }
			set { s_multiTouchEnabled = value; }
		}

		/// <summary>
		/// In this stub the stored flag changes nothing, because touches never set mouse state,
		/// unlike Unity, where with this on touches also drive the mouse-button calls.
		/// </summary>
		public static bool simulateMouseWithTouches {
			get { return s_simulateMouseWithTouches; }
			set { s_simulateMouseWithTouches = value; }
		}

		// ------------------------------------------------------------------ host side

		internal static void QueueKey(KeyCode key, bool down) {
			PendingEvent e = new PendingEvent();
			e.kind = down ? EventKind.KeyDown : EventKind.KeyUp;
			e.key = key;
			pending.Add(e);
		}

		internal static void QueueTouch(int fingerId, Vector2 position, bool begin) {
			PendingEvent e = new PendingEvent();
			e.kind = begin ? EventKind.TouchBegin : EventKind.TouchEnd;
			e.fingerId = fingerId;
			e.position = position;
			pending.Add(e);
		}

		static string KeyText(KeyCode key) {
			if (key >= KeyCode.A && key <= KeyCode.Z) {
				return ((char)key).ToString();
			}
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) {
				return ((char)key).ToString();
			}
			if (key == KeyCode.Space) {
				return " ";
			}
			return "";
		}

		/// Makes the queued input current. An event about something already changed in this frame
		/// waits for the next frame, so a press and release queued together span two frames.
		internal static void BeginFrame() {
			downThisFrame.Clear();
			upThisFrame.Clear();
			typed.Length = 0;
			mouseDownThisFrame = false;
			mouseUpThisFrame = false;
			for (int i = currentTouches.Count - 1; i >= 0; i--) {
				Touch t = currentTouches[i];
				if (t.m_Phase == TouchPhase.Ended || t.m_Phase == TouchPhase.Canceled) {
					currentTouches.RemoveAt(i);
					continue;
				}
				t.m_Phase = TouchPhase.Stationary;
				currentTouches[i] = t;
			}
			HashSet<KeyCode> changedKeys = new HashSet<KeyCode>();
			HashSet<int> changedFingers = new HashSet<int>();
			int used = 0;
			foreach (PendingEvent e in pending) {
				bool conflict;
				switch (e.kind) {
					case EventKind.KeyDown:
					case EventKind.KeyUp:
						conflict = !changedKeys.Add(e.key);
						break;
					default:
						conflict = !changedFingers.Add(e.fingerId);
						break;
				}
				if (conflict) {
					break;
				}
				Apply(e);
				used++;
			}
			pending.RemoveRange(0, used);
			s_inputString = typed.ToString();
		}

		static void Apply(PendingEvent e) {
			switch (e.kind) {
				case EventKind.KeyDown:
					if (e.key == KeyCode.Mouse0) {
						if (!mouseHeld) {
							mouseHeld = true;
							mouseDownThisFrame = true;
						}
					}
					else if (held.Add(e.key)) {
						downThisFrame.Add(e.key);
						typed.Append(KeyText(e.key));
					}
					break;
				case EventKind.KeyUp:
					if (e.key == KeyCode.Mouse0) {
						if (mouseHeld) {
							mouseHeld = false;
							mouseUpThisFrame = true;
						}
					}
					else if (held.Remove(e.key)) {
						upThisFrame.Add(e.key);
					}
					break;
				case EventKind.TouchBegin: {
					int index = FindTouch(e.fingerId);
					if (index >= 0) {
						Touch moved = currentTouches[index];
						moved.m_Position = e.position;
						moved.m_Phase = TouchPhase.Moved;
						currentTouches[index] = moved;
					}
					else {
						Touch t = new Touch();
						t.m_FingerId = e.fingerId;
						t.m_Position = e.position;
						t.m_Phase = TouchPhase.Began;
						currentTouches.Add(t);
					}
					break;
				}
				case EventKind.TouchEnd: {
					int index = FindTouch(e.fingerId);
					if (index >= 0) {
						Touch t = currentTouches[index];
						t.m_Phase = TouchPhase.Ended;
						currentTouches[index] = t;
					}
					break;
				}
			}
		}

		static int FindTouch(int fingerId) {
			for (int i = 0; i < currentTouches.Count; i++) {
				if (currentTouches[i].m_FingerId == fingerId) {
					return i;
				}
			}
			return -1;
		}

		internal static void Reset() {
			pending.Clear();
			held.Clear();
			downThisFrame.Clear();
			upThisFrame.Clear();
			typed.Length = 0;
			s_inputString = "";
			currentTouches.Clear();
			mouseHeld = false;
			mouseDownThisFrame = false;
			mouseUpThisFrame = false;
			s_mousePosition = Vector3.zero;
			s_acceleration = Vector3.zero;
		}
	}
}
