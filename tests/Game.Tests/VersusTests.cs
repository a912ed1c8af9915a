/*
 * Checks the versus intro in scene 2. It unlocks the intro movie, animates the title and
 * characters, and passes to the level through scene 0 with sceneToLoad set to 3, also without an
 * announcement or when skipped by a key. One test computes atlas UVs for a rotated frame.
 */
using Enums;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class VersusTests : LevelTest {
		[Fact]
		public void TheIntroUnlocksItsMovieAnimatesAndLoadsTheLevelThroughTheLoader() {
			Load(2);
			Run("wait 0.1");
			Assert.False(Find("VS").activeSelf);
			Run("wait 7");
			Assert.True(Saver.Instance.GetMovieAvailability(0, LevelMovie.Intro));
			Assert.Equal(new Vector3(1f, 1f, 1f), Scale("VS"));
			Assert.Equal(1f, Scale("SongTitle").x);
			Assert.Equal(-5f, Find("Frederic").transform.localPosition.x);
			Assert.Equal(5f, Find("Opponent").transform.localPosition.x);
			while (Application.loadedLevel == 2)
				Run("wait 0.02");
			Assert.Equal(0, Application.loadedLevel);
			// The intro hands over to scene 0 between 8.5 and 9 s of game time.
			Assert.InRange(Time.time, 8.5f, 9f);
			Assert.Equal(3, Saver.Instance.sceneToLoad);
			Run("wait 3");
			Assert.Equal(3, Application.loadedLevel);
		}

		[Fact]
		public void WithoutAnAnnouncementTheIntroStillLoadsTheLevel() {
			EngineHost.LoadScene(2);
			Object.FindObjectOfType<VersusAnimation>().announcement = null;
			EngineHost.Frame();
			Run("wait 9");
			Assert.NotEqual(2, Application.loadedLevel);
		}

		[Fact]
		public void ARotatedAtlasFrameIsFlippedAgainstTheTextureHeight() {
			SpriteAssetFrame frame = new SpriteAssetFrame("Figure", "{x: 10, y: 20, w: 30, h: 40}", "true", "false", "{x: 0, y: 0, w: 30, h: 40}", "{w: 30, h: 40}");
			frame.RecalculateUVRect(256, 128);
			// Rotated, the 30 by 40 frame at (10, 20) spans its height across u, so 10 + 40 = 50,
			// and v flips against the texture height, so 128 - 20 = 108. The opposite corner is 10
			// and 128 - 20 - 30 = 78.
			Assert.Equal(new Vector2(50f / 256f, 108f / 128f), frame.uvRect[0]);
			Assert.Equal(new Vector2(10f / 256f, 78f / 128f), frame.uvRect[2]);
		}

		[Fact]
		public void AKeySkipsTheIntroOnceItIsAllowed() {
			Load(2);
			Run("wait 1", "key space");
			// A key at 1 s is ignored. By 3 s the skip is allowed and goes to scene 0.
			Assert.Equal(2, Application.loadedLevel);
			Run("wait 2", "key space");
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal(3, Saver.Instance.sceneToLoad);
		}
	}
}
