/*
 * Checks what Saver keeps: results, movie flags, campaign and purchases read back after Reset and
 * Init, the best of two results, and a progress file cut short.
 */
using System.IO;
using System.Linq;
using Enums;
using Xunit;

namespace Game.Tests {
	public class ProgressTests : GameTest {
		[Fact]
		public void ResultsMovieFlagsCampaignAndPurchasesAreReadBackByTheNextStart() {
			Saver.Instance.Init();
			Run("wait 0.05");
			Saver.Instance.SaveGameLevel = 4;
			Saver.Instance.SetMovieAvailability("Jamaica", LevelMovie.Finisher, true);
			// Saved by the name Jamaica and read back as level 1, so that name is level index 1.
			Saver.Instance.SetLevelResults(Difficulty.Hard, "Jamaica", true, 4200, 2, true);
			Saver.Instance.buyRemoveAds();
			Saver.Instance.OnBonusLevelBought(true);
			Saver.Reset();
			Saver.Instance.Init();
			Assert.Equal(4200, Saver.Instance.GetLevelResults(Difficulty.Hard, 1).score);
			Assert.True(Saver.Instance.IsLevelFinished(1, Difficulty.Hard));
			Assert.True(Saver.Instance.GetMovieAvailability(1, LevelMovie.Finisher));
			Assert.False(Saver.Instance.GetMovieAvailability(1, LevelMovie.Outro));
			Assert.Equal(4, Saver.Instance.SaveGameLevel);
			Assert.True(Saver.Instance.isBuyBonusLevel());
			Assert.True(Saver.Instance.ShowAdvertisement);
		}

		[Fact]
		public void ALevelKeepsItsBestResultFieldByField() {
			Saver.Instance.SetLevelResults(Difficulty.Normal, 2, true, 5000, 2, false);
			// A worse score with more stars: the kept result takes won and 5000 from the first
			// call and 3 stars from the second.
			Saver.Instance.SetLevelResults(Difficulty.Normal, 2, false, 3000, 3, false);
			Level.LevelResults best = Saver.Instance.GetLevelResults(Difficulty.Normal, 2);
			Assert.True(Saver.Instance.IsLevelFinished(2));
			Assert.Equal(5000, best.score);
			Assert.Equal(3, best.starCount);
		}

		[Fact]
		public void AProgressFileCutShortIsIgnored() {
			Saver.Instance.Init();
			Saver.Instance.SetLevelResults(Difficulty.Easy, 0, true, 100, 1, true);
			string path = Path.Combine(DataPath, "progress.dat");
			// With only the first 40 bytes kept, the next start must still reach chapter select
			// and show level 0's score as 0.
			File.WriteAllBytes(path, File.ReadAllBytes(path).Take(40).ToArray());
			Saver.Reset();
			Ui.Menu();
			Run("tap ChapterSelect");
			Assert.True(Ui.Shown("ChapterSelectBoard"));
			Assert.Equal("0", Text("Chapter0Score"));
		}
	}
}
