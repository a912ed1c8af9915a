using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Game.Tests {
	/// <summary>
	/// Shared by the tests that play a level (scene 3, France, on the normal chart unless a test
	/// says otherwise). The music starts a second after the level's first frame and a note of chart
	/// time c is released at music time c - 0.175, so on the game clock its zones open near
	/// c + 2.39 (Good), c + 2.52 (Excellent) and c + 2.59 (Perfect, for 0.1 s).
	/// </summary>
	public abstract class LevelTest : GameTest {
		protected const float Good = 2.43f, Excellent = 2.54f, Perfect = 2.625f;
		/// <summary>
		/// The default lane keys, lane 0 first.
		/// </summary>
		protected const string Lanes = "awsedrf";

		protected static GameGUI Gui { get { return Object.FindObjectOfType<GameGUI>(); } }
		protected static NoteEmitter Emitter { get { return Object.FindObjectOfType<NoteEmitter>(); } }
		protected static AudioSource Music { get { return Emitter.musicAudioSource; } }
		protected static int Score { get { return int.Parse(Gui.totalScoreSpriteText.Text); } }

		protected static Vector3 Scale(string name) {
			return Find(name).transform.localScale;
		}

		/// <summary>
		/// Runs the frames until the game clock reaches time.
		/// </summary>
		protected static void At(float time) {
			Run("wait " + (time - Time.time).ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Presses the lane key of one of the normal chart's first twelve notes (chart time
		/// 1 + 0.75 note, lane note % 7) when it is in the zone.
		/// </summary>
		protected static void Catch(int note, float zone = Perfect) {
			At(1f + 0.75f * note + zone);
			Run("key " + Lanes[note % 7]);
		}

		protected static T Private<T>(object target, string field) {
			return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
		}
	}
}
