/*
 * Plays level 3, leaves or quits to write a save, then loads the level again and compares what
 * came back. The compared state includes score, multiplier, the emitter's private chart position,
 * notes in flight with their animation times, and slide note timers. A restored level opens
 * paused. Other tests cover a save of another level, a damaged or re-hashed file, and a level that
 * has already ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class SaveGameTests : LevelTest {
		[Fact]
		public void PausingTheApplicationMidLevelSavesAndTheLevelStartedAgainResumesFromTheSave() {
			Load(3);
			for (int note = 0; note < 10; note++)
				Catch(note, note == 4 ? Good : Perfect);
			At(11f);
			// The music time is read before leaving, so after the resume playback must continue
			// within 0.1 s of it rather than restart.
			float music = Music.time;
			Run("leave");
			string score = Gui.totalScoreSpriteText.Text;
			int chart = Private<int>(Emitter, "currentItem");
			// Score text, chart index and flying notes are captured after leaving, so the reloaded
			// level must match the state the save was written from.
			Dictionary<string, string> flying = Flying();

			Load(3);
			Run("wait 0.6");
			Assert.Equal(score, Gui.totalScoreSpriteText.Text);
			// The fifth catch is Good, yet ten in a row still raise the multiplier to 2, and the
			// save must carry it.
			Assert.Equal(2, Gui.multiplierValue);
			Assert.Equal(chart, Private<int>(Emitter, "currentItem"));
			Assert.Equal(flying, Flying());
			// A restored level opens paused, with time frozen and the pause popup grown to full
			// size.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(1f, Scale("PausePopup").x);

			Run("tap Resume", "wait 0.6");
			Assert.True(Music.isPlaying);
			Assert.InRange(Music.time, music, music + 0.1f);
		}

		[Theory]
		[InlineData(1, 9)]
		[InlineData(10, 90 + 2000)]
		public void ScoresStillOnTheirWayWhenTheLevelIsSavedReachTheTotalAfterTheLoad(int notes, int total) {
			Load(3);
			for (int note = 0; note < notes; note++)
				Catch(note);
			Run("wait 0.3", "leave");

			Load(3);
			Run("wait 0.6", "tap Resume", "wait 2");
			Assert.Equal(total, Score);
		}

		/// <summary>
		/// A slide note is released 0.25 s after its catch and cleaned up 0.5 s after its release:
		/// a loaded save waits only what was left of that time, and at least 0.1 s.
		/// </summary>
		[Theory]
		[InlineData(false, "0.2", 0.15f)]
		[InlineData(true, "0.4", 0.25f)]
		public void ASlideNoteSavedCaughtOrDroppingWaitsOnlyWhatWasLeftAfterTheLoad(bool lifted, string saveAfter, float done) {
			Load(3);
			At(15.5f + Perfect);
			Run("hold w");
			if (lifted)
				Run("up w");
			Run("wait " + saveAfter, "leave");

			Load(3);
			float loaded = Time.time;
			SlideNote note = Emitter.slideBlackNote[0];
			Assert.True(note.InUse);
			Run("wait 0.6", "tap Resume");
			// Time.time is scaled and stays put while the popup holds timeScale at 0, so frames
			// run until play resumes and the check below measures game time after the load.
			for (int frame = 0; frame < 60 && Time.timeScale == 0f; frame++)
				Run("wait 0.02");
			// Caught and held, the note is saved 0.2 s into the 0.25 s before release, so 0.05 s
			// is left and the 0.1 s floor applies. Lifted, it is saved 0.4 s into the 0.5 s
			// cleanup, so 0.1 s is left.
			At(loaded + done);
			Assert.False(lifted ? note.InUse : SlideNote.Moving);
		}

		[Fact]
		public void ASaveOfAnotherLevelIsDroppedWhenALevelStarts() {
			Load(3);
			Run("wait 3", "quit");
			Assert.True(FredericSaveGame.HasSaveGame());
			Load(5);
			Run("wait 1.5");
			Assert.False(FredericSaveGame.HasSaveGame());
			Assert.True(Music.isPlaying);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ADamagedOrForeignSaveIsRejectedAndTheMenuDeletesIt(bool foreign) {
			Load(3);
			Run("wait 3");
			Run("leave");
			string path = Platform.Current.GetSaveGameFilePath(0);
			byte[] data = File.ReadAllBytes(path);
			// A damaged save has a middle byte flipped under an unchanged hash. A foreign one has
			// its first byte flipped and the trailing 32 bytes rewritten as the SHA-256 of the
			// rest, so it passes a hash check yet must still fail validation.
			data[foreign ? 0 : data.Length / 2] ^= 0x55;
			if (foreign)
				SHA256.HashData(data.AsSpan(0, data.Length - 32)).CopyTo(data, data.Length - 32);
			File.WriteAllBytes(path, data);
			Assert.False(FredericSaveGame.ValidateSaveGame());

			Load(1);
			Run("wait 0.1");
			// Opening the menu deletes the rejected file.
			Assert.False(File.Exists(path));
		}

		[Fact]
		public void NoSaveIsWrittenAfterTheLevelHasEnded() {
			Load(3);
			Run("wait 28");
			Run("leave", "quit");
			Assert.False(FredericSaveGame.HasSaveGame());
		}

		/// <summary>
		/// The notes in flight, each with the clip its object plays and the time into it.
		/// </summary>
		private static Dictionary<string, string> Flying() {
			// Notes are keyed by object name. Each value lists the checked clips that are playing
			// with their current time, so Assert.Equal sees both which animations run and how far
			// along they are.
			return UnityEngine.Object.FindObjectsOfType(typeof(Note)).Cast<Note>().Where(note => note.InUse).ToDictionary(note => note.name,
				note => string.Join(" ", new[] { "BonusMove", "0", "1", "2", "3", "4", "5", "6" }.Where(clip => note.parentAnimation.IsPlaying(clip)).Select(clip => clip + " " + note.parentAnimation[clip].time)));
		}
	}
}
