// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
// Clips have no curves here: only time, wrapping and animation events really happen.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum WrapMode {
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public sealed class AnimationEvent {
		public AnimationEvent() {
			functionName = "";
			stringParameter = "";
		}

		public float time { get; set; }
		public string functionName { get; set; }
		public int intParameter { get; set; }
		/// <summary>
		/// Get-only and never set, so it is always 0 here; Unity's floatParameter can be set like
		/// the other parameters.
		/// </summary>
		public float floatParameter { get; }
		public string stringParameter { get; set; }
	}

	public sealed class AnimationClip : Object {
		float m_length;
		WrapMode m_wrapMode = WrapMode.Default;
		List<AnimationEvent> m_events = new List<AnimationEvent>();

		/// Stand-in constructor: a clip of the given name and length in seconds.
		public AnimationClip(string name, float length) {
			this.name = name;
			m_length = Math.Max(0f, length);
		}

		public float length { get { return m_length; } }

		public WrapMode wrapMode {
			get { return m_wrapMode; }
			set { m_wrapMode = value; }
		}

		public void AddEvent(AnimationEvent evt) {
			if (evt == null) {
				throw new ArgumentNullException("evt");
			}
			m_events.Add(evt);
			SortEvents();
		}

		void SortEvents() {
			// Stable by time, so events at the same time keep the order they were added in.
			List<AnimationEvent> sorted = new List<AnimationEvent>(m_events);
			m_events.Clear();
			foreach (AnimationEvent e in sorted) {
				int i = m_events.Count;
				while (i > 0 && m_events[i - 1].time > e.time) {
					i--;
				}
				m_events.Insert(i, e);
			}
		}

		internal List<AnimationEvent> EventList { get { return m_events; } }
	}

	public sealed class AnimationState {
		internal Animation owner;
		internal AnimationClip m_clip;
		internal string m_name;
		internal float m_time;
		internal float m_speed = 1f;
		internal bool m_enabled;
		internal WrapMode m_wrapMode;
		internal bool pingPongBack;
		// Changed by every outside change of play state, so an advance stops when an event handler replays or stops the clip.
		internal int version;

		internal AnimationState(Animation owner, AnimationClip clip, string name) {
			this.owner = owner;
			m_clip = clip;
			m_name = name;
			m_wrapMode = clip.wrapMode;
		}

		internal AnimationState CopyFor(Animation newOwner) {
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.owner = newOwner;
			return copy;
		}

		public AnimationClip clip { get { return m_clip; } }
		public float length { get { return m_clip.length; } }

		public float time {
			get { return m_time; }
			set {
				m_time = value;
				version++;
			}
		}

		public float normalizedTime {
			get { return length > 0 ? m_time / length : 0f; }
			set { time = value * length; }
		}

		public float speed {
			get { return m_speed; }
			set { m_speed = value; }
		}

		/// <summary>
		/// Read-only here, so a state starts or stops only through Play, Blend, Stop or its wrap
		/// mode; in Unity, enabled can also be set.
		/// </summary>
		public bool enabled {
			get { return m_enabled; }
		}

		internal void Start() {
			pingPongBack = false;
			m_time = m_speed < 0 ? length : 0f;
			m_enabled = true;
			version++;
		}

		internal void StopAndRewind() {
			m_enabled = false;
			m_time = 0f;
			pingPongBack = false;
			version++;
		}

		WrapMode EffectiveWrapMode {
			get {
				if (m_wrapMode != WrapMode.Default) {
					return m_wrapMode;
				}
				// Default falls back to Once here; in Unity it takes the Animation component's
				// wrapMode, which this Animation does not have.
				return WrapMode.Once;
			}
		}

		/// Fires the events met going from a to b: [a, b) forward or (b, a] backward, plus an event at b when includeEnd.
		/// Returns false when a handler changed this state's playback.
		bool Fire(float a, float b, bool includeEnd) {
			int startVersion = version;
			bool forward = b >= a;
			foreach (AnimationEvent e in m_clip.EventList.ToArray()) {
				float t = e.time;
				bool hit = forward ? t >= a && t < b : t <= a && t > b;
				if (!hit && includeEnd && t == b) {
					hit = true;
				}
				if (!hit) {
					continue;
				}
				owner.FireEvent(e);
				if (version != startVersion || owner.destroyed) {
					return false;
				}
			}
			return true;
		}

		internal void Advance(float deltaTime) {
			if (!m_enabled) {
				return;
			}
			float delta = deltaTime * m_speed * (pingPongBack ? -1f : 1f);
			if (delta == 0) {
				return;
			}
			float len = length;
			WrapMode mode = EffectiveWrapMode;
			float from = m_time;
			float to = m_time + delta;
			for (int guard = 0; guard < 10000; guard++) {
				bool forward = to > from;
				bool pastEnd = forward ? to >= len : to <= 0;
				if (!pastEnd) {
					if (!Fire(from, to, false)) {
						return;
					}
					m_time = to;
					return;
				}
				float edge = forward ? len : 0f;
				switch (mode) {
					case WrapMode.Loop:
						if (!Fire(from, edge, true)) {
							return;
						}
						if (len <= 0) {
							m_time = 0;
							return;
						}
						from = forward ? 0f : len;
						to = forward ? to - len : to + len;
						continue;
					case WrapMode.PingPong:
						if (!Fire(from, edge, true)) {
							return;
						}
						if (len <= 0) {
							m_time = 0;
							return;
						}
						pingPongBack = !pingPongBack;
						from = edge;
						to = forward ? len - (to - len) : -to;
						continue;
					case WrapMode.ClampForever:
						if (from != edge && !Fire(from, edge, true)) {
							return;
						}
						m_time = edge;
						return;
					default:
						if (!Fire(from, edge, true)) {
							return;
						}
						m_enabled = false;
						m_time = 0f;
						version++;
						return;
				}
			}
		}
	}

	public sealed class Animation : Behaviour {
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip m_clip;
		bool m_playAutomatically = true;

		public AnimationClip clip {
			get { return m_clip; }
			set { m_clip = value; }
		}

		public bool playAutomatically {
			get { return m_playAutomatically; }
			set { m_playAutomatically = value; }
		}

		public AnimationState this[string name] {
			get { return Find(name); }
		}

		AnimationState Find(string name) {
			foreach (AnimationState s in states) {
				if (s.m_name == name) {
					return s;
				}
			}
			return null;
		}

		public void AddClip(AnimationClip clip, string newName) {
			if ((object)clip == null) {
				throw new ArgumentNullException("clip");
			}
			AnimationState existing = Find(newName);
			if (existing != null) {
				states.Remove(existing);
			}
			states.Add(new AnimationState(this, clip, newName));
		}

		public AnimationClip GetClip(string name) {
			AnimationState s = Find(name);
			return s == null ? null : s.m_clip;
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in states) {
					if (s.m_enabled) {
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name) {
			AnimationState s = Find(name);
			return s != null && s.m_enabled;
		}

		AnimationState DefaultState() {
			if ((object)m_clip == null) {
				return null;
			}
			foreach (AnimationState s in states) {
				if ((object)s.m_clip == m_clip) {
					return s;
				}
			}
			AddClip(m_clip, m_clip.name);
			return Find(m_clip.name);
		}

		public bool Play() {
			AnimationState s = DefaultState();
			return s != null && Play(s.m_name);
		}

		public bool Play(string animation) {
			AnimationState state = Find(animation);
			if (state == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states) {
				if (s != state && s.m_enabled) {
					s.StopAndRewind();
				}
			}
			if (!state.m_enabled) {
				state.Start();
			}
			return true;
		}

		/// <summary>
		/// Neither overload fades: both stop the other states at once, as Play does, and fadeLength
		/// is ignored; in Unity the other states fade out over fadeLength, 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation) {
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength) {
			Play(animation);
		}

		/// <summary>
		/// Only starts the state and leaves the others playing, since there are no weights here; in
		/// Unity, Blend fades the state toward a target weight.
		/// </summary>
		public void Blend(string animation) {
			AnimationState state = Find(animation);
			if (state == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			if (!state.m_enabled) {
				state.Start();
			}
		}

		public void Stop() {
			foreach (AnimationState s in states) {
				s.StopAndRewind();
			}
		}

		public void Rewind(string name) {
			AnimationState s = Find(name);
			if (s != null) {
				s.time = 0f;
			}
		}

		/// There are no curves to apply; kept for the scripts that call it.
		public void Sample() {
		}

		internal override void EngineStart() {
			if (m_playAutomatically && (object)m_clip != null && !isPlaying) {
				Play();
			}
		}

		internal override void OnCloned() {
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState s in states) {
				copies.Add(s.CopyFor(this));
			}
			states = copies;
		}

		/// Advances the states that were playing when the step began (one started by an event waits for the next frame).
		internal void Advance(float deltaTime) {
			List<AnimationState> playing = new List<AnimationState>();
			List<int> versions = new List<int>();
			foreach (AnimationState s in states) {
				if (s.m_enabled) {
					playing.Add(s);
					versions.Add(s.version);
				}
			}
			for (int i = 0; i < playing.Count; i++) {
				if (destroyed || !IsRunning) {
					return;
				}
				AnimationState s = playing[i];
				if (s.m_enabled && s.version == versions[i] && states.Contains(s)) {
					s.Advance(deltaTime);
				}
			}
		}

		/// Calls functionName on every script of this object that has it.
		internal void FireEvent(AnimationEvent e) {
			bool received = false;
			foreach (Component c in gameObject.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) {
					continue;
				}
				MethodInfo m = Engine.FindMethod(mb.GetType(), e.functionName, 1);
				if (m != null) {
					Type p = m.GetParameters()[0].ParameterType;
					object arg;
					if (p == typeof(AnimationEvent)) {
						arg = e;
					}
					else if (p == typeof(int)) {
						arg = e.intParameter;
					}
					else if (p == typeof(float)) {
						arg = e.floatParameter;
					}
					else if (p == typeof(string)) {
						arg = e.stringParameter;
					}
					else if (typeof(Object).IsAssignableFrom(p)) {
						// This AnimationEvent has no objectReferenceParameter, so an Object
						// parameter always receives null; Unity passes the event's object
						// reference.
						arg = null;
					}
					else {
						m = null;
						arg = null;
					}
					if (m != null) {
						received = true;
						Engine.Call(mb, m, new object[] { arg });
						continue;
					}
				}
				m = Engine.FindMethod(mb.GetType(), e.functionName, 0);
				if (m != null) {
					received = true;
					Engine.Call(mb, m, null);
				}
			}
			if (!received) {
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
			}
		}
	}
}
