/*
 * Plays level scenes through the host's commands and checks catching by lane key and piano touch,
 * key rebinding, each released note against the chart, the end popups and saved results, pause and
 * focus loss, the special at 16 s, scenery, lanes with a colour's notes busy, and handlers left by
 * destroyed figures.
 */
using System.Collections.Generic;
using System.Linq;
using Enums;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class LevelTests : LevelTest {
		[Fact]
		public void ALaneKeyAndATouchOnThePianoKeyCatchNotesThatScore() {
			Load(3);
			Catch(0);
			// Note 1 is caught by touching Key1 instead of pressing its key; two Perfect catches
			// give 18, nine each, as in the next test.
			At(1.75f + Perfect);
			Run("touch Key1", "wait 0.05", "lift Key1", "wait 1.2");
			Assert.Equal(18, Score);
		}

		[Fact]
		public void ARebindingInPianoInputMovesLaneZeroToTheNewKey() {
			// One key code per lane, split by |; only the first entry differs from the defaults,
			// and lane 0 is then expected on j.
			PlayerPrefs.SetString("PianoInput", "106|119|115|101|100|114|102");
			Load(3);
			At(1f + Good);
			// The old key a, pressed with note 0 in its Good zone, must not catch: the final 9 is
			// only the Perfect on j.
			Run("key a");
			Assert.Equal(0.5f, Gui.advantagePercent);
			At(1f + Perfect);
			Run("key j", "wait 1.2");
			Assert.Equal("J", Text("Letter", "Key0"));
			Assert.Equal(9, Score);
		}

		[Fact]
		public void TheChartReleasesEachNoteOnItsPathInTimeAndTheEndShowsTheStatistics() {
			CommandDataContainer chart = (CommandDataContainer)Resources.Load("Charts/normal", typeof(CommandDataContainer));
			List<string> expected = new List<string>();
			// Only the three note commands count; a long note's length goes from milliseconds to
			// seconds, and slides keep their direction.
			foreach (CommandData command in chart.data) {
				if (command.cmd == Command.NormalNote || command.cmd == Command.LongNote || command.cmd == Command.SlideNote)
					expected.Add(Describe(command.cmd.ToString(), command.path, command.cmd == Command.LongNote ? command.length / 1000f : 0f,
						command.cmd == Command.SlideNote ? (NoteSlideDirection)command.slideDirection : (NoteSlideDirection?)null, command.time));
			}
			Load(3);
			List<string> released = new List<string>();
			// Notes are pooled, so one leaves this set when out of use and is counted again at its
			// next release.
			HashSet<Note> flying = new HashSet<Note>();
			while (Time.time < 28f) {
				Run("wait 0.01");
				foreach (Note note in Object.FindObjectsOfType(typeof(Note))) {
					if (!note.InUse) {
						flying.Remove(note);
					} else if (flying.Add(note)) {
						// The path is the one clip, named 0 to 6, that the note's parent animation
						// plays; even paths take white notes.
						int path = Enumerable.Range(0, 7).Single(i => note.parentAnimation.IsPlaying(i.ToString()));
						Assert.Equal(path % 2 == 0 ? "White" : "Black", note.name.Contains("White") ? "White" : "Black");
						LongNote longNote = note as LongNote;
						SlideNote slide = note as SlideNote;
						// Music time plus NoteDelay gives chart time, floored to 0.05 s; the 0.001
						// absorbs float error, as 1.7499999 × 20 + 0.001 = 35.000998 floors to 35,
						// giving 1.75.
						released.Add(Describe(note.GetType().Name, path, longNote != null ? longNote.trail.time : 0f,
							slide != null ? (slide.arrowAnimation.IsPlaying("ArrowLeft") ? NoteSlideDirection.Left : NoteSlideDirection.Right) : (NoteSlideDirection?)null,
							System.MathF.Floor((Music.time + NoteEmitter.NoteDelay) * 20f + 0.001f) / 20f));
					}
				}
			}
			Assert.Equal(expected, released);

			// At 32 s, with no key pressed, the level ends lost and nothing is saved as won.
			Run("wait 4");
			Assert.Equal(new Vector3(0.8f, 0.8f, 1f), Scale("LosePopup"));
			Assert.Equal(0f, Scale("WinPopup").x);
			Assert.Equal("Total Score: 0", Text("LoseTotalScore"));
			Assert.Equal("Accuracy: 0", Text("LoseAccuracy"));
			Assert.False(Saver.Instance.GetLevelResults(Difficulty.Easy, 0).won);
		}

		[Fact]
		public void TheBotCatchesEveryNoteAtPerfectAndTheWinIsShownAndSaved() {
			Scenes.Bot = true;
			Saver.Instance.difficulty = Difficulty.Normal;
			Load(3);
			Run("wait 35");
			Assert.Equal(Saver.Instance.levelContents["France"][Difficulty.Normal].noteAmount, Private<int>(Gui, "perfectCount"));
			Assert.Equal(new Vector3(0.8f, 0.8f, 1f), Scale("WinPopup"));
			Assert.Equal(0f, Scale("LosePopup").x);
			// The win screen shows the running score times 1.5, rounded, so 1000 in play is shown
			// and saved as 1500.
			int saved = Mathf.RoundToInt(Score * 1.5f);
			Assert.Equal("Total Score: " + saved, Text("WinTotalScore"));
			Assert.Equal("Accuracy: 100", Text("WinAccuracy"));
			Assert.Equal("Combo Amount: 2", Text("WinComboAmount"));
			Assert.All(new[] { "Star0", "Star1", "Star2" }, star => Assert.True(Find(star, "WinPopup").GetComponent<MeshRenderer>().enabled));

			// Reset and Init read the progress back, so the asserts below check what was saved.
			Saver.Reset();
			Saver.Instance.Init();
			Level.LevelResults result = Saver.Instance.GetLevelResults(Difficulty.Normal, 0);
			Assert.True(result.won);
			Assert.Equal(saved, result.score);
			Assert.Equal(3, result.starCount);
			Assert.True(Saver.Instance.GetMovieAvailability(0, LevelMovie.Finisher));
			Assert.True(Saver.Instance.GetMovieAvailability(0, LevelMovie.Outro));
		}

		[Fact]
		public void NextAfterAWinPlaysTheOutroThenTheGlobeThenTheNextStage() {
			Scenes.Bot = true;
			Load(3);
			// Within 3 s of Next the globe scene 26 runs trip 0 with the campaign at level 1; 8 s
			// later stage scene 4 loads.
			Run("wait 35", "tap Next", "wait 3");
			Assert.Equal(26, Application.loadedLevel);
			Assert.Equal(0, Globe.MoveTo());
			Assert.Equal(1, Saver.Instance.SaveGameLevel);
			Run("wait 8");
			Assert.Equal(4, Application.loadedLevel);
		}

		[Theory]
		[InlineData("LosePlayAgain", 3)]
		[InlineData("LoseMainMenu", 1)]
		public void AfterALossPlayAgainAndMainMenuGoThroughTheLoader(string button, int scene) {
			Load(3);
			// By 32 s the level is lost; either button goes through the loader before the chosen
			// scene.
			Run("wait 32", "tap " + button);
			Assert.Equal(0, Application.loadedLevel);
			Run("wait 3");
			Assert.Equal(scene, Application.loadedLevel);
		}

		[Fact]
		public void ThePauseButtonAndEscapeStopAndResumeTimeMusicAndThePopup() {
			Load(3);
			Run("wait 2", "tap Pause", "wait 0.6");
			Assert.Equal(new Vector3(1f, 1f, 1f), Scale("PausePopup"));
			Assert.Equal(0f, Time.timeScale);
			Assert.False(Music.isPlaying);
			// With timeScale 0, a second of frames must move neither the music nor the game clock.
			float music = Music.time, time = Time.time;
			Run("wait 1");
			Assert.Equal(music, Music.time);
			Assert.Equal(time, Time.time);

			Run("key escape", "wait 0.6");
			Assert.Equal(new Vector3(0f, 0f, 1f), Scale("PausePopup"));
			Assert.Equal(1f, Time.timeScale);
			Assert.True(Music.isPlaying);
			Assert.InRange(Music.time, music, music + 0.1f);
		}

		[Fact]
		public void LosingFocusPausesAtOnceAndResumeRestartsTheMusicWhereItStopped() {
			Load(3);
			Run("wait 3");
			float music = Music.time;
			Run("leave");
			Assert.Equal(new Vector3(1f, 1f, 1f), Scale("PausePopup"));
			Assert.Equal(0f, Time.timeScale);
			Assert.False(Music.isPlaying);

			Run("tap Resume", "wait 0.6");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(Music.isPlaying);
			Assert.InRange(Music.time, music, music + 0.1f);
		}

		[Fact]
		public void AheadThePlayerAnswersTheSpecialWithSpaceForAThousandAndAttacks() {
			Load(3);
			// Catching the first twelve notes at Perfect puts the player ahead by 16 s.
			for (int note = 0; note < 12; note++)
				Catch(note);
			At(16f);
			Assert.Equal(1f, Scale("SpecialPopup").x);
			int score = Score;
			Run("key space");
			Assert.Equal(0f, Scale("SpecialPopup").x);
			Assert.Equal(score + 1000, Score);
			Assert.True(Find("Attack0", "Frederic").GetComponent<Animation>().isPlaying);
			Assert.False(Find("Attack0", "Jarry").GetComponent<Animation>().isPlaying);
		}

		[Fact]
		public void BehindTheOpponentAttacksWithoutAPrompt() {
			Load(3);
			At(16f);
			Assert.Equal(0f, Scale("SpecialPopup").x);
			Assert.True(Find("Attack0", "Jarry").GetComponent<Animation>().isPlaying);
			Assert.True(Find("SpecialBackground0").activeSelf);
		}

		[Fact]
		public void TheSceneryFitsTheWideScreenAndItsEventsStartTheBackgroundCharacters() {
			Load(3);
			Run("wait 0.1");
			// The scenery's 5/6 and its Scene child's 1.2 give 5/6 × 1.2 = 1 in x.
			Assert.Equal(5f / 6f, Find("Scenery").transform.localScale.x, 4);
			Assert.Equal(1.2f, Find("Scene", "Scenery").transform.localScale.x, 4);
			Find("2DCamera").transform.localPosition = new Vector3(100f, 100f, -10f);
			Run("wait 0.05");
			Assert.Equal(new Vector3(6f, 1f, 0f), Find("Foreground").transform.localPosition);

			At(3.1f);
			Assert.True(Find("Npc0").GetComponent<Animation>().IsPlaying("Dance"));
			Assert.False(Find("Npc1").GetComponent<Animation>().isPlaying);
			At(7.1f);
			Assert.True(Find("Npc1").GetComponent<Animation>().IsPlaying("Wave"));
		}

		[Fact]
		public void WithEveryNoteOfAColourBusyTheNextNotesStillTakeTheirOwnLanes() {
			Load(3);
			// With every white note in use, the releases on paths 2 and 4 (even, white) find no
			// note, and those on paths 1 and 3 must still get the first black notes.
			foreach (NormalNote note in Emitter.normalWhiteNotes)
				note.Use(0);
			foreach (LongNote note in Emitter.longWhiteNotes)
				note.Use(0, 1f);
			Emitter.ChangeReleaseNotePathNow(2);
			Emitter.ReleaseNormalNoteNow();
			Emitter.ChangeReleaseNotePathNow(1);
			Emitter.ReleaseNormalNoteNow();
			Emitter.ChangeReleaseNotePathNow(4);
			Emitter.ReleaseLongNoteNow(1000f);
			Emitter.ChangeReleaseNotePathNow(3);
			Emitter.ReleaseLongNoteNow(1000f);
			Assert.True(Emitter.normalBlackNotes[0].parentAnimation.IsPlaying("1"));
			Assert.True(Emitter.longBlackNotes[0].parentAnimation.IsPlaying("3"));
		}

		[Theory]
		[InlineData(3, "Jarry")]
		[InlineData(15, "TheGooseberries")]
		public void DestroyedFiguresLeaveTheNoteBonusAndMissEvents(int scene, string opponent) {
			Load(scene);
			Object.Destroy(Find("Frederic"));
			Object.Destroy(Find(opponent));
			Run("wait 0.1");
			foreach (System.Type type in new[] { typeof(Note), typeof(ScoreEmitter), typeof(Piano) }) {
				// Reads every private static delegate field, such as an event's backing field, and
				// requires that no handler left belongs to a figure.
				foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)) {
					System.Delegate handlers = field.GetValue(null) as System.Delegate;
					if (handlers != null)
						Assert.DoesNotContain(handlers.GetInvocationList(), handler => handler.Target is IFigure);
				}
			}
		}

		private static string Describe(string kind, int path, float length, NoteSlideDirection? direction, float time) {
			return string.Format("{0} on {1} {2} {3} at {4:0.00}", kind, path, length, direction, time);
		}
	}
}
