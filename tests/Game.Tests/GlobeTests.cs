/*
 * Checks the globe scene, 26: with trip 2 and scene 6 queued, it animates the camera with sound,
 * then goes through the loader to scene 6.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class GlobeTests : LevelTest {
		[Fact]
		public void TheGlobePlaysTheChosenTripThenLoadsTheLoader() {
			Globe.MoveTo(2);
			Saver.Instance.sceneToLoad = 6;
			Load(26);
			Run("wait 1.5");
			Animation camera = Find("Main Camera").GetComponent<Animation>();
			Assert.True(camera.IsPlaying("trip_3_Anim"));
			Assert.True(Find("Main Camera").GetComponent<AudioSource>().isPlaying);
			Assert.True(Find("Karoca").transform.localScale.x < 0f);
			// Steps of 0.02 s pin the switch time closely.
			while (Application.loadedLevel == 26)
				Run("wait 0.02");
			Assert.Equal(0, Application.loadedLevel);
			Assert.InRange(Time.time, 5f, 5.2f);
			Run("wait 3");
			Assert.Equal(6, Application.loadedLevel);
		}
	}
}
