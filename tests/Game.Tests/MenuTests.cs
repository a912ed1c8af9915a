/*
 * Drives the menu scene, 1, by taps and keys and checks which boards and popups show, what escape
 * and disabled input do, and which scene each choice loads through the loader. Ui reads state as a
 * player would: an object counts as shown only while active in the hierarchy, and Logged captures
 * console output.
 */
using System;
using System.IO;
using System.Linq;
using Enums;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	/// <summary>
	/// What the player sees: the shown objects by name, their texts, the log.
	/// </summary>
	static class Ui {
		/// <summary>
		/// The menu, after its first frame has drawn it.
		/// </summary>
		public static void Menu() {
			EngineHost.LoadScene(1);
			Program.Run("wait 0.05");
		}

		public static bool Shown(string name) {
			return EngineHost.AllObjects.Any(go => go.name == name && go.activeInHierarchy);
		}

		public static string Logged(params string[] commands) {
			// Console.Out is swapped for a StringWriter while the commands run and put back in
			// finally, even when a command throws.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try {
				foreach (string command in commands)
					Program.Run(command);
			} finally {
				Console.SetOut(console);
			}
			return log.ToString();
		}
	}

	public class MenuTests : GameTest {
		[Fact]
		public void PlayBoardOpensWithoutContinueAndBackReturnsToMainWithStartsHiddenButtonsStillHidden() {
			Ui.Menu();
			Run("tap Play");
			Assert.True(Ui.Shown("PlayBoard"));
			Assert.False(Ui.Shown("MainBoard"));
			Assert.False(Ui.Shown("Continue"));
			Run("tap Back");
			Assert.True(Ui.Shown("MainBoard"));
			Assert.False(Ui.Shown("Restore") || Ui.Shown("InputOptions") || Ui.Shown("BuyFrederic1"));
		}

		[Fact]
		public void EscapeReturnsToMainThenClosesTheAdsPopupThenQuits() {
			Ui.Menu();
			// Escape steps back once each time: from Help to the main board, from the ads popup to
			// closed, and only from the main board to a quit request.
			Run("tap Help", "key escape");
			Assert.True(Ui.Shown("MainBoard"));
			Run("tap RemoveAds", "key escape");
			Assert.False(Ui.Shown("AdsPopup"));
			Assert.False(EngineHost.QuitRequested);
			Run("key escape");
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void TapsAndEscapeActOnlyWhileInputIsOn() {
			Load(1);
			Run("tap Play");
			Assert.True(Ui.Shown("PlayBoard"));
			Run("tap Back");
			// With input disabled, neither the tap on Play nor escape may act, so the main board
			// stays and no quit is asked.
			TraceCollider.Instance.DisableInput();
			Run("tap Play", "key escape");
			Assert.True(Ui.Shown("MainBoard"));
			Assert.False(EngineHost.QuitRequested);
		}

		[Fact]
		public void CreditsReturnToMainWhenTheRollEndsUnlessLeftBefore() {
			Ui.Menu();
			Run("tap Credits");
			Assert.True(Ui.Shown("CreditsBoard"));
			Run("wait 5.1");
			Assert.True(Ui.Shown("MainBoard"));
			// After leaving the credits early for the play board, the old roll must not switch
			// back to the main board 6 s later.
			Run("tap Credits", "tap Back", "tap Play", "wait 6");
			Assert.True(Ui.Shown("PlayBoard"));
		}

		[Fact]
		public void HelpPagesTurnBetweenTheFirstAndSixthAndPageOneHotspotsOpenPopups() {
			Ui.Menu();
			Run("tap Help", "tap Score");
			Assert.True(Ui.Shown("ScorePopup"));
			Run("tap Close");
			Assert.False(Ui.Shown("ScorePopup"));
			Assert.False(Ui.Shown("Previous"));
			// Five Next taps go from HelpBoard0 to HelpBoard5, the sixth page, where Next is
			// hidden.
			Run("tap Next", "tap Next", "tap Next", "tap Next", "tap Next");
			Assert.True(Ui.Shown("HelpBoard5"));
			Assert.False(Ui.Shown("Next"));
			Run("tap Previous");
			Assert.True(Ui.Shown("HelpBoard4"));
			Assert.False(Ui.Shown("HelpBoard5"));
		}

		[Fact]
		public void CompetitionLinksOpenTheirPages() {
			Ui.Menu();
			Run("tap Competition");
			Assert.Contains("OpenURL: http://facebook.com/", Ui.Logged("tap Facebook"));
			Assert.Contains("OpenURL: http://twitter.com/", Ui.Logged("tap Twitter"));
		}

		[Fact]
		public void NewGameStartsTheCampaignKeptForTheNextStartAndLoadsFrancesVersusThroughTheLoader() {
			Ui.Menu();
			Run("tap Play", "tap NewGame", "tap Hard");
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal(Difficulty.Hard, Saver.Instance.difficulty);
			// Hard passes through the loader, scene 0, to scene 2; Reset and Init then show the
			// new campaign kept at level 0 on Hard.
			Run("wait 3");
			Assert.Equal(2, Application.loadedLevel);
			Saver.Reset();
			Saver.Instance.Init();
			Assert.Equal(0, Saver.Instance.SaveGameLevel);
			Assert.Equal(Difficulty.Hard, Saver.Instance.SaveDifficulty);
		}

		[Fact]
		public void ContinueLoadsTheCampaignsNextStage() {
			Saver.Instance.Init();
			Saver.Instance.SaveGameLevel = 3;
			Saver.Instance.SaveDifficulty = Difficulty.Chopin;
			Ui.Menu();
			Run("tap Play", "tap Continue", "wait 3");
			// Campaign level 3 loads scene 8; with level 0 giving scene 2 and level 1 scene 4
			// elsewhere, the cases shown fit scene 2 + 2 × level.
			Assert.Equal(8, Application.loadedLevel);
			Assert.Equal(Difficulty.Chopin, Saver.Instance.difficulty);
		}

		[Fact]
		public void ChaptersOpenUpToTheFinishedLevelAndPlayOnlyEnabledDifficulties() {
			Saver.Instance.SetLevelResults(Difficulty.Normal, 0, true, 1234, 2, false);
			Saver.Instance.SetLevelResults(Difficulty.Normal, 1, false, 500, 1, false);
			Saver.Instance.SetLevelResults(Difficulty.Easy, 2, true, 300, 1, false);
			Ui.Menu();
			Run("tap ChapterSelect");
			// Level 0 won uncovers chapter 1; level 1 lost keeps chapter 2 covered though level 2
			// is won on Easy. Chapter 1 then shows only Normal, its 500 though lost, and one star.
			Assert.Equal("1234", Text("Chapter0Score"));
			Assert.False(Ui.Shown("Chapter1Cover"));
			Assert.True(Ui.Shown("Chapter2Cover"));
			Run("tap Chapter1");
			Assert.Equal(new[] { "NormalSlot" }, new[] { "EasySlot", "NormalSlot", "HardSlot", "ChopinSlot" }.Where(Ui.Shown));
			Assert.Equal("500", Text("NormalScore"));
			Assert.True(Ui.Shown("NormalStar0") && !Ui.Shown("NormalStar1"));
			Run("tap Normal", "wait 3");
			Assert.Equal(4, Application.loadedLevel);
			Assert.Equal(Saver.GAMEMODE_CHAPTERSELECT, Saver.Instance.gameMode);
			Assert.Equal(Difficulty.Normal, Saver.Instance.difficulty);
		}

		[Fact]
		public void ArenaSlotZeroNeedsNineStagesWonOnHard() {
			// Levels 0 to 7 won on Hard leave arena slot 0 padlocked; winning level 8 too, nine in
			// all, opens its difficulty popup, and Easy loads scene 20.
			for (int level = 0; level < 8; level++)
				Saver.Instance.SetLevelResults(Difficulty.Hard, level, true, 100, 1, false);
			Ui.Menu();
			Run("tap Play", "tap Arena", "tap Arena0");
			Assert.True(Ui.Shown("ArenaPadlockPopup"));
			Assert.Equal("HARD", Text("ArenaDifficulty"));
			Run("tap Close");
			Assert.False(Ui.Shown("ArenaPadlockPopup"));
			Saver.Instance.SetLevelResults(Difficulty.Hard, 8, true, 100, 1, false);
			Run("tap Arena0");
			Assert.True(Ui.Shown("ArenaDifficultyPopup"));
			Run("tap Easy", "wait 3");
			Assert.Equal(20, Application.loadedLevel);
		}

		[Fact]
		public void GalleryLocksUnseenMoviesTurnsPagesAndAsksForAnAdBeforePlaying() {
			Saver.Instance.SetMovieAvailability("France", LevelMovie.Intro, true);
			Directory.CreateDirectory(Path.Combine(DataPath, "StreamingAssets"));
			// A movie file is put in StreamingAssets under the data folder for the unlocked France
			// intro; the finisher stays locked, so its tap opens nothing.
			File.WriteAllText(Path.Combine(DataPath, "StreamingAssets", "FranceIntro.wmv.bin"), "2");
			Ui.Menu();
			Run("tap ChapterSelect", "tap MovieSelection", "tap Next", "tap Next");
			Assert.True(Ui.Shown("MovieBoard2"));
			Assert.False(Ui.Shown("Next"));
			Run("tap Previous", "tap Previous");
			Assert.True(Ui.Shown("MovieBoard0"));
			Assert.True(Find("FranceFinisherLocked").GetComponent<MeshRenderer>().enabled);
			Assert.False(Find("FranceIntroLocked").GetComponent<MeshRenderer>().enabled);
			Run("tap FranceFinisher");
			Assert.False(Ui.Shown("AdsPopup"));
			Run("tap FranceIntro");
			// The intro first waits on an ad; after 1 s the movie plays, by 3.5 s it has ended and
			// input is on again.
			Assert.True(Ui.Shown("AdsWaiting"));
			Assert.False(Saver.Instance.MoviePlayback.IsPlaying);
			Run("wait 1");
			Assert.False(Ui.Shown("AdsPopup"));
			Assert.True(Saver.Instance.MoviePlayback.IsPlaying);
			Run("wait 2.5");
			Assert.False(Saver.Instance.MoviePlayback.IsPlaying);
			Assert.True(TraceCollider.Instance.IsEnabled);
		}

		[Fact]
		public void PromoExitGoesToTheMenuAndBuyLogs() {
			Load(27);
			Run("wait 0.1");
			// Promo scene 27: Buy writes BUY to the console, and Exit goes to the menu.
			Assert.Contains("BUY", Ui.Logged("tap Buy"));
			Run("tap Exit", "wait 3");
			Assert.Equal(1, Application.loadedLevel);
		}
	}
}
