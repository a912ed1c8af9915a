/*
 * Checks the platform layer under Saver: saves go through a temp file, a missing file reads as
 * false with null data, and achievements are written when the menu finds finished difficulties.
 */
using System.IO;
using Enums;
using Xunit;

namespace Game.Tests {
	public class PlatformTests : GameTest {
		private string AchievementsFile {
			get { return Path.Combine(DataPath, "achievements.txt"); }
		}

		/// <summary>
		/// Platform.Current lives on across tests: it forgets the achievements of another data folder.
		/// </summary>
		private static void FreshPlatform() {
			Platform.Initialize();
			Platform.Current.ReadAchievements();
		}

		[Fact]
		public void ASaveWritesThroughATempFileAndAFailedWriteLeavesTheOldFileWhole() {
			Saver.Instance.Init();
			Saver.Instance.SetLevelResults(Difficulty.Easy, 0, true, 100, 1, true);
			string temp = Path.Combine(DataPath, "progress.dat.tmp");
			Assert.False(File.Exists(temp));
			// A directory in the temp file's place makes the second save fail; reading back must
			// then still give the first score, 100.
			Directory.CreateDirectory(temp);
			Saver.Instance.SetLevelResults(Difficulty.Easy, 0, true, 900, 1, true);
			Saver.Reset();
			Saver.Instance.Init();
			Assert.Equal(100, Saver.Instance.GetLevelResults(Difficulty.Easy, 0).score);
		}

		[Fact]
		public void ReadingAMissingFileAnswersFalse() {
			Platform.Initialize();
			byte[] data;
			Assert.False(Platform.Current.ReadFile(Path.Combine(DataPath, "missing.dat"), out data));
			Assert.Null(data);
		}

		[Fact]
		public void BackInTheMenuAfterAGameFinishedDifficultiesSetTheirAchievements() {
			FreshPlatform();
			for (int level = 0; level < 9; level++)
				Saver.Instance.SetLevelResults(Difficulty.Normal, level, true, 100, 1, false);
			GameMainMenu.firstRun = true;
			Ui.Menu();
			// The first menu load after firstRun writes no achievement; the second, with nine
			// Normal levels won, writes SaviouroftheWorld.
			Assert.False(File.Exists(AchievementsFile));
			Ui.Menu();
			Assert.Equal("SaviouroftheWorld", File.ReadAllText(AchievementsFile));
		}
	}
}
