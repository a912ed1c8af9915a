/*
 * Checks scoring on level 3: the multiplier and advantage loss on a miss, the ten-in-a-row bonus
 * and its bonus note, and the per-tick pay of long and slide notes. Each test places play with At
 * and Catch, drives input through Run, and reads the total from Score.
 */
using Enums;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class ScoringTests : LevelTest {
		[Fact]
		public void TenCaughtInARowRaiseTheMultiplierAndAMissResetsItAndCostsAdvantage() {
			Load(3);
			for (int note = 0; note < 10; note++)
				Catch(note);
			Assert.Equal(2, Gui.multiplierValue);
			Assert.True(Find("X2").GetComponent<MeshRenderer>().enabled);
			float advantage = Gui.advantagePercent;

			Run("key f");
			Assert.Equal(1, Gui.multiplierValue);
			Assert.False(Find("X2").GetComponent<MeshRenderer>().enabled);
			Assert.Equal(0, Private<int>(Gui, "maestroChain"));
			// A miss costs 0.5 divided by the note count of the France Easy chart, so with 100
			// notes the bar drops by 0.005. The check compares to five decimals.
			Assert.Equal(advantage - 0.5f / Saver.Instance.levelContents["France"][Difficulty.Easy].noteAmount, Gui.advantagePercent, 5);
		}

		[Theory]
		[InlineData(Perfect, "2000", "PerfectBonus", 90 + 2000 + 2000)]
		[InlineData(Excellent, "980", "ExcellentBonus", 87 + 980 + 980)]
		[InlineData(Good, "", null, 84)]
		public void TenExcellentOrPerfectInARowGiveABonusAndABonusNoteToTap(float fifth, string bonus, string effect, int total) {
			Load(3);
			for (int note = 0; note < 10; note++)
				Catch(note, note == 4 ? fifth : Perfect);
			Run("wait 0.1");
			Assert.Equal(bonus, Text("BonusScore"));
			if (effect != null)
				Assert.True(Find(effect).GetComponent<Animation>().isPlaying);
			Run("wait 0.6", "tap Bonus0", "wait 2");
			Assert.Equal(total, Score);
		}

		[Fact]
		public void ABonusNoteLeftToFlyAwayComesBackWholeAndATapPaysItOnce() {
			Load(3);
			// The first bonus note is left to fly away untapped. After it returns at full size,
			// the second release must pay 500 exactly once.
			Emitter.ReleaseBonusNote(Vector3.zero, 500);
			Run("wait 3.6");
			Assert.Equal(Vector3.one, Find("Body", "BonusNote0").transform.localScale);
			Emitter.ReleaseBonusNote(Vector3.zero, 500);
			Run("wait 0.6", "tap Bonus0", "wait 2");
			Assert.Equal(500, Score);
		}

		[Fact]
		public void ALongNoteScoresEveryTenthOfASecondItIsHeld() {
			Load(3);
			At(10f + Perfect);
			Run("hold a", "wait 1.2", "up a");
			At(11.5f + Perfect);
			Run("hold e", "wait 0.42", "up e", "wait 1.2");
			// The total is 9 per catch, 4 for the 0.42 s hold counted in whole tenths, and 10 for
			// the 1.2 s hold.
			Assert.Equal(9 + 10 + 9 + 4, Score);
		}

		[Fact]
		public void ASlideNoteScoresEachKeyItPassesInItsDirection() {
			Load(3);
			At(15.5f + Perfect);
			Run("hold w", "key s", "key e", "key d", "up w", "wait 1.2");
			Assert.Equal(9 + 3, Score);
			At(17f + Perfect);
			// r to f is not in this slide's direction, so only the catch's 9 is added.
			Run("hold r", "key f", "up r", "wait 1.2");
			Assert.Equal(9 + 3 + 9, Score);
		}
	}
}
