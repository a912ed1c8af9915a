// Part of the stand-in for the Unity engine (Unity 4 API) used to build and run the game's scripts on .NET.
// Nothing is heard: a source keeps its play position, which moves with the game's scaled time.
using System;

namespace UnityEngine {
	public sealed class AudioClip : Object {
		int m_samples;
		int m_frequency = 44100;

		internal AudioClip() {
		}

		public float length { get { return m_frequency > 0 ? (float)m_samples / m_frequency : 0f; } }
		public int frequency { get { return m_frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_samples = Math.Max(0, lengthSamples);
			clip.m_frequency = Math.Max(1, frequency);
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour {
		AudioClip m_clip;
		double m_position;
		bool m_playing;
		float m_pitch = 1f;
		bool m_loop;
		bool m_playOnAwake = true;

		public AudioClip clip {
			get { return m_clip; }
			set {
				if ((object)value != (object)m_clip) {
					m_clip = value;
					m_position = 0;
					m_playing = false;
				}
			}
		}

		public bool isPlaying { get { return m_playing; } }

		public float time {
			get { return (float)m_position; }
		}

		public int timeSamples {
			get { return (object)m_clip == null ? 0 : (int)(m_position * m_clip.frequency); }
			set {
				if ((object)m_clip != null) {
					m_position = ClampPosition((double)value / m_clip.frequency);
				}
			}
		}

		public float pitch {
			get { return m_pitch; }
			set { m_pitch = value; }
		}

		public bool loop {
			get { return m_loop; }
			set { m_loop = value; }
		}

		public bool playOnAwake {
			get { return m_playOnAwake; }
			set { m_playOnAwake = value; }
		}

		double ClampPosition(double seconds) {
			if ((object)m_clip == null || seconds < 0) {
				return 0;
			}
			return Math.Min(seconds, m_clip.length);
		}

		/// Starts, or resumes after Pause, from the current position.
		public void Play() {
			if ((object)m_clip == null) {
				return;
			}
			if (m_position >= m_clip.length) {
				m_position = 0;
			}
			m_playing = true;
		}

		public void Pause() {
			m_playing = false;
		}

		public void Stop() {
			m_playing = false;
			m_position = 0;
		}

		/// Plays a clip over the source without touching its clip or position (nothing to hear here).
		public void PlayOneShot(AudioClip clip) {
		}

		internal void Advance(float deltaTime) {
			if (!m_playing || (object)m_clip == null || destroyed) {
				return;
			}
			float len = m_clip.length;
			m_position += deltaTime * m_pitch;
			if (m_position < 0) {
				m_position = 0;
			}
			if (m_position >= len) {
				if (m_loop && len > 0) {
					m_position %= len;
				}
				else {
					m_playing = false;
					m_position = 0;
				}
			}
		}

		internal override void EngineOnEnable() {
			if (m_playOnAwake && (object)m_clip != null) {
				Play();
			}
		}

		internal override void EngineOnDisable() {
			if (m_playing) {
				Stop();
			}
		}
	}
}
