/*
 * Checks the loader, scene 0: a first start goes through the splash to the menu, an ad request is
 * cleared before it goes on to the queued scene, and a movie stopped with false never calls back.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class LoaderTests : GameTest {
		[Fact]
		public void FirstStartGoesThroughTheSplashToTheMenu() {
			Load(0);
			Run("wait 4");
			Assert.Equal(1, Application.loadedLevel);
		}

		[Fact]
		public void AMovieStoppedWithoutASignalNeverCallsBack() {
			bool called = false;
			Saver.Instance.MoviePlayback.PlayMovie("Splash", true, (name, status) => called = true);
			Saver.Instance.MoviePlayback.Stop(false);
			Run("wait 0.1");
			Assert.False(called);
		}

		[Fact]
		public void AnAdRequestIsAnsweredAndTheLoaderGoesOnToTheSceneToLoad() {
			Saver.advertisementRequest = true;
			Saver.Instance.sceneToLoad = 27;
			Load(0);
			Run("wait 4");
			Assert.False(Saver.advertisementRequest);
			Assert.Equal(27, Application.loadedLevel);
		}
	}
}
